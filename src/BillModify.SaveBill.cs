using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;


namespace POS
{
    public partial class BillModify : Form
    {
        /// <summary>
        /// Works out the customer's open bill totals and the membership tier those totals fall
        /// into. It leaves checkscrdt, tsamt and smemtype set for other code and returns nothing.
        /// </summary>
        private void MCCHECK()
        {
            try
            {
                // Sums credit and amount over this customer's bills of type 'Bill' for this firm,
                // leaving out Cancelled, Refund and Finished bills. Because it filters on one
                // Cust_Code and groups by it, the result has at most one row.
                string selectQuery = "select SUM(CAST(Cust_Credit as Float)) as TotalCredit,SUM(CAST(AMOUNT as Float)) as TM "
                                     + "from APOS_BillPrint where Cust_Code=@Cust_Code and Sett_Type='Bill' and Bill_Status<>'Cancelled' "
                                     + "and Bill_Status<>'Refund' and Bill_Status<>'Finished' and Firm=@Firm Group By Cust_Code";
                da = new SqlDataAdapter(selectQuery, con);
                da.SelectCommand.Parameters.AddWithValue("@Cust_Code", txtCCode.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dscrdt = new DataSet();
                // SqlDataAdapter.Fill opens a closed connection itself and closes it again
                // afterwards, so no explicit Open is needed here.
                da.Fill(dscrdt, "APOS_BillPrint");
                // When the customer has no matching bills, GROUP BY returns no row at all rather
                // than a row of nulls, so both totals fall back to "0.00".
                if (dscrdt.Tables["APOS_BillPrint"].Rows.Count > 0)
                {
                    checkscrdt= dscrdt.Tables["APOS_BillPrint"].Rows[0]["TotalCredit"].ToString();
                    tsamt = dscrdt.Tables["APOS_BillPrint"].Rows[0]["TM"].ToString();
                }
                else
                {
                    checkscrdt = "0.00";
                    tsamt ="0.00";
                }
                // The tier starts as the type already shown on the form and only changes if a tier
                // row matches below.
                smemtype = lblMemType.Text;
                string selectQuery1 = "select Member_Type,CASE WHEN isNULL(Amount,'')=''  then '0' else Amount END as Amount,CASE WHEN isNULL(MAmount,'')=''  then '0' else MAmount END as MAmount  from APOS_CustomerLevel";
                da = new SqlDataAdapter(selectQuery1, con);
                dt = new DataTable();
                da.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dtr in dt.AsEnumerable())
                    {
                        // A tier matches when its Amount is strictly below the total and its
                        // MAmount is at or above it. With tiers 0–5000 and 5000–20000 and a total
                        // of 7500, the second tier matches; a total of exactly 5000 matches the
                        // first. If several rows match, the last one read wins. A blank tsamt
                        // cannot be converted and ends in the generic catch.
                        if (Convert.ToDouble(dtr["Amount"].ToString()) < Convert.ToDouble(tsamt) && Convert.ToDouble(dtr["MAmount"].ToString()) >= Convert.ToDouble(tsamt))
                        {
                            smemtype = dtr["Member_Type"].ToString();
                        }
                    }
                }
                else
                {
                    smemtype = lblMemType.Text;
                }

            }
            catch (SqlException ex)
            {
                // The error is only shown, not rethrown, so the caller carries on with whatever
                // values these fields held before the failure.
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Closing here is harmless if the connection is already closed, which it is after
                // Fill.
                con.Close();
            }
        }

