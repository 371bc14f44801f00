/*
 * Looks up a customer for the order-booking form and copies the match into the form's customer
 * fields. The phone handler searches by mobile number, by a held customer code, or by both when
 * the phone box loses focus. The card handler searches by member card each time the card text
 * changes. Each database call uses the shared connection con, opened only around the call and
 * closed again in every finally block, because GETCUSTSERIES and GETDEFAULTCUST open the same
 * connection, and Open on an open connection throws. The field set carries a customer code between
 * calls: GETDEFAULTCUST fills it with the default customer, a successful lookup empties it, and
 * when nothing matches, the fields fall back to blanks, SILVER and INTRA while GETCUSTSERIES draws
 * the next code.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace POS
{
    public partial class OrderBooking : Form
    {
        /// <summary>
        /// Runs only when scmc is "Both" and picks a CUSTMOBILECARDSEARCH action from which of the
        /// phone text and set are filled. Both filled gives CUSTMBCODE, only set gives CUSTCODE,
        /// and only the phone gives CUSTMOBILE. When neither is filled, the customer fields are
        /// cleared and a new code is drawn. For example, after GETDEFAULTCUST puts a default code
        /// in set and the cashier types a number, leaving the box sends both values with
        /// CUSTMBCODE.
        /// </summary>
        private void txtCustPhoneNo_Leave(object sender, EventArgs e)
        {
            try
            {
                // scmc decides which handler looks up customers: this one acts only for "Both",
                // and txtCard_TextChanged acts only for "Member Card"; any other value leaves the
                // form untouched here.
                if (scmc == "Both")
                {
                    // rbtnCUSTN is checked up front, and only a successful lookup below switches
                    // to rbtnCUSTM, so an unmatched or reset entry stays on rbtnCUSTN.
                    rbtnCUSTN.Checked = true;
                    // The text is trimmed for the test and the parameter, so a box holding only
                    // spaces counts as blank and takes the branches for an empty phone.
                    if (!string.IsNullOrEmpty(txtCustPhoneNo.Text.Trim()) && !string.IsNullOrEmpty(set))
                    {
                        // The command is rebuilt in the field cmdCBOTH on every lookup, so
                        // parameters from an earlier call never carry over.
                        cmdCBOTH = new SqlCommand("CUSTMOBILECARDSEARCH", con);
                        cmdCBOTH.CommandType = CommandType.StoredProcedure;
                        cmdCBOTH.Parameters.AddWithValue("@Action", "CUSTMBCODE");
                        cmdCBOTH.Parameters.AddWithValue("@Cust_Code", set);
                        cmdCBOTH.Parameters.AddWithValue("@Cust_CardMobileNo", txtCustPhoneNo.Text.Trim());
                        // InActive is the same value the card query below excludes with
                        // Cust_Status<>, and it is sent with every action.
                        cmdCBOTH.Parameters.AddWithValue("@Cust_Status", "InActive");
                        // Each output is a VarChar with a fixed size, and SqlClient sizes the
                        // output buffer from it, so a longer value comes back cut to that size,
                        // e.g. a 130-character name read through the 120-character @GCust_Name.
                        cmdCBOTH.Parameters.Add("@GTitle", SqlDbType.VarChar, 20);
                        cmdCBOTH.Parameters.Add("@GCust_Name", SqlDbType.VarChar, 120);
                        cmdCBOTH.Parameters.Add("@GCust_Code", SqlDbType.VarChar, 20);
                        cmdCBOTH.Parameters.Add("@GCust_MobileNo", SqlDbType.VarChar, 20);
                        cmdCBOTH.Parameters.Add("@GCust_Identifier", SqlDbType.VarChar, 20);
                        cmdCBOTH.Parameters.Add("@GCust_TINNO", SqlDbType.VarChar, 20);
                        cmdCBOTH.Parameters.Add("@GCust_EmailId", SqlDbType.VarChar, 100);
                        cmdCBOTH.Parameters.Add("@GCust_City", SqlDbType.VarChar, 80);
                        cmdCBOTH.Parameters.Add("@GValue", SqlDbType.VarChar, 20);
                        cmdCBOTH.Parameters.Add("@GPoint", SqlDbType.VarChar, 20);
                        cmdCBOTH.Parameters.Add("@GMember_Type", SqlDbType.VarChar, 25);
                        cmdCBOTH.Parameters.Add("@GAD", SqlDbType.VarChar, 10);
                        cmdCBOTH.Parameters.Add("@GCust_StateType", SqlDbType.VarChar, 25);
                        cmdCBOTH.Parameters.Add("@GCust_SalePerson", SqlDbType.VarChar, 60);
                        // @TEXTRETURN carries the procedure's message text; an empty value is
                        // treated below as a successful match.
                        cmdCBOTH.Parameters.Add("@TEXTRETURN", SqlDbType.VarChar, 35);
                        // Each output must have Direction set to Output before execution;
                        // otherwise it is sent as an input and no value is read back into
                        // Parameters.
                        cmdCBOTH.Parameters["@GTitle"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GCust_Name"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GCust_Code"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GCust_MobileNo"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GCust_Identifier"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GCust_TINNO"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GCust_EmailId"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GCust_City"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GValue"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GPoint"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GMember_Type"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GAD"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GCust_StateType"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GCust_SalePerson"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@TEXTRETURN"].Direction = ParameterDirection.Output;
                        // The connection is open only around ExecuteNonQuery, so GETCUSTSERIES,
                        // called later in this branch, can open it again; if execution throws, the
                        // finally block closes it instead.
                        con.Open();
                        cmdCBOTH.ExecuteNonQuery();
                        con.Close();
                        // An output the procedure leaves NULL reads as DBNull.Value, whose
                        // ToString is the empty string, so both NULL and empty count as no message
                        // and the fields are filled.
                        if (string.IsNullOrEmpty(cmdCBOTH.Parameters["@TEXTRETURN"].Value.ToString()))
                        {
                            txtCustCode.Text = cmdCBOTH.Parameters["@GCust_Code"].Value.ToString();
                            // The phone box is overwritten with the number stored for the
                            // customer, not kept as typed.
                            txtCustPhoneNo.Text = cmdCBOTH.Parameters["@GCust_MobileNo"].Value.ToString();
                            // Setting txtCard.Text raises txtCard_TextChanged, but that handler
                            // acts only when scmc is "Member Card", while this one runs only for
                            // "Both", so no second lookup follows.
                            txtCard.Text = cmdCBOTH.Parameters["@GCust_Identifier"].Value.ToString();
                            cmbTitle.Text = cmdCBOTH.Parameters["@GTitle"].Value.ToString();
                            txtCustName.Text = cmdCBOTH.Parameters["@GCust_Name"].Value.ToString();
                            txtGSTIN.Text = cmdCBOTH.Parameters["@GCust_TINNO"].Value.ToString();
                            cmbCity.Text = cmdCBOTH.Parameters["@GCust_City"].Value.ToString();
                            lblCardValue.Text = cmdCBOTH.Parameters["@GValue"].Value.ToString();
                            lblCardPoint.Text = cmdCBOTH.Parameters["@GPoint"].Value.ToString();
                            // A blank member type falls back to SILVER, the same value the reset
                            // paths write.
                            if (string.IsNullOrEmpty(cmdCBOTH.Parameters["@GMember_Type"].Value.ToString()))
                            {
                                lblMemType.Text = "SILVER";
                            }
                            else
                            {
                                lblMemType.Text = cmdCBOTH.Parameters["@GMember_Type"].Value.ToString();
                            }
                            // A blank state type falls back to INTRA; statetype is a form field,
                            // so the value stays on the form after this handler returns.
                            if (string.IsNullOrEmpty(cmdCBOTH.Parameters["@GCust_StateType"].Value.ToString()))
                            {
                                statetype = "INTRA";
                            }
                            else
                            {
                                statetype = cmdCBOTH.Parameters["@GCust_StateType"].Value.ToString();
                            }
                            txtSalePerson.Text = cmdCBOTH.Parameters["@GCust_SalePerson"].Value.ToString();
                            // set is emptied once a customer is matched, so the next leave of the
                            // phone box searches by mobile number alone unless set is filled
                            // again.
                            set = "";
                            rbtnCUSTM.Checked = true;
                        }
                        else
                        {
                            // With scatbill "N" the procedure message is shown and every customer
                            // field is cleared; any other value keeps what was typed and only
                            // replaces txtCustCode with a new series code.
                            if (scatbill == "N")
                            {
                                MessageBox.Show(cmdCBOTH.Parameters["@TEXTRETURN"].Value.ToString());
                                set = "";
                                txtCustName.Text = "";
                                cmbTitle.Text = "";
                                txtCard.Text = "";
                                txtGSTIN.Text = "";
                                txtCustPhoneNo.Text = "";
                                cmbCity.Text = "";
                                lblCardValue.Text = "0.00";
                                lblCardPoint.Text = "0.00";
                                lblMemType.Text = "SILVER";
                                statetype = "INTRA";
                                txtSalePerson.Text = "";
                                // GETCUSTSERIES runs after the fields are cleared and checks
                                // rbtnCUSTN again, so the blank customer gets a fresh code.
                                GETCUSTSERIES();
                            }
                            else
                            {
                                // Only txtCustCode changes on this path; name, phone and card keep
                                // what the cashier entered.
                                GETCUSTSERIES();
                            }
                        }
                    }
                    else if (string.IsNullOrEmpty(txtCustPhoneNo.Text.Trim()) && !string.IsNullOrEmpty(set))
                    {
                        cmdCBOTH = new SqlCommand("CUSTMOBILECARDSEARCH", con);
                        cmdCBOTH.CommandType = CommandType.StoredProcedure;
                        // CUSTCODE is the action sent when only the code is known; the empty
                        // trimmed phone text is still passed as @Cust_CardMobileNo.
                        cmdCBOTH.Parameters.AddWithValue("@Action", "CUSTCODE");
                        cmdCBOTH.Parameters.AddWithValue("@Cust_Code", set);
                        cmdCBOTH.Parameters.AddWithValue("@Cust_CardMobileNo", txtCustPhoneNo.Text.Trim());
                        cmdCBOTH.Parameters.AddWithValue("@Cust_Status", "InActive");
                        // The outputs and their sizes are the same as in the CUSTMBCODE branch, so
                        // the copy code below reads them the same way.
                        cmdCBOTH.Parameters.Add("@GTitle", SqlDbType.VarChar, 20);
                        cmdCBOTH.Parameters.Add("@GCust_Name", SqlDbType.VarChar, 120);
                        cmdCBOTH.Parameters.Add("@GCust_Code", SqlDbType.VarChar, 20);
                        cmdCBOTH.Parameters.Add("@GCust_MobileNo", SqlDbType.VarChar, 20);
                        cmdCBOTH.Parameters.Add("@GCust_Identifier", SqlDbType.VarChar, 20);
                        cmdCBOTH.Parameters.Add("@GCust_TINNO", SqlDbType.VarChar, 20);
                        cmdCBOTH.Parameters.Add("@GCust_EmailId", SqlDbType.VarChar, 100);
                        cmdCBOTH.Parameters.Add("@GCust_City", SqlDbType.VarChar, 80);
                        cmdCBOTH.Parameters.Add("@GValue", SqlDbType.VarChar, 20);
                        cmdCBOTH.Parameters.Add("@GPoint", SqlDbType.VarChar, 20);
                        cmdCBOTH.Parameters.Add("@GMember_Type", SqlDbType.VarChar, 25);
                        cmdCBOTH.Parameters.Add("@GAD", SqlDbType.VarChar, 10);
                        cmdCBOTH.Parameters.Add("@GCust_StateType", SqlDbType.VarChar, 25);
                        cmdCBOTH.Parameters.Add("@GCust_SalePerson", SqlDbType.VarChar, 60);
                        cmdCBOTH.Parameters.Add("@TEXTRETURN", SqlDbType.VarChar, 35);
                        cmdCBOTH.Parameters["@GTitle"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GCust_Name"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GCust_Code"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GCust_MobileNo"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GCust_Identifier"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GCust_TINNO"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GCust_EmailId"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GCust_City"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GValue"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GPoint"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GMember_Type"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GAD"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GCust_StateType"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GCust_SalePerson"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@TEXTRETURN"].Direction = ParameterDirection.Output;
                        con.Open();
                        cmdCBOTH.ExecuteNonQuery();
                        con.Close();
                        // Same success test as the first branch: an empty @TEXTRETURN means a
                        // match.
                        if (string.IsNullOrEmpty(cmdCBOTH.Parameters["@TEXTRETURN"].Value.ToString()))
                        {
                            txtCustCode.Text = cmdCBOTH.Parameters["@GCust_Code"].Value.ToString();
                            // On this path the phone box was blank, so the stored mobile number
                            // fills it from the match.
                            txtCustPhoneNo.Text = cmdCBOTH.Parameters["@GCust_MobileNo"].Value.ToString();
                            txtCard.Text = cmdCBOTH.Parameters["@GCust_Identifier"].Value.ToString();
                            cmbTitle.Text = cmdCBOTH.Parameters["@GTitle"].Value.ToString();
                            txtCustName.Text = cmdCBOTH.Parameters["@GCust_Name"].Value.ToString();
                            txtGSTIN.Text = cmdCBOTH.Parameters["@GCust_TINNO"].Value.ToString();
                            cmbCity.Text = cmdCBOTH.Parameters["@GCust_City"].Value.ToString();
                            lblCardValue.Text = cmdCBOTH.Parameters["@GValue"].Value.ToString();
                            lblCardPoint.Text = cmdCBOTH.Parameters["@GPoint"].Value.ToString();
                            if (string.IsNullOrEmpty(cmdCBOTH.Parameters["@GMember_Type"].Value.ToString()))
                            {
                                lblMemType.Text = "SILVER";
                            }
                            else
                            {
                                lblMemType.Text = cmdCBOTH.Parameters["@GMember_Type"].Value.ToString();
                            }
                            if (string.IsNullOrEmpty(cmdCBOTH.Parameters["@GCust_StateType"].Value.ToString()))
                            {
                                statetype = "INTRA";
                            }
                            else
                            {
                                statetype = cmdCBOTH.Parameters["@GCust_StateType"].Value.ToString();
                            }
                            txtSalePerson.Text = cmdCBOTH.Parameters["@GCust_SalePerson"].Value.ToString();
                            // Clearing set here means a later leave of the phone box no longer
                            // searches by this code.
                            set = "";
                            rbtnCUSTM.Checked = true;
                        }
                        else
                        {
                            // Failure handling mirrors the first branch and is chosen by scatbill.
                            if (scatbill == "N")
                            {
                                MessageBox.Show(cmdCBOTH.Parameters["@TEXTRETURN"].Value.ToString());
                                set = "";
                                txtCustName.Text = "";
                                cmbTitle.Text = "";
                                txtCard.Text = "";
                                txtGSTIN.Text = "";
                                txtCustPhoneNo.Text = "";
                                cmbCity.Text = "";
                                lblCardValue.Text = "0.00";
                                lblCardPoint.Text = "0.00";
                                lblMemType.Text = "SILVER";
                                statetype = "INTRA";
                                txtSalePerson.Text = "";
                                GETCUSTSERIES();
                            }
                            else
                            {
                                GETCUSTSERIES();
                            }
                        }
                    }
                    else if (!string.IsNullOrEmpty(txtCustPhoneNo.Text.Trim()))
                    {
                        cmdCBOTH = new SqlCommand("CUSTMOBILECARDSEARCH", con);
                        cmdCBOTH.CommandType = CommandType.StoredProcedure;
                        cmdCBOTH.Parameters.AddWithValue("@Action", "CUSTMOBILE");
                        cmdCBOTH.Parameters.AddWithValue("@Cust_Code", set);
                        cmdCBOTH.Parameters.AddWithValue("@Cust_CardMobileNo", txtCustPhoneNo.Text.Trim());
                        cmdCBOTH.Parameters.AddWithValue("@Cust_Status", "InActive");
                        cmdCBOTH.Parameters.Add("@GTitle", SqlDbType.VarChar, 20);
                        cmdCBOTH.Parameters.Add("@GCust_Name", SqlDbType.VarChar, 120);
                        cmdCBOTH.Parameters.Add("@GCust_Code", SqlDbType.VarChar, 20);
                        cmdCBOTH.Parameters.Add("@GCust_MobileNo", SqlDbType.VarChar, 20);
                        cmdCBOTH.Parameters.Add("@GCust_Identifier", SqlDbType.VarChar, 20);
                        cmdCBOTH.Parameters.Add("@GCust_TINNO", SqlDbType.VarChar, 20);
                        cmdCBOTH.Parameters.Add("@GCust_EmailId", SqlDbType.VarChar, 100);
                        cmdCBOTH.Parameters.Add("@GCust_City", SqlDbType.VarChar, 80);
                        cmdCBOTH.Parameters.Add("@GValue", SqlDbType.VarChar, 20);
                        cmdCBOTH.Parameters.Add("@GPoint", SqlDbType.VarChar, 20);
                        cmdCBOTH.Parameters.Add("@GMember_Type", SqlDbType.VarChar, 25);
                        cmdCBOTH.Parameters.Add("@GAD", SqlDbType.VarChar, 10);
                        cmdCBOTH.Parameters.Add("@GCust_StateType", SqlDbType.VarChar, 25);
                        cmdCBOTH.Parameters.Add("@GCust_SalePerson", SqlDbType.VarChar, 60);
                        cmdCBOTH.Parameters.Add("@TEXTRETURN", SqlDbType.VarChar, 35);
                        cmdCBOTH.Parameters["@GTitle"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GCust_Name"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GCust_Code"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GCust_MobileNo"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GCust_Identifier"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GCust_TINNO"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GCust_EmailId"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GCust_City"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GValue"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GPoint"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GMember_Type"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GAD"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GCust_StateType"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@GCust_SalePerson"].Direction = ParameterDirection.Output;
                        cmdCBOTH.Parameters["@TEXTRETURN"].Direction = ParameterDirection.Output;
                        con.Open();
                        cmdCBOTH.ExecuteNonQuery();
                        con.Close();
                        // A typed number with no active match falls to the else below, where
                        // scatbill decides whether the entry is kept.
                        if (string.IsNullOrEmpty(cmdCBOTH.Parameters["@TEXTRETURN"].Value.ToString()))
                        {
                            txtCustCode.Text = cmdCBOTH.Parameters["@GCust_Code"].Value.ToString();
                            txtCustPhoneNo.Text = cmdCBOTH.Parameters["@GCust_MobileNo"].Value.ToString();
                            txtCard.Text = cmdCBOTH.Parameters["@GCust_Identifier"].Value.ToString();
                            cmbTitle.Text = cmdCBOTH.Parameters["@GTitle"].Value.ToString();
                            txtCustName.Text = cmdCBOTH.Parameters["@GCust_Name"].Value.ToString();
                            txtGSTIN.Text = cmdCBOTH.Parameters["@GCust_TINNO"].Value.ToString();
                            cmbCity.Text = cmdCBOTH.Parameters["@GCust_City"].Value.ToString();
                            lblCardValue.Text = cmdCBOTH.Parameters["@GValue"].Value.ToString();
                            lblCardPoint.Text = cmdCBOTH.Parameters["@GPoint"].Value.ToString();
                            if (string.IsNullOrEmpty(cmdCBOTH.Parameters["@GMember_Type"].Value.ToString()))
                            {
                                lblMemType.Text = "SILVER";
                            }
                            else
                            {
                                lblMemType.Text = cmdCBOTH.Parameters["@GMember_Type"].Value.ToString();
                            }
                            if (string.IsNullOrEmpty(cmdCBOTH.Parameters["@GCust_StateType"].Value.ToString()))
                            {
                                statetype = "INTRA";
                            }
                            else
                            {
                                statetype = cmdCBOTH.Parameters["@GCust_StateType"].Value.ToString();
                            }
                            txtSalePerson.Text = cmdCBOTH.Parameters["@GCust_SalePerson"].Value.ToString();
                            // As in the other branches, a match empties set and marks rbtnCUSTM.
                            set = "";
                            rbtnCUSTM.Checked = true;
                        }
                        else
                        {
                            if (scatbill == "N")
                            {
                                MessageBox.Show(cmdCBOTH.Parameters["@TEXTRETURN"].Value.ToString());
                                set = "";
                                txtCustName.Text = "";
                                cmbTitle.Text = "";
                                txtCard.Text = "";
                                txtGSTIN.Text = "";
                                txtCustPhoneNo.Text = "";
                                cmbCity.Text = "";
                                lblCardValue.Text = "0.00";
                                lblCardPoint.Text = "0.00";
                                lblMemType.Text = "SILVER";
                                statetype = "INTRA";
                                txtSalePerson.Text = "";
                                GETCUSTSERIES();
                            }
                            else
                            {
                                GETCUSTSERIES();
                            }
                        }
                    }
                    else
                    {
                        // Both the phone and set are blank, so every customer field returns to its
                        // default and a new code is drawn, with no database lookup first.
                        set = "";
                        cmbTitle.Text = "";
                        txtCustName.Text = "";
                        txtCard.Text = "";
                        txtGSTIN.Text = "";
                        txtCustPhoneNo.Text = "";
                        cmbCity.Text = "";
                        lblCardValue.Text = "0.00";
                        lblCardPoint.Text = "0.00";
                        lblMemType.Text = "SILVER";
                        statetype = "INTRA";
                        txtSalePerson.Text = "";
                        GETCUSTSERIES();
                    }
                }
            }
            catch (SqlException ex)
            {
                // SqlException is caught before Exception so database errors get their own
                // caption; both only show the message, and any fields already written stay on the
                // form.
                MessageBox.Show(ex.Message, "ERROR 10292", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 10296", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // This covers a throw between Open and Close; Close on an already closed
                // SqlConnection does nothing, so the normal path is unaffected.
                con.Close();
            }
        }

        /// <summary>
        /// Runs on every change to txtCard when scmc is "Member Card", so each keystroke in the
        /// card box queries APOS_Customer by Cust_Identifier. A code held in set narrows the match
        /// to that customer. A blank card with no held code only draws a new series code. No match
        /// reloads the titles and resets the fields.
        /// </summary>
        private void txtCard_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // For any other scmc value, typing in the card box does nothing here, including
                // when the phone handler writes a card number into it.
                if (scmc == "Member Card")
                {
                    rbtnCUSTN.Checked = true;
                    // rbtnCUSTN was just checked, so this test turns on a blank card and an empty
                    // set; a blank card with a held code still queries, matching Cust_Code against
                    // set and Cust_Identifier against the empty string.
                    if (string.IsNullOrEmpty(txtCard.Text.Trim()) && rbtnCUSTN.Checked && string.IsNullOrEmpty(set))
                    {
                        GETCUSTSERIES();
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(set))
                        {
                            // Inactive customers are left out by Cust_Status<>; under standard SQL
                            // null comparison a row with a NULL status fails this test too.
                            string cmdCBOTH = "select Cust_Code,Title,Cust_Name,Cust_EmailId,Cust_TINNO,Cust_City,Cust_Credit,Cust_MobileNo,Value,Point,Member_Type,AD,Cust_StateType,Cust_SalePerson from APOS_Customer where Cust_Identifier=@Cust_Identifier and Cust_Status<>@Cust_Status";
                            // SqlDataAdapter.Fill opens a closed connection and closes it again
                            // afterwards, so no explicit Open is needed around these queries.
                            da = new SqlDataAdapter(cmdCBOTH, con);
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Identifier", txtCard.Text.Trim());
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
                            dsCUSTCARD = new DataSet();
                            da.Fill(dsCUSTCARD, "APOS_Customer");
                        }
                        else
                        {
                            // With a code in set, the card must belong to that customer; a card on
                            // another customer gives no row and falls to the reset below.
                            string cmdCBOTH = "select Cust_Code,Title,Cust_Name,Cust_EmailId,Cust_TINNO,Cust_City,Cust_Credit,Cust_MobileNo,Value,Point,Member_Type,AD,Cust_StateType,Cust_SalePerson from APOS_Customer where Cust_Code=@Cust_Code and Cust_Identifier=@Cust_Identifier and Cust_Status<>@Cust_Status";
                            da = new SqlDataAdapter(cmdCBOTH, con);
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Code", set);
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Identifier", txtCard.Text.Trim());
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
                            dsCUSTCARD = new DataSet();
                            da.Fill(dsCUSTCARD, "APOS_Customer");
                        }
                        // Only the first row is read, so if several active customers share a card,
                        // whichever row the query returns first is used.
                        if (dsCUSTCARD.Tables["APOS_Customer"].Rows.Count > 0)
                        {
                            cmbTitle.Text = dsCUSTCARD.Tables["APOS_Customer"].Rows[0]["Title"].ToString();
                            txtCustCode.Text = dsCUSTCARD.Tables["APOS_Customer"].Rows[0]["Cust_Code"].ToString();
                            txtCustName.Text = dsCUSTCARD.Tables["APOS_Customer"].Rows[0]["Cust_Name"].ToString();
                            txtGSTIN.Text = dsCUSTCARD.Tables["APOS_Customer"].Rows[0]["Cust_TINNO"].ToString();
                            cmbCity.Text = dsCUSTCARD.Tables["APOS_Customer"].Rows[0]["Cust_City"].ToString();
                            lblCardValue.Text = dsCUSTCARD.Tables["APOS_Customer"].Rows[0]["Value"].ToString();
                            lblCardPoint.Text = dsCUSTCARD.Tables["APOS_Customer"].Rows[0]["Point"].ToString();
                            if (string.IsNullOrEmpty(dsCUSTCARD.Tables["APOS_Customer"].Rows[0]["Member_Type"].ToString()))
                            {
                                lblMemType.Text = "SILVER";
                            }
                            else
                            {
                                lblMemType.Text = dsCUSTCARD.Tables["APOS_Customer"].Rows[0]["Member_Type"].ToString();
                            }
                            if (string.IsNullOrEmpty(dsCUSTCARD.Tables["APOS_Customer"].Rows[0]["Cust_StateType"].ToString()))
                            {
                                statetype = "INTRA";
                            }
                            else
                            {
                                statetype = dsCUSTCARD.Tables["APOS_Customer"].Rows[0]["Cust_StateType"].ToString();
                            }
                            txtSalePerson.Text = dsCUSTCARD.Tables["APOS_Customer"].Rows[0]["Cust_SalePerson"].ToString();
                            // The phone box is filled from Cust_MobileNo; this starts no lookup,
                            // since txtCustPhoneNo_Leave reacts to focus leaving, not to text
                            // changes.
                            txtCustPhoneNo.Text = dsCUSTCARD.Tables["APOS_Customer"].Rows[0]["Cust_MobileNo"].ToString();
                            // rbtnCUSTM marks a matched customer, as in the phone lookup.
                            rbtnCUSTM.Checked = true;
                        }
                        else
                        {
                            // No active customer has this card, so the title list is reloaded from
                            // APOS_Title before the default title is applied, giving the combo the
                            // titles for a new customer.
                            string cmdCBOTH = "select Title from APOS_Title";
                            da = new SqlDataAdapter(cmdCBOTH, con);
                            dsTITLE = new DataSet();
                            da.Fill(dsTITLE, "APOS_Title");
                            if (dsTITLE.Tables["APOS_Title"].Rows.Count > 0)
                            {
                                // Binding the table and setting SelectedIndex to -1 leaves no
                                // title chosen until the default below is written; if APOS_Title
                                // has no rows, the old binding stays.
                                cmbTitle.DataSource = dsTITLE.Tables["APOS_Title"];
                                cmbTitle.ValueMember = "Title";
                                cmbTitle.SelectedIndex = -1;
                            }
                            string cmd = "select Default_Title from APOS_DefaultTitle";
                            da = new SqlDataAdapter(cmd, con);
                            dsDEFTITLE = new DataSet();
                            da.Fill(dsDEFTITLE, "APOS_DefaultTitle");
                            // Only the first row's Default_Title is used; with no rows the title
                            // is left as cleared above.
                            if (dsDEFTITLE.Tables["APOS_DefaultTitle"].Rows.Count > 0)
                            {
                                cmbTitle.Text = dsDEFTITLE.Tables["APOS_DefaultTitle"].Rows[0]["Default_Title"].ToString();
                            }
                            // GETCUSTSERIES puts the next code in txtCustCode before the other
                            // fields are cleared; txtCard is left as typed, and writing to it
                            // would raise this handler again.
                            GETCUSTSERIES();
                            set = "";
                            txtCustName.Text = "";
                            txtGSTIN.Text = "";
                            txtCustPhoneNo.Text = "";
                            lblCardValue.Text = "0";
                            lblCardPoint.Text = "0";
                            lblMemType.Text = "SILVER";
                            statetype = "INTRA";
                            txtSalePerson.Text = "";
                            rbtnCUSTN.Checked = true;
                        }
                    }
                }
            }
            catch (SqlException ex)
            {
                // Same error pattern as the phone handler, with its own captions for database and
                // other errors.
                MessageBox.Show(ex.Message, "ERROR 10411", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 10415", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Fill closes a connection it opened itself, so on success this call changes
                // nothing.
                con.Close();
            }
        }

        /// <summary>
        /// Fetches the next code in the "Customer Code" series from the GETCUSTSERIES procedure
        /// into txtCustCode and checks rbtnCUSTN. It opens con itself, so callers must have closed
        /// it first; an open connection makes Open throw, which lands in the generic catch here. On
        /// any error a message box is shown and txtCustCode keeps its previous text.
        /// </summary>
        private void GETCUSTSERIES()
        {
            try
            {
                rbtnCUSTN.Checked = true;
                cmd = new SqlCommand("GETCUSTSERIES", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Transaction_Description", "Customer Code");
                // The code comes back as text of at most 30 characters; a NULL result reads as
                // DBNull and gives an empty code.
                cmd.Parameters.Add("@CurrSeries", SqlDbType.VarChar, 30);
                cmd.Parameters["@CurrSeries"].Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                txtCustCode.Text = cmd.Parameters["@CurrSeries"].Value.ToString();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 10441", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 10445", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }

        private void GETDEFAULTCUST()
        {
            try
            {
                rbtnCUSTN.Checked = true;
                cmdGCD = new SqlCommand("CUSTOMERDEFAULTSELECT", con);
                cmdGCD.CommandType = CommandType.StoredProcedure;
                cmdGCD.Parameters.AddWithValue("@Action", "BILLDEFCUST");
                cmdGCD.Parameters.AddWithValue("@DefCust", "Y");
                cmdGCD.Parameters.AddWithValue("@Cust_Status", "InActive");
                cmdGCD.Parameters.Add("@GCust_Code", SqlDbType.VarChar, 20);
                cmdGCD.Parameters.Add("@GCust_MobileNo", SqlDbType.VarChar, 20);
                cmdGCD.Parameters.Add("@TEXTRETURN", SqlDbType.VarChar, 35);
                cmdGCD.Parameters["@GCust_Code"].Direction = ParameterDirection.Output;
                cmdGCD.Parameters["@GCust_MobileNo"].Direction = ParameterDirection.Output;
                cmdGCD.Parameters["@TEXTRETURN"].Direction = ParameterDirection.Output;
                con.Open();
                cmdGCD.ExecuteNonQuery();
                // con is closed before the branches below, so GETCUSTSERIES in the else branch can
                // open it again.
                con.Close();
                if (string.IsNullOrEmpty(cmdGCD.Parameters["@TEXTRETURN"].Value.ToString()))
                {
                    // set is filled before focus moves to the phone box, because
                    // txtCustPhoneNo_Leave chooses CUSTMBCODE or CUSTCODE only while set holds a
                    // code.
                    set = cmdGCD.Parameters["@GCust_Code"].Value.ToString();
                    txtCustCode.Text = set;
                    GETPASSVALUECUST(txtCustCode);
                    if (scmc == "Both")
                    {
                        // Setting ActiveControl moves focus at once, so the next time the cashier
                        // leaves the phone box, the "Both" lookup runs with the default code; for
                        // other scmc values focus stays where it is.
                        this.ActiveControl = txtCustPhoneNo;
                    }
                }
                else
                {
                    GETCUSTSERIES();
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 10492", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 10496", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Cancels any key that is neither a digit nor a control character, so backspace and
        /// shortcuts such as Ctrl+C still work. Char.IsDigit accepts every Unicode decimal digit,
        /// not only 0 to 9.
        /// </summary>
        private void txtCustPhoneNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same filter as the phone box with the two tests swapped, which gives the same result, so
        /// a decimal point or minus sign cannot be typed into the credit limit.
        /// </summary>
        private void txtCrLimit_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }
    }
}
