/*
 * Saves a customer's membership and opening balance, soft-deletes a customer, and handles the
 * form's reset, close, help and key-filter events. Each database step builds a new SqlCommand in
 * the shared cmd field on the shared con connection, opens it, runs one statement and closes it. A
 * finally block closes con again in case an exception skipped the inline Close. Values are read
 * straight from the form controls when a method runs, so the controls must already hold the
 * customer's data before GMEMUPDATE, SETOPNBAL or the delete run. Errors are caught and shown in a
 * message box rather than rethrown.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace POS
{
    public partial class CustomerProfile : Form
    {
        /// <summary>
        /// Saves the membership fields to the customer row, then keeps APOS_CTActive in step. If a
        /// row with the same customer, category, join date and validity exists, it is updated in
        /// place; otherwise older rows are marked InActive and a new row is inserted. The trainer,
        /// programme, status and remark fields feed both tables.
        /// </summary>
        private void GMEMUPDATE()
        {
            try
            {
                var qry =
                    "update APOS_Customer set TCode=@TCode, TName=@TName, Category=@Category, Programme=@Programme, MemJoinDate=@MemJoinDate, MemValidity=@MemValidity, MemStatus=@MemStatus, Remark=@Remark where Cust_Code=@Cust_Code";
                cmd = new SqlCommand(qry, con);

                cmd.Parameters.AddWithValue("@Cust_Code", cmbCustCode.Text.Trim());
                cmd.Parameters.AddWithValue("@TCode", txtTCODE.Text.Trim());
                cmd.Parameters.AddWithValue("@TName", txtTName.Text.Trim());
                cmd.Parameters.AddWithValue("@Category", cmbGCategory.Text.Trim());
                // Programme joins the day count and the period with one space, so "3" and "Month"
                // store "3 Month"; the same text is written to APOS_CTActive below.
                cmd.Parameters.AddWithValue("@Programme", txtGDay.Text.Trim() + " " + cmbGTime.Text.Trim());
                // Convert.ToDateTime parses the picker text with the current culture; text it
                // cannot parse throws FormatException, which the general catch shows before any
                // statement has run.
                cmd.Parameters.AddWithValue("@MemJoinDate", Convert.ToDateTime(dateMEMJOIN.Text));
                cmd.Parameters.AddWithValue("@MemValidity", Convert.ToDateTime(dateMEMVALID.Text));
                cmd.Parameters.AddWithValue("@MemStatus", cmbMEMSTATUS.Text.Trim());
                cmd.Parameters.AddWithValue("@Remark", txtGRemark.Text.Trim());

                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();

                // The lookup matches on all four key columns, so changing the category or either
                // date on the form makes it miss, and the branch below inserts instead of
                // updating.
                con.Open();
                cmd = new SqlCommand(
                    "select GTCode from APOS_CTActive where GCust_Code=@GCust_Code and GCategory=@GCategory and GMemJoinDate=@GMemJoinDate and GMemValidity=@GMemValidity",
                    con);
                cmd.Parameters.AddWithValue("@GCust_Code", cmbCustCode.Text.Trim());
                cmd.Parameters.AddWithValue("@GCategory", cmbGCategory.Text.Trim());
                cmd.Parameters.AddWithValue("@GMemJoinDate", Convert.ToDateTime(dateMEMJOIN.Text));
                cmd.Parameters.AddWithValue("@GMemValidity", Convert.ToDateTime(dateMEMVALID.Text));
                readGDETAIL = cmd.ExecuteReader();
                // HasRows is copied into flag before con.Close, because closing the connection
                // also closes the open reader and it can no longer be queried.
                var flag = readGDETAIL != null && readGDETAIL.HasRows;
                con.Close();
                if (flag)
                {
                    var qry1 =
                        "update APOS_CTActive set GTCode=@GTCode,GTName=@GTName,GProgramme=@GProgramme,GMemStatus=@GMemStatus,GRemark=@GRemark,GMDate=@GMDate where GCust_Code=@GCust_Code and GCategory=@GCategory and GMemJoinDate=@GMemJoinDate and GMemValidity=@GMemValidity";
                    cmd = new SqlCommand(qry1, con);
                    cmd.Parameters.AddWithValue("@GCust_Code", cmbCustCode.Text.Trim());
                    cmd.Parameters.AddWithValue("@GTCode", txtTCODE.Text.Trim());
                    cmd.Parameters.AddWithValue("@GTName", txtTName.Text.Trim());
                    cmd.Parameters.AddWithValue("@GCategory", cmbGCategory.Text.Trim());
                    cmd.Parameters.AddWithValue("@GProgramme", txtGDay.Text.Trim() + " " + cmbGTime.Text.Trim());
                    cmd.Parameters.AddWithValue("@GMemJoinDate", Convert.ToDateTime(dateMEMJOIN.Text));
                    cmd.Parameters.AddWithValue("@GMemValidity", Convert.ToDateTime(dateMEMVALID.Text));
                    cmd.Parameters.AddWithValue("@GMemStatus", cmbMEMSTATUS.Text.Trim());
                    cmd.Parameters.AddWithValue("@GRemark", txtGRemark.Text.Trim());
                    // Passing Now through ToShortDateString drops the time of day, so a save at
                    // 3:45 PM stores midnight of that day as the modified date.
                    cmd.Parameters.AddWithValue("@GMDate", Convert.ToDateTime(DateTime.Now.ToShortDateString()));
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                }
                else
                {
                    // Before the insert, this customer's rows whose validity ends before date are
                    // set to InActive, so older periods stop counting as active; rows with an
                    // equal or later validity are left unchanged.
                    var qry2 =
                        "update APOS_CTActive set GMemStatus=@GMemStatus where GCust_Code=@GCust_Code and GMemValidity<@GMemValidity";
                    cmd = new SqlCommand(qry2, con);
                    cmd.Parameters.AddWithValue("@GMemStatus", "InActive");
                    cmd.Parameters.AddWithValue("@GMemValidity", Convert.ToDateTime(date));
                    cmd.Parameters.AddWithValue("@GCust_Code", cmbCustCode.Text.Trim());
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();

                    var qry3 =
                        "insert into APOS_CTActive(GCust_Code,GTCode,GTName,GCategory,GProgramme,GMemJoinDate,GMemValidity,GMemStatus,GRemark,GCDate)values(@GCust_Code,@GTCode,@GTName,@GCategory,@GProgramme,@GMemJoinDate,@GMemValidity,@GMemStatus,@GRemark,@GCDate)";
                    cmd = new SqlCommand(qry3, con);
                    cmd.Parameters.AddWithValue("@GCust_Code", cmbCustCode.Text.Trim());
                    cmd.Parameters.AddWithValue("@GTCode", txtTCODE.Text.Trim());
                    cmd.Parameters.AddWithValue("@GTName", txtTName.Text.Trim());
                    cmd.Parameters.AddWithValue("@GCategory", cmbGCategory.Text.Trim());
                    cmd.Parameters.AddWithValue("@GProgramme", txtGDay.Text.Trim() + " " + cmbGTime.Text.Trim());
                    // These two dates are passed as DateTime values, the same as in the lookup
                    // and update.
                    cmd.Parameters.AddWithValue("@GMemJoinDate", Convert.ToDateTime(dateMEMJOIN.Text));
                    cmd.Parameters.AddWithValue("@GMemValidity", Convert.ToDateTime(dateMEMVALID.Text.Trim()));
                    cmd.Parameters.AddWithValue("@GMemStatus", cmbMEMSTATUS.Text.Trim());
                    cmd.Parameters.AddWithValue("@GRemark", txtGRemark.Text.Trim());
                    // GCDate is set on insert and GMDate on update, each as today's date with no
                    // time part.
                    cmd.Parameters.AddWithValue("@GCDate", Convert.ToDateTime(DateTime.Now.ToShortDateString()));
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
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
                // Close on an already closed SqlConnection does nothing, so this is harmless after
                // the normal path and closes the connection when an exception skipped the inline
                // Close.
                con.Close();
            }
        }

        /// <summary>
        /// Sends the customer's opening balance and its type to SP_OPNBAL_MASTER with Action 1,
        /// scoped to the current session and firm.
        /// </summary>
        private void SETOPNBAL()
        {
            try
            {
                cmd = new SqlCommand("SP_OPNBAL_MASTER", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Action", "1");
                cmd.Parameters.AddWithValue("@OpnType", "Customer");
                cmd.Parameters.AddWithValue("@OpnSCCode", cmbCustCode.Text.Trim());
                cmd.Parameters.AddWithValue("@OpnBalType", cmbOpnBalType.Text.Trim());
                // Empty or non-numeric text throws FormatException here, before the connection
                // opens; GETRESET seeds "0.00", so an untouched form converts to 0.
                cmd.Parameters.AddWithValue("@OpnBal", Convert.ToDecimal(txtOpnBal.Text.Trim()));
                cmd.Parameters.AddWithValue("@OpnSession", session);
                cmd.Parameters.AddWithValue("@OpnFirm", firm);
                // A VarChar output parameter needs an explicit size, here 50, for the provider to
                // hold the value the procedure returns.
                cmd.Parameters.Add("@result", SqlDbType.VarChar, 50);
                cmd.Parameters["@result"].Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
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
                con.Close();
            }
        }

        /// <summary>
        /// Performs a soft delete after confirmation. The customer is set InActive, the procedure
        /// is called with Action 2 for the customer's opening balance, and when gmem is "Y" every
        /// membership row of the customer is also set InActive. The form is then cleared for a new
        /// entry.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Text made only of spaces counts as empty, so "  " shows the tooltip on the code box
            // and nothing is sent to the database.
            if (string.IsNullOrEmpty(cmbCustCode.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Empty";
                tooltip.Show("Please Select or Enter Customer Code", cmbCustCode);
                cmbCustCode.Focus();
            }
            else
            {
                try
                {
                    if (MessageBox.Show("Do you want to Delete ?", "Delete", MessageBoxButtons.OKCancel,
                            MessageBoxIcon.Asterisk) == DialogResult.OK)
                    {
                        var qry = "update APOS_Customer set Cust_Status=@Cust_Status where Cust_Code=@Cust_Code";
                        cmd = new SqlCommand(qry, con);
                        cmd.Parameters.AddWithValue("@Cust_Status", "InActive");
                        cmd.Parameters.AddWithValue("@Cust_Code", cmbCustCode.Text.Trim());
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        // The Action 2 call passes no balance type or amount, unlike the Action 1
                        // call in SETOPNBAL.
                        cmd = new SqlCommand("SP_OPNBAL_MASTER", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Action", "2");
                        cmd.Parameters.AddWithValue("@OpnType", "Customer");
                        cmd.Parameters.AddWithValue("@OpnSCCode", cmbCustCode.Text.Trim());
                        cmd.Parameters.AddWithValue("@OpnSession", session);
                        cmd.Parameters.AddWithValue("@OpnFirm", firm);
                        cmd.Parameters.Add("@result", SqlDbType.VarChar, 50);
                        cmd.Parameters["@result"].Direction = ParameterDirection.Output;
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        if (gmem == "Y")
                        {
                            // Unlike the else branch of GMEMUPDATE, this update has no date
                            // filter, so every row of the customer is changed.
                            var qry1 = "update APOS_CTActive set GMemStatus=@GMemStatus where GCust_Code=@GCust_Code";
                            cmd = new SqlCommand(qry1, con);
                            cmd.Parameters.AddWithValue("@GMemStatus", "InActive");
                            cmd.Parameters.AddWithValue("@GCust_Code", cmbCustCode.Text.Trim());
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();
                        }

                        // The form is reset only when the user pressed OK and every statement
                        // finished; Cancel or an error leaves the fields filled.
                        GETRESET();
                        GETCUSTSERIES();
                        cmbCustCode.Focus();
                    }
                }
                catch (SqlException ex)
                {
                    MessageBox.Show(ex.Message, "RunTime Error 40043", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "RunTime Error 40043", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                finally
                {
                    con.Close();
                }
            }
        }

        /// <summary>
        /// Marking every key press as handled drops typed characters, so the code cannot be typed
        /// in character by character; each press also hides the empty-code tooltip.
        /// </summary>
        private void cmbCustCode_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(cmbCustCode);
            e.Handled = true;
        }

        /// <summary>
        /// Opens the lookup list without blocking, with this form as its owner. The delegate is
        /// bound to formList.TXTSPDATA and invoked at once, so the list receives helptext, firm and
        /// session before it is shown.
        /// </summary>
        private void pbCustHelp_Click(object sender, EventArgs e)
        {
            tooltip.Hide(cmbCustCode);
            tooltip.Hide(txtCName);
            helptext = "CI Customer Profile";
            var formList = new FormList(this);

            new delPASSPBSP(formList.TXTSPDATA)(helptext, firm, session);
            formList.Owner = this;
            formList.Show();
        }

        /// <summary>
        /// Asks for confirmation first; Cancel keeps the form open.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Asterisk) == DialogResult.OK)
                Close();
        }

        /// <summary>
        /// Uses the same confirmation as btnClose_Click, for the tool strip button.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Asterisk) == DialogResult.OK)
                Close();
        }

        /// <summary>
        /// Clears the form and then calls GETCUSTSERIES, the same pair the delete runs after it
        /// succeeds.
        /// </summary>
        private void btnNew_Click(object sender, EventArgs e)
        {
            GETRESET();
            GETCUSTSERIES();
            cmbCustCode.Focus();
        }

        /// <summary>
        /// Returns every field to a blank or default state. The opening balance becomes "0.00" and
        /// due days "0". The gym category becomes "Gym Membership", with period "Month", day count
        /// "0" and status "InActive". Every date picker is set to today.
        /// </summary>
        private void GETRESET()
        {
            txtCName.Text = "";
            txtAddress.Text = "";
            cmbLocality.Text = "";
            cmbCity.Text = "";
            cmbState.Text = "";
            txtSCode.Text = "";
            cmbCountry.Text = "";
            txtPincode.Text = "";
            txtPhoneNo.Text = "";
            txtMobileNo.Text = "";
            txtROUTE.Text = "";
            txtEmailId.Text = "";
            txtIdentifier.Text = "";
            txtSpouseName.Text = "";
            cmbCCRating.Text = "";
            cmbCategory.Text = "";
            txtCCredit.Text = "";
            cmbRCard.Text = "";
            cmbMemType.Text = "";
            txtTIN.Text = "";
            txtPANNO.Text = "";
            txtAADHARNO.Text = "";
            txtPoint.Text = "";
            txtValue.Text = "";
            txtOpnBal.Text = "0.00";
            txtDueDays.Text = "0";
            rtxtCustLike.Text = "";
            rtxtCustDislike.Text = "";
            rtxtComment.Text = "";
            txtTCODE.Text = "";
            txtTName.Text = "";
            cmbSalePerson.Text = "";
            cmbGCategory.Text = "Gym Membership";
            cmbGTime.Text = "Month";
            txtGDay.Text = "0";
            txtGRemark.Text = "";
            cmbMEMSTATUS.Text = "InActive";
            cmbDEFCUST.Text = "N";
            checkNO.Checked = true;
            chkACTIVEDISC.Checked = false;
            chkTAXACTIVE.Checked = false;
            chkSMS.Checked = false;
            chkPMNO.Checked = false;
            cmbMS.Text = "--Select Status--";
            checkBox1.Checked = false;
            // Each item is unchecked by index, so the loop covers every entry whatever the list
            // holds.
            for (var index = 0; index < checkedListBox1.Items.Count; ++index)
                checkedListBox1.SetItemCheckState(index, CheckState.Unchecked);
            dataGridView3.Rows.Clear();
            datagrid.Rows.Clear();
            picCUSTIMAGE.Image = null;
            // The pickers receive today as short-date text, which they parse back using the same
            // culture that produced it.
            dateSDOB.Text = DateTime.Today.ToShortDateString();
            dateMARRIAGE.Text = DateTime.Today.ToShortDateString();
            dateDOB.Text = DateTime.Today.ToShortDateString();
            dateTimePicker4.Text = DateTime.Today.ToShortDateString();
            dateTimePicker5.Text = DateTime.Today.ToShortDateString();
            dateMEMJOIN.Text = DateTime.Today.ToShortDateString();
            dateMEMVALID.Text = DateTime.Today.ToShortDateString();
            listCUSTOMER.DataSource = null;
            listLOYALITYCUSTOMER.DataSource = null;
            // Membership-specific clearing, TRNMEMBERSHIPCLEAR and unbinding the four grids, runs
            // only when gmem is "Y", the same flag the delete uses for the membership update.
            if (gmem == "Y")
            {
                TRNMEMBERSHIPCLEAR();
                dgvCUSTMEMBERSHIP.DataSource = null;
                dgvTRNCUSTMEMBERSHIP.DataSource = null;
                dgvTMD.DataSource = null;
                dgvRMD.DataSource = null;
            }
        }

        /// <summary>
        /// Any key press hides the email tooltip; characters are not filtered.
        /// </summary>
        private void txtEmailId_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(txtEmailId);
        }

        /// <summary>
        /// Lets digits and control keys such as Backspace through; a letter like "a" is marked
        /// handled and never appears, while "7" goes through.
        /// </summary>
        private void txtPhoneNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
                e.Handled = true;
        }

        /// <summary>
        /// Uses the same digit filter as the phone box and also hides the mobile tooltip on each
        /// press.
        /// </summary>
        private void txtMobileNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(txtMobileNo);
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
                e.Handled = true;
        }
    }
}