        /// <summary>
        /// Gets the next Bill Modify voucher number for this POS, session and firm from the stored
        /// procedure's output parameter, on the bill update's transaction.
        /// </summary>
        private void GETBILLMODIFYCURRSERIES(SqlTransaction tran)
        {
            try
            {
                cmd = new SqlCommand("GETBILLMODIFYCURRSERIES", con);
                cmd.CommandType = CommandType.StoredProcedure;
               
                cmd.Parameters.AddWithValue("@Transaction_Description", "Bill Modify");
                cmd.Parameters.AddWithValue("@Transaction_Location", getposcode);
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                // The output parameter must be declared with a size; 30 characters is the longest
                // number that can come back.
                cmd.Parameters.Add("@CurrNo", SqlDbType.VarChar, 30);
                cmd.Parameters["@CurrNo"].Direction = ParameterDirection.Output;
                // ADO.NET refuses to run a command on a connection that has a pending local
                // transaction unless the command is enlisted in it, so this line is required for
                // the call to work inside the bill update.
                cmd.Transaction = tran;
                cmd.ExecuteNonQuery();

                // A null output value turns into an empty string here, not an exception.
                bmvoucher = cmd.Parameters["@CurrNo"].Value.ToString();
            }
            catch (SqlException ex)
            {
                // Errors are shown but not rethrown, so the caller does not learn of a failure and
                // bmvoucher keeps its earlier value.
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Decides whether saving goes straight to SAVEBILL or first opens the OtherDetail form for
        /// extra details. The choice depends on a per-POS flag and on the MS-mode check box.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Reads the ED flag for the current POS and firm; Fill opens and closes the connection
            // itself.
            string selectQuery1 = "select ED from APOS_SaleInfo where POS_Code=@POS_Code and Firm=@Firm";
            da = new SqlDataAdapter(selectQuery1, con);
            da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
            dsCOPY = new DataSet();
            da.Fill(dsCOPY, "APOS_SaleInfo");
            // If the POS has no row, extdetail keeps whatever value it held before this click.
            if (dsCOPY.Tables["APOS_SaleInfo"].Rows.Count > 0)
            {
                extdetail = dsCOPY.Tables["APOS_SaleInfo"].Rows[0]["ED"].ToString();
            }
            // The flag is compared as the exact string "True" (case-sensitive). The detail form is
            // used only when MS mode is unchecked.
            if (!chkMSMode.Checked && extdetail == "True")
            {
                bform = "BM";
                OtherDetail op = new OtherDetail(this);
                // Bill form code "BM", the bill number box, POS, location, session and firm are
                // handed to the detail form through its BMODDATA method before the form is shown.
                // The form opens without blocking, and SAVEBILL is not called on this path.
                delPASSOD passod = new delPASSOD(op.BMODDATA);
                passod(this.bform, this.txtBillNo, this.getposcode, this.defloc, this.session, this.firm);
                op.Owner = this;
                op.Show();
            }
            else
            {
                SAVEBILL();
            }
        }

        /// <summary>
        /// Returns true when the text is blank or matches either of two 15-character patterns, both
        /// checked without regard to case.
        /// </summary>
        public bool ValidateGSTIN(string gst)
        {
            // A blank number is accepted, so this check never makes GSTIN required; the B2B rule
            // in SAVEBILL does that.
            if (string.IsNullOrWhiteSpace(gst)) return true;
            // Needs a two-digit prefix from 01 to 38, five letters, four digits, a letter, then a
            // digit 1–9 or a letter, then two letters or digits, for 15 characters in all.
            var regularRegex = new Regex(@"^(0[1-9]|1[0-9]|2[0-9]|3[0-8])[A-Z]{5}[0-9]{4}[A-Z][1-9A-Z][A-Z0-9]{2}$", RegexOptions.IgnoreCase);
            if (regularRegex.IsMatch(gst)) return true;
            // This looser pattern accepts any 13 letters or digits after a valid prefix, so every
            // text the first pattern matches also matches this one.
            var nonResidentRegex = new Regex(@"^(0[1-9]|1[0-9]|2[0-9]|3[0-8])[A-Z0-9]{13}$", RegexOptions.IgnoreCase);
            if (nonResidentRegex.IsMatch(gst)) return true;
            return false;
        }

        /// <summary>
        /// Validates the form, runs the bill update and then, only if it succeeds, logs the change,
        /// builds the QR code and may send an amount-change message. A failed check stops at the
        /// first problem, shows a tooltip on the faulty control and saves nothing.
        /// </summary>
        private void SAVEBILL()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                string var = this.MdiParent.Text;
                Regex regex = new Regex(@"(\d+)[/](\d+)[/](\d+)");
                Match match = regex.Match(var);
                string financialyear = match.Value;
                // The email must begin with a letter and have 4 to 30 characters before the @. The
                // domain needs at least one dot and must end in a letter.
                remail = new Regex(@"^[a-zA-Z][\w\.-]{2,28}[a-zA-Z0-9]@[a-zA-Z0-9][\w\.-]*[a-zA-Z0-9]\.[a-zA-Z][a-zA-Z\.]*[a-zA-Z]$");
                // This pattern is used only for the consignee GSTIN. It allows prefixes 01–37,
                // requires Z as the fourteenth character, and its trailing + allows the
                // 13-character group to repeat.
                rgstin = new Regex(@"^([0]{1}[1-9]{1}|[1-2]{1}[0-9]{1}|[3]{1}[0-7]{1})([a-zA-Z]{5}[0-9]{4}[a-zA-Z]{1}[1-9a-zA-Z]{1}[zZ]{1}[0-9a-zA-Z]{1})+$");
               
                // Built at run time from mobnolength; with a value of 10 it becomes ^\d{10}$, so a
                // number must be exactly that many digits.
                rnumber = new Regex("^\\d{" + mobnolength + "}$");

                // The settlement mode is looked up from the code chosen in cmbSMode because the
                // customer-name rule below depends on the mode, not on the code.
                string qu = "select Settlement_Mode from APOS_Settlement_Master where Settlement_Code=@Settlement_Code";
                da = new SqlDataAdapter(qu, con);
                da.SelectCommand.Parameters.AddWithValue("@Settlement_Code", cmbSMode.Text.Trim());
                ds = new DataSet();
                da.Fill(ds, "APOS_Settlement_Master");
                if (ds.Tables["APOS_Settlement_Master"].Rows.Count > 0)
                {
                    getsettmode = ds.Tables["APOS_Settlement_Master"].Rows[0]["Settlement_Mode"].ToString();
                }
                else
                {
                    // An unknown code leaves the mode empty, so the name rule below does not
                    // apply.
                    getsettmode = "";
                }

                



                // The checks run in a fixed order and only the first failure is reported, so the
                // user fixes one field per Save attempt.
                if (string.IsNullOrEmpty(getposcode))
                {
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Please Select POS Code", cmbPOS);
                    cmbPOS.Focus();
                }
                else if (string.IsNullOrEmpty(txtBillNo.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Bill No. Should not Empty", txtBillNo);
                    txtBillNo.Focus();
                }
                else if (string.IsNullOrEmpty(txtCCode.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Customer Should not Empty", txtCCode);
                    txtCCode.Focus();
                }
                else if (string.IsNullOrEmpty(cmbReason.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Please Enter Reason for Bill Modify", cmbReason);
                    cmbReason.Focus();
                }
                else if(!string.IsNullOrEmpty(txtContactNo.Text.Trim()) && !rnumber.IsMatch(txtContactNo.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "Wrong Input";
                    tooltip.Show("Enter " + mobnolength + " digit contact no ", txtContactNo);
                    txtContactNo.Focus();
                }
                else if (string.IsNullOrEmpty(txtCName.Text.Trim()) && (getsettmode.Equals("A - A/C RECEIVABLE", StringComparison.InvariantCultureIgnoreCase) || getsettmode.Equals("G - CUSTOMER CREDIT", StringComparison.InvariantCultureIgnoreCase)))
                {
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Please Enter Customer Name", txtCName);
                    txtCName.Focus();
                }
                else
                {

                    // Only the B2B invoice type makes GSTIN required; other types accept a blank
                    // GSTIN.
                    if (cmbInvType.Text.Trim().Equals("B2B") && string.IsNullOrEmpty(txtGSTINNO.Text.Trim()))
                    {
                        tooltip.ToolTipTitle = "Empty";
                        tooltip.Show("Please Enter GSTIN No.", txtGSTINNO);
                        txtGSTINNO.Focus();
                    }
                    else if(!ValidateGSTIN(txtGSTINNO.Text.Trim()))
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
                    else if(chkActConsignee.Checked && string.IsNullOrEmpty(txtConsCustCode.Text.Trim()))
                    {
                        tooltip.ToolTipTitle = "Empty";
                        tooltip.Show("Consigneer Should not Empty", txtConsCustCode);
                        txtConsCustCode.Focus();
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
                    else
                    {
                            
                        // When BILLUPDATE reports failure, the method leaves at once; the finally
                        // block still closes the connection, and the form is not cleared.
                        if (!BILLUPDATE()) return;                       
                        // Logging and the QR code run only after a successful update, so each step
                        // sees the saved bill.
                        CAPTUREOPERATIONALLOG("MODIFY");
                        GENERATEQRCODE();
                        admbillno = txtBillNo.Text.Trim();
                        // The new amount for the message is gross plus advance, formatted to two
                        // places: 1180.5 and 200 give "1380.50". Either box holding text that is
                        // not a number throws here, after the update has already run, and the
                        // catch below reports it.
                        billnewamt =(Convert.ToDouble(txtGAMT.Text.Trim())+Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                        // A message with old and new amounts goes out only when smsbmamt is
                        // exactly "Y"; billoldamt is read from the field as it stands.
                        if (smsbmamt == "Y")
                        {
                            // An exact, case-sensitive match picks the WhatsApp sender; every
                            // other message type goes to the SMS sender.
                            if (defmsgtype.Equals("Whats App Automation"))
                            {
                                POS.Class.WHATSAPPAUTOMATION.SendBMAmtAdminSms(this.txtCName, OPHNO, this.admbillno, this.billoldamt, billnewamt, this.defmsgtype, firm, session);
                            }
                            else
                            {
                                POS.Class.SENDSMSBMAMTADMIN.SendSms(this.txtCName, OPHNO, this.admbillno, this.billoldamt, billnewamt, this.defmsgtype,firm,session);
                            }
                        }

                        Cursor.Current = Cursors.Default;
                        MessageBox.Show("BILL MODIFIED SUCCESSFULLY");

                        // The form is cleared only after the success message has been closed,
                        // because MessageBox.Show blocks until then.
                        this.getClear();
                    }
                }
            }
            catch (SqlException ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message, "Error 3606", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.getClear();
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message, "Error 3612", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.getClear();
            }
            finally
            {
                // Runs on every exit, including the early return after a failed BILLUPDATE.
                con.Close();
            }
        }

        /// <summary>
        /// Reverses the loyalty points of the bill as first saved on the original customer
        /// (ocalpccode) and writes that balance back. It then reads the current customer's balance
        /// and, with card points enabled, works out the new balance in totalpoint. The final
        /// totalpoint, point and lesspoint are only left in fields; this method does not write them
        /// to the database.
        /// </summary>
        private void POINTCALCULATE()
        {
            try
            {
                // There are three paths: card points on with calculation ticked, card points on
                // without it, and card points off. Only the first computes newly earned points.
                if (cardad == "1")
                {
                    if (chkCalPoint.Checked)
                    {
                        // Each stored procedure call opens and closes the connection itself; if
                        // one throws, the finally block closes it.
                        cmd = new SqlCommand("GETCUSTCODEPOINT", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Cust_Code", ocalpccode);
                        cmd.Parameters.Add("@CurrPoint", SqlDbType.VarChar, 30);
                        cmd.Parameters["@CurrPoint"].Direction = ParameterDirection.Output;
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        // A null or empty output is treated as a zero balance.
                        if (string.IsNullOrEmpty(cmd.Parameters["@CurrPoint"].Value.ToString()))
                        {
                            calcurrpoint = 0;
                        }
                        else
                        {
                            calcurrpoint = Convert.ToDouble(cmd.Parameters["@CurrPoint"].Value.ToString());
                        }



                        // A blank redeemed-points box counts as zero redeemed.
                        if (string.IsNullOrEmpty(txtDPoint.Text.Trim()))
                        {
                            pdiscount = "0";
                            lesspoint = "0.00";
                        }
                        else
                        {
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

                        if (string.IsNullOrEmpty(calcurrpoint.ToString()))
                        {
                            totalpoint = (Convert.ToDouble(caloldpointdisc) - (Convert.ToDouble(caloldpoint))).ToString("0.00");
                        }
                        else
                        {
                            // Takes the points earned on the old bill back off and gives back the
                            // points redeemed on it. A balance of 200 with 30 earned and 10
                            // redeemed becomes 180.00.
                            totalpoint = (calcurrpoint - Convert.ToDouble(caloldpoint) + Convert.ToDouble(caloldpointdisc)).ToString("0.00");
                        }
                        // Writes the reversed balance to the original customer, passing the
                        // balance read just before as the previous value.
                        cmd = new SqlCommand("CUSTOMERRECORD", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Action", "PBREFCUSTUPDATE");
                        cmd.Parameters.AddWithValue("@Cust_Code", ocalpccode);
                        cmd.Parameters.AddWithValue("@Point", totalpoint);
                        cmd.Parameters.AddWithValue("@PreviousPoint", calcurrpoint);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();


                        // The balance is re-read for the customer now on the form, which can
                        // differ from the original customer, so new points land on the right
                        // account.
                        cmd = new SqlCommand("GETCUSTCODEPOINT", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Cust_Code", txtCCode.Text.Trim());
                        cmd.Parameters.Add("@CurrPoint", SqlDbType.VarChar, 30);
                        cmd.Parameters["@CurrPoint"].Direction = ParameterDirection.Output;
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        if (string.IsNullOrEmpty(cmd.Parameters["@CurrPoint"].Value.ToString()))
                        {
                            calcurrpoint = 0;
                        }
                        else
                        {
                            calcurrpoint = Convert.ToDouble(cmd.Parameters["@CurrPoint"].Value.ToString());
                        }


                        // New points are computed only when a card number is present; without one
                        // the balance is left as read.
                        if (!string.IsNullOrEmpty(txtCard.Text.Trim()))
                        {
                            if (string.IsNullOrEmpty(txtDPoint.Text.Trim()))
                            {
                                pdiscount = "0";
                                lesspoint = "0.00";
                            }
                            else
                            {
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
                            // With no earning rate entered, the result is just the balance minus
                            // redeemed points.
                            if (string.IsNullOrEmpty(txtPoint.Text.Trim()))
                            {
                                point = "0.00";
                                if (string.IsNullOrEmpty(lblCardPoint.Text.Trim()))
                                {
                                    // With no card balance shown, the result ignores the stored
                                    // balance: 5 redeemed points give "-5.00".
                                    totalpoint = (((-1) * Convert.ToDouble(lesspoint)).ToString("0.00"));
                                }
                                else
                                {
                                    totalpoint = ((Convert.ToDouble(calcurrpoint) - Convert.ToDouble(lesspoint)).ToString("0.00"));
                                }
                            }

                            else
                            {
                                point = txtPoint.Text.Trim();
                                // Type "P" treats the point value as a percentage; any other type
                                // treats it as a flat number of points for the bill.
                                if (pointtype == "P")
                                {
                                    if(pntg=="A")
                                    {
                                        // The base is gross plus advance when pntg is "A" and
                                        // otherwise the tax amount. With gross 900, advance 100
                                        // and 2 percent, 20 points are earned; a balance of 150
                                        // with 5 redeemed then gives 165.00.
                                        calpoint = ((Convert.ToDouble(txtGAMT.Text.Trim())) + Convert.ToDouble(txtAdvAmt.Text.Trim())) * Convert.ToDouble(point) / 100;
                                    }
                                    else
                                    {
                                        calpoint = Convert.ToDouble(txtTaxAmt.Text.Trim()) * Convert.ToDouble(point) / 100;
                                    }                                    
                                    if (string.IsNullOrEmpty(calcurrpoint.ToString()))
                                    {
                                        totalpoint = (calpoint - Convert.ToDouble(lesspoint)).ToString("0.00");
                                    }
                                    else
                                    {
                                        totalpoint = ((calcurrpoint + calpoint - Convert.ToDouble(lesspoint)).ToString("0.00"));
                                    }
                                }
                                else
                                {
                                    // Flat points are added as entered, then redeemed points are
                                    // subtracted from the balance.
                                    calpoint = Convert.ToDouble(txtPoint.Text.Trim());
                                    if (string.IsNullOrEmpty(calcurrpoint.ToString()))
                                    {
                                        totalpoint = (calpoint - Convert.ToDouble(lesspoint)).ToString("0.00");
                                    }
                                    else
                                    {
                                        totalpoint = ((calcurrpoint + calpoint - Convert.ToDouble(lesspoint)).ToString("0.00"));
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With no card, totalpoint is the plain balance through
                            // double.ToString, so 165 stays "165" without the two-decimal
                            // formatting used elsewhere.
                            point = txtPoint.Text.Trim();
                            calpoint = 0;
                            totalpoint = calcurrpoint.ToString();
                        }
                    }
                    else
                    {
                        // With calculation unticked, the old bill is still reversed for the
                        // original customer, but no new points are earned.
                        cmd = new SqlCommand("GETCUSTCODEPOINT", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Cust_Code", ocalpccode);
                        cmd.Parameters.Add("@CurrPoint", SqlDbType.VarChar, 30);
                        cmd.Parameters["@CurrPoint"].Direction = ParameterDirection.Output;
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        if (string.IsNullOrEmpty(cmd.Parameters["@CurrPoint"].Value.ToString()))
                        {
                            calcurrpoint = 0;
                        }
                        else
                        {
                            calcurrpoint = Convert.ToDouble(cmd.Parameters["@CurrPoint"].Value.ToString());
                        }

                        if (string.IsNullOrEmpty(txtDPoint.Text.Trim()))
                        {
                            pdiscount = "0";
                            lesspoint = "0.00";
                        }
                        else
                        {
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

                        if (string.IsNullOrEmpty(calcurrpoint.ToString()))
                        {
                            totalpoint = (Convert.ToDouble(caloldpointdisc) - (Convert.ToDouble(caloldpoint))).ToString("0.00");
                        }
                        else
                        {
                            totalpoint = (calcurrpoint - Convert.ToDouble(caloldpoint) + Convert.ToDouble(caloldpointdisc)).ToString("0.00");
                        }
                        cmd = new SqlCommand("CUSTOMERRECORD", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Action", "PBREFCUSTUPDATE");
                        cmd.Parameters.AddWithValue("@Cust_Code", ocalpccode);
                        cmd.Parameters.AddWithValue("@Point", totalpoint);
                        cmd.Parameters.AddWithValue("@PreviousPoint", calcurrpoint);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();


                        cmd = new SqlCommand("GETCUSTCODEPOINT", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Cust_Code", txtCCode.Text.Trim());
                        cmd.Parameters.Add("@CurrPoint", SqlDbType.VarChar, 30);
                        cmd.Parameters["@CurrPoint"].Direction = ParameterDirection.Output;
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        if (string.IsNullOrEmpty(cmd.Parameters["@CurrPoint"].Value.ToString()))
                        {
                            calcurrpoint = 0;
                        }
                        else
                        {
                            calcurrpoint = Convert.ToDouble(cmd.Parameters["@CurrPoint"].Value.ToString());
                        }

                        // Leaves the current customer's balance unchanged in totalpoint, with no
                        // new earning applied.
                        point = txtPoint.Text.Trim();
                        calpoint = 0;
                        totalpoint = calcurrpoint.ToString();
                    }

                }
                else
                {
                    // With card points off, the same reversal and re-read run as in the unticked
                    // case.
                    cmd = new SqlCommand("GETCUSTCODEPOINT", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Cust_Code", ocalpccode);
                    cmd.Parameters.Add("@CurrPoint", SqlDbType.VarChar, 30);
                    cmd.Parameters["@CurrPoint"].Direction = ParameterDirection.Output;
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                    if (string.IsNullOrEmpty(cmd.Parameters["@CurrPoint"].Value.ToString()))
                    {
                        calcurrpoint = 0;
                    }
                    else
                    {
                        calcurrpoint = Convert.ToDouble(cmd.Parameters["@CurrPoint"].Value.ToString());
                    }

                    if (string.IsNullOrEmpty(txtDPoint.Text.Trim()))
                    {
                        pdiscount = "0";
                        lesspoint = "0.00";
                    }
                    else
                    {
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

                    if (string.IsNullOrEmpty(calcurrpoint.ToString()))
                    {
                        totalpoint = (Convert.ToDouble(caloldpointdisc) - (Convert.ToDouble(caloldpoint))).ToString("0.00");
                    }
                    else
                    {
                        totalpoint = (calcurrpoint - Convert.ToDouble(caloldpoint) + Convert.ToDouble(caloldpointdisc)).ToString("0.00");
                    }
                    cmd = new SqlCommand("CUSTOMERRECORD", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Action", "PBREFCUSTUPDATE");
                    cmd.Parameters.AddWithValue("@Cust_Code", ocalpccode);
                    cmd.Parameters.AddWithValue("@Point", totalpoint);
                    cmd.Parameters.AddWithValue("@PreviousPoint", calcurrpoint);
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();


                    cmd = new SqlCommand("GETCUSTCODEPOINT", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Cust_Code", txtCCode.Text.Trim());
                    cmd.Parameters.Add("@CurrPoint", SqlDbType.VarChar, 30);
                    cmd.Parameters["@CurrPoint"].Direction = ParameterDirection.Output;
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                    if (string.IsNullOrEmpty(cmd.Parameters["@CurrPoint"].Value.ToString()))
                    {
                        calcurrpoint = 0;
                    }
                    else
                    {
                        calcurrpoint = Convert.ToDouble(cmd.Parameters["@CurrPoint"].Value.ToString());
                    }

                    // The point text is copied as typed, but no points are added to the balance.
                    point = txtPoint.Text.Trim();
                    calpoint = 0;
                    totalpoint = calcurrpoint.ToString();
                }

                return;
            }
            catch (SqlException ex)
            {
                // Errors are shown, not rethrown, so the caller cannot tell whether the reversal
                // write already ran.
                MessageBox.Show(ex.Message.ToString(), "ERROR - 3455", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "ERROR - 3459", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                // Closes the connection even when a stored procedure call failed between its Open
                // and Close.
                con.Close();
            }
        }
    }
}
