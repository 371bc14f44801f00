/*
 * Event handlers for the bill operation form. Typing a bill number into cmbUBBillNo runs three
 * queries that fill the cancelled-bill grid and its amount and customer fields. The two date
 * pickers reload the pending or paid bill lists for the picked day. In the mixed-settlement panel,
 * the cash, credit and cheque boxes keep txtCustCredit equal to the settlement amount minus what
 * they hold. Most other handlers filter keys: some drop every typed character so a box is only
 * filled by code, some accept only a decimal number, and the bill-number boxes upper-case what is
 * typed. The database handlers share the form's con, da, ds and dt fields, replace da and ds for
 * each query, close con in finally, and show SQL errors and other exceptions under separate
 * captions.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace POS
{
    public partial class BillOperation : Form
    {
        /// <summary>
        /// Runs on every edit of the bill number, so partial input usually matches nothing and
        /// clears the view. All three queries filter on the trimmed bill number plus the form's POS
        /// code, location, session and firm. Only the grid and print queries require Bill_Status
        /// 'Cancelled'.
        /// </summary>
        private void cmbUBBillNo_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The customer fields are cleared first because they are only refilled when an
                // APOS_CustBill row exists; otherwise they stay empty.
                this.txtUBCustId.Text = "";
                this.txtUBCustName.Text = "";
                this.cmbUBComments.Text = "";
                // Reads the item lines of the cancelled bill, with the columns in the same order
                // the grid binds them below.
                string cmdText = "select Item_Code,Item_Description,Quantity,MRP,Rate,Discount_Percentage,VAT_Percentage,NetAmount,Type from APOS_Billing where POS_Code=@POS_Code and Bill_No=@Bill_No and Bill_Status='Cancelled' and Location=@Location and Session=@Session and Firm=@Firm";
                this.da = new SqlDataAdapter(cmdText, this.con);
                // The ?? fallback sends an empty string when a form field is null, which simply
                // matches no row. A parameter whose value is null would be treated by SqlClient as
                // not supplied.
                this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.getposcode ?? "");
                this.da.SelectCommand.Parameters.AddWithValue("@Bill_No", this.cmbUBBillNo.Text.Trim());
                this.da.SelectCommand.Parameters.AddWithValue("@Location", this.defloc ?? "");
                this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session ?? "");
                this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                this.dt = new DataTable();
                // Fill opens the connection itself when needed; the finally block closes con on
                // every path.
                this.da.Fill(this.dt);
                if (this.dt.Rows.Count > 0)
                {
                    // With auto-generation off, the grid must already hold at least nine designer
                    // columns. Indexes 0 to 8 are bound by name to the selected fields, and no
                    // other result column is shown. A missing column throws and lands in the
                    // general catch.
                    this.dataGridView4.AutoGenerateColumns = false;
                    this.dataGridView4.Columns[0].Name = "Item_Code";
                    this.dataGridView4.Columns[0].DataPropertyName = "Item_Code";
                    this.dataGridView4.Columns[1].Name = "Item_Description";
                    this.dataGridView4.Columns[1].DataPropertyName = "Item_Description";
                    this.dataGridView4.Columns[2].Name = "Quantity";
                    this.dataGridView4.Columns[2].DataPropertyName = "Quantity";
                    this.dataGridView4.Columns[3].Name = "MRP";
                    this.dataGridView4.Columns[3].DataPropertyName = "MRP";
                    this.dataGridView4.Columns[4].Name = "Rate";
                    this.dataGridView4.Columns[4].DataPropertyName = "Rate";
                    this.dataGridView4.Columns[5].Name = "Discount_Percentage";
                    this.dataGridView4.Columns[5].DataPropertyName = "Discount_Percentage";
                    this.dataGridView4.Columns[6].Name = "VAT_Percentage";
                    this.dataGridView4.Columns[6].DataPropertyName = "VAT_Percentage";
                    this.dataGridView4.Columns[7].Name = "NetAmount";
                    this.dataGridView4.Columns[7].DataPropertyName = "NetAmount";
                    this.dataGridView4.Columns[8].Name = "Type";
                    this.dataGridView4.Columns[8].DataPropertyName = "Type";
                    this.dataGridView4.DataSource = this.dt;
                    // ClearSelection removes the default highlight on the first cell after
                    // binding.
                    this.dataGridView4.ClearSelection();
                }
                else
                {
                    // The binding is removed first because Rows.Clear is only allowed on a grid
                    // that is not data-bound.
                    this.dataGridView4.DataSource = null;
                    this.dataGridView4.Rows.Clear();
                }
                // Reads the cancelled bill's printed amount and settlement mode from
                // APOS_BillPrint.
                string cmdText2 = "select Amount,Sett_Mode from APOS_BillPrint where Bill_No=@Bill_No and Bill_Status='Cancelled' and Location=@Location and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                this.da = new SqlDataAdapter(cmdText2, this.con);
                this.da.SelectCommand.Parameters.AddWithValue("@Bill_No", this.cmbUBBillNo.Text.Trim());
                this.da.SelectCommand.Parameters.AddWithValue("@Location", this.defloc ?? "");
                this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.getposcode ?? "");
                this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session ?? "");
                this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "APOS_BillPrint");
                // When no print record exists, the net amount and settlement mode are cleared.
                if (this.ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                {
                    // Only the first row is read if several match. custsett is a form field, so
                    // the settlement mode outlives this call.
                    this.txtUBNAmt.Text = this.ds.Tables["APOS_BillPrint"].Rows[0]["Amount"].ToString();
                    this.custsett = this.ds.Tables["APOS_BillPrint"].Rows[0]["Sett_Mode"].ToString();
                }
                else
                {
                    this.txtUBNAmt.Text = "";
                    this.custsett = "";
                }
                // Customer details are looked up by bill number and the same session filters, but
                // without a status filter.
                string cmdText3 = "select Cust_Code,Cust_Name,Comments from APOS_CustBill where Bill_No=@Bill_No and Location=@Location and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                this.da = new SqlDataAdapter(cmdText3, this.con);
                this.da.SelectCommand.Parameters.AddWithValue("@Bill_No", this.cmbUBBillNo.Text.Trim());
                this.da.SelectCommand.Parameters.AddWithValue("@Location", this.defloc ?? "");
                this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.getposcode ?? "");
                this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session ?? "");
                this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "APOS_CustBill");
                if (this.ds.Tables["APOS_CustBill"].Rows.Count > 0)
                {
                    // Only the first customer row is used; with none, the fields keep the empty
                    // values set at the top.
                    this.txtUBCustId.Text = this.ds.Tables["APOS_CustBill"].Rows[0]["Cust_Code"].ToString();
                    this.txtUBCustName.Text = this.ds.Tables["APOS_CustBill"].Rows[0]["Cust_Name"].ToString();
                    this.cmbUBComments.Text = this.ds.Tables["APOS_CustBill"].Rows[0]["Comments"].ToString();
                }
            }
            catch (SqlException ex)
            {
                // SqlException is caught before the general case so database errors get their own
                // caption. Either way, fields set by the queries that already ran keep their new
                // values.
                MessageBox.Show(ex.Message.ToString(), "Error 4310", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex2)
            {
                MessageBox.Show(ex2.Message.ToString(), "Error 4317", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // Runs after success or failure, so the shared connection is never left open by
                // this handler.
                this.con.Close();
            }
        }

        /// <summary>
        /// Typing into the comment box hides its tooltip; the key itself is not filtered.
        /// </summary>
        private void cmbComment_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.tooltip.Hide(this.cmbComment);
        }

        /// <summary>
        /// Typing is blocked while the form field no equals 1; for any other value every key
        /// passes.
        /// </summary>
        private void txtVoucher_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (this.no == 1)
            {
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Hides the box's tooltip, then drops the typed character so the value can only be set by
        /// code.
        /// </summary>
        private void txtTSBAmt_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.tooltip.Hide(this.txtTSBAmt);
            e.Handled = true;
        }

        /// <summary>
        /// Dropping every character, Backspace included, makes the box read-only to typing. The
        /// other handlers here that only set Handled follow the same pattern.
        /// </summary>
        private void txtGrossPay_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void cmbCCode_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void txtCName_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void cmbSMode_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void cmbCBank_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Accepts a decimal amount. A '.' passes only if the text has none yet, digits and control
        /// characters such as Backspace pass, and anything else is dropped. Example: with text
        /// "12.5", typing '.' is blocked and typing '7' is accepted.
        /// </summary>
        private void txtTAmt_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.')
            {
                if (this.txtTAmt.Text.Contains("."))
                {
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }
            }
            else if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) && e.KeyChar != '.')
            {
                e.Handled = true;
            }
        }

        private void cmbTBName_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Same decimal filter as txtTAmt, checked against txtCash's own text.
        /// </summary>
        private void txtCash_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.')
            {
                if (this.txtCash.Text.Contains("."))
                {
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }
            }
            else if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) && e.KeyChar != '.')
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same decimal filter, checked against txtCredit's own text.
        /// </summary>
        private void txtCredit_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.')
            {
                if (this.txtCredit.Text.Contains("."))
                {
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }
            }
            else if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) && e.KeyChar != '.')
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// This box and the read-only boxes below get their values only from code, such as
        /// txtUBNAmt in cmbUBBillNo_TextChanged.
        /// </summary>
        private void txtBalAmt_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void txtNTotal_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void txtCCode_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void txtUCName_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void txtNAmt_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void txtUBNAmt_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void txtUBCustId_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void txtUBCustName_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void txtBCId_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void txtBCustName_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void chkMSMode_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chkMSMode.Checked)
            {
                double num;
                // An empty box counts as 0, so a partly filled payment still subtracts correctly.
                if (string.IsNullOrEmpty(this.txtCash.Text.Trim()))
                {
                    num = 0.0;
                }
                else
                {
                    num = Convert.ToDouble(this.txtCash.Text.Trim());
                }
                double num2;
                if (string.IsNullOrEmpty(this.txtCredit.Text.Trim()))
                {
                    num2 = 0.0;
                }
                else
                {
                    num2 = Convert.ToDouble(this.txtCredit.Text.Trim());
                }
                if (!string.IsNullOrEmpty(this.txtCustCredit.Text.Trim()))
                {
                    Convert.ToDouble(this.txtCustCredit.Text.Trim());
                }
                double num3;
                if (string.IsNullOrEmpty(this.txtCheque.Text.Trim()))
                {
                    num3 = 0.0;
                }
                else
                {
                    num3 = Convert.ToDouble(this.txtCheque.Text.Trim());
                }
                if ((this.txtCash.Text.Trim() == "" || this.txtCredit.Text.Trim() == "" || this.txtCustCredit.Text.Trim() == "" || this.txtCheque.Text.Trim() == ""))
                {
                    this.txtCustCredit.Text = this.txtCustCredit.Text.Trim();
                }
                // All three checks write the same value, so txtCustCredit is recomputed once any
                // of cash, credit or cheque holds text; if all three are empty it keeps its text.
                // Example: txtSAmt 1000, cash 600, credit 300 and cheque empty give 1000 - 600 -
                // 300 - 0 = 100.
                if (this.txtCash.Text.Trim() != "")
                {
                    this.txtCustCredit.Text = (Convert.ToDouble(this.txtSAmt.Text.Trim()) - num - num2 - num3).ToString();
                }
                if (this.txtCredit.Text.Trim() != "")
                {
                    this.txtCustCredit.Text = (Convert.ToDouble(this.txtSAmt.Text.Trim()) - num - num2 - num3).ToString();
                }
                if (this.txtCheque.Text.Trim() != "")
                {
                    this.txtCustCredit.Text = (Convert.ToDouble(this.txtSAmt.Text.Trim()) - num - num2 - num3).ToString();
                }
                // The boxes are shown after the value is set, so they appear already filled.
                this.label11.Visible = true;
                this.label22.Visible = true;
                this.label23.Visible = true;
                this.label21.Visible = true;
                this.txtCash.Visible = true;
                this.txtCredit.Visible = true;
                this.txtCustCredit.Visible = true;
                this.txtCheque.Visible = true;
            }
            else
            {
                // Besides hiding the boxes, their text is emptied so a later check recomputes from
                // empty boxes rather than old amounts.
                this.label11.Visible = false;
                this.label22.Visible = false;
                this.label23.Visible = false;
                this.label21.Visible = false;
                this.txtCash.Visible = false;
                this.txtCredit.Visible = false;
                this.txtCustCredit.Visible = false;
                this.txtCheque.Visible = false;
                this.txtCash.Text = "";
                this.txtCredit.Text = "";
                this.txtCustCredit.Text = "";
                this.txtCheque.Text = "";
            }
        }

        /// <summary>
        /// Opens the English help document from a fixed installation path through Help.ShowHelp.
        /// </summary>
        private void englishToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, "C:\\Program Files\\Contoso Software\\Contoso Store\\English Help\\Bill Operation English.docx");
        }

        /// <summary>
        /// Opens the Hindi help document from a fixed installation path through Help.ShowHelp.
        /// </summary>
        private void hindiToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, "C:\\Program Files\\Contoso Software\\Contoso Store\\Hindi Help\\Bill Operation.docx");
        }

        /// <summary>
        /// Allows digits, control characters and '.'. Unlike the amount boxes above, this filter
        /// does not look at dots already in the text.
        /// </summary>
        private void txtSAmt_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '.')
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Upper-cases each typed character in place, so 'b' becomes 'B'. ToUpper uses the current
        /// culture and leaves digits and control keys unchanged.
        /// </summary>
        private void cmbBillNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.KeyChar = e.KeyChar.ToString().ToUpper()[0];
        }

        /// <summary>
        /// The POS combo boxes reject all typing, so their values come from selection or code.
        /// </summary>
        private void cmbPOS_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void cmbUPOS_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Hides the tooltip, then upper-cases the key the same way cmbBillNo_KeyPress does.
        /// </summary>
        private void cmbUBillNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.tooltip.Hide(this.cmbUBillNo);
            e.KeyChar = e.KeyChar.ToString().ToUpper()[0];
        }

        private void cmbBPOS_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Same tooltip hiding and upper-casing, for cmbBBillNo.
        /// </summary>
        private void cmbBBillNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.tooltip.Hide(this.cmbBBillNo);
            e.KeyChar = e.KeyChar.ToString().ToUpper()[0];
        }

        private void cmbUBPOS_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Same tooltip hiding and upper-casing, for cmbUBBillNo; upper-casing feeds
        /// cmbUBBillNo_TextChanged the capitalised bill number it searches for.
        /// </summary>
        private void cmbUBBillNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.tooltip.Hide(this.cmbUBBillNo);
            e.KeyChar = e.KeyChar.ToString().ToUpper()[0];
        }

        /// <summary>
        /// Only for user level "T" or "Admin", this reloads cmbBillNo with the day's pending bills
        /// of Sett_Type 'Bill' and clears the payment fields. For any other level nothing is
        /// queried and only the finally block runs.
        /// </summary>
        private void dateTimePicker1_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.userlevel == "T" || this.userlevel == "Admin")
                {
                    // The ORDER BY gives numeric order within each prefix. It blanks out the row's
                    // Prefix with equal-length spaces so digits inside the prefix are skipped,
                    // then finds the first digit, sorts by the text before it, and sorts next by
                    // the rest converted to INT. Example: Prefix 'P1' and Bill_No 'P17' become '
                    // 7', so the first digit is at 3 and the sort key is 'P1' then 7, placing
                    // 'P17' before 'P110'. A Bill_No with no digit, or with non-digits after the
                    // first digit, makes the query fail with a SqlException.
                    string cmdText = "select Bill_No from APOS_Billprint where POS_Code=@POS_Code and Sett_Type='Bill' and Bill_Status='Pending' and Date=@Date and Session=@Session and Firm=@Firm order by LEFT(Bill_No,PATINDEX('%[0-9]%',REPLACE(Bill_No,Prefix,SPACE(Len(Prefix))))-1), CONVERT(INT,SUBSTRING(Bill_No,PATINDEX('%[0-9]%',REPLACE(Bill_No,Prefix,SPACE(Len(Prefix)))),LEN(Bill_No)))";
                    this.da = new SqlDataAdapter(cmdText, this.con);
                    // The date is parsed from the picker's displayed text with the current
                    // culture, so the picker's format must be one Convert.ToDateTime can read.
                    this.da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(this.dateTimePicker1.Text));
                    this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.getposcode);
                    this.da.SelectCommand.Parameters.AddWithValue("@Location", this.defloc);
                    this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session);
                    this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                    this.ds = new DataSet();
                    this.da.Fill(this.ds, "APOS_Billprint");
                    if (this.ds.Tables["APOS_Billprint"].Rows.Count > 0)
                    {
                        this.cmbBillNo.DataSource = this.ds.Tables["APOS_Billprint"];
                        this.cmbBillNo.DisplayMember = "Bill_No";
                        // SelectedIndex -1 leaves no bill chosen after binding, so the user must
                        // pick one.
                        this.cmbBillNo.SelectedIndex = -1;
                    }
                    else
                    {
                        // With no pending bills for the date, the combo box is unbound.
                        this.cmbBillNo.DataSource = null;
                    }
                    // These fields are cleared whether or not any bill was found, so values from
                    // the previously picked date do not remain.
                    this.txtGrossPay.Text = "";
                    this.txtBalAmt.Text = "";
                    this.txtSAmt.Text = "";
                    this.txtTSBAmt.Text = "";
                    this.txtTAmt.Text = "";
                    this.cmbCCode.Text = "";
                    this.txtCName.Text = "";
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "Error 4869", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex2)
            {
                MessageBox.Show(ex2.Message, "Error 4873", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                this.con.Close();
            }
        }

        /// <summary>
        /// Works like dateTimePicker1_ValueChanged but loads bills with Bill_Status 'Paid' into
        /// cmbUBillNo. It also unbinds dataGridView2 and clears the bill number, total, customer
        /// and comment fields.
        /// </summary>
        private void dateTimePicker2_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.userlevel == "T" || this.userlevel == "Admin")
                {
                    string cmdText = "select Bill_No from APOS_BillPrint where POS_Code=@POS_Code and Sett_Type='Bill' and Bill_Status='Paid' and Date=@Date and Session=@Session and Firm=@Firm order by LEFT(Bill_No,PATINDEX('%[0-9]%',REPLACE(Bill_No,Prefix,SPACE(Len(Prefix))))-1), CONVERT(INT,SUBSTRING(Bill_No,PATINDEX('%[0-9]%',REPLACE(Bill_No,Prefix,SPACE(Len(Prefix)))),LEN(Bill_No)))";
                    this.da = new SqlDataAdapter(cmdText, this.con);
                    this.da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(this.dateTimePicker2.Text));
                    this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.getposcode);
                    this.da.SelectCommand.Parameters.AddWithValue("@Location", this.defloc);
                    this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session);
                    this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                    this.ds = new DataSet();
                    this.da.Fill(this.ds, "APOS_BillPrint");
                    if (this.ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        this.cmbUBillNo.DataSource = this.ds.Tables["APOS_BillPrint"];
                        this.cmbUBillNo.DisplayMember = "Bill_No";
                        this.cmbUBillNo.SelectedIndex = -1;
                    }
                    else
                    {
                        this.cmbUBillNo.DataSource = null;
                    }
                    this.dataGridView2.DataSource = null;
                    // Resetting Text after binding keeps the edit area empty even if the combo box
                    // would otherwise show an item.
                    this.cmbUBillNo.Text = "";
                    this.txtNTotal.Text = "";
                    this.txtCCode.Text = "";
                    this.txtUCName.Text = "";
                    this.cmbComment.Text = "";
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "Error 4917", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex2)
            {
                MessageBox.Show(ex2.Message, "Error 4921", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                this.con.Close();
            }
        }

        /// <summary>
        /// Same decimal filter, checked against txtCustCredit's own text.
        /// </summary>
        private void txtCustCredit_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.')
            {
                if (this.txtCustCredit.Text.Contains("."))
                {
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }
            }
            else if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) && e.KeyChar != '.')
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same decimal filter, checked against txtCheque's own text, with the two character tests
        /// in the other order.
        /// </summary>
        private void txtCheque_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.')
            {
                if (this.txtCheque.Text.Contains("."))
                {
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }
            }
            else if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '.')
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Marks Delete and Backspace key-downs as handled. This handler and the KeyDown handlers
        /// below pair with the KeyPress handlers that drop typed characters on the same controls.
        /// </summary>
        private void cmbPOS_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void cmbBillNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void txtGrossPay_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void txtBalAmt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void txtVoucher_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void txtSAmt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void txtTSBAmt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void cmbCCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void txtCName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void cmbUPOS_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void txtNTotal_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void txtCCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void txtUCName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void cmbBPOS_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void txtNAmt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void txtBCId_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void txtBCustName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void cmbUBPOS_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Only Delete is checked here; Backspace is left to txtUBNAmt_KeyPress, which drops every
        /// character.
        /// </summary>
        private void txtUBNAmt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
            }
        }

        private void txtUBCustId_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void txtUBCustName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void cmbBBillNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// On each edit of the cash box, this recomputes txtCustCredit from txtSAmt minus cash,
        /// credit and cheque, using the same steps as chkMSMode_CheckedChanged. Here any exception
        /// is caught and ignored, so while the text does not parse, txtCustCredit keeps its last
        /// value.
        /// </summary>
        private void txtCash_TextChanged(object sender, EventArgs e)
        {
            try
            {
                double num;
                if (string.IsNullOrEmpty(this.txtCash.Text.Trim()))
                {
                    num = 0.0;
                }
                else
                {
                    num = Convert.ToDouble(this.txtCash.Text.Trim());
                }
                double num2;
                if (string.IsNullOrEmpty(this.txtCredit.Text.Trim()))
                {
                    num2 = 0.0;
                }
                else
                {
                    num2 = Convert.ToDouble(this.txtCredit.Text.Trim());
                }
                if (!string.IsNullOrEmpty(this.txtCustCredit.Text.Trim()))
                {
                    Convert.ToDouble(this.txtCustCredit.Text.Trim());
                }
                double num3;
                if (string.IsNullOrEmpty(this.txtCheque.Text.Trim()))
                {
                    num3 = 0.0;
                }
                else
                {
                    num3 = Convert.ToDouble(this.txtCheque.Text.Trim());
                }
                if ((this.txtCash.Text.Trim() == "" || this.txtCredit.Text.Trim() == "" || this.txtCustCredit.Text.Trim() == "" || this.txtCheque.Text.Trim() == ""))
                {
                    this.txtCustCredit.Text = this.txtCustCredit.Text.Trim();
                }
                // Example: txtSAmt 500, cash changed to 200, credit 150 and cheque empty give 500
                // - 200 - 150 - 0 = 150.
                if (this.txtCash.Text.Trim() != "")
                {
                    this.txtCustCredit.Text = (Convert.ToDouble(this.txtSAmt.Text.Trim()) - num - num2 - num3).ToString();
                }
                if (this.txtCredit.Text.Trim() != "")
                {
                    this.txtCustCredit.Text = (Convert.ToDouble(this.txtSAmt.Text.Trim()) - num - num2 - num3).ToString();
                }
                if (this.txtCheque.Text.Trim() != "")
                {
                    this.txtCustCredit.Text = (Convert.ToDouble(this.txtSAmt.Text.Trim()) - num - num2 - num3).ToString();
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Runs the same recomputation when the credit box changes, so credit and cash edits keep
        /// txtCustCredit current in the same way.
        /// </summary>
        private void txtCredit_TextChanged(object sender, EventArgs e)
        {
            try
            {
                double num;
                if (string.IsNullOrEmpty(this.txtCash.Text.Trim()))
                {
                    num = 0.0;
                }
                else
                {
                    num = Convert.ToDouble(this.txtCash.Text.Trim());
                }
                double num2;
                if (string.IsNullOrEmpty(this.txtCredit.Text.Trim()))
                {
                    num2 = 0.0;
                }
                else
                {
                    num2 = Convert.ToDouble(this.txtCredit.Text.Trim());
                }
                if (!string.IsNullOrEmpty(this.txtCustCredit.Text.Trim()))
                {
                    Convert.ToDouble(this.txtCustCredit.Text.Trim());
                }
                double num3;
                if (string.IsNullOrEmpty(this.txtCheque.Text.Trim()))
                {
                    num3 = 0.0;
                }
                else
                {
                    num3 = Convert.ToDouble(this.txtCheque.Text.Trim());
                }
                if ((this.txtCash.Text.Trim() == "" || this.txtCredit.Text.Trim() == "" || this.txtCustCredit.Text.Trim() == "" || this.txtCheque.Text.Trim() == ""))
                {
                    this.txtCustCredit.Text = this.txtCustCredit.Text.Trim();
                }
                // As in the cash handler, any one of cash, credit or cheque holding text is enough
                // to trigger the recompute.
                if (this.txtCash.Text.Trim() != "")
                {
                    this.txtCustCredit.Text = (Convert.ToDouble(this.txtSAmt.Text.Trim()) - num - num2 - num3).ToString();
                }
                if (this.txtCredit.Text.Trim() != "")
                {
                    this.txtCustCredit.Text = (Convert.ToDouble(this.txtSAmt.Text.Trim()) - num - num2 - num3).ToString();
                }
                if (this.txtCheque.Text.Trim() != "")
                {
                    this.txtCustCredit.Text = (Convert.ToDouble(this.txtSAmt.Text.Trim()) - num - num2 - num3).ToString();
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Runs the same recomputation when txtCustCredit itself changes. Whenever cash, credit or
        /// cheque holds text, a value typed here is replaced by txtSAmt minus those three.
        /// </summary>
        private void txtCustCredit_TextChanged(object sender, EventArgs e)
        {
            try
            {
                double num;
                if (string.IsNullOrEmpty(this.txtCash.Text.Trim()))
                {
                    num = 0.0;
                }
                else
                {
                    num = Convert.ToDouble(this.txtCash.Text.Trim());
                }
                double num2;
                if (string.IsNullOrEmpty(this.txtCredit.Text.Trim()))
                {
                    num2 = 0.0;
                }
                else
                {
                    num2 = Convert.ToDouble(this.txtCredit.Text.Trim());
                }
                if (!string.IsNullOrEmpty(this.txtCustCredit.Text.Trim()))
                {
                    Convert.ToDouble(this.txtCustCredit.Text.Trim());
                }
                double num3;
                if (string.IsNullOrEmpty(this.txtCheque.Text.Trim()))
                {
                    num3 = 0.0;
                }
                else
                {
                    num3 = Convert.ToDouble(this.txtCheque.Text.Trim());
                }
                if ((this.txtCash.Text.Trim() == "" || this.txtCredit.Text.Trim() == "" || this.txtCustCredit.Text.Trim() == "" || this.txtCheque.Text.Trim() == ""))
                {
                    // When cash, credit and cheque are all empty, only this trim applies, so a
                    // value typed here stays as entered apart from surrounding spaces.
                    this.txtCustCredit.Text = this.txtCustCredit.Text.Trim();
                }
                if (this.txtCash.Text.Trim() != "")
                {
                    this.txtCustCredit.Text = (Convert.ToDouble(this.txtSAmt.Text.Trim()) - num - num2 - num3).ToString();
                }
                if (this.txtCredit.Text.Trim() != "")
                {
                    this.txtCustCredit.Text = (Convert.ToDouble(this.txtSAmt.Text.Trim()) - num - num2 - num3).ToString();
                }
                if (this.txtCheque.Text.Trim() != "")
                {
                    this.txtCustCredit.Text = (Convert.ToDouble(this.txtSAmt.Text.Trim()) - num - num2 - num3).ToString();
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }
    }
}
