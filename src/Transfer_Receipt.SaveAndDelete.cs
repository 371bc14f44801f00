/*
 * Saves, modifies, cancels and resets a transfer receipt on this form, and sets the keyboard rules
 * and amount calculation of its entry fields. Saving checks the header and the grid, and in new
 * mode asks SP_CHECKDBCONFIG whether another receipt is allowed. It then writes each grid row to
 * APOS_Transfer_Receipt and passes the row to SP_MANAGETRQOH, all inside one transaction. In
 * modify mode the stored receipt first goes through SP_MANAGETRMQOH and its rows are deleted
 * before the grid is written again. Deleting makes the same SP_MANAGETRMQOH calls without a
 * transaction and marks the rows Cancelled instead of removing them. All database work shares the
 * form's con and cmd fields, and a receipt is identified by reference number, source location,
 * session and firm.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
using ClosedXML.Excel;

namespace POS
{
    public partial class Transfer_Receipt : Form
    {
        /// <summary>
        /// Validates the form, then writes the whole grid as one receipt. The checks run in a fixed
        /// order and stop at the first failure: source location, target location, the two locations
        /// being different, reference number, at least one grid row, and in new mode a transfer
        /// issue number not already used. Any SqlException or other exception is shown in a message
        /// box with its own error caption, and the form is then left unchanged so the user can
        /// retry.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(cmbLocation.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Empty";
                tooltip.Show("Please Select Location", cmbLocation);
                cmbLocation.Focus();
                return;
            }
            if (string.IsNullOrEmpty(cmbTLocation.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Empty";
                tooltip.Show("Please Select Location", cmbTLocation);
                cmbTLocation.Focus();
                return;
            }
            // The comparison is on trimmed text and is case-sensitive, so "Store" and "STORE"
            // count as different locations.
            if (cmbLocation.Text.Trim().Equals(cmbTLocation.Text.Trim()))
            {
                MessageBox.Show("BOTH LOCATION SHOULD NOT BE SAME");
                cmbLocation.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtRefNo.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Empty";
                tooltip.Show("Reference No. should not Empty", txtRefNo);
                txtRefNo.Focus();
                return;
            }
            if (dgvTR.Rows.Count <= 0)
            {
                MessageBox.Show("MUST BE ONE ITEM IN A TRANSFER RECEIPT");
                return;
            }
            // A true result from checkTINO is taken to mean that the imported transfer issue
            // number is already recorded, so a new receipt for it is refused. In modify mode this
            // check is skipped.
            if (rbtnNEW.Checked)
            {
                if (checkTINO() == true)
                {
                    tooltip.ToolTipTitle = "Duplicate";
                    tooltip.Show("Transfer Issue No. Already Exist... Please Import another one", txtTINO);
                    txtTINO.Focus();
                    return;
                }
            }

            try
            {
                if (rbtnNEW.Checked)
                {
                    // The quota check opens and closes con itself and runs before the transaction
                    // begins, so it is not part of the save's rollback. It sends the plan values
                    // tn, plantype and df with the receipt date, and reads the 45-character
                    // @TEXTRETURN output.
                    cmd = new SqlCommand("SP_CHECKDBCONFIG", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Action", "Receipt");
                    cmd.Parameters.AddWithValue("@TN", tn); cmd.Parameters.AddWithValue("@PLANTYPE", plantype); cmd.Parameters.AddWithValue("@DF", df);
                    cmd.Parameters.AddWithValue("@TranDate", Convert.ToDateTime(dateReceipt.Text)); cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm); cmd.Parameters.Add("@TEXTRETURN", SqlDbType.VarChar, 45);
                    cmd.Parameters["@TEXTRETURN"].Direction = ParameterDirection.Output;
                    con.Open(); cmd.ExecuteNonQuery(); con.Close();
                    // Only the exact text "Allow" lets the save go on. A DBNull output turns into
                    // an empty string here and so blocks the save with the limit message.
                    if (cmd.Parameters["@TEXTRETURN"].Value.ToString().Equals("Allow"))
                    {
                        // GETTRCURRSERIES runs only when the quota allows and before any row is
                        // written.
                        GETTRCURRSERIES();
                    }
                    else
                    {
                        MessageBox.Show("You can't create more than " + tn + " Transfer Receipt...For further please contact to administrator...https://vendor.example...");
                        return;
                    }
                }

                con.Open();
                // From here on every command is built with tran. SqlClient refuses to run a
                // command on a connection that has a pending local transaction unless the command
                // is enlisted in it.
                SqlTransaction tran = con.BeginTransaction();
                // In modify mode the stored receipt is passed to SP_MANAGETRMQOH with Action 1 and
                // then Action 2, and its rows are deleted. The grid is then inserted as a fresh
                // copy under the same reference number. These steps share the transaction with the
                // inserts, so a failed re-insert also undoes the delete.
                if (rbtnMODIFY.Checked)
                {
                    cmd = new SqlCommand("SP_MANAGETRMQOH", con, tran);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Action", "1");
                    cmd.Parameters.AddWithValue("@Reference_No", txtRefNo.Text.Trim());
                    cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                    cmd.Parameters.AddWithValue("@MachName", mname);
                    cmd.Parameters.AddWithValue("@POS_Code", defpos);
                    cmd.Parameters.AddWithValue("@Location", cmbLocation.Text.Trim());
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.ExecuteNonQuery();

                    cmd = new SqlCommand("SP_MANAGETRMQOH", con, tran);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Action", "2");
                    cmd.Parameters.AddWithValue("@Reference_No", txtRefNo.Text.Trim());
                    cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                    cmd.Parameters.AddWithValue("@MachName", mname);
                    cmd.Parameters.AddWithValue("@POS_Code", defpos);
                    cmd.Parameters.AddWithValue("@Location", cmbLocation.Text.Trim());
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.ExecuteNonQuery();

                    // The delete is scoped by reference number, source location, session and firm,
                    // the same key the delete button uses. Rows of the same reference number at
                    // another location are not touched.
                    string sql1 = "delete from APOS_Transfer_Receipt where Reference_No=@Reference_No and Location=@Location and Session=@Session and Firm=@Firm";
                    cmd = new SqlCommand(sql1, con, tran);
                    cmd.Parameters.AddWithValue("@Reference_No", txtRefNo.Text.Trim());
                    cmd.Parameters.AddWithValue("@Location", cmbLocation.Text.Trim());
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.ExecuteNonQuery();
                }
                // Each row is inserted and then sent to the stock procedures inside one
                // transaction. If a later row fails, nothing from this save is kept and the
                // stock is left as it was.
                for (int i = 0; i <= dgvTR.Rows.Count - 1; i++)
                {
                    // The target location from cmbTLocation is stored in the Turn_UOM column.
                    // Every row gets the header values (location, reference number, receipt date,
                    // remark, round value, transfer issue number and date, STAX) plus the fixed
                    // status Completed.
                    string sql2 = "insert into APOS_Transfer_Receipt(Location,Turn_UOM,Reference_No,Date,Remark,Item_Code,Item_Description,UOM,Rate,Quantity,Amount,Tax_Structure,Item_Remark,Cal_Vat,Cal_Amt,Pur_Cost,Tax_Amt,NonTax_Amt,DiscPer,DiscAmt,Session,Firm,VT,VT_Value,ST,ST_Value,MRP,CessPer,CessAmt,BARCODE,STAX,TICODE,TIDESC,SUOM,MUOM,UC,UnitType,RoundValue,Transfer_IssueNo,TransferDate,TRSTATUS)" +
                                  "values(@Location,@Turn_UOM,@Reference_No,@Date,@Remark,@Item_Code,@Item_Description,@UOM,@Rate,@Quantity,@Amount,@Tax_Structure,@Item_Remark,@Cal_Vat,@Cal_Amt,@Pur_Cost,@Tax_Amt,@NonTax_Amt,@DiscPer,@DiscAmt,@Session,@Firm,@VT,@VT_Value,@ST,@ST_Value,@MRP,@CessPer,@CessAmt,@BARCODE,@STAX,@TICODE,@TIDESC,@SUOM,@MUOM,@UC,@UnitType,@RoundValue,@Transfer_IssueNo,@TransferDate,@TRSTATUS)";
                    cmd = new SqlCommand(sql2, con, tran);

                    cmd.Parameters.AddWithValue("@Location", cmbLocation.Text.Trim());
                    cmd.Parameters.AddWithValue("@Turn_UOM", cmbTLocation.Text.Trim());
                    cmd.Parameters.AddWithValue("@Reference_No", txtRefNo.Text.Trim());
                    // Convert.ToDateTime parses the picker's text using the current culture. A
                    // value it cannot read throws and ends in the generic error message before
                    // anything is committed.
                    cmd.Parameters.AddWithValue("@Date", Convert.ToDateTime(dateReceipt.Text));
                    cmd.Parameters.AddWithValue("@Remark", txtRemark.Text.Trim());
                    // Cells 0 to 18 are read through Value.ToString(), so an empty cell (null
                    // Value) in these columns throws a NullReferenceException. The outer catch
                    // reports it and the transaction is never committed.
                    cmd.Parameters.AddWithValue("@Item_Code", dgvTR.Rows[i].Cells[0].Value.ToString());
                    cmd.Parameters.AddWithValue("@Item_Description", dgvTR.Rows[i].Cells[1].Value.ToString());
                    cmd.Parameters.AddWithValue("@UOM", dgvTR.Rows[i].Cells[2].Value.ToString());
                    cmd.Parameters.AddWithValue("@Rate", dgvTR.Rows[i].Cells[3].Value.ToString());
                    cmd.Parameters.AddWithValue("@Quantity", dgvTR.Rows[i].Cells[4].Value.ToString());
                    cmd.Parameters.AddWithValue("@Amount", dgvTR.Rows[i].Cells[5].Value.ToString());
                    cmd.Parameters.AddWithValue("@Tax_Structure", dgvTR.Rows[i].Cells[6].Value.ToString());
                    cmd.Parameters.AddWithValue("@Item_Remark", dgvTR.Rows[i].Cells[7].Value.ToString());
                    cmd.Parameters.AddWithValue("@Cal_Vat", dgvTR.Rows[i].Cells[8].Value.ToString());
                    cmd.Parameters.AddWithValue("@Cal_Amt", dgvTR.Rows[i].Cells[9].Value.ToString());
                    cmd.Parameters.AddWithValue("@Pur_Cost", dgvTR.Rows[i].Cells[10].Value.ToString());
                    cmd.Parameters.AddWithValue("@Tax_Amt", dgvTR.Rows[i].Cells[11].Value.ToString());

                    cmd.Parameters.AddWithValue("@DiscPer", dgvTR.Rows[i].Cells[12].Value.ToString());
                    cmd.Parameters.AddWithValue("@DiscAmt", dgvTR.Rows[i].Cells[13].Value.ToString());
                    cmd.Parameters.AddWithValue("@NonTax_Amt", dgvTR.Rows[i].Cells[14].Value.ToString());

                    cmd.Parameters.AddWithValue("@VT", dgvTR.Rows[i].Cells[15].Value.ToString());
                    cmd.Parameters.AddWithValue("@VT_Value", dgvTR.Rows[i].Cells[16].Value.ToString());
                    cmd.Parameters.AddWithValue("@ST", dgvTR.Rows[i].Cells[17].Value.ToString());
                    cmd.Parameters.AddWithValue("@ST_Value", dgvTR.Rows[i].Cells[18].Value.ToString());
                    // Cells 19 onward are read through FormattedValue, the cell's display text,
                    // instead of the raw value.
                    cmd.Parameters.AddWithValue("@MRP", dgvTR.Rows[i].Cells[19].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@CessPer", dgvTR.Rows[i].Cells[20].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@CessAmt", dgvTR.Rows[i].Cells[21].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@BARCODE", dgvTR.Rows[i].Cells[22].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@TICODE", dgvTR.Rows[i].Cells[23].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@TIDESC", dgvTR.Rows[i].Cells[24].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@SUOM", dgvTR.Rows[i].Cells[27].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@MUOM", dgvTR.Rows[i].Cells[28].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@UC", dgvTR.Rows[i].Cells[29].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@UnitType", dgvTR.Rows[i].Cells[30].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@RoundValue", txtRNDVALUE.Text.Trim());

                    cmd.Parameters.AddWithValue("@Transfer_IssueNo", txtTINO.Text.Trim());
                    // Only the date part of dateTI is stored. For example, a picker holding 14:30
                    // on a given day is saved as midnight of that day.
                    cmd.Parameters.AddWithValue("@TransferDate", dateTI.Value.Date);

                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);

                    cmd.Parameters.AddWithValue("@STAX", cmbExtra.Text.Trim());
                    cmd.Parameters.AddWithValue("@TRSTATUS", "Completed");

                    cmd.ExecuteNonQuery();

                    // Each inserted row is passed to SP_MANAGETRQOH twice, with Action 1 and then
                    // Action 2 and otherwise identical parameters. The row's quantity (cell 4) is
                    // sent as @imfqoh, @imqoh and @imfreeqty alike, with ItemType fixed to Billed.
                    cmd = new SqlCommand("SP_MANAGETRQOH", con, tran);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Action", "1");
                    cmd.Parameters.AddWithValue("@Item_Code", dgvTR.Rows[i].Cells[0].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@imfqoh", dgvTR.Rows[i].Cells[4].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@imqoh", dgvTR.Rows[i].Cells[4].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@imfreeqty", dgvTR.Rows[i].Cells[4].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@ItemType", "Billed");
                    cmd.Parameters.AddWithValue("@MRP", dgvTR.Rows[i].Cells[19].FormattedValue.ToString());
                    // UC is converted to decimal, so a unit conversion cell that is not numeric
                    // throws here. This happens after the row's insert, and the whole save is rolled back.
                    cmd.Parameters.AddWithValue("@UC", Convert.ToDecimal(dgvTR.Rows[i].Cells[29].FormattedValue));
                    cmd.Parameters.AddWithValue("@UnitType", dgvTR.Rows[i].Cells[30].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                    cmd.Parameters.AddWithValue("@Location", cmbLocation.Text.Trim());
                    cmd.Parameters.AddWithValue("@Firm", firm);

                    cmd.ExecuteNonQuery();

                    cmd = new SqlCommand("SP_MANAGETRQOH", con, tran);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Action", "2");
                    cmd.Parameters.AddWithValue("@Item_Code", dgvTR.Rows[i].Cells[0].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@imfqoh", dgvTR.Rows[i].Cells[4].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@imqoh", dgvTR.Rows[i].Cells[4].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@imfreeqty", dgvTR.Rows[i].Cells[4].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@ItemType", "Billed");
                    cmd.Parameters.AddWithValue("@MRP", dgvTR.Rows[i].Cells[19].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@UC", Convert.ToDecimal(dgvTR.Rows[i].Cells[29].FormattedValue));
                    cmd.Parameters.AddWithValue("@UnitType", dgvTR.Rows[i].Cells[30].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                    cmd.Parameters.AddWithValue("@Location", cmbLocation.Text.Trim());
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.ExecuteNonQuery();
                }
                // The commit happens only after every row has been inserted and sent to both
                // stored-procedure calls. The logging, series refresh and form clearing below run
                // only after a successful commit.
                tran.Commit();
                con.Close();
                if (rbtnNEW.Checked)
                {
                    // A new receipt is logged as ADD and the series is fetched again. A modified
                    // one is logged as MODIFY and its reference number is cleared, leaving the
                    // form ready for the next lookup.
                    CAPTUREOPERATIONALLOG("ADD");
                    GETTRSERIES();
                }
                if (rbtnMODIFY.Checked)
                {
                    CAPTUREOPERATIONALLOG("MODIFY");
                    txtRefNo.Text = "";
                }
                MessageBox.Show("Record Saved Successfully");

                // After saving, the form is cleared and unlocked the same way as in GETRESET, with
                // the focus on the target location.
                cmbLocation.Enabled = true;
                cmbTLocation.Enabled = true;
                cmbSTType.Enabled = true;
                dgvTR.DataSource = null;
                dgvQOH.DataSource = null;
                dgvTR.Rows.Clear();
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
                txtIRemark.Text = "";
                numericUpDown1.Value = 1;
                txtAmount.Text = "";
                cmbTSCode.Text = "";
                txtRemark.Text = "";
                cmbTLocation.Text = "";
                txtTILOCATION.Text = "";
                txtTINO.Text = "";
                cmbTLocation.Focus();
            }
            catch (SqlException sqe)
            {
                MessageBox.Show(sqe.Message, "Error 3863", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error 3868", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The connection is closed once the saved rows are committed. This Close covers
                // the case where an exception leaves it open, and rolls back uncommitted rows.
                con.Close();
            }
        }

        /// <summary>
        /// Closes the form only when the user confirms with OK. Cancel leaves the form open with
        /// its data intact.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
            {
                this.Close();
            }
        }
        /// <summary>
        /// Blocks any character that is not a letter, whitespace or a control key such as
        /// Backspace. The remark therefore takes no digits or punctuation, and "Rack 12" can only
        /// be typed as "Rack ".
        /// </summary>
        private void txtRemark_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !char.IsLetter(e.KeyChar) && !char.IsWhiteSpace(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Every typed character is discarded, so the transfer amount can only be set by code.
        /// </summary>
        private void txtTranAmt_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Clears the form for the current mode. In new mode it fetches the series again and clears
        /// the entry fields and grids. In modify mode it runs GETRESET and also clears the
        /// reference number. Exceptions are caught without showing any message, and finally closes
        /// con.
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            try
            {
                if (rbtnNEW.Checked)
                {
                    GETTRSERIES();

                    cmbLocation.Enabled = true;
                    cmbTLocation.Enabled = true;
                    cmbSTType.Enabled = true;
                    dgvTR.DataSource = null;
                    dgvQOH.DataSource = null;
                    dgvTR.Rows.Clear();
                    txtRNDVALUE.Text = "";
                    txtTranAmt.Text = "";
                    txtICode.Text = "";
                    txtIDescription.Text = "";
                    cmbUOM.Text = "";
                    txtRate.Text = "";
                    numericUpDown1.Value = 1;
                    txtAmount.Text = "";
                    cmbTSCode.Text = "";
                    txtIRemark.Text = "";
                    cmbTLocation.Text = "";
                    txtTILOCATION.Text = "";
                    txtTINO.Text = "";
                    cmbTLocation.Focus();
                }
                if (rbtnMODIFY.Checked)
                {
                    GETRESET();
                    txtRefNo.Text = "";
                }
            }
            catch (SqlException sqe)
            {
                sqe.ToString();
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
        /// <summary>
        /// Returns the form to an empty state: it re-enables the location and type selectors,
        /// unbinds and empties both grids, blanks the totals and item entry fields, and resets the
        /// quantity to 1. It does not touch txtRefNo, so callers clear that themselves.
        /// </summary>
        private void GETRESET()
        {
            cmbLocation.Enabled = true;
            cmbTLocation.Enabled = true;
            cmbSTType.Enabled = true;
            dgvTR.DataSource = null;
            dgvQOH.DataSource = null;
            dgvTR.Rows.Clear();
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
            numericUpDown1.Value = 1;
            txtAmount.Text = "";
            cmbTSCode.Text = "";
            txtRemark.Text = "";
            txtIRemark.Text = "";
            cmbTLocation.Text = "";
            txtTILOCATION.Text = "";
            txtTINO.Text = "";
            cmbTLocation.Focus();
        }

        /// <summary>
        /// Cancels a stored receipt, and only in modify mode with at least one grid row. It first
        /// checks by reference number, location, session and firm that rows exist. If none are
        /// found, it returns without any message. The existence check runs and con is closed before
        /// the confirmation prompt, so no connection is held open while the user decides.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                if (rbtnMODIFY.Checked)
                {
                    if (dgvTR.Rows.Count <= 0)
                    {
                        MessageBox.Show("MUST BE ONE ITEM IN A TRANSFER RECEIPT");
                    }
                    else
                    {
                        con.Open();
                        string sql3 = "select Reference_No from APOS_Transfer_Receipt where Reference_No=@Reference_No and Location=@Location and Session=@Session and Firm=@Firm";
                        cmd = new SqlCommand(sql3, con);
                        cmd.Parameters.AddWithValue("@Reference_No", txtRefNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@Location", cmbLocation.Text.Trim());
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);

                        SqlDataReader dr = cmd.ExecuteReader();
                        // HasRows is read before con.Close(), because closing the connection also
                        // closes the reader.
                        bool found = dr != null && dr.HasRows == true;
                        con.Close();
                        if (found)
                        {
                            if (MessageBox.Show("Do you want to Delete?", "Delete Record", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                            {
                                // After confirmation, the same SP_MANAGETRMQOH Action 1 and Action
                                // 2 calls as in a modify save run, followed by the status update.
                                // No transaction is used here, and each statement opens and closes
                                // con on its own, so each one is committed as soon as it
                                // completes.
                                cmd = new SqlCommand("SP_MANAGETRMQOH", con);
                                cmd.CommandType = CommandType.StoredProcedure;
                                cmd.Parameters.AddWithValue("@Action", "1");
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

                                cmd = new SqlCommand("SP_MANAGETRMQOH", con);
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

                                // The rows are kept and marked Cancelled instead of being deleted,
                                // unlike the modify path in the save, which removes them.
                                string sql1 = "update APOS_Transfer_Receipt set TRSTATUS='Cancelled' where Reference_No=@Reference_No and Location=@Location and Session=@Session and Firm=@Firm ";
                                cmd = new SqlCommand(sql1, con);
                                cmd.Parameters.AddWithValue("@Reference_No", txtRefNo.Text.Trim());
                                cmd.Parameters.AddWithValue("@Location", cmbLocation.Text.Trim());
                                cmd.Parameters.AddWithValue("@Session", session);
                                cmd.Parameters.AddWithValue("@Firm", firm);
                                con.Open();
                                cmd.ExecuteNonQuery();
                                con.Close();
                                MessageBox.Show("Transfer Receipt Deleted Succesfully");
                                CAPTUREOPERATIONALLOG("DELETE");
                                txtRefNo.Text = "";
                                GETRESET();
                            }
                        }
                    }
                }
            }
            catch (SqlException sqe)
            {
                MessageBox.Show(sqe.Message, "Error 4396", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error 4400", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Recomputes the line amount as rate times quantity whenever the quantity changes. For
        /// example, rate "2.5" with quantity 4 gives "10". An empty rate, or one double.TryParse
        /// cannot read such as "2.5.1", gives "0".
        /// </summary>
        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtRate.Text.Trim()))
            {
                txtAmount.Text = "0";
                return;
            }
            double rate;
            txtAmount.Text = double.TryParse(txtRate.Text.Trim(), out rate) ? (rate * (Convert.ToDouble(numericUpDown1.Value))).ToString() : "0";
        }

        /// <summary>
        /// Uses the same calculation as the quantity handler, so the amount stays current whichever
        /// of the two is edited. For example, typing "12" with quantity 3 shows "36".
        /// </summary>
        private void txtRate_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtRate.Text.Trim()))
            {
                txtAmount.Text = "0";
                return;
            }
            else
            {
                double rate;
                txtAmount.Text = double.TryParse(txtRate.Text.Trim(), out rate) ? (rate * (Convert.ToDouble(numericUpDown1.Value))).ToString() : "0";
            }
        }
        /// <summary>
        /// When opnrate is "Y", only digits, control keys and a single decimal point are accepted:
        /// a second '.' is rejected if the text already has one, as in "12.5". For any other
        /// opnrate value, every character is blocked, so the rate cannot be typed.
        /// </summary>
        private void txtRate_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (opnrate == "Y")
            {
                e.Handled = false;
                if (e.KeyChar == '.')
                {
                    if (txtRate.Text.Contains("."))
                    {
                        e.Handled = true;
                        return;
                    }
                }
                else if ((!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '.'))
                {
                    e.Handled = true;
                    return;
                }
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Stores the trimmed reference number in the refno field, then opens the receipt report.
        /// The cmbLocation control itself is passed, not its text, together with session and firm.
        /// </summary>
        private void toolStripPrint_Click(object sender, EventArgs e)
        {
            refno = txtRefNo.Text.Trim();
            POS.Report.TransferReceiptForm f = new POS.Report.TransferReceiptForm();
            f.RDATA(refno, cmbLocation, session, firm);
            f.Show();
        }

        /// <summary>
        /// Delete does not raise KeyPress because it is not a character, so it is handled here in
        /// KeyDown. This marks it as handled on the source location box.
        /// </summary>
        private void cmbLocation_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode.Equals(Keys.Delete))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Moving through the target locations with Up or Down hides the "Please Select Location"
        /// tooltip that the save check may have shown on this box.
        /// </summary>
        private void cmbTlocation_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode.Equals(Keys.Up) || e.KeyCode.Equals(Keys.Down))
            {
                tooltip.Hide(cmbTLocation);
            }
            if (e.KeyCode.Equals(Keys.Delete))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Every typed character is discarded, so the reference number cannot be typed by hand.
        /// </summary>
        private void txtRefNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void txtRefNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode.Equals(Keys.Delete))
            {
                e.Handled = true;
            }
        }

        private void txtIDescription_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode.Equals(Keys.Delete))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Delete is left to the box only when opnrate is "Y", which matches the KeyPress rule that
        /// makes the rate editable only in that case.
        /// </summary>
        private void txtRate_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode.Equals(Keys.Delete))
            {
                if (opnrate == "Y")
                {
                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Delete is marked as handled on the amount box, which the rate and quantity handlers fill
        /// by calculation.
        /// </summary>
        private void txtAmount_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode.Equals(Keys.Delete))
            {
                e.Handled = true;
            }
        }
    }
}
