/*
 * Saves the current bill grid as held lines, filters keystrokes in the entry and total boxes, and
 * reloads terminal settings when the POS selection changes. SIOASAVE copies every dgvBILL row into
 * AUTO_SAVEITEM under the hold number, POS code, firm and session. cmbPOS_TextChanged sets
 * getposcode, defloc, sbs, commper and commamt and resets the grid; SIOASAVE writes getposcode and
 * defloc into every saved row. All database work shares the form-level con, cmd, da and ds fields,
 * which each method replaces as it goes. Every try block ends by closing con, so each method
 * leaves the connection closed even after an error.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace POS
{
    public partial class POSBilling : Form
    {
        /// <summary>
        /// Replaces the held copy of the bill: it first deletes all AUTO_SAVEITEM rows keyed by
        /// holdno, getposcode, firm and session, then inserts one row per grid row. Because of the
        /// delete, saving the same hold number twice leaves one set of lines rather than two. An
        /// empty grid leaves the hold with no lines. The delete and each insert run as separate
        /// commands, so an error part way through keeps the rows already written and skips the
        /// rest.
        /// </summary>
        private void SIOASAVE()
        {
            try
            {
                // These four keys must match the ones used in the insert below, or old lines would
                // survive beside the new ones.
                string cmdtxt1 = "delete from AUTO_SAVEITEM where Bill_No=@Bill_No and POS_Code=@POS_Code and Firm=@Firm and Session=@Session";
                cmd = new SqlCommand(cmdtxt1, con);
                cmd.Parameters.AddWithValue("@Bill_No", holdno);
                cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                cmd.Parameters.AddWithValue("@Firm", firm);
                cmd.Parameters.AddWithValue("@Session", session);
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();

                // The connection is opened and closed around each row's insert, so a 10-line bill
                // opens it 10 times.
                for (int i = 0; i < dgvBILL.Rows.Count; i++)
                {
                    // Parameter names differ from column names in places: @Amount fills NetAmount,
                    // @VatPer and @VatAmt fill VAT_Percentage and VAT, and @STPer/@STAmt and
                    // @VTPer/@VTAmt fill ST/ST_Value and VT/VT_Value.
                    string cmdtxt2 = "insert into AUTO_SAVEITEM(Bill_No,S_No,Item_Code,Item_Description,Rate,Quantity,SubTotal,SerialNo,NetAmount,Discount_Percentage,VAT_Percentage,Discount,VAT,Taxable_Amt,Tax_Code,Type,NonTax_Amt,Round_Value,Item_Rate,Free_With,ST,ST_Value,VT,VT_Value,MRP,ITYPE,CessPer,CessAmt,SalePerson,SPCommPer,SPCommAmt,Pur_Cost,APur_Cost,IBSuppCode,Pur_GST,SUOM,MUOM,UC,UnitType,Date,POS_Code,Firm,Session,Location,MNAME)values(@Bill_No,@S_No,@Item_Code,@Item_Description,@Rate,@Quantity,@SubTotal,@SerialNo,@Amount,@DiscPer,@VatPer,@DiscAmt,@VatAmt,@Tax_Amt,@Tax_Code,@Type,@NonTax_Amt,@Round_Value,@Item_Rate,@Free_With,@STPer,@STAmt,@VTPer,@VTAmt,@MRP,@ITYPE,@CessPer,@CessAmt,@SalePerson,@SPCommPer,@SPCommAmt,@Pur_Cost,@APur_Cost,@IBSuppCode,@Pur_GST,@SUOM,@MUOM,@UC,@UnitType,@Date,@POS_Code,@Firm,@Session,@Location,@MNAME)";
                    cmd = new SqlCommand(cmdtxt2, con);
                    cmd.Parameters.AddWithValue("@Bill_No", holdno);
                    // Every value is passed as a string through AddWithValue, so SQL Server
                    // converts it to each column's type when the row is inserted.
                    cmd.Parameters.AddWithValue("@S_No", dgvBILL.Rows[i].Cells["S_No"].Value.ToString());
                    cmd.Parameters.AddWithValue("@Item_Code", dgvBILL.Rows[i].Cells["Item_Code"].Value.ToString());
                    cmd.Parameters.AddWithValue("@Item_Description", dgvBILL.Rows[i].Cells["Item_Description"].Value.ToString());
                    cmd.Parameters.AddWithValue("@MRP", dgvBILL.Rows[i].Cells["Item_MRP"].Value.ToString());
                    cmd.Parameters.AddWithValue("@Rate", dgvBILL.Rows[i].Cells["Sub_Rate"].Value.ToString());
                    cmd.Parameters.AddWithValue("@Quantity", dgvBILL.Rows[i].Cells["Item_Qty"].Value.ToString());
                    cmd.Parameters.AddWithValue("@SubTotal", dgvBILL.Rows[i].Cells["Sub_Total"].Value.ToString());
                    // Serial_No and the columns from Sale_Person onward are read through
                    // FormattedValue, which gives a displayed string even for an empty cell. The
                    // other columns call Value.ToString(), which throws on an empty cell; the
                    // general catch below shows that error.
                    cmd.Parameters.AddWithValue("@SerialNo", dgvBILL.Rows[i].Cells["Serial_No"].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@Amount", dgvBILL.Rows[i].Cells["NetAmount"].Value.ToString());
                    cmd.Parameters.AddWithValue("@DiscPer", dgvBILL.Rows[i].Cells["Discount_Percentage"].Value.ToString());
                    cmd.Parameters.AddWithValue("@VatPer", dgvBILL.Rows[i].Cells["Tax_Percentage"].Value.ToString());
                    cmd.Parameters.AddWithValue("@DiscAmt", dgvBILL.Rows[i].Cells["Discount"].Value.ToString());
                    cmd.Parameters.AddWithValue("@VatAmt", dgvBILL.Rows[i].Cells["Tax"].Value.ToString());
                    cmd.Parameters.AddWithValue("@Tax_Amt", dgvBILL.Rows[i].Cells["Taxable_Amt"].Value.ToString());
                    cmd.Parameters.AddWithValue("@Tax_Code", dgvBILL.Rows[i].Cells["Tax_Code"].Value.ToString());
                    cmd.Parameters.AddWithValue("@Type", dgvBILL.Rows[i].Cells["Item_Type"].Value.ToString());
                    cmd.Parameters.AddWithValue("@Free_With", dgvBILL.Rows[i].Cells["Free_With"].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@NonTax_Amt", dgvBILL.Rows[i].Cells["NonTax_Amt"].Value.ToString());
                    // This column is read by position, not by name, so reordering the grid's
                    // columns changes which value is stored as Round_Value.
                    cmd.Parameters.AddWithValue("@Round_Value", dgvBILL.Rows[i].Cells[26].Value.ToString());
                    cmd.Parameters.AddWithValue("@Item_Rate", dgvBILL.Rows[i].Cells["Item_Rate"].Value.ToString());
                    // SGST cells go to the ST columns and CGST cells to the VT columns; swapping
                    // these lines would swap the two tax parts in the saved hold.
                    cmd.Parameters.AddWithValue("@STPer", dgvBILL.Rows[i].Cells["SGST_Per"].Value.ToString());
                    cmd.Parameters.AddWithValue("@STAmt", dgvBILL.Rows[i].Cells["SGST_Value"].Value.ToString());
                    cmd.Parameters.AddWithValue("@VTPer", dgvBILL.Rows[i].Cells["CGST_Per"].Value.ToString());
                    cmd.Parameters.AddWithValue("@VTAmt", dgvBILL.Rows[i].Cells["CGST_Value"].Value.ToString());
                    cmd.Parameters.AddWithValue("@ITYPE", dgvBILL.Rows[i].Cells["ITYPE"].Value.ToString());
                    cmd.Parameters.AddWithValue("@CessPer", dgvBILL.Rows[i].Cells["CESS_Per"].Value.ToString());
                    cmd.Parameters.AddWithValue("@CessAmt", dgvBILL.Rows[i].Cells["CESS_Value"].Value.ToString());
                    cmd.Parameters.AddWithValue("@SalePerson", dgvBILL.Rows[i].Cells["Sale_Person"].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@SPCommPer", dgvBILL.Rows[i].Cells["COMM_Per"].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@SPCommAmt", dgvBILL.Rows[i].Cells["COMM_Value"].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@Pur_Cost", dgvBILL.Rows[i].Cells["PurCost_L"].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@APur_Cost", dgvBILL.Rows[i].Cells["PurCost_A"].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@IBSuppCode", dgvBILL.Rows[i].Cells["Supplier_Code"].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@Pur_GST", dgvBILL.Rows[i].Cells["Pur_Tax"].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@SUOM", dgvBILL.Rows[i].Cells["S_UOM"].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@MUOM", dgvBILL.Rows[i].Cells["M_UOM"].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@UC", dgvBILL.Rows[i].Cells["U_C"].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@UnitType", dgvBILL.Rows[i].Cells["UNIT_TYPE"].FormattedValue.ToString());
                    // The bill date text is parsed with the current culture; text that does not
                    // parse raises a FormatException, which the general catch reports.
                    cmd.Parameters.AddWithValue("@Date", Convert.ToDateTime(this.dateBill.Text));
                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Parameters.AddWithValue("@Session", session);
                    // defloc and mname come from form state; defloc is the location that
                    // cmbPOS_TextChanged worked out for the selected POS.
                    cmd.Parameters.AddWithValue("@Location", defloc);
                    cmd.Parameters.AddWithValue("@MNAME", mname);
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                }

            }
            catch (SqlException SQE)
            {
                // Database errors and all other errors get different captions, so the caption
                // shows which kind of failure stopped the save.
                MessageBox.Show(SQE.Message.ToString(), "ERROR 10590", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception E)
            {
                MessageBox.Show(E.Message.ToString(), "ERROR 10594", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally { con.Close(); }
        }

        private void txtSNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Any key hides the tooltip, and setting Handled to true rejects every typed
            // character, so the serial number box cannot be edited from the keyboard.
            tooltip.Hide(txtSNo);
            e.Handled = true;
        }

        private void txtCode_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(txtCode);
        }

        private void txtDescription_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(txtDescription);
           // Description can be typed only when the item code is a number up to 100. Any other
           // code blocks typing.
           int codeNo;
           if(string.IsNullOrEmpty(txtCode.Text.Trim()))
            {
                e.Handled = true;
            }
            else
            {
                // Only an upper bound is checked, so "-5" or "0" also allow typing, while "101" or
                // "A12" block it.
                if (int.TryParse(txtCode.Text.Trim(), out codeNo) && codeNo <= 100)
                {
                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;
                }
            }
        }

        private void txtRate_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(txtRate);
            // When crate is "Y" the box takes digits, control keys such as Backspace, and a single
            // decimal point; with any other crate value every character is rejected.
            if (crate == "Y")
            {
                e.Handled = false;
                if (e.KeyChar == '.')
                {
                    // This keeps at most one point: with "12.5" already in the box, another '.' is
                    // rejected.
                    if (txtRate.Text.Contains("."))
                    {
                        e.Handled = true;
                    }
                }
                else if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '.')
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

        private void numericUpDown1_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(numericUpDown1);
        }

        private void txtDisc_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(txtDisc);
            // A "Fixed" discount type blocks all typing; otherwise digits, control keys, '.' and
            // one '+' are accepted.
            if (disctype == "Fixed")
            {
                e.Handled = true;
            }
            else
            {
                if (e.KeyChar == '+')
                {
                    // Only one '+' is allowed, so the text can hold at most two parts, such as
                    // "5+2".
                    if (txtDisc.Text.Contains("+"))
                    {
                        e.Handled = true;
                    }
                }
                else if (e.KeyChar == '.')
                {
                    // Once a '+' is present, a '.' is always accepted so the second part can have
                    // its own decimal point; "5.5+2." is allowed, but "5.5" followed by another
                    // '.' is not. Because this check only looks for any '.' in the whole text, the
                    // second part can still take more than one point.
                    if (txtDisc.Text.Contains("+"))
                    {
                        e.Handled = false;
                    }
                    else
                    {
                        if (txtDisc.Text.Contains("."))
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                }
                else if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '.' && e.KeyChar != '+')
                {
                    e.Handled = true;
                }
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Showing the row headers and the first column lets the user pick the row to delete;
            // this button removes nothing itself.
            dgvBILL.RowHeadersVisible = true;
            dgvBILL.Columns[0].Visible = true;
            MessageBox.Show("Please Click on Row Header Which You Want to Delete");
        }

        private void pbItemHelp_Click(object sender, EventArgs e)
        {
            tooltip.Hide(txtCode);
            txtCode.Focus();
            // str2 is set to "Code" and passed with the POS code, firm and session through the
            // delPassData1 delegate into the list form's TXTAData before it is shown. Show is
            // modeless, so this method returns while the list stays open, and Owner keeps it tied
            // to this form.
            str2 = "Code";
            ListofUser lu = new ListofUser(this);
            delPassData1 passData = new delPassData1(lu.TXTAData);
            passData(str2,getposcode,firm,session);
            lu.Owner = this;
            lu.Show();
        }

        private void cmbPOS_TextChanged(object sender, EventArgs e)
        {
            // Resets the item entry row, turns off the bill-action buttons until new items are
            // entered, and puts the cursor back in the code box.
            this.txtSNo.Text = "1";
            this.txtCode.Text = "";
            this.txtDescription.Text = "";
            this.txtQOH.Text = "";
            this.txtRate.Text = "";
            this.numericUpDown1.Value = 1;
            this.txtDisc.Text = "0";
            this.dgvBILL.RowHeadersVisible = true;
            this.dgvBILL.Columns[0].Visible = true;
            this.txtCode.Enabled = true;
            this.pbItemHelp.Enabled = true;
            this.btnDBill.Enabled = false;
            this.btnBack.Enabled = false;
            this.btnODisc.Enabled = false;
            this.btnCDisc.Enabled = false;
            this.btnSaveBill.Enabled = false;
            this.txtCode.Focus();
            try
            {
                // When spd is "True" the POS is found from the database instead of the combo text.
                // The name found for this machine is shown in the combo, but getposcode is then
                // taken from the row marked PDEFAULT='Y', falling back to the combo text only when
                // no such row exists.
                if (spd == "True")
                {
                    string sql1 = "select POSNAME from AUTO_CDPOS where MACHINENAME=@MACHINENAME and Firm=@Firm";
                    da = new SqlDataAdapter(sql1, con);
                    da.SelectCommand.Parameters.AddWithValue("@MACHINENAME", mname);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_CDPOS");
                    if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                    {
                        // Setting cmbPOS.Text to a different value raises TextChanged again, so
                        // this handler can run a second time inside itself.
                        this.cmbPOS.Text = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                    }
                    string sql2 = "select POSNAME from AUTO_CDPOS where PDEFAULT='Y' and Firm=@Firm";
                    da = new SqlDataAdapter(sql2, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_CDPOS");
                    if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                    {
                        getposcode = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                    }
                    else
                    {
                        getposcode = this.cmbPOS.Text.Trim();
                    }
                }
                else
                {
                    getposcode = this.cmbPOS.Text.Trim();
                }
                string sql11 = "select SBS from APOS_SaleInfo where POS_Code=@POS_Code and Firm=@Firm";
                da = new SqlDataAdapter(sql11, con);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_SaleInfo");
                if (ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
                {
                    // sbs keeps its previous value when the POS has no APOS_SaleInfo row.
                    sbs = ds.Tables["APOS_SaleInfo"].Rows[0]["SBS"].ToString();
                }
                // GETCUSTSERIES runs after getposcode and sbs have been updated for the new POS.
                GETCUSTSERIES();
                con.Open();
                string cmdtext2 = "select POS_Code from APOS_SaleInfo where POS_Code=@POS_Code and Firm=@Firm";
                cmd = new SqlCommand(cmdtext2, con);
                cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                cmd.Parameters.AddWithValue("@Firm", firm);
                SqlDataReader sqlread = null;
                sqlread = cmd.ExecuteReader();
                // HasRows must be read before con.Close(), because the reader cannot be used once
                // the connection is closed.
                bool posexists = sqlread != null && sqlread.HasRows;
                con.Close();
                if (posexists == true)
                {
                    // When dlcpos is "True" the location is looked up by the resolved getposcode;
                    // otherwise by the trimmed combo text. Either way, a POS with no
                    // APOS_LocationAssign row falls back to assignloc.
                    if (dlcpos == "True")
                    {
                        string sql2 = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                        da = new SqlDataAdapter(sql2, con);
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
                        string sql2 = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                        da = new SqlDataAdapter(sql2, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", cmbPOS.Text.Trim());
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

                    // The settlement list is loaded for every firm, not only the current one;
                    // SelectedIndex -1 leaves nothing chosen until the POS default is applied
                    // below.
                    string sqlsettlement = "select Settlement_Code from APOS_Settlement_Master";
                    da = new SqlDataAdapter(sqlsettlement, con);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_Settlement_Master");
                    if (ds.Tables["APOS_Settlement_Master"].Rows.Count > 0)
                    {
                        this.cmbSMode.DataSource = ds.Tables["APOS_Settlement_Master"];
                        this.cmbSMode.DisplayMember = "Settlement_Code";
                        this.cmbSMode.SelectedIndex = -1;
                    }

                    string sql222 = "select Default_SettlementMode from APOS_SaleInfo where POS_Code=@POS_Code and Firm=@Firm";
                    da = new SqlDataAdapter(sql222, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_SaleInfo");
                    if (ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
                    {
                        // If the stored default does not match a listed code, the combo still
                        // shows it as text, and the commission lookup below finds no match and
                        // sets commper to "0".
                        cmbSMode.Text = ds.Tables["APOS_SaleInfo"].Rows[0]["Default_SettlementMode"].ToString();
                    }
                    // commamt is always reset to "0.00" here; only commper depends on the
                    // settlement mode. For example, a default mode whose master row holds 2 gives
                    // commper "2" and commamt "0.00".
                    if (!string.IsNullOrEmpty(cmbSMode.Text.Trim()))
                    {
                        string sql22 = "select Commision from APOS_Settlement_Master where Settlement_Code=@Settlement_Code";
                        da = new SqlDataAdapter(sql22, con);
                        da.SelectCommand.Parameters.AddWithValue("@Settlement_Code", cmbSMode.Text.Trim());
                        ds = new DataSet();
                        da.Fill(ds, "APOS_Settlement_Master");
                        if (ds.Tables["APOS_Settlement_Master"].Rows.Count > 0)
                        {
                            commper = ds.Tables["APOS_Settlement_Master"].Rows[0]["Commision"].ToString();
                            commamt = "0.00";
                        }
                        else
                        {
                            commper = "0";
                            commamt = "0.00";
                        }
                    }
                    else
                    {
                        commper = "0";
                        commamt = "0.00";
                    }
                    // A known POS starts a fresh bill: the grid and all totals are cleared and the
                    // serial number goes back to 1.
                    dgvBILL.Rows.Clear();
                    txtBillNo.Text = "";
                    txtSTotal.Text = "";
                    txtDiscount.Text = "";
                    txtTaxAmt.Text = "";
                    txtVAT.Text = "";
                    txtCess.Text = "";
                    txtNAmount.Text = "";
                    txtSNo.Text = "1";
                    txtTQuantity.Text = "";
                }
                // For a POS with no APOS_SaleInfo row, only the settlement list is reloaded; the
                // grid, defloc and the commission values keep their previous contents.
                if (posexists == false)
                {
                    string sqlsettlement = "select Settlement_Code from APOS_Settlement_Master";
                    da = new SqlDataAdapter(sqlsettlement, con);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_Settlement_Master");
                    if (ds.Tables["APOS_Settlement_Master"].Rows.Count > 0)
                    {
                        this.cmbSMode.DataSource = ds.Tables["APOS_Settlement_Master"];
                        this.cmbSMode.DisplayMember = "Settlement_Code";
                        this.cmbSMode.SelectedIndex = -1;
                    }
                }
                }
            catch (SqlException SQE)
            {
                MessageBox.Show(SQE.Message, "Error 11254", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception E)
            {
                MessageBox.Show(E.Message, "Error 11258", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally { con.Close(); }
        }

        private void cmbBName_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Rejects all typed characters, so the value can only be chosen from the list.
            e.Handled = true;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
            {
                // When pdactivate is "True", CLEAR runs before DISPLAY is called with pdtext1 and
                // pdtext2; both happen before the form closes. Choosing Cancel leaves the form
                // open and does neither.
                if (pdactivate.Equals("True"))
                {
                    CLEAR();
                    DISPLAY(pdtext1, pdtext2);
                }
                Close();
            }
        }

        private void txtBillNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Typing in the bill number box is allowed only when CheckManual returns true;
            // otherwise every key is rejected.
            if ((CheckManual() == true))
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        private void txtSTotal_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The total fields here and below reject every typed character, so they show only
            // values set by code.
            e.Handled = true;
        }

        private void txtDiscount_KeyPress(object sender, KeyPressEventArgs e)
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

        private void dgvBILL_SelectionChanged(object sender, EventArgs e)
        {
        }
    }
}
