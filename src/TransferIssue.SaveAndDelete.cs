/*
 * Saves, cancels and resets transfer issues on the TransferIssue form, and controls how its entry
 * fields take input. Save checks both location combos, the reference number and the item grid,
 * then runs a stored-procedure quota check for new issues. It then opens one transaction on the
 * shared connection con. In modify mode it first runs SP_MANAGETIFLMQOH and SP_MANAGETITLMQOH and
 * deletes the stored rows; for every mode, each grid row gets an insert and four stock procedure
 * calls. Delete runs the same two procedure pairs, then marks the rows Cancelled, without a
 * transaction. All handlers share the form fields con, cmd, query, session and firm, and GETRESET
 * clears the screen after save, delete and new-mode reset.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace POS
{
    public partial class TransferIssue : Form
    {
        /// <summary>
        /// Validates the header and grid, then writes the whole issue. A failed check shows a hint
        /// and returns before any database work, so nothing is written.
        /// </summary>
        private void btnOk_Click(System.Object sender, System.EventArgs e)
        {

            // The checks run in a fixed order (cmbLocation, cmbTLocation, same location, reference
            // number, grid rows), and only the first failure is reported. Each hint sets the
            // tooltip title to "Empty", shows the message beside the control and moves focus to
            // it.
            if (string.IsNullOrEmpty(cmbLocation.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Empty";
                tooltip.Show("Please Select Location", cmbLocation);
                cmbLocation.Focus();
                return;
            }
            else if (string.IsNullOrEmpty(cmbTLocation.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Empty";
                tooltip.Show("Please Select Location", cmbTLocation);
                cmbTLocation.Focus();
                return;
            }
            else if (cmbLocation.Text.Trim().Equals(cmbTLocation.Text.Trim()))
            {
                MessageBox.Show("BOTH LOCATION SHOULD NOT BE SAME");
                cmbLocation.Focus();
                return;
            }

            else if (string.IsNullOrEmpty(txtRefNo.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Empty";
                tooltip.Show("Reference No. should not Empty", txtRefNo);
                txtRefNo.Focus();
                return;
            }

            else if (dgvTI.Rows.Count <= 0)
            {
                MessageBox.Show("MUST BE ONE ITEM IN A TRANSFER ISSUE");
                return;
            }
            // The quota check opens and closes the shared connection itself. The modify and row
            // statements run in one transaction that is committed after the last row. The finally
            // block closes the connection, which rolls back a transaction left uncommitted.
            try
            {
                // The quota check runs only when rbtnNEW is checked. A save with rbtnMODIFY
                // checked goes straight to the transaction.
                if (rbtnNEW.Checked == true)
                {
                    cmd = new SqlCommand("SP_CHECKDBCONFIG", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Action", "Issue");
                    cmd.Parameters.AddWithValue("@TN", tn);
                    cmd.Parameters.AddWithValue("@PLANTYPE", plantype);
                    cmd.Parameters.AddWithValue("@DF", df);
                    // Convert.ToDateTime parses dateIssue.Text with the current culture. Text it
                    // cannot parse throws FormatException into the general catch before con is
                    // opened.
                    cmd.Parameters.AddWithValue("@TranDate", Convert.ToDateTime(dateIssue.Text));
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    // @TEXTRETURN is an output parameter of up to 45 characters. Its value can be
                    // read only after ExecuteNonQuery has run.
                    cmd.Parameters.Add("@TEXTRETURN", SqlDbType.VarChar, 45);
                    cmd.Parameters["@TEXTRETURN"].Direction = ParameterDirection.Output;
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                    // Only the exact text "Allow" lets the save go on. Any other value, including
                    // an empty one, shows the limit message and returns.
                    if (cmd.Parameters["@TEXTRETURN"].Value.ToString().Equals("Allow"))
                    {
                        // GETTICURRSERIES runs after the quota call has closed con and before con
                        // is opened again for the transaction.
                        GETTICURRSERIES();
                    }
                    else
                    {
                        // The message embeds the value of tn. After return, the finally block
                        // still runs con.Close on the already closed connection.
                        MessageBox.Show("You can't create more than " + tn + " Transfer Issue...For further please contact to administrator...https://www.vendor.example...");
                        return;
                    }
                }

                con.Open();
                // While this local transaction is pending, every SqlCommand run on con must have
                // its Transaction property set to tran, or ExecuteNonQuery throws
                // InvalidOperationException. That is why each command below assigns
                // cmd.Transaction before it executes.
                SqlTransaction tran = con.BeginTransaction();
                // In modify mode, four procedure calls and a delete run before the rows are
                // re-inserted. For the same reference, location, session and firm, this clears the
                // stored rows, so saving again does not duplicate them.
                if (rbtnMODIFY.Checked == true)
                {
                    // this code is for processed qty in multiple mrp system

                    cmd = new SqlCommand("SP_MANAGETIFLMQOH", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The procedure runs twice with identical parameters except @Action, first "1"
                    // and then "2". The second call runs after the first within the same
                    // transaction.
                    cmd.Parameters.AddWithValue("@Action", "1");
                    cmd.Parameters.AddWithValue("@Reference_No", txtRefNo.Text.Trim());
                    cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                    cmd.Parameters.AddWithValue("@MachName", mname);
                    cmd.Parameters.AddWithValue("@POS_Code", defpos);
                    cmd.Parameters.AddWithValue("@Location", cmbLocation.Text.Trim());
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();

                    cmd = new SqlCommand("SP_MANAGETIFLMQOH", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Action", "2");
                    cmd.Parameters.AddWithValue("@Reference_No", txtRefNo.Text.Trim());
                    cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                    cmd.Parameters.AddWithValue("@MachName", mname);
                    cmd.Parameters.AddWithValue("@POS_Code", defpos);
                    cmd.Parameters.AddWithValue("@Location", cmbLocation.Text.Trim());
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();

                    // this code is for processed qty in multiple mrp system

                    cmd = new SqlCommand("SP_MANAGETITLMQOH", con);
                    // This pair repeats the calls above through SP_MANAGETITLMQOH, with
                    // cmbTLocation instead of cmbLocation as @Location.
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Action", "1");
                    cmd.Parameters.AddWithValue("@Reference_No", txtRefNo.Text.Trim());
                    cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                    cmd.Parameters.AddWithValue("@MachName", mname);
                    cmd.Parameters.AddWithValue("@POS_Code", defpos);
                    cmd.Parameters.AddWithValue("@Location", cmbTLocation.Text.Trim());
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();

                    cmd = new SqlCommand("SP_MANAGETITLMQOH", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Action", "2");
                    cmd.Parameters.AddWithValue("@Reference_No", txtRefNo.Text.Trim());
                    cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                    cmd.Parameters.AddWithValue("@MachName", mname);
                    cmd.Parameters.AddWithValue("@POS_Code", defpos);
                    cmd.Parameters.AddWithValue("@Location", cmbTLocation.Text.Trim());
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();

                    // Delete for modify record;
                    string del = "delete from APOS_Transfer_Issue where Reference_No=@Reference_No and Location=@Location and Session=@Session and Firm=@Firm";
                    // The delete matches on reference number, cmbLocation, session and firm only,
                    // so it removes every stored row of this issue whatever its TISTATUS.
                    cmd = new SqlCommand(del, con);
                    cmd.Parameters.AddWithValue("@Reference_No", txtRefNo.Text.Trim());
                    cmd.Parameters.AddWithValue("@Location", cmbLocation.Text.Trim());
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();
                }

                // One insert and four stock calls run per grid row. A row whose cells 0 to 18 hold
                // null makes Value.ToString() throw NullReferenceException. That stops the loop,
                // and the uncommitted work is rolled back.
                for (int count = 0; count < dgvTI.Rows.Count; count++)
                {

                    // Each row's insert copies the same header values (locations, reference, date,
                    // remark, session, firm, round value, extra tax) next to that row's item
                    // cells.
                    query = "insert into APOS_Transfer_Issue(Location,Turn_UOM,Reference_No,Date,Remark,Item_Code,Item_Description,UOM,Rate,Quantity,Amount,Tax_Code,Item_Remark,Cal_Vat,Cal_Amt,Pur_Cost,Tax_Amt,NonTax_Amt,DiscPer,DiscAmt,Session,Firm,VT,VT_Value,ST,ST_Value,MRP,CessPer,CessAmt,BARCODE,SUOM,MUOM,UC,UnitType,RoundValue,STAX,TISTATUS)"
                                        + "values(@Location,@Turn_UOM,@Reference_No,@Date,@Remark,@Item_Code,@Item_Description,@UOM,@Rate,@Quantity,@Amount,@Tax_Code,@Item_Remark,@Cal_Vat,@Cal_Amt,@Pur_Cost,@Tax_Amt,@NonTax_Amt,@DiscPer,@DiscAmt,@Session,@Firm,@VT,@VT_Value,@ST,@ST_Value,@MRP,@CessPer,@CessAmt,@BARCODE,@SUOM,@MUOM,@UC,@UnitType,@RoundValue,@STAX,@TISTATUS)";
                    cmd = new SqlCommand(query, con);
                    cmd.Parameters.AddWithValue("@Location", cmbLocation.Text.Trim());
                    // The Turn_UOM column receives the trimmed text of cmbTLocation.
                    cmd.Parameters.AddWithValue("@Turn_UOM", cmbTLocation.Text.Trim());
                    cmd.Parameters.AddWithValue("@Reference_No", txtRefNo.Text.Trim());
                    cmd.Parameters.AddWithValue("@Date", Convert.ToDateTime(dateIssue.Text));
                    cmd.Parameters.AddWithValue("@Remark", txtRemark.Text.Trim());
                    cmd.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[count].Cells[0].Value.ToString());
                    cmd.Parameters.AddWithValue("@Item_Description", dgvTI.Rows[count].Cells[1].Value.ToString());
                    cmd.Parameters.AddWithValue("@UOM", dgvTI.Rows[count].Cells[2].Value.ToString());
                    // Grid values go in as strings, so the server converts them to the column
                    // types. Text it cannot convert raises a SqlException, which ends the save
                    // without a commit.
                    cmd.Parameters.AddWithValue("@Rate", dgvTI.Rows[count].Cells[3].Value.ToString());
                    cmd.Parameters.AddWithValue("@Quantity", dgvTI.Rows[count].Cells[4].Value.ToString());
                    cmd.Parameters.AddWithValue("@Amount", dgvTI.Rows[count].Cells[5].Value.ToString());
                    cmd.Parameters.AddWithValue("@Tax_Code", dgvTI.Rows[count].Cells[6].Value.ToString());
                    cmd.Parameters.AddWithValue("@Item_Remark", dgvTI.Rows[count].Cells[7].Value.ToString());
                    cmd.Parameters.AddWithValue("@Cal_Vat", dgvTI.Rows[count].Cells[8].Value.ToString());
                    cmd.Parameters.AddWithValue("@Cal_Amt", dgvTI.Rows[count].Cells[9].Value.ToString());
                    cmd.Parameters.AddWithValue("@Pur_Cost", dgvTI.Rows[count].Cells[10].Value.ToString());
                    cmd.Parameters.AddWithValue("@Tax_Amt", dgvTI.Rows[count].Cells[11].Value.ToString());
                    cmd.Parameters.AddWithValue("@NonTax_Amt", dgvTI.Rows[count].Cells[12].Value.ToString());
                    cmd.Parameters.AddWithValue("@DiscPer", dgvTI.Rows[count].Cells[13].Value.ToString());
                    cmd.Parameters.AddWithValue("@DiscAmt", dgvTI.Rows[count].Cells[14].Value.ToString());
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Parameters.AddWithValue("@VT", dgvTI.Rows[count].Cells[15].Value.ToString());
                    cmd.Parameters.AddWithValue("@VT_Value", dgvTI.Rows[count].Cells[16].Value.ToString());
                    cmd.Parameters.AddWithValue("@ST", dgvTI.Rows[count].Cells[17].Value.ToString());
                    cmd.Parameters.AddWithValue("@ST_Value", dgvTI.Rows[count].Cells[18].Value.ToString());
                    // From cell 19 on, the code reads FormattedValue, the cell's display text,
                    // instead of Value. Cells 23 and 24 are not read by the insert.
                    cmd.Parameters.AddWithValue("@MRP", dgvTI.Rows[count].Cells[19].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@CessPer", dgvTI.Rows[count].Cells[20].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@CessAmt", dgvTI.Rows[count].Cells[21].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@BARCODE", dgvTI.Rows[count].Cells[22].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@SUOM", dgvTI.Rows[count].Cells[25].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@MUOM", dgvTI.Rows[count].Cells[26].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@UC", dgvTI.Rows[count].Cells[27].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@UnitType", dgvTI.Rows[count].Cells[28].FormattedValue.ToString());
                    // txtRNDVALUE and cmbExtra are header fields, so every row of one issue stores
                    // the same RoundValue and STAX. Each new row gets TISTATUS "Completed".
                    cmd.Parameters.AddWithValue("@RoundValue", txtRNDVALUE.Text.Trim());
                    cmd.Parameters.AddWithValue("@STAX", cmbExtra.Text.Trim());
                    cmd.Parameters.AddWithValue("@TISTATUS", "Completed");
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();

                    // this code is for processed qty in multiple mrp system

                    cmd = new SqlCommand("SP_MANAGETIFLQOH", con);
                    // After a row's insert, SP_MANAGETIFLQOH runs with @Action "1" and then "2"
                    // against cmbLocation. The quantity from cell 4 fills @imfqoh, @imqoh and
                    // @imfreeqty alike, and @ItemType is fixed to "Billed".
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Action", "1");
                    cmd.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[count].Cells[0].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@imfqoh", dgvTI.Rows[count].Cells[4].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@imqoh", dgvTI.Rows[count].Cells[4].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@imfreeqty", dgvTI.Rows[count].Cells[4].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@ItemType", "Billed");
                    cmd.Parameters.AddWithValue("@MRP", dgvTI.Rows[count].Cells[19].FormattedValue.ToString());
                    // Convert.ToDecimal throws FormatException when the formatted UC cell is not
                    // numeric, including when it is empty. That lands in the general catch after
                    // this row's insert, and the whole save is rolled back.
                    cmd.Parameters.AddWithValue("@UC", Convert.ToDecimal(dgvTI.Rows[count].Cells[27].FormattedValue));
                    cmd.Parameters.AddWithValue("@UnitType", dgvTI.Rows[count].Cells[28].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                    cmd.Parameters.AddWithValue("@Location", cmbLocation.Text.Trim());
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();

                    cmd = new SqlCommand("SP_MANAGETIFLQOH", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Action", "2");
                    cmd.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[count].Cells[0].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@imfqoh", dgvTI.Rows[count].Cells[4].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@imqoh", dgvTI.Rows[count].Cells[4].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@imfreeqty", dgvTI.Rows[count].Cells[4].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@ItemType", "Billed");
                    cmd.Parameters.AddWithValue("@MRP", dgvTI.Rows[count].Cells[19].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@UC", Convert.ToDecimal(dgvTI.Rows[count].Cells[27].FormattedValue));
                    cmd.Parameters.AddWithValue("@UnitType", dgvTI.Rows[count].Cells[28].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                    cmd.Parameters.AddWithValue("@Location", cmbLocation.Text.Trim());
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();

                    // Update Receive Location

                    cmd = new SqlCommand("SP_MANAGETITLQOH", con);
                    // The same pair of calls runs through SP_MANAGETITLQOH with cmbTLocation as
                    // @Location. As an example, a 3-row grid runs 3 inserts and 12 procedure calls
                    // in the transaction. In modify mode, 4 procedure calls and the delete come
                    // before them.
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Action", "1");
                    cmd.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[count].Cells[0].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@imfqoh", dgvTI.Rows[count].Cells[4].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@imqoh", dgvTI.Rows[count].Cells[4].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@imfreeqty", dgvTI.Rows[count].Cells[4].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@ItemType", "Billed");
                    cmd.Parameters.AddWithValue("@MRP", dgvTI.Rows[count].Cells[19].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@UC", Convert.ToDecimal(dgvTI.Rows[count].Cells[27].FormattedValue));
                    cmd.Parameters.AddWithValue("@UnitType", dgvTI.Rows[count].Cells[28].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                    cmd.Parameters.AddWithValue("@Location", cmbTLocation.Text.Trim());
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();

                    cmd = new SqlCommand("SP_MANAGETITLQOH", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Action", "2");
                    cmd.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[count].Cells[0].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@imfqoh", dgvTI.Rows[count].Cells[4].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@imqoh", dgvTI.Rows[count].Cells[4].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@imfreeqty", dgvTI.Rows[count].Cells[4].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@ItemType", "Billed");
                    cmd.Parameters.AddWithValue("@MRP", dgvTI.Rows[count].Cells[19].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@UC", Convert.ToDecimal(dgvTI.Rows[count].Cells[27].FormattedValue));
                    cmd.Parameters.AddWithValue("@UnitType", dgvTI.Rows[count].Cells[28].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                    cmd.Parameters.AddWithValue("@Location", cmbTLocation.Text.Trim());
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();
                }
                // Commit runs only after every row has succeeded. The operational log and the
                // series refresh below run only after the commit.
                tran.Commit();
                con.Close();

                // For a new issue, the log entry is "ADD" and GETTISERIES runs before the screen
                // is reset.
                if (rbtnNEW.Checked == true)
                {
                    CAPTUREOPERATIONALLOG("ADD");
                    GETTISERIES();
                }

                // For a modify, the log entry is "MODIFY" and the reference number is blanked.
                // GETRESET does not clear txtRefNo itself.
                if (rbtnMODIFY.Checked == true)
                {
                    CAPTUREOPERATIONALLOG("MODIFY");
                    txtRefNo.Text = "";
                }
                MessageBox.Show("Record Saved Successfully");
                GETRESET();
                return;
            }

            catch (SqlException se)
            {

                // A SqlException from any command lands here. The work is not committed, and the
                // finally block closes con.
                MessageBox.Show(se.Message, "Error 3635", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;

            }
            catch (Exception ex)
            {

                // All other exceptions land here, such as a FormatException from the date or UC
                // conversion, or a NullReferenceException from an empty grid cell.
                MessageBox.Show(ex.Message, "Error 3639", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;

            }
            finally
            {
                // This runs on every exit path, including the early returns after the commit and
                // after the quota refusal.
                con.Close();
            }
        }

        /// <summary>
        /// Only OK closes the form. Cancel leaves it open with its data.
        /// </summary>
        private void btnClose_Click(object sender, System.EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
            {
                this.Close();
            }
        }
        /// <summary>
        /// Every key passes through unchanged. The same holds for txtIRemark below.
        /// </summary>
        private void txtRemark_KeyPress(object sender, KeyPressEventArgs e)
        {

        }

        private void txtIRemark_KeyPress(object sender, KeyPressEventArgs e)
        {

        }

        /// <summary>
        /// Marking every KeyPress handled discards typed characters, so txtTranAmt gets its text
        /// only from code.
        /// </summary>
        private void txtTranAmt_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// In new mode, GETTISERIES runs before GETRESET. In modify mode, the screen is reset and
        /// the reference number is then blanked.
        /// </summary>
        private void btnReset_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (rbtnNEW.Checked == true)
                {
                    GETTISERIES();
                    GETRESET();
                }

                if (rbtnMODIFY.Checked == true)
                {
                    GETRESET();
                    txtRefNo.Text = "";
                }

                return;
            }
            catch (SqlException se)
            {
                // The exception text is built but not shown, so a failure ends the reset without a
                // message.
                se.ToString();
                return;
            }
            catch (Exception ex)
            {
                ex.ToString();
                return;
            }
            finally
            {
                // con is closed whatever path the reset took.
                con.Close();

            }
        }

        /// <summary>
        /// Clears the header totals, the item entry fields and both grids, and re-enables the
        /// location and cmbSTType combos. It does not touch txtRefNo.
        /// </summary>
        private void GETRESET()
        {
            cmbLocation.Enabled = true;
            cmbTLocation.Enabled = true;
            cmbSTType.Enabled = true;
            txtSUBTOTAL.Text = "";
            txtDiscount.Text = "";
            txtNONTAX.Text = "";
            txtTAXAMT.Text = "";
            txtGST.Text = "";
            txtCESS.Text = "";
            txtRNDVALUE.Text = "";
            txtTranAmt.Text = "";
            txtICode.Text = "";
            txtIDescription.Text = "";
            cmbUOM.Text = "";
            txtRate.Text = "";
            // numericUpDown1 goes back to 1, and its ValueChanged handler recomputes txtAmount
            // from the now empty rate as "0".
            numericUpDown1.Value = 1;
            txtAmount.Text = "";
            cmbTSCode.Text = "";
            cmbTLocation.Text = "";
            txtIRemark.Text = "";
            txtRemark.Text = "";
            cmbTLocation.Text = "";
            txtTOTITEM.Text = "";
            txtTIQTY.Text = "";
            // Both DataSource assignments must come before Rows.Clear. DataGridView throws
            // InvalidOperationException when Rows.Clear is called on a data-bound grid.
            dgvTI.DataSource = null;
            dgvQOH.DataSource = null;
            dgvTI.Rows.Clear();
            // After TAXBIND, cell 1 of rows 0 to 12 is zeroed. This requires dgvTAXDETAIL to have
            // at least 13 rows, or the indexer throws ArgumentOutOfRangeException.
            TAXBIND();
            dgvTAXDETAIL.Rows[0].Cells[1].Value = 0;
            dgvTAXDETAIL.Rows[1].Cells[1].Value = 0;
            dgvTAXDETAIL.Rows[2].Cells[1].Value = 0;
            dgvTAXDETAIL.Rows[3].Cells[1].Value = 0;
            dgvTAXDETAIL.Rows[4].Cells[1].Value = 0;
            dgvTAXDETAIL.Rows[5].Cells[1].Value = 0;
            dgvTAXDETAIL.Rows[6].Cells[1].Value = 0;
            dgvTAXDETAIL.Rows[7].Cells[1].Value = 0;
            dgvTAXDETAIL.Rows[8].Cells[1].Value = 0;
            dgvTAXDETAIL.Rows[9].Cells[1].Value = 0;
            dgvTAXDETAIL.Rows[10].Cells[1].Value = 0;
            dgvTAXDETAIL.Rows[11].Cells[1].Value = 0;
            dgvTAXDETAIL.Rows[12].Cells[1].Value = 0;
            cmbLocation.Focus();

        }
        /// <summary>
        /// Cancels the loaded issue. This works only in modify mode; in other modes the handler
        /// does nothing.
        /// </summary>
        private void btnDelete_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (rbtnMODIFY.Checked == true)
                {
                    if (dgvTI.Rows.Count <= 0)
                    {
                        MessageBox.Show("MUST BE ONE ITEM IN A TRANSFER ISSUE");
                    }
                    else
                    {
                        // The select only tests whether rows exist for this reference,
                        // cmbLocation, session and firm. Closing con also ends the open reader.
                        con.Open();
                        query = "select Reference_No from APOS_Transfer_Issue where Reference_No=@Reference_No and Location=@Location and Session=@Session and Firm=@Firm";
                        cmd = new SqlCommand(query, con);
                        cmd.Parameters.AddWithValue("@Reference_No", txtRefNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@Location", cmbLocation.Text.Trim());
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        SqlDataReader rdr = cmd.ExecuteReader();
                        bool exis = rdr != null && rdr.HasRows;
                        con.Close();
                        // If no rows exist or the user picks Cancel, nothing changes and no
                        // message appears.
                        if (exis && MessageBox.Show("Do you want to Delete?", "Delete Record", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                        {
                            // this code is for processed qty in multiple mrp system

                            cmd = new SqlCommand("SP_MANAGETIFLMQOH", con);
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.Parameters.AddWithValue("@Action", "1");
                            cmd.Parameters.AddWithValue("@Reference_No", txtRefNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                            cmd.Parameters.AddWithValue("@MachName", mname);
                            cmd.Parameters.AddWithValue("@POS_Code", defpos);
                            cmd.Parameters.AddWithValue("@Location", cmbLocation.Text.Trim());
                            cmd.Parameters.AddWithValue("@Session", session);
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            // Each procedure call opens and closes con on its own, with no
                            // transaction. If a later step fails, the calls before it stay
                            // applied. The call order and parameters match the modify branch of
                            // btnOk_Click.
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();

                            cmd = new SqlCommand("SP_MANAGETIFLMQOH", con);
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.Parameters.AddWithValue("@Action", "2");
                            cmd.Parameters.AddWithValue("@Reference_No", txtRefNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                            cmd.Parameters.AddWithValue("@MachName", mname);
                            cmd.Parameters.AddWithValue("@POS_Code", defpos);
                            cmd.Parameters.AddWithValue("@Location", cmbLocation.Text.Trim());
                            cmd.Parameters.AddWithValue("@Session", session);
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();

                            // this code is for processed qty in multiple mrp system

                            cmd = new SqlCommand("SP_MANAGETITLMQOH", con);
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.Parameters.AddWithValue("@Action", "1");
                            cmd.Parameters.AddWithValue("@Reference_No", txtRefNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                            cmd.Parameters.AddWithValue("@MachName", mname);
                            cmd.Parameters.AddWithValue("@POS_Code", defpos);
                            cmd.Parameters.AddWithValue("@Location", cmbTLocation.Text.Trim());
                            cmd.Parameters.AddWithValue("@Session", session);
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();

                            cmd = new SqlCommand("SP_MANAGETITLMQOH", con);
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.Parameters.AddWithValue("@Action", "2");
                            cmd.Parameters.AddWithValue("@Reference_No", txtRefNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                            cmd.Parameters.AddWithValue("@MachName", mname);
                            cmd.Parameters.AddWithValue("@POS_Code", defpos);
                            cmd.Parameters.AddWithValue("@Location", cmbTLocation.Text.Trim());
                            cmd.Parameters.AddWithValue("@Session", session);
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();

                            // The rows are not removed. Their TISTATUS becomes "Cancelled", while
                            // a save writes "Completed".
                            query = "update APOS_Transfer_Issue set TISTATUS='Cancelled' where Reference_No=@Reference_No and Location=@Location and Session=@Session and Firm=@Firm ";
                            cmd = new SqlCommand(query, con);
                            cmd.Parameters.AddWithValue("@Reference_No", txtRefNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@Location", cmbLocation.Text.Trim());
                            cmd.Parameters.AddWithValue("@Session", session);
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();
                            // The success message appears before the "DELETE" log entry and the
                            // reset.
                            MessageBox.Show("Transfer Issue Deleted Succesfully");
                            CAPTUREOPERATIONALLOG("DELETE");
                            txtRefNo.Text = "";
                            GETRESET();
                        }
                    }
                }
                return;
            }
            catch (SqlException se)
            {

                // SQL errors show only their message, with no caption. The finally block then
                // closes con.
                MessageBox.Show(se.Message);
                return;

            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message);
                return;

            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// txtAmount becomes rate times quantity. For example, rate "12.5" with a value of 3 gives
        /// "37.5". An empty rate, or text double.TryParse rejects under the current culture, gives
        /// "0".
        /// </summary>
        private void numericUpDown1_ValueChanged(System.Object sender, System.EventArgs e)
        {
            if (string.IsNullOrEmpty(txtRate.Text.Trim()))
            {
                txtAmount.Text = "0";
                return;
            }

            double rate;
            this.txtAmount.Text = double.TryParse(txtRate.Text.Trim(), out rate) ? (rate * Convert.ToDouble(numericUpDown1.Value)).ToString() : "0";
        }

        /// <summary>
        /// Same computation as numericUpDown1_ValueChanged, so editing either the rate or the
        /// quantity keeps txtAmount current.
        /// </summary>
        private void txtRate_TextChanged(System.Object sender, System.EventArgs e)
        {
            if (string.IsNullOrEmpty(txtRate.Text.Trim()))
            {
                txtAmount.Text = "0";
                return;
            }

            double rate;
            this.txtAmount.Text = double.TryParse(txtRate.Text.Trim(), out rate) ? (rate * Convert.ToDouble(numericUpDown1.Value)).ToString() : "0";
        }

        private void toolStripPrint_Click(object sender, EventArgs e)
        {
            // The trimmed reference number is kept in the form field refno before the report form
            // is opened.
            refno = txtRefNo.Text.Trim();
            Report.TransferIssueForm trIssue = new Report.TransferIssueForm();
            delPassData1 dpsd = new delPassData1(trIssue.RDATA);
            // The report form's RDATA method is invoked through a delPassData1 delegate. It
            // receives the cmbLocation control itself, not its text, along with refno, session and
            // firm, before the form is shown.
            dpsd(refno, cmbLocation, session, firm);
            trIssue.Show();
        }

        /// <summary>
        /// Delete is swallowed in cmbLocation. Backspace is not.
        /// </summary>
        private void cmbLocation_KeyDown(object sender, KeyEventArgs e)
        {

            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
            }
        }

        private void cmbTLocation_KeyDown(object sender, KeyEventArgs e)
        {
            // Up and Down hide any validation tooltip left on cmbTLocation. Delete and Backspace
            // are swallowed.
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                tooltip.Hide(cmbTLocation);
            }
            else
            {
                if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Together with txtRefNo_KeyDown, this stops keyboard edits to the reference number:
        /// KeyPress drops typed characters, and KeyDown drops Delete, which raises no KeyPress. The
        /// text is set only by code.
        /// </summary>
        private void txtRefNo_KeyPress(object sender, KeyPressEventArgs e)
        {

            e.Handled = true;
        }

        private void txtRefNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
            }
        }
    }
}
