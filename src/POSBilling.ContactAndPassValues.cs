/*
 * Part of the billing form: it looks up a customer when the contact box loses focus, and it
 * receives values that other forms push back into the bill. The lookup runs only in the "Both"
 * mode. It calls the CUSTMOBILECARDSEARCH stored procedure, which returns the customer's fields
 * through output parameters. The form copies those into its controls and into the shared fields
 * set, cardad and statetype. If no customer matches, the form falls back to defaults and calls
 * GETCUSTSERIES. The Pass methods store what a caller hands over, such as an item code, MRP, rate,
 * payment split, unit, serial number or referral data, in controls or fields. Some of them then go
 * on to add the item with btnADDITEM or BUTTONADD, open the serial-number form, or save the bill
 * with SAVEBILL.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Management;
using ClosedXML.Excel;

namespace POS
{
    public partial class POSBilling : Form
    {
        /// <summary>
        /// Picks one of four paths from two inputs: the trimmed contact text and the pending
        /// customer code held in set. Both filled: search with Action CUSTMBCODE. Only set filled:
        /// search with CUSTCODE. Only the contact filled: search with CUSTMOBILE. Neither filled:
        /// reset the customer fields without calling the database. For example, contact "9876" with
        /// set "C01" takes the first path, while contact "9876" with set "" takes the third.
        /// </summary>
        private void txtContactNo_Leave(object sender, EventArgs e)
        {
            try
            {
                // When scmc is anything other than "Both", none of the body runs; only the finally
                // block's con.Close() takes effect.
                if (scmc == "Both")
                {
                    // The first radio button is selected up front, and rbtnCUSTM is chosen only
                    // after a successful match, so any failed or skipped lookup leaves rbtnCUSTN
                    // selected.
                    rbtnCUSTN.Checked = true;

                    // Being first, this branch takes every case where both values are present, so
                    // the later branches only ever see one of the two missing.
                    if (!string.IsNullOrEmpty(txtContactNo.Text.Trim()) && !string.IsNullOrEmpty(set))
                    {
                        // The command object is built fresh on every call and stored in the form
                        // field cmdCBOTH. Its inputs are the action name, the code in set, the
                        // trimmed contact text and a fixed status of "InActive".
                        cmdCBOTH = new SqlCommand("CUSTMOBILECARDSEARCH", con);
                        cmdCBOTH.CommandType = CommandType.StoredProcedure;
                        cmdCBOTH.Parameters.AddWithValue("@Action", "CUSTMBCODE");
                        cmdCBOTH.Parameters.AddWithValue("@Cust_Code", set);
                        cmdCBOTH.Parameters.AddWithValue("@Cust_CardMobileNo", txtContactNo.Text.Trim());
                        cmdCBOTH.Parameters.AddWithValue("@Cust_Status", "InActive");
                        // Every customer field comes back through an output parameter rather than
                        // a result set, which is why ExecuteNonQuery is enough. Each parameter's
                        // name, type and size must match what the procedure declares.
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
                        // The connection is opened only for the single call and closed at once. If
                        // the call throws, the finally block closes it instead.
                        con.Open();
                        cmdCBOTH.ExecuteNonQuery();
                        con.Close();

                        // An empty @TEXTRETURN counts as a match. A NULL output also counts,
                        // because DBNull.ToString() gives an empty string. Any other text is a
                        // message for the cashier.
                        if (String.IsNullOrEmpty(cmdCBOTH.Parameters["@TEXTRETURN"].Value.ToString()))
                        {
                            // The contact box is overwritten with the stored mobile number, so the
                            // cashier sees the record's number even when the lookup went by code.
                            txtCustomer.Text = cmdCBOTH.Parameters["@GCust_Code"].Value.ToString();
                            txtContactNo.Text = cmdCBOTH.Parameters["@GCust_MobileNo"].Value.ToString();
                            txtCard.Text = cmdCBOTH.Parameters["@GCust_Identifier"].Value.ToString();
                            cmbTitle.Text = cmdCBOTH.Parameters["@GTitle"].Value.ToString();
                            txtCustName.Text = cmdCBOTH.Parameters["@GCust_Name"].Value.ToString();
                            txtEMAILID.Text = cmdCBOTH.Parameters["@GCust_EmailId"].Value.ToString();
                            txtGSTINNO.Text = cmdCBOTH.Parameters["@GCust_TINNO"].Value.ToString();
                            cmbCity.Text = cmdCBOTH.Parameters["@GCust_City"].Value.ToString();
                            lblCardValue.Text = cmdCBOTH.Parameters["@GValue"].Value.ToString();
                            lblCardPoint.Text = cmdCBOTH.Parameters["@GPoint"].Value.ToString();
                            // A customer with no member type is shown as "SILVER", the same value
                            // the reset paths use.
                            if (string.IsNullOrEmpty(cmdCBOTH.Parameters["@GMember_Type"].Value.ToString()))
                            {
                                lblMemType.Text = "SILVER";
                            }
                            else
                            {
                                lblMemType.Text = cmdCBOTH.Parameters["@GMember_Type"].Value.ToString();
                            }
                            // cardad takes the raw returned text, while the no-match paths set it
                            // to "1".
                            cardad = cmdCBOTH.Parameters["@GAD"].Value.ToString();
                            // A blank state type becomes "INTRA", which also matches the reset
                            // default.
                            statetype = string.IsNullOrEmpty(cmdCBOTH.Parameters["@GCust_StateType"].Value.ToString()) ? "INTRA" : cmdCBOTH.Parameters["@GCust_StateType"].Value.ToString();
                            txtSalePerson.Text = cmdCBOTH.Parameters["@GCust_SalePerson"].Value.ToString();
                            // Clearing set after a match means a later leave with the contact
                            // still filled goes down the CUSTMOBILE path rather than repeating
                            // this code-based search.
                            set = "";
                            rbtnCUSTM.Checked = true;
                        }
                        else
                        {
                            // Only when scatbill is "N" does a failed lookup show the message and
                            // wipe every customer field. Any other value keeps what the cashier
                            // typed and just calls GETCUSTSERIES.
                            if (scatbill == "N")
                            {
                                MessageBox.Show(cmdCBOTH.Parameters["@TEXTRETURN"].Value.ToString());
                                set = "";
                                txtCustName.Text = "";
                                cmbTitle.Text = "";
                                txtCard.Text = "";
                                txtEMAILID.Text = "";
                                txtGSTINNO.Text = "";
                                txtContactNo.Text = "";
                                cmbCity.Text = "";
                                // The card value and points reset to "0.00" and the member type to
                                // "SILVER", matching the defaults used on a match.
                                lblCardValue.Text = "0.00";
                                lblCardPoint.Text = "0.00";
                                lblMemType.Text = "SILVER";
                                cardad = "1";
                                statetype = "INTRA";
                                txtSalePerson.Text = "";
                                // GETCUSTSERIES runs on every no-match outcome, in both the
                                // clearing and the non-clearing branch.
                                GETCUSTSERIES();
                            }
                            else
                            {
                                GETCUSTSERIES();
                            }
                        }
                    }
                    else if (string.IsNullOrEmpty(txtContactNo.Text.Trim()) && !string.IsNullOrEmpty(set))
                    {
                        // The command and output parameters here are the same as in the first
                        // branch; only @Action differs, being CUSTCODE.
                        cmdCBOTH = new SqlCommand("CUSTMOBILECARDSEARCH", con);
                        cmdCBOTH.CommandType = CommandType.StoredProcedure;
                        cmdCBOTH.Parameters.AddWithValue("@Action", "CUSTCODE");
                        cmdCBOTH.Parameters.AddWithValue("@Cust_Code", set);
                        cmdCBOTH.Parameters.AddWithValue("@Cust_CardMobileNo", txtContactNo.Text.Trim());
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

                        // Match and no-match are handled exactly as in the first branch.
                        if (String.IsNullOrEmpty(cmdCBOTH.Parameters["@TEXTRETURN"].Value.ToString()))
                        {
                            txtCustomer.Text = cmdCBOTH.Parameters["@GCust_Code"].Value.ToString();
                            // Because the search went by code, this is where the contact box first
                            // gets a number.
                            txtContactNo.Text = cmdCBOTH.Parameters["@GCust_MobileNo"].Value.ToString();
                            txtCard.Text = cmdCBOTH.Parameters["@GCust_Identifier"].Value.ToString();
                            cmbTitle.Text = cmdCBOTH.Parameters["@GTitle"].Value.ToString();
                            txtCustName.Text = cmdCBOTH.Parameters["@GCust_Name"].Value.ToString();
                            txtEMAILID.Text = cmdCBOTH.Parameters["@GCust_EmailId"].Value.ToString();
                            txtGSTINNO.Text = cmdCBOTH.Parameters["@GCust_TINNO"].Value.ToString();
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
                            cardad = cmdCBOTH.Parameters["@GAD"].Value.ToString();
                            statetype = string.IsNullOrEmpty(cmdCBOTH.Parameters["@GCust_StateType"].Value.ToString()) ? "INTRA" : cmdCBOTH.Parameters["@GCust_StateType"].Value.ToString();
                            txtSalePerson.Text = cmdCBOTH.Parameters["@GCust_SalePerson"].Value.ToString();
                            // set is cleared here too, so the code that was just used is not
                            // searched again on the next leave.
                            set = "";
                            rbtnCUSTM.Checked = true;
                        }
                        else
                        {
                            // When scatbill is "N", the message is shown and the fields are
                            // cleared; otherwise only GETCUSTSERIES runs.
                            if (scatbill == "N")
                            {
                                MessageBox.Show(cmdCBOTH.Parameters["@TEXTRETURN"].Value.ToString());
                                set = "";
                                txtCustName.Text = "";
                                cmbTitle.Text = "";
                                txtCard.Text = "";
                                txtEMAILID.Text = "";
                                txtGSTINNO.Text = "";
                                txtContactNo.Text = "";
                                cmbCity.Text = "";
                                lblCardValue.Text = "0.00";
                                lblCardPoint.Text = "0.00";
                                lblMemType.Text = "SILVER";
                                cardad = "1";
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
                    else if (!string.IsNullOrEmpty(txtContactNo.Text.Trim()))
                    {
                        cmdCBOTH = new SqlCommand("CUSTMOBILECARDSEARCH", con);
                        cmdCBOTH.CommandType = CommandType.StoredProcedure;
                        // With the CUSTMOBILE action, the typed number is the search key and set
                        // is sent as it stands.
                        cmdCBOTH.Parameters.AddWithValue("@Action", "CUSTMOBILE");
                        cmdCBOTH.Parameters.AddWithValue("@Cust_Code", set);
                        cmdCBOTH.Parameters.AddWithValue("@Cust_CardMobileNo", txtContactNo.Text.Trim());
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

                        // Match and no-match handling is the same as in the other two search
                        // branches.
                        if (String.IsNullOrEmpty(cmdCBOTH.Parameters["@TEXTRETURN"].Value.ToString()))
                        {
                            txtCustomer.Text = cmdCBOTH.Parameters["@GCust_Code"].Value.ToString();
                            txtContactNo.Text = cmdCBOTH.Parameters["@GCust_MobileNo"].Value.ToString();
                            txtCard.Text = cmdCBOTH.Parameters["@GCust_Identifier"].Value.ToString();
                            cmbTitle.Text = cmdCBOTH.Parameters["@GTitle"].Value.ToString();
                            txtCustName.Text = cmdCBOTH.Parameters["@GCust_Name"].Value.ToString();
                            txtEMAILID.Text = cmdCBOTH.Parameters["@GCust_EmailId"].Value.ToString();
                            txtGSTINNO.Text = cmdCBOTH.Parameters["@GCust_TINNO"].Value.ToString();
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
                            cardad = cmdCBOTH.Parameters["@GAD"].Value.ToString();
                            // This if/else has the same result as the conditional expression used
                            // in the other branches: a blank state type becomes "INTRA".
                            if (string.IsNullOrEmpty(cmdCBOTH.Parameters["@GCust_StateType"].Value.ToString()))
                            {
                                statetype = "INTRA";
                            }
                            else
                            {
                                statetype = cmdCBOTH.Parameters["@GCust_StateType"].Value.ToString();
                            }
                            txtSalePerson.Text = cmdCBOTH.Parameters["@GCust_SalePerson"].Value.ToString();
                            // Clearing set and selecting rbtnCUSTM marks a matched customer, as in
                            // the other branches.
                            set = "";
                            rbtnCUSTM.Checked = true;
                        }
                        else
                        {
                            // When scatbill is "N", the cashier is told about the failure and the
                            // fields are reset; any other value leaves the typed data in place.
                            if (scatbill == "N")
                            {
                                MessageBox.Show(cmdCBOTH.Parameters["@TEXTRETURN"].Value.ToString());
                                set = "";
                                txtCustName.Text = "";
                                cmbTitle.Text = "";
                                txtCard.Text = "";
                                txtEMAILID.Text = "";
                                txtGSTINNO.Text = "";
                                txtContactNo.Text = "";
                                cmbCity.Text = "";
                                lblCardValue.Text = "0.00";
                                lblCardPoint.Text = "0.00";
                                lblMemType.Text = "SILVER";
                                cardad = "1";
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
                        set = "";
                        cmbTitle.Text = "";
                        txtCustName.Text = "";
                        txtCard.Text = "";
                        txtEMAILID.Text = "";
                        txtGSTINNO.Text = "";
                        txtContactNo.Text = "";
                        cmbCity.Text = "";
                        lblCardValue.Text = "0.00";
                        lblCardPoint.Text = "0.00";
                        lblMemType.Text = "SILVER";
                        cardad = "1";
                        statetype = "INTRA";
                        txtSalePerson.Text = "";
                        GETCUSTSERIES();
                    }
                }
                // Leaving from inside the try still runs the finally block, so con.Close() runs on
                // every exit.
                return;
            }
            catch (SqlException ex)
            {
                // Database errors and all other errors get separate captions, "ERROR - 500" and
                // "ERROR - 505", and both are reported by message box instead of being rethrown.
                MessageBox.Show(ex.Message, "ERROR - 500", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR - 505", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // This close covers a failure between Open and Close; closing a connection that is
                // already closed has no effect.
                con.Close();
            }
        }

        /// <summary>
        /// Puts the item code into txtCode, then decides where focus goes next. If activeadd is
        /// "True" and index is -1, focus moves to txtMRP, and when imrp is 0 the item is added at
        /// once by clicking btnADDITEM. If activeadd is "True" with any other index, only the code
        /// is set.
        /// </summary>
        public void PassValue1(string get, string get1)
        {
            txtCode.Text = get.ToString();

            if (activeadd == "True")
            {
                if (index == -1)
                {
                    txtMRP.Focus();
                    // With imrp at 0 the item is added straight away. Otherwise it waits, with
                    // focus on txtMRP.
                    if (imrp == 0)
                    {
                        btnADDITEM.PerformClick();
                    }
                }
            }
            else
            {
                // When activeadd is not "True", focus goes to the MRP box if crate is "Y" and to
                // the quantity spinner otherwise.
                if (crate == "Y")
                {
                    txtMRP.Focus();
                }
                else
                {
                    numericUpDown1.Focus();
                    // Selecting from 0 to the length of the current value highlights it, so the
                    // next keystroke replaces it. For a value of 1 the text is "1", so one
                    // character is selected.
                    numericUpDown1.Select(0, numericUpDown1.Value.ToString().Length);
                }
            }
        }

        /// <summary>
        /// Shows the chosen MRP in both the label and the editable box. The item is added
        /// automatically under the same activeadd "True" and index -1 condition that PassValue1
        /// checks.
        /// </summary>
        public void PassMRP(string mrp)
        {
            lblMRP.Text = mrp;
            txtMRP.Text = mrp;
            if (activeadd == "True")
            {
                if (index == -1)
                {
                    btnADDITEM.PerformClick();
                }
            }
        }

        /// <summary>
        /// Fills the rate and moves the cursor to the quantity spinner for the next entry.
        /// </summary>
        public void PassRate(string rate)
        {
            txtRate.Text = rate;
            numericUpDown1.Focus();
        }

        /// <summary>
        /// Stores the given code in txtSP, which is a different box from the one PassASPCode fills.
        /// </summary>
        public void PassSPCode(string p)
        {
            txtSP.Text = p;
        }

        public void PassASPCode(string p)
        {
            txtSalePerson.Text = p;
        }

        public void PassMS(string mcash, string mcheque, string mchequeno, string mchqbanknm, string mcbcard, string mcredit, string macr, string mmemcredit, string mmempcredit, string mstaffcredit, string mpbcoupon, string mcouponcode, string mllcard, string mtranamt, string mtransactionno, string mbankname, string mpaytm, string mgpay, string mphonepe, string mupi, string mamazonpay, string mbharatpe, string mpmtdue, string mpmtduedate, string mbuyerorderno, string mbuyerorderdate)
        {
            cash = Convert.ToDouble(mcash).ToString("0.00");
            cheque = Convert.ToDouble(mcheque).ToString("0.00");
            // Cheque number and bank name are kept as text with no formatting. PassOtherDetail
            // also sets these fields, so whichever call runs last wins.
            chequeno = mchequeno;
            chqbankname = mchqbanknm;
            ccredit = Convert.ToDouble(mcbcard).ToString("0.00");
            custcredit = Convert.ToDouble(mcredit).ToString("0.00");
            acr = Convert.ToDouble(macr).ToString("0.00");
            membercredit = Convert.ToDouble(mmemcredit).ToString("0.00");
            mpcredit = Convert.ToDouble(mmempcredit).ToString("0.00");
            staffcredit = Convert.ToDouble(mstaffcredit).ToString("0.00");
            pbcoupon = Convert.ToDouble(mpbcoupon).ToString("0.00");
            couponcode = mcouponcode;
            llcard = Convert.ToDouble(mllcard).ToString("0.00");
            tranamt = Convert.ToDouble(mtranamt).ToString("0.00");
            transactionno = mtransactionno;
            banknm = mbankname;
            paytm = Convert.ToDouble(mpaytm).ToString("0.00");
            gpay = Convert.ToDouble(mgpay).ToString("0.00");
            phonepe = Convert.ToDouble(mphonepe).ToString("0.00");
            upi = Convert.ToDouble(mupi).ToString("0.00");
            amazonpay = Convert.ToDouble(mamazonpay).ToString("0.00");
            bharatpe = Convert.ToDouble(mbharatpe).ToString("0.00");
            paymentdue = mpmtdue;
            paymentduedate = mpmtduedate;
            buyerorderno = mbuyerorderno;
            buyerorderdate = mbuyerorderdate;
        }

        /// <summary>
        /// Stores the serial number in getserialno before BUTTONADD runs.
        /// </summary>
        public void PassSnoDetail(string txtsno)
        {
            getserialno = txtsno;
            BUTTONADD();
        }

        /// <summary>
        /// Sets the main unit in cmbUOM. When serialNo is "True", the SerialNo form is opened
        /// instead of adding the item, so BUTTONADD is reached from this method only when serial
        /// numbers are off.
        /// </summary>
        public void PassMUOMDetail(string btnMUOM)
        {
            cmbUOM.Text = btnMUOM;
            if (serialNo == "True")
            {
                // The form tag "PB" and the current passserialno are handed to the serial form
                // through its SSNODATA delegate. This happens before Show, so the data is in place
                // when the form appears.
                bsnoform = "PB";
                SerialNo sno = new SerialNo(this);
                delPASSSERIALNO delegSvalue = sno.SSNODATA;
                delegSvalue(bsnoform, passserialno);
                // Setting Owner keeps the serial form above this form and closes it along with
                // this form. Show is non-modal, so this method returns without waiting for it.
                sno.Owner = this;
                sno.Show();
            }
            else
            {
                BUTTONADD();
            }
        }

        /// <summary>
        /// Does the same as PassMUOMDetail but for the second unit button. The only difference is
        /// the text that goes into cmbUOM.
        /// </summary>
        public void PassSUOMDetail(string btnSUOM)
        {
            cmbUOM.Text = btnSUOM;
            if (serialNo == "True")
            {
                bsnoform = "PB";
                SerialNo sno = new SerialNo(this);
                delPASSSERIALNO delegSvalue = sno.SSNODATA;
                delegSvalue(bsnoform, passserialno);
                sno.Owner = this;
                sno.Show();
            }
            else
            {
                BUTTONADD();
            }
        }

        /// <summary>
        /// Overwrites the reference fields that PassMS also sets, then saves the bill right away.
        /// The assignments must come before SAVEBILL so the save sees them. The payment amounts are
        /// left as they were.
        /// </summary>
        public void PassOtherDetail(string mchequeno, string mchqbanknm, string mtransactionno, string mtranbanknm, string mpmtdue, string mpmtduedate, string mbuyerorderno, string mbuyerorderdate)
        {
            chequeno = mchequeno;
            chqbankname = mchqbanknm;
            transactionno = mtransactionno;
            banknm = mtranbanknm;
            paymentdue = mpmtdue;
            paymentduedate = mpmtduedate;
            buyerorderno = mbuyerorderno;
            buyerorderdate = mbuyerorderdate;
            SAVEBILL();
        }

        /// <summary>
        /// Stores the referral customer's code, name, mobile, card, value, points, member type and
        /// the value passed as refad in the refp fields. No control on the form changes.
        /// </summary>
        public void PassRefPointDetail(string ccode, string cname, string mobno, string memcard, string refvalue, string refpoint, string refmemtype, string refad)
        {
            refpccode = ccode;
            refpcname = cname;
            refpmobno = mobno;
            refpmemcard = memcard;
            refpvalue = refvalue;
            refppoint = refpoint;
            refpmemtype = refmemtype;
            refpad = refad;
        }

        /// <summary>
        /// Fills rate, description and stock on hand from the selected sub-item, and keeps its
        /// expiry date and tax code in fields. Focus then goes to the quantity spinner by setting
        /// ActiveControl.
        /// </summary>
        public void SubItemValue(string rate, string desc, string qoh, string date, string tax)
        {
            txtRate.Text = rate;
            txtDescription.Text = desc;
            txtQOH.Text = qoh;
            this.itemexpiry = date;
            this.taxcode = tax;
            this.ActiveControl = numericUpDown1;
        }

        /// <summary>
        /// Sets the order type and returns focus to the item code box.
        /// </summary>
        public void OrderType(string str)
        {
            cmbOType.Text = str;
            this.ActiveControl = txtCode;
        }
    }
}
