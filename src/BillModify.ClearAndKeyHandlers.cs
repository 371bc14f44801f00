/*
 * Resets the bill-modification form and drives it from the keyboard. Two clear routines wipe the
 * grids, totals, loyalty labels and payment state: one for a fresh start and one used after the
 * bill date changes, which first reloads the open bill numbers. The form-level KeyDown handler
 * moves Enter through the item entry boxes (code, MRP, rate, quantity) and maps function and Ctrl
 * keys to lookups, row edit or delete, tax and discount toggles, and closing. Deleting a row
 * rebuilds every bill total from the remaining grid rows, applies the round-off rule and renumbers
 * serial numbers. The remaining handlers stop the total and code boxes from accepting typing or
 * Delete.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;

namespace POS
{
    public partial class BillModify : Form
    {
        /// <summary>
        /// Full reset of the form. It clears the three bill grids, every total box, the loyalty
        /// labels and the cached payment fields (cheque, bank, transaction, due flag) back to empty
        /// or zero. It leaves both save buttons disabled and hides the three popup lists, then
        /// rebinds invoice types, runs the discount check and focuses the bill number box. Unlike
        /// getdateClear, it also clears the customer and consignee codes and refpad. It leaves the
        /// contact, card, GSTIN and email boxes as they are.
        /// </summary>
        public void getClear()
        {
            dgvBILL.DataSource = null;
            dgvITEMGROUPDISC.DataSource = null;
            dgvITEMTAXGROUP.DataSource = null;
            txtNAmt.Text = "";
            cmbReason.Text = "";
            cmbBillNo.Text = "";
            txtBillNo.Text = "";
            txtSTotal.Text = "";
            txtDiscount.Text = "";
            txtTaxAmt.Text = "";
            txtVAT.Text = "";
            txtNAmount.Text = "";
            txtCess.Text = "";
            txtSGST.Text = "";
            txtCGST.Text = "";
            txtIGST.Text = "";
            txtCNNO.Text = "";
            txtCOUCODE.Text = "";
            txtSP.Text = "";
            PRODUCTPIC.Image = null;
            chkRCM.Checked = false;

            lblMRP.Text = "0.00";
            lblPurCost.Text = "0.00";
            lblStock.Text = "0";
            lblFreeQty.Text = "0";
            lblCurrQOH.Text = "0";

            lblCardValue.Text = "";
            lblCardPoint.Text = "";
            lblPointDisc.Text = "";
            lblPointDiscAmt.Text = "";
            lblPoint.Text = "";
            lblPointType.Text = "";
            lblLoyaltyPayment.Text = "";
            lblMemType.Text = "";
            // statetype goes back to INTRA, the same default that getdateClear sets.
            statetype = "INTRA";
            txtCCode.Text = "";
            txtConsCustCode.Text = "";

            chkActConsignee.Checked = false;
            txtPoint.Text = "";
            txtDPoint.Text = "";
            txtGAMT.Text = "";
            chequeno = "";
            transactionno = "";
            chqbankname = "";
            banknm = "";
            paymentdue = "N";
            buyerorderno = "";
            // These point and discount fields are strings holding formatted "0.00" text, while
            // totamt and calpoint below are numeric.
            pdiscount = "0.00";
            lesspoint = "0.00";
            point = "0.00";
            totalpoint = "0.00";
            totamt = 0.00;
            calpoint = 0;
            txtRemark.Text = "";            
            refpad = "0";

            // Tax panel off, matching the Ctrl+2 shortcut in Bill_Modify_KeyDown.
            ceLearningToggleTax.IsOn = false;
            grpTAX.Visible = false;
            rbtnFixed.Checked = false;
            rbtnpercent.Checked = false;
            chkMSMode.Checked = false;

            btnSave.Enabled = false;
            btnSavePrint.Enabled = false;

            // The three popup lists are emptied and hidden. While any of them is visible,
            // Bill_Modify_KeyDown ignores every key.
            dgvProductList.DataSource = null;
            dgvProductList.Visible = false;

            dgvILEmployeeList.DataSource = null;
            dgvILEmployeeList.Visible = false;

            dgvEmployeeList.DataSource = null;
            dgvEmployeeList.Visible = false;

            // Invoice types are rebound only in this full reset, not in getdateClear. DISCCHECK
            // runs in both.
            BINDINVOICETYPE();
            DISCCHECK();

            cmbBillNo.Focus();
        }

        /// <summary>
        /// Reset called from DTCHANGE after the bill number list is rebound for a new date. It
        /// clears the same grids, totals, loyalty and payment state as getClear, plus the contact
        /// number, card, GSTIN and email boxes. It leaves the customer and consignee codes,
        /// chkActConsignee, refpad and the popup lists alone, does not rebind invoice types and
        /// does not move focus.
        /// </summary>
        private void getdateClear()
        {
            dgvBILL.DataSource = null;
            dgvITEMGROUPDISC.DataSource = null;
            dgvITEMTAXGROUP.DataSource = null;
            txtNAmt.Text = "";
            cmbReason.Text = "";
            cmbBillNo.Text = "";
            txtBillNo.Text = "";
            txtSTotal.Text = "";
            txtDiscount.Text = "";
            txtTaxAmt.Text = "";
            txtVAT.Text = "";
            txtNAmount.Text = "";
            txtCess.Text = "";
            txtSGST.Text = "";
            txtCGST.Text = "";
            txtIGST.Text = "";
            txtCNNO.Text = "";
            txtCOUCODE.Text = "";
            txtSP.Text = "";
            PRODUCTPIC.Image = null;
            chkRCM.Checked = false;

            lblMRP.Text = "0.00";
            lblPurCost.Text = "0.00";
            lblStock.Text = "0";
            lblFreeQty.Text = "0";
            lblCurrQOH.Text = "0";

            lblCardValue.Text = "";
            lblCardPoint.Text = "";
            lblPointDisc.Text = "";
            lblPointDiscAmt.Text = "";
            lblPoint.Text = "";
            lblPointType.Text = "";
            lblLoyaltyPayment.Text = "";
            lblMemType.Text = "";
            statetype = "INTRA";
            txtContactNo.Text = "";
            txtCard.Text = "";
            txtGSTINNO.Text = "";
            txtEMAILID.Text = "";
            txtPoint.Text = "";
            txtDPoint.Text = "";
            txtGAMT.Text = "";
            chequeno = "";
            transactionno = "";
            chqbankname = "";
            banknm = "";
            paymentdue = "N";
            buyerorderno = "";
            pdiscount = "0.00";
            lesspoint = "0.00";
            point = "0.00";
            totalpoint = "0.00";
            totamt = 0.00;
            calpoint = 0;
            txtRemark.Text = "";

            ceLearningToggleTax.IsOn = false;
            grpTAX.Visible = false;
            rbtnFixed.Checked = false;
            rbtnpercent.Checked = false;
            chkMSMode.Checked = false;             

            btnSave.Enabled = false;
            btnSavePrint.Enabled = false;
            DISCCHECK();
        }

        /// <summary>
        /// The New command is simply a full reset through getClear.
        /// </summary>
        private void New_Click(object sender, EventArgs e)
        {
            getClear();
        }

        /// <summary>
        /// Typing in the item code box dismisses its tooltip.
        /// </summary>
        private void txtCode_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(txtCode);
        }

        /// <summary>
        /// Central keyboard router for the form. It does nothing while any of the three popup lists
        /// is visible, so those lists keep the keys. An if/else chain handles Enter for the focused
        /// entry box. Independent checks after it handle Escape, F1 to F3, F7, F8, the arrows and
        /// the Ctrl+digit shortcuts, whatever control has focus. The Enter branches that return
        /// early skip those checks, none of which test Enter.
        /// </summary>
        private void Bill_Modify_KeyDown(object sender, KeyEventArgs e)
        {
            if (!dgvProductList.Visible && !dgvILEmployeeList.Visible && !dgvEmployeeList.Visible)
            {
                if (txtCode.Focused)
                {
                    if (e.KeyCode == Keys.Enter)
                    {
                        // An empty code on Enter sends focus to btnnextbill instead of the item
                        // detail boxes.
                        if (string.IsNullOrEmpty(txtCode.Text.Trim()))
                        {
                            btnnextbill.Focus();
                            return;
                        }
                        // SuppressKeyPress stops the Enter from also reaching the focused box as a
                        // character.
                        e.SuppressKeyPress = true;
                        if (string.IsNullOrEmpty(txtCode.Text.Trim()))
                        {
                            txtCode.Focus();
                            return;
                        }
                        // With crate "Y" focus goes to the MRP box. Otherwise it goes to the
                        // quantity box with its whole value selected, so typing a number replaces
                        // it.
                        if (crate == "Y")
                        {
                            txtMRP.Focus();
                            return;
                        }
                        numericUpDown3.Focus();
                        numericUpDown3.Select(0, numericUpDown3.Value.ToString().Length);
                        return;
                    }
                }
                else if (txtMRP.Focused)
                {
                    // Enter on the MRP box looks up alternative rates for this item code, MRP,
                    // location and firm in APOS_TempRate. The query uses the shared da and ds
                    // fields, so whatever DataSet ds held before is replaced.
                    if (e.KeyCode == Keys.Enter)
                    {
                        string selectCommandText = "select Rate_F,Rate_S,Rate_T from APOS_TempRate where MRP=@MRP and Location=@Location and Firm=@Firm and Item_Code=@Item_Code";
                        da = new SqlDataAdapter(selectCommandText, con);
                        da.SelectCommand.Parameters.AddWithValue("@Item_Code", txtCode.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@MRP", txtMRP.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        ds = new DataSet();
                        da.Fill(ds);
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            // Only the first matching row is read. If the text of Rate_S or of
                            // Rate_T is anything other than "0", the rate list dialog opens. The
                            // comparison is on text, not on numeric value.
                            if (ds.Tables[0].Rows[0]["Rate_S"].ToString() != "0" || ds.Tables[0].Rows[0]["Rate_T"].ToString() != "0")
                            {
                                // The dialog receives its inputs through the delPassRate delegate
                                // bound to rATELIST.DATA before it is shown. Focus is moved to
                                // txtRate before the modal ShowDialog, so it sits there when the
                                // dialog closes.
                                var rATELIST = new RATELIST(this);                                
                                var sendDataS = new delPassRate(rATELIST.DATA);
                                sendDataS(txtCode, txtMRP, getposcode, defloc, firm, session, ratetext);
                                rATELIST.Owner = this;
                                txtRate.Focus();
                               
                                rATELIST.ShowDialog();
                                return;
                            }
                            // Without extra rates, focus goes to txtRate when crate is "Y",
                            // otherwise to the quantity box with its value selected.
                            if (ae == "True")
                            {
                                if (crate == "Y")
                                {
                                    txtRate.Focus();
                                    return;
                                }
                                numericUpDown3.Focus();
                                numericUpDown3.Select(0, numericUpDown3.Value.ToString().Length);
                                return;
                            }
                            if (crate == "Y")
                            {
                                txtRate.Focus();
                                return;
                            }
                            numericUpDown3.Focus();
                            numericUpDown3.Select(0, numericUpDown3.Value.ToString().Length);
                            return;
                        }
                        // Same routing when no APOS_TempRate row matches at all.
                        if (ae == "True")
                        {
                            if (crate == "Y")
                            {
                                txtRate.Focus();
                                return;
                            }
                            numericUpDown3.Focus();
                            numericUpDown3.Select(0, numericUpDown3.Value.ToString().Length);
                            return;
                        }
                        if (crate == "Y")
                        {
                            txtRate.Focus();
                            return;
                        }
                        numericUpDown3.Focus();
                        numericUpDown3.Select(0, numericUpDown3.Value.ToString().Length);
                        return;
                    }
                }
                else if (ae == "True")
                {
                    // When ae is "True", Enter on numericUpDown3 or txtDisc clicks btnNext at
                    // once, and Enter on any other control moves focus on.
                    if (numericUpDown3.Focused)
                    {
                        if (e.KeyCode == Keys.Enter)
                        {
                            btnNext.PerformClick();
                        }
                    }
                    else if (txtDisc.Focused)
                    {
                        if (e.KeyCode == Keys.Enter)
                        {
                            btnNext.PerformClick();
                        }
                    }
                    else if (e.KeyCode == Keys.Enter)
                    {
                        // Enter elsewhere acts like Tab. SelectNextControl moves forward through
                        // tab-stop controls, including nested containers, and wraps at the end.
                        // SuppressKeyPress keeps the Enter out of the control.
                        e.SuppressKeyPress = true;
                        SelectNextControl(ActiveControl, true, true, true, true);
                    }
                }
                else if (e.KeyCode == Keys.Enter)
                {
                    // When ae is not "True", Enter acts like Tab everywhere, including on the
                    // quantity and discount boxes.
                    e.SuppressKeyPress = true;
                    SelectNextControl(ActiveControl, true, true, true, true);
                }
                // Escape asks before closing. When a bill number is loaded but the grid has no
                // rows, closing is refused with a message instead. When no bill is loaded, the
                // confirmation appears straight away.
                if (e.KeyCode == Keys.Escape)
                {
                    if (!string.IsNullOrEmpty(txtBillNo.Text.Trim()))
                    {
                        if (dgvBILL.Rows.Count <= 0)
                        {
                            MessageBox.Show("MUST BE ONE ITEM IN A BILL", "EMPTY", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        else
                        {
                            DialogResult dialogResult = MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
                            if (dialogResult == DialogResult.OK)
                            {
                                Close();
                            }
                            if (dialogResult == DialogResult.Cancel)
                            {
                                return;
                            }
                        }
                    }
                    else
                    {
                        DialogResult dialogResult2 = MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
                        if (dialogResult2 == DialogResult.OK)
                        {
                            Close();
                        }
                        if (dialogResult2 == DialogResult.Cancel)
                        {
                            return;
                        }
                    }
                }
                // F1 opens ListofUser without blocking the form. It passes the lookup text, POS
                // code, firm and session through the delPassData delegate bound to TXTAData before
                // showing it. str is a form field, so it keeps this value afterwards.
                if (e.KeyCode == Keys.F1)
                {
                    tooltip.Hide(txtCode);
                    str = "Item Code for Bill Modify";
                    var listofUser = new ListofUser(this);                    
                    var sendDataD = new delPassData(listofUser.TXTAData);
                    sendDataD(str, getposcode, firm, session);
                  
                    listofUser.Owner = this;
                    listofUser.Show();
                }
                // F2 opens FormList the same way, passing helptext, firm and session through
                // delPASSPBSP.
                if (e.KeyCode == Keys.F2)
                {
                    helptext = "CI Bill Modify";
                    FormList formList = new FormList(this);
                    var sendDataS = new delPASSPBSP(formList.TXTSPDATA);
                    sendDataS(helptext, firm, session);

                    formList.Owner = this;
                    formList.Show();
                }
                // F3 opens the modify/delete prompt for the current grid row. It is ignored on an
                // empty grid, because ROWSELECTION reads CurrentCell.
                if (e.KeyCode == Keys.F3 && dgvBILL.Rows.Count > 0)
                {
                    ROWSELECTION();
                }
                // F7 clears the item code, selects the last grid row, scrolls the grid one row
                // further when it has more than one row, and returns focus to the code box.
                if (e.KeyCode == Keys.F7)
                {
                    txtCode.Text = "";
                    if (dgvBILL.Rows.Count > 0)
                    {
                        int num = dgvBILL.Rows.Count - 1;
                        dgvBILL.Rows[num].Selected = true;
                        dgvBILL.CurrentCell = dgvBILL.Rows[num].Cells["S_No"];
                        if (dgvBILL.Rows.Count > 1)
                        {
                            dgvBILL.FirstDisplayedScrollingRowIndex = dgvBILL.FirstDisplayedScrollingRowIndex + 1;
                        }
                    }
                    txtCode.Focus();
                }
                if (e.KeyCode == Keys.F8)
                {
                    btnNext.PerformClick();
                }
                // Ctrl+1 and Ctrl+2 show and hide the tax panel together with its toggle. Both
                // clear routines switch them off again.
                if (e.Control && e.KeyCode == Keys.D1)
                {
                    ceLearningToggleTax.IsOn = true;
                    grpTAX.Visible = true;
                }
                if (e.Control && e.KeyCode == Keys.D2)
                {
                    ceLearningToggleTax.IsOn = false;
                    grpTAX.Visible = false;
                }
                // The arrow keys move the grid selection one row from any focused control. moveUp
                // and moveDown stop at the ends.
                if (e.KeyCode == Keys.Up)
                {
                    moveUp();
                }
                if (e.KeyCode == Keys.Down)
                {
                    moveDown();
                }
                // Ctrl+4 and Ctrl+5 flip chkCalPoint and chkRefPoint. Ctrl+7 and Ctrl+8 pick a
                // discount radio button and focus the matching box.
                if (e.Control && e.KeyCode == Keys.D4)
                {
                    if (chkCalPoint.Checked)
                    {
                        chkCalPoint.Checked = false;
                    }
                    else
                    {
                        chkCalPoint.Checked = true;
                    }
                }
                if (e.Control && e.KeyCode == Keys.D5)
                {
                    if (chkRefPoint.Checked)
                    {
                        chkRefPoint.Checked = false;
                    }
                    else
                    {
                        chkRefPoint.Checked = true;
                    }
                }
                if (e.Control && e.KeyCode == Keys.D7)
                {
                    rbtnP.Checked = true;
                    txtDiscPer.Focus();
                }
                if (e.Control && e.KeyCode == Keys.D8)
                {
                    rbtnA.Checked = true;
                    txtDiscAmt.Focus();
                }
            }
        }

        /// <summary>
        /// Moves the single grid selection one row up. The starting row comes from the first
        /// selected cell. Nothing happens unless a whole row is selected, and row 0 is left as it
        /// is. ClearSelection runs first so only the new row stays selected. Setting CurrentCell to
        /// its S_No cell scrolls that row into view. Any exception is caught and discarded.
        /// </summary>
        private void moveUp()
        {
            try
            {
                if (dgvBILL.RowCount > 0 && dgvBILL.SelectedRows.Count > 0)
                {
                    int num = dgvBILL.SelectedCells[0].OwningRow.Index;
                    if (num == 0)
                    {
                        return;
                    }
                    dgvBILL.ClearSelection();
                    dgvBILL.Rows[num - 1].Selected = true;
                    dgvBILL.CurrentCell = dgvBILL.Rows[num - 1].Cells["S_No"];
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Mirror of moveUp, stopping at the last row. With 5 rows, a selection at index 4 stays
        /// put; any lower index moves to index + 1.
        /// </summary>
        private void moveDown()
        {
            try
            {
                if (dgvBILL.RowCount > 0 && dgvBILL.SelectedRows.Count > 0)
                {
                    int count = dgvBILL.Rows.Count;
                    int num = dgvBILL.SelectedCells[0].OwningRow.Index;
                    if (num == count - 1)
                    {
                        return;
                    }
                    dgvBILL.ClearSelection();
                    dgvBILL.Rows[num + 1].Selected = true;
                    dgvBILL.CurrentCell = dgvBILL.Rows[num + 1].Cells["S_No"];
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Asks whether to modify or delete the grid's current row. Yes loads that row into the
        /// entry boxes and records its position in index and its Serial_No in passserialno. No
        /// deletes the row if it is a billed item, then rebuilds every total from the rows left.
        /// Cancel does nothing. Any exception is shown in a message box, and the shared connection
        /// is closed in every case.
        /// </summary>
        private void ROWSELECTION()
        {
            try
            {
                
                var strMsg = "What you want to do ?";
                var strCaption = "Modify/Delete Record";
                DialogResult dialogResult = MessageBox.Show(strMsg, strCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (dialogResult == DialogResult.Yes)
                {
                    txtCode.Focus();
                    // index marks the row being edited. The delete path sets it back to -1 when
                    // done.
                    index = dgvBILL.CurrentCell.RowIndex;
                    
                    txtCode.Text = dgvBILL.Rows[index].Cells["Item_Code"].FormattedValue.ToString();
                    txtMRP.Focus();
                    passserialno = dgvBILL.Rows[index].Cells["Serial_No"].FormattedValue.ToString();
                    txtMRP.Text = dgvBILL.Rows[index].Cells["Item_MRP"].FormattedValue.ToString();
                    // The formatted quantity is converted with Convert.ToDecimal. A value outside
                    // numericUpDown3's Minimum/Maximum makes the Value setter throw, which lands
                    // in the catch and stops loading the rest of the row.
                    numericUpDown3.Value = Convert.ToDecimal(dgvBILL.Rows[index].Cells["Item_Qty"].FormattedValue.ToString());
                    txtRate.Text = dgvBILL.Rows[index].Cells["Item_Rate"].FormattedValue.ToString();
                    // For amount discounts with lid "True", the box shows the discount per unit:
                    // Discount_Value divided by quantity, formatted with dir decimals. For
                    // example, 30 over a quantity of 3 with dir "2" gives "10.00". Without lid the
                    // row total is shown as is. Percentage discounts show Discount_Percentage.
                    if (idisctype == "A - Amount")
                    {
                        if (lid == "True")
                        {
                            txtDisc.Text = (Convert.ToDouble(dgvBILL.Rows[index].Cells["Discount_Value"].FormattedValue) / Convert.ToDouble(numericUpDown3.Value)).ToString("N" + dir);
                        }
                        else
                        {
                            txtDisc.Text = dgvBILL.Rows[index].Cells["Discount_Value"].FormattedValue.ToString();
                        }
                    }
                    else
                    {
                        txtDisc.Text = dgvBILL.Rows[index].Cells["Discount_Percentage"].FormattedValue.ToString();
                    }
                    txtSP.Text = dgvBILL.Rows[index].Cells["Sale_Person"].FormattedValue.ToString();
                    // Focus ends on the MRP box with its text selected when crate is "Y", else on
                    // quantity. cmbUOM is filled after focus has moved.
                    if (crate == "Y")
                    {
                        txtMRP.Focus();
                        txtMRP.Select(0, txtMRP.Text.Trim().Length);
                    }
                    else
                    {
                        numericUpDown3.Focus();
                        numericUpDown3.Select(0, numericUpDown3.Value.ToString().Length);
                    }
                    
                    cmbUOM.Text = dgvBILL.Rows[index].Cells["S_UOM"].FormattedValue.ToString();
                }
                if (dialogResult == DialogResult.No)
                {
                    // count restarts at 1 for the renumbering loop further down.
                    count = 1;
                    index = dgvBILL.CurrentCell.RowIndex;
                    // Only rows whose Item_Type is "Billed" can be deleted. Any other row only
                    // brings up a message, and the totals stay as they were.
                    if (dgvBILL.Rows[index].Cells["Item_Type"].FormattedValue.ToString().Equals("Billed"))
                    {
                        dgvBILL.Rows.RemoveAt(index);
                        // Every total is zeroed and summed again over the remaining rows, rather
                        // than subtracting the deleted row's values.
                        totalquan = 0.0;
                        subtotal = 0.0;
                        subtotal2 = 0.0;
                        netAmount = 0.0;
                        discount = 0.0;
                        VAT = 0.0;
                        taxAmt = 0.0;
                        totalCess = 0.0;
                        totalNonTax = 0.0;
                        sgst = 0.0;
                        cgst = 0.0;
                        igst = 0.0;
                        for (int i = 0; i < dgvBILL.Rows.Count; i++)
                        {
                            totalquan += Convert.ToDouble(dgvBILL.Rows[i].Cells["Item_Qty"].FormattedValue);
                            // The subtotal adds taxable and non-taxable amounts per row. Discounts
                            // are summed separately and are not subtracted here.
                            subtotal += Convert.ToDouble(dgvBILL.Rows[i].Cells["Taxable_Amt"].FormattedValue) + Convert.ToDouble(dgvBILL.Rows[i].Cells["NonTax_Amt"].FormattedValue);
                            netAmount += Convert.ToDouble(dgvBILL.Rows[i].Cells["Net_Amount"].FormattedValue);
                            discount += Convert.ToDouble(dgvBILL.Rows[i].Cells["Discount_Value"].FormattedValue);
                            VAT += Convert.ToDouble(dgvBILL.Rows[i].Cells["Tax_Value"].FormattedValue);
                            taxAmt += Convert.ToDouble(dgvBILL.Rows[i].Cells["Taxable_Amt"].FormattedValue);
                            totalNonTax += Convert.ToDouble(dgvBILL.Rows[i].Cells["NonTax_Amt"].FormattedValue);
                            totalCess += Convert.ToDouble(dgvBILL.Rows[i].Cells["CESS_Value"].FormattedValue);
                            sgst += Convert.ToDouble(dgvBILL.Rows[i].Cells["SGST_Value"].FormattedValue);
                            cgst += Convert.ToDouble(dgvBILL.Rows[i].Cells["CGST_Value"].FormattedValue);
                            // IGST takes Tax_Value only from rows with one of the five listed IGST
                            // tax codes. SGST and CGST come from their own columns on every row,
                            // and VAT sums Tax_Value over all rows.
                            if (dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST5") || dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST12") || dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST18") || dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST28") || dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST40"))
                            {
                                igst += Convert.ToDouble(dgvBILL.Rows[i].Cells["Tax_Value"].FormattedValue);
                            }
                        }
                        txtSTotal.Text = subtotal.ToString("0.00");
                        // Round-off starts by formatting netAmount with two decimals in invariant
                        // culture and splitting it on the point. values then holds the fractional
                        // part in hundredths, from 0 to 99; for example, 123.45 gives 45.
                        string[] array = netAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split(new char[]
                        {
                            '.'
                        });
                        values = Convert.ToDouble(array[1]);
                        // A whole amount needs no rounding: subtotal2 is the integer part and the
                        // round-off is 0.
                        if (values == 0.0)
                        {
                            subtotal2 = Convert.ToDouble(array[0]);
                            getroundvalue = 0.0;
                        }
                        else if (valuetype == "Low")
                        {
                            // Low only rounds down. With roundvalue 50, 123.45 becomes 123 with
                            // round-off -0.45, while 123.60 stays 123.60 with round-off 0.
                            if (values < roundvalue)
                            {
                                subtotal2 = Math.Floor(netAmount);
                                getroundvalue = -(values / 100.0);
                            }
                            else
                            {
                                subtotal2 = netAmount;
                                getroundvalue = 0.0;
                            }
                        }
                        else if (valuetype == "Both")
                        {
                            // Both rounds towards the side chosen by roundvalue. With roundvalue
                            // 50, 123.45 becomes 123 (round-off -0.45) and 123.60 becomes 124
                            // (round-off +0.40).
                            if (values < roundvalue)
                            {
                                subtotal2 = Math.Floor(netAmount);
                                getroundvalue = -(values / 100.0);
                            }
                            else
                            {
                                subtotal2 = Math.Ceiling(netAmount);
                                getroundvalue = (100.0 - values) / 100.0;
                            }
                        }
                        else if (valuetype == "High")
                        {
                            // High only rounds up, once values reaches roundvalue. With roundvalue
                            // 50, 123.60 becomes 124 (+0.40) and 123.45 stays unrounded.
                            if (values >= roundvalue)
                            {
                                subtotal2 = Math.Ceiling(netAmount);
                                getroundvalue = (100.0 - values) / 100.0;
                            }
                            else
                            {
                                subtotal2 = netAmount;
                                getroundvalue = 0.0;
                            }
                        }
                        else
                        {
                            // Any other valuetype leaves the net amount unrounded, with round-off
                            // 0.
                            subtotal2 = netAmount;
                            getroundvalue = 0.0;
                        }
                        txtNAmount.Text = subtotal2.ToString("0.00");
                        txtNAmt.Text = subtotal2.ToString("0.00");
                        txtGAMT.Text = (subtotal2 - Convert.ToDouble(txtCNAMT.Text.Trim()) - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                        CALBALAMOUNT();
                        // The discount box always shows a leading minus. A negative sum is
                        // formatted normally; otherwise the custom format "-0.00" prints a literal
                        // minus, so 12.5 shows as "-12.50" and 0 as "-0.00".
                        if (discount.ToString().Contains("-"))
                        {
                            txtDiscount.Text = discount.ToString("0.00");
                        }
                        else
                        {
                            txtDiscount.Text = discount.ToString("-0.00");
                        }                        
                        txtVAT.Text = VAT.ToString("0.00");
                        txtTaxAmt.Text = taxAmt.ToString("0.00");
                        // nonTaxAmt is a string field, so it holds the formatted total rather than
                        // showing it in a box.
                        nonTaxAmt = totalNonTax.ToString("0.00");
                        txtCess.Text = totalCess.ToString("0.00");
                        txtSGST.Text = sgst.ToString("0.00");
                        txtCGST.Text = cgst.ToString("0.00");
                        txtIGST.Text = igst.ToString("0.00");

                        // Serial numbers are rewritten 1 to n in grid order, and txtSNo ends at n
                        // + 1. For example, 3 remaining rows get 1, 2 and 3, and txtSNo shows 4.
                        for (int l = 0; l < dgvBILL.Rows.Count; l++)
                        {
                            dgvBILL.Rows[l].Cells["S_No"].Value = count.ToString();
                            count++;
                            txtSNo.Text = count.ToString();
                        }
                    }
                    else
                    {
                        MessageBox.Show("You can't delete free Item");
                    }

                    // After either outcome, the last row is selected and the grid scrolled the
                    // same way as with F7.
                    if (dgvBILL.Rows.Count > 0)
                    {
                        int num3 = dgvBILL.Rows.Count - 1;
                        dgvBILL.Rows[num3].Selected = true;
                        dgvBILL.CurrentCell = dgvBILL.Rows[num3].Cells["S_No"];
                        int num4 = dgvBILL.Rows.Count;
                        if (num4 > 1)
                        {
                            dgvBILL.FirstDisplayedScrollingRowIndex = dgvBILL.FirstDisplayedScrollingRowIndex + 1;
                        }
                    }
                    // txtSNo is set again to the highest S_No plus one, or to "1" for an empty
                    // grid. Each S_No must convert to an integer here. After a non-billed row is
                    // refused, this still reflects the unchanged rows.
                    if (dgvBILL.Rows.Count > 0)
                    {
                        int SRNO = (
                            from r in dgvBILL.Rows.Cast<DataGridViewRow>()
                            select Convert.ToInt32(r.Cells["S_No"].Value)).Max();
                        SRNO += 1;
                        txtSNo.Text = SRNO.ToString();
                    }
                    else
                    {
                        txtSNo.Text = "1";
                    }
                   
                    // index -1 means no row is being edited.
                    index = -1;
                    txtCode.Focus();
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex2)
            {
                MessageBox.Show(ex2.Message);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Opens the English help document from a fixed install path through Help.ShowHelp. The
        /// Hindi menu item below does the same for its own document.
        /// </summary>
        private void englishToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, "C:\\Program Files\\Contoso Labs\\TELRONO - HYPER RETAIL\\English Help\\Bill Edit English.docx");
        }

        private void hindiToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, "C:\\Program Files\\Contoso Labs\\TELRONO - HYPER RETAIL\\Hindi Help\\Bill Edit.docx");
        }

        /// <summary>
        /// Each typed character is upper-cased with the current culture before the bill number
        /// combo receives it.
        /// </summary>
        private void cmbBillNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.KeyChar = e.KeyChar.ToString().ToUpper()[0];
        }

        /// <summary>
        /// Setting Handled in KeyPress drops every typed character, Backspace included. The total
        /// boxes below and cmbPOS therefore cannot be typed into.
        /// </summary>
        private void txtSTotal_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void txtDiscount_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void txtTaxAmt_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void txtVAT_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void txtCess_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void txtNAmount_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void cmbPOS_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void txtCName_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(txtCName);
        }

        /// <summary>
        /// Delete produces no KeyPress, so it is blocked here in KeyDown. The same pattern repeats
        /// for the bill number, totals, serial number, name and description boxes below.
        /// </summary>
        private void cmbPOS_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
            }
        }

        private void cmbBillNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// txtCCode blocks typed characters here and Delete and Backspace in its KeyDown handler.
        /// </summary>
        private void txtCCode_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void txtCCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void txtNAmt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
            }
        }

        private void txtBillNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
            }
        }

        private void txtSTotal_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
            }
        }

        private void txtDiscount_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
            }
        }

        private void txtTaxAmt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
            }
        }

        private void txtVAT_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
            }
        }

        private void txtCess_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
            }
        }

        private void txtNAmount_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Any change of bill date reloads the bill number list through DTCHANGE.
        /// </summary>
        private void dateBill_ValueChanged(object sender, EventArgs e)
        {
            DTCHANGE();
        }

        /// <summary>
        /// Rebinds cmbBillNo to the bill numbers of the chosen date for this POS, location, session
        /// and firm. Only Sett_Type 'Bill' rows count, and Cancelled, Refund and Finished bills are
        /// left out. getdateClear runs afterwards. Exceptions are caught without a message, and the
        /// connection is closed in finally.
        /// </summary>
        private void DTCHANGE()
        {
                       
            try
            {
                                                                                              
                // Ordering by length first and then by value keeps numeric suffixes in order, e.g.
                // B2 before B10, which plain text ordering would reverse.
                string selectCommandText = "select  Bill_No from APOS_BillPrint where POS_Code=@POS_Code and Sett_Type='Bill' and Date=@Date and Location=@Location and Session=@Session and Firm=@Firm and Bill_Status<>'Cancelled' and Bill_Status<>'Refund' and Bill_Status<>'Finished' order by len(Bill_No),Bill_No";
                da = new SqlDataAdapter(selectCommandText, con);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                // The date is parsed from the picker's displayed text with Convert.ToDateTime, so
                // it follows the current culture's date format.
                da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(dateBill.Text));
                da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_BillPrint");
                if (ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                {
                    cmbBillNo.DataSource = ds.Tables["APOS_BillPrint"];
                    cmbBillNo.DisplayMember = "Bill_No";
                    // SelectedIndex -1 leaves no bill chosen after binding, so the user has to
                    // pick one.
                    cmbBillNo.SelectedIndex = -1;
                }
                else
                {
                    // With no matching bills, the combo is unbound, dropping its old list.
                    cmbBillNo.DataSource = null;
                }
                // getdateClear runs only when the query succeeded. After an exception, the form
                // keeps its old contents.
                getdateClear();
            }
            catch (SqlException ex)
            {
                ex.ToString();
            }
            catch (Exception ex2)
            {
                ex2.ToString();
            }
            finally
            {
                con.Close();
            }
        }

        private void txtSNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
            }
        }

        private void txtCName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Delete on txtRate is allowed only when crate is "Y". Otherwise it is blocked like on the
        /// read-only boxes.
        /// </summary>
        private void txtRate_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                if (crate == "Y")
                {
                    e.Handled = false;
                    return;
                }
                e.Handled = true;
            }
        }

        private void txtDescription_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
            }
        }
    }
}
