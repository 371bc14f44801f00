/*
 * Handles the save button of a sales-return form, which creates, modifies or cancels a credit note
 * depending on the operation combo box. Every path first requires an original invoice number. New
 * asks the SP_CHECKDBCONFIG stored procedure whether another credit note is allowed. Modify and
 * Cancel are refused when the credit note number already appears in APOS_BillPrint. Helper methods
 * read the next credit, voucher and payment series numbers through stored-procedure output
 * parameters into txtBillNo, serprefix, voucher1 and prefno. All of them share the form fields
 * con, cmd and da, and open con just before executing and close it afterwards, so their calls must
 * not overlap.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace POS
{
    public partial class SALERETURN : Form
    {
        //Check Credit Note No. is already exist or not in DataBase
        public bool checkBill()
        {
            // Returns true when a credit note with the number in txtBillNo already exists for the
            // current session and firm.
            string query;
            SqlDataReader dr;

            try
            {
                // When sbs is "Y" the POS_Code filter is dropped, so the number is checked across
                // every POS code of the session and firm; otherwise only this POS code is
                // searched.
                if (sbs == "Y")
                {
                    con.Open();
                    query = "select Bill_No from APOS_Credit where Bill_No=@Bill_No and Session=@Session and Firm=@Firm";
                    cmd = new SqlCommand(query, con);
                    cmd.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                    // A parameter whose value is null is sent as not supplied and the query fails,
                    // so a null session is replaced with an empty string.
                    cmd.Parameters.AddWithValue("@Session", session ?? "");
                    cmd.Parameters.AddWithValue("@Firm", firm);

                    dr = cmd.ExecuteReader();
                    // Only the presence of a row matters; its value is never read.
                    if (dr.HasRows == true)
                    {
                        con.Close();
                        return true;
                    }
                    else
                    {
                        con.Close();
                        return false;
                    }
                }
                else
                {
                    con.Open();
                    query = "select Bill_No from APOS_Credit where Bill_No=@Bill_No and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                    cmd = new SqlCommand(query, con);
                    cmd.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                    cmd.Parameters.AddWithValue("@POS_Code", getposcode ?? "");
                    cmd.Parameters.AddWithValue("@Session", session ?? "");
                    cmd.Parameters.AddWithValue("@Firm", firm);

                    dr = cmd.ExecuteReader();
                    if (dr.HasRows == true)
                    {
                        con.Close();
                        return true;
                    }
                    else
                    {
                        con.Close();
                        return false;
                    }
                }
            }
            catch
            {
                // Any failure, including a failed Open, is reported as "not found", so callers
                // cannot tell an error from a free number.
                return false;
            }
        }

        //Button for redirecting to Save and Modify Credit Note No.
        private void btnSaveBill_Click(object sender, EventArgs e)
        {
            try
            {
                // The three operation checks are separate ifs rather than else-ifs, but the combo
                // text can equal only one of "New", "Modify" or "Cancel", so at most one branch
                // runs. Any other text does nothing.
                if (cmbOperation.Text.Trim().Equals("New"))//Check for new information
                {
                    if (String.IsNullOrEmpty(txtOINVOICE.Text.Trim()))
                    {
                        // Invokes the back button's click handler before the tooltip, so whatever
                        // that handler resets happens first and the focus ends on the invoice box.
                        btnBack.PerformClick();
                        tooltip.ToolTipTitle = "EMPTY";
                        tooltip.Show("INVOICE NO. SHOULDN'T EMPTY", txtOINVOICE);
                        txtOINVOICE.Focus();
                    }
                    else//If ok then GO
                    {
                        cmd = new SqlCommand("SP_CHECKDBCONFIG", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Action", "SReturn");
                        cmd.Parameters.AddWithValue("@TN", tn);
                        cmd.Parameters.AddWithValue("@PLANTYPE", plantype);
                        cmd.Parameters.AddWithValue("@DF", df);
                        // The date text is parsed with the current culture. A FormatException here
                        // is not caught, because only SqlException is handled below.
                        cmd.Parameters.AddWithValue("@TranDate", Convert.ToDateTime(dateBill.Text));
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        // The output parameter needs an explicit size; the procedure's answer is
                        // truncated to 45 characters.
                        cmd.Parameters.Add("@TEXTRETURN", SqlDbType.VarChar, 45);
                        cmd.Parameters["@TEXTRETURN"].Direction = ParameterDirection.Output;
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        // Only the exact text "Allow" permits a new note. A DBNull output becomes
                        // an empty string and falls to the refusal message, which quotes tn as the
                        // limit.
                        if (cmd.Parameters["@TEXTRETURN"].Value.ToString().Equals("Allow"))
                        {
                            NEWBILL();//Insert new Credit Note No.
                        }
                        else
                        {
                            MessageBox.Show("You can't create more than " + tn + " Credit Note...For further please contact to administrator...https://support.example...");
                        }
                    }
                }
                if (cmbOperation.Text.Trim().Equals("Modify"))//Check for modify information
                {
                    if (String.IsNullOrEmpty(txtOINVOICE.Text.Trim()))
                    {
                        btnBack.PerformClick();
                        tooltip.ToolTipTitle = "EMPTY";
                        tooltip.Show("INVOICE NO. SHOULDN'T EMPTY", txtOINVOICE);
                        txtOINVOICE.Focus();
                    }
                    else if (CHECKCNNOBILL())//Check CN No. is avail in Bill Print
                    {
                        // Before the warning is shown, the grid's row headers and first column,
                        // the code box and the item-help picture are re-enabled so the user can
                        // keep editing.
                        dgvCREDIT.RowHeadersVisible = true;
                        dgvCREDIT.Columns[0].Visible = true;
                        txtCode.Enabled = true;
                        pbITEMHELP.Enabled = true;
                        tooltip.ToolTipTitle = "WRONG INPUT";
                        tooltip.Show("YOU CAN'T MODIFY...CREDIT NOTE NO. HAS BEEN ALREADY USED", txtBillNo);
                        txtBillNo.Focus();
                    }
                    else//Change Information
                    {
                        // The number is not referenced by any bill print, so it is still free to
                        // change.
                        MODIFYBILL();
                    }
                }
                if (cmbOperation.Text.Trim().Equals("Cancel"))//Check for cancellation, if yes then cancel
                {
                    if (String.IsNullOrEmpty(txtOINVOICE.Text.Trim()))
                    {
                        btnBack.PerformClick();
                        tooltip.ToolTipTitle = "EMPTY";
                        tooltip.Show("INVOICE NO. SHOULDN'T EMPTY", txtOINVOICE);
                        txtOINVOICE.Focus();
                    }
                    else if (CHECKCNNOBILL())//Check CN No. is avail in Bill Print
                    {
                        dgvCREDIT.RowHeadersVisible = true;
                        dgvCREDIT.Columns[0].Visible = true;
                        txtCode.Enabled = true;
                        pbITEMHELP.Enabled = true;
                        tooltip.ToolTipTitle = "WRONG INPUT";
                        tooltip.Show("YOU CAN'T CANCEL...CREDIT NOTE NO. HAS BEEN ALREADY USED", txtBillNo);
                        txtBillNo.Focus();
                    }
                    else//Cancel Information
                    {
                        // Cancelling uses the same guard as Modify: a credit note already redeemed
                        // on a bill cannot be cancelled.
                        CANCELBILL();
                    }
                }
            }
            catch (SqlException ex)
            {
                // Only database errors are shown here; other exceptions raised by the branches
                // propagate to the caller.
                MessageBox.Show(ex.Message, "ERROR 5156", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //Check CN No. is avail in Bill Print
        private bool CHECKCNNOBILL()
        {
            // Looks for bills whose CNBNo column holds this credit note number. The matching
            // Bill_No and CNAmt rows stay in the dsBILLCNAMT field after the call.
            try
            {
                string query = "select Bill_No,CNAmt from APOS_BillPrint where CNBNo=@CNBNo and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                da = new SqlDataAdapter(query, con);
                da.SelectCommand.Parameters.AddWithValue("@CNBNo", txtBillNo.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dsBILLCNAMT = new DataSet();
                // Fill opens and closes the connection itself when it is closed, so the finally
                // block's Close is a no-op in that case.
                da.Fill(dsBILLCNAMT, "APOS_BillPrint");
                if (dsBILLCNAMT.Tables["APOS_BillPrint"].Rows.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (SqlException)
            {
                // A database error returns false, which the save handler treats as "not used" and
                // lets Modify or Cancel proceed.
                return false;
            }
            finally
            {
                con.Close();
            }
        }

        //Get Credit Series to store 
        private void GETCURRSERIES()
        {
            // Asks GETCREDITCURR for the next credit note number and its prefix. The two branches
            // differ only in @SBS ("Y" or "N") and @Type ("1" or "0").
            try
            {
                if (sbs == "Y")
                {
                    cmd = new SqlCommand("GETCREDITCURR", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@OrderBill", type);
                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                    cmd.Parameters.AddWithValue("@SBS", "Y");
                    cmd.Parameters.AddWithValue("@Type", "1");
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    // Output sizes cap the number at 30 characters and the prefix at 15. Their
                    // directions must be set before ExecuteNonQuery for the values to be returned.
                    cmd.Parameters.Add("@CurrNo", SqlDbType.VarChar, 30);
                    cmd.Parameters.Add("@Prefix", SqlDbType.VarChar, 15);
                    cmd.Parameters["@CurrNo"].Direction = ParameterDirection.Output;
                    cmd.Parameters["@Prefix"].Direction = ParameterDirection.Output;
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                    // The fetched number is written straight into txtBillNo, which checkBill and
                    // CHECKCNNOBILL later read.
                    txtBillNo.Text = cmd.Parameters["@CurrNo"].Value.ToString();
                    serprefix = cmd.Parameters["@Prefix"].Value.ToString();
                }
                else
                {
                    cmd = new SqlCommand("GETCREDITCURR", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@OrderBill", type);
                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                    cmd.Parameters.AddWithValue("@SBS", "N");
                    cmd.Parameters.AddWithValue("@Type", "0");
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Parameters.Add("@CurrNo", SqlDbType.VarChar, 30);
                    cmd.Parameters.Add("@Prefix", SqlDbType.VarChar, 15);
                    cmd.Parameters["@CurrNo"].Direction = ParameterDirection.Output;
                    cmd.Parameters["@Prefix"].Direction = ParameterDirection.Output;
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                    txtBillNo.Text = cmd.Parameters["@CurrNo"].Value.ToString();
                    serprefix = cmd.Parameters["@Prefix"].Value.ToString();
                }
            }
            catch (SqlException se)
            {
                MessageBox.Show(se.Message.ToString(), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Closes the connection again in case an exception occurred between Open and the
                // inline Close.
                con.Close();
            }
        }

        //Get Voucher Series information
        /// <summary>
        /// Voucher Series GetProcedure
        /// </summary>
        private void GETVOUCHERCURRSERIES()
        {
            // Fetches the next voucher number for this POS code, session and firm into voucher1.
            // On error only a message is shown, and voucher1 keeps its previous value.
            try
            {
                cmd = new SqlCommand("GETVOUCHERCURRSERIES", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Transaction_Description", "Voucher");
                cmd.Parameters.AddWithValue("@Transaction_Location", getposcode);
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                cmd.Parameters.Add("@CurrNo", SqlDbType.VarChar, 30);
                cmd.Parameters["@CurrNo"].Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                voucher1 = cmd.Parameters["@CurrNo"].Value.ToString();
            }
            catch (SqlException se)
            {
                MessageBox.Show(se.Message.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            finally
            {
                con.Close();
            }
        }

        //Get Payment Series information
        /// <summary>
        /// Payment Series Getprocedure
        /// </summary>
        private void GETPAYMENTCURRSERIES()
        {
            // Same pattern as the voucher lookup, but with "Payment" as the description. The
            // result goes into prefno, which keeps its old value if the call fails.
            try
            {
                cmd = new SqlCommand("GETPAYMENTCURRSERIES", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Transaction_Description", "Payment");
                cmd.Parameters.AddWithValue("@Transaction_Location", getposcode);
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                cmd.Parameters.Add("@CurrNo", SqlDbType.VarChar, 30);
                cmd.Parameters["@CurrNo"].Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                prefno = cmd.Parameters["@CurrNo"].Value.ToString();
            }
            catch (SqlException se)
            {
                MessageBox.Show(se.Message.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Blank or whitespace input is accepted, so the field is optional. Otherwise the string
        /// must be 15 characters: a two-digit prefix from 01 to 38 followed by 13 more characters.
        /// Matching ignores case, so lowercase letters pass.
        /// </summary>
        public bool ValidateGSTIN(string gst)
        {
            if (string.IsNullOrWhiteSpace(gst))
            {
                return true;
            }

            // Strict layout: prefix, five letters, four digits, one letter, one character that is
            // 1-9 or a letter, then two alphanumerics. For example, "27abcde1234f1z5" splits as
            // 27, abcde, 1234, f, 1, z5 and matches.
            Regex gstPattern = new Regex(
                @"^(0[1-9]|1[0-9]|2[0-9]|3[0-8])[A-Z]{5}[0-9]{4}[A-Z][1-9A-Z][A-Z0-9]{2}$",
                RegexOptions.IgnoreCase
            );

            if (gstPattern.IsMatch(gst))
            {
                return true;
            }

            // Looser fallback: after the prefix, any 13 letters or digits are accepted. So
            // "27ABCDE12345678" fails the strict pattern but returns true here, while
            // "39ABCDE1234F1Z5" (prefix above 38) or any 14-character string fails both.
            Regex finalPattern = new Regex(
                @"^(0[1-9]|1[0-9]|2[0-9]|3[0-8])[A-Z0-9]{13}$",
                RegexOptions.IgnoreCase
            );

            if (finalPattern.IsMatch(gst))
            {
                return true;
            }

            return false;
        }

    }
}
