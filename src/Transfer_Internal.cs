/*
 * Builds the item list for an internal stock transfer from one location to another: the Add
 * handler validates the entry fields, resolves tax factors through GetVAT, then either appends a
 * grid row or overwrites a matching one, and finally recomputes the footer totals with a
 * configurable rounding rule. The two methods share state through form fields: tax is set before
 * GetVAT runs, and vat, vat1, vat2, taxon and stax are read back after it and after StaxStructure.
 * Whether a new row goes into a bound DataTable or straight into the grid's cells depends on
 * whether the reference number already exists in APOS_Transfer_Internal. Caught errors are shown
 * in a message box, and the shared connection is closed in finally blocks.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace POS
{
    public partial class Transfer_Internal : Form
    {
        #region GetVAT
        /// <summary>
        /// Resolves the tax factors for the structure code held in tax into vat, vat1 and vat2, and
        /// sets taxon, stax, stax1, cumtype, cumtype1, Structaxtype, Structaxtype1 and taxod along
        /// the way. With "On Tax" and a linked serial number, vat is the sum of the linked row's
        /// factor (vat1) and the code's own factor (vat2). Otherwise vat is the code's own factor,
        /// and vat1 and vat2 are 0. A missing code gives all zeros and "N-NonTaxable". Exceptions
        /// are shown and not rethrown, so the caller carries on with whatever these fields then
        /// hold.
        /// </summary>
        void GetVAT()
        {
            try
            {
                // The first query only decides which branch applies. A null tax is sent as an
                // empty string, so the query returns no rows instead of failing on a null
                // parameter.
                string strvat = "select TaxOn from APOS_Tax_Structure where Tax_Structure_Code=@Tax_Structure_Code";
                da = new SqlDataAdapter(strvat, con);
                da.SelectCommand.Parameters.AddWithValue("@Tax_Structure_Code", tax ?? "");
                dsTXN = new DataSet();
                da.Fill(dsTXN, "APOS_Tax_Structure");
                if (dsTXN.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                {
                    taxon = dsTXN.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                    // "On Tax" means this structure is stacked on another structure row, which is
                    // found through Tax_Serial_No.
                    if (taxon == "On Tax")
                    {
                        // Rows[0] is read without a count check. The query above already returned
                        // a row for the same code, so a row is expected here.
                        string strtsn = "select Tax_Serial_No from APOS_Tax_Structure where Tax_Structure_Code=@Tax_Structure_Code";
                        da = new SqlDataAdapter(strtsn, con);
                        da.SelectCommand.Parameters.AddWithValue("@Tax_Structure_Code", tax ?? "");
                        dsTSN = new DataSet();
                        da.Fill(dsTSN, "APOS_Tax_Structure");
                        tsn = dsTSN.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Serial_No"].ToString();
                        // Both "0" and an empty serial number mean no linked row, so all three
                        // factors are zeroed in the else branch below.
                        if (tsn != "0" && !string.IsNullOrEmpty(tsn))
                        {
                            // The linked row is matched on S_No rather than on the structure code.
                            // Its STax, Cummulative_Type and Tax_Type go into stax, cumtype and
                            // Structaxtype, which are the unsuffixed fields.
                            string stretax = "select Status,Factor,STax,TaxOn,Cummulative_Type,Tax_Type from APOS_Tax_Structure where S_No=@S_No";
                            da = new SqlDataAdapter(stretax, con);
                            da.SelectCommand.Parameters.AddWithValue("@S_No", tsn);
                            dsETAX = new DataSet();
                            da.Fill(dsETAX, "APOS_Tax_Structure");
                            if (dsETAX.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                            {
                                taxon1 = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                                stax = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["STax"].ToString();
                                cumtype = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Cummulative_Type"].ToString();
                                Structaxtype = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Type"].ToString();
                                string strsalesvat = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();
                                // vat1 is assigned only when taxenbl is exactly "True" (forced to
                                // 0) or "False" (taken from Factor). Any other value leaves vat1
                                // as it was before the call.
                                if (taxenbl == "True")
                                {
                                    vat1 = 0.00;
                                }
                                if (taxenbl == "False")
                                {
                                    if (string.IsNullOrEmpty(strsalesvat))
                                    {
                                        vat1 = 0.00;
                                    }
                                    else
                                    {
                                        vat1 = Convert.ToDouble(strsalesvat);
                                    }
                                }
                            }
                            else
                            {
                                // If no row matches S_No, the linked part counts as non-taxable,
                                // but the code's own factor is still read below.
                                vat1 = 0.00;
                                Structaxtype = "N-NonTaxable";
                            }
                            // The code's own row is read again. Its values go into the
                            // "1"-suffixed fields (stax1, cumtype1, Structaxtype1), and
                            // TaxOnDiscount goes into taxod, so they do not overwrite what the
                            // linked row set.
                            string strt = "select Factor,TaxOn,STax,Cummulative_Type,Tax_Type,Tax_Code,TaxOnDiscount from APOS_Tax_Structure where Tax_Structure_Code=@Tax_Structure_Code";
                            da = new SqlDataAdapter(strt, con);
                            da.SelectCommand.Parameters.AddWithValue("@Tax_Structure_Code", tax ?? "");
                            dsFACTOR1 = new DataSet();
                            da.Fill(dsFACTOR1, "APOS_Tax_Structure");
                            if (dsFACTOR1.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                            {
                                // taxon is reassigned from the same row that the first query read,
                                // so it stays "On Tax" here.
                                taxon = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                                stax1 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["STax"].ToString();
                                cumtype1 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["Cummulative_Type"].ToString();
                                Structaxtype1 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Type"].ToString();
                                taxod = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["TaxOnDiscount"].ToString();
                                string strsalesvat = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();
                                // The same taxenbl rule as for vat1 applies: "True" forces vat2 to
                                // 0, "False" parses Factor, and any other value leaves vat2
                                // unchanged.
                                if (taxenbl == "True")
                                {
                                    vat2 = 0.00;
                                }
                                if (taxenbl == "False")
                                {
                                    if (string.IsNullOrEmpty(strsalesvat))
                                    {
                                        vat2 = 0.00;
                                    }
                                    else
                                    {
                                        vat2 = Convert.ToDouble(strsalesvat);
                                    }
                                }
                            }
                            // Worked example: a linked factor of 2.5 and an own factor of 12 give
                            // vat1 = 2.5, vat2 = 12 and vat = 14.5.
                            vat = vat1 + vat2;
                        }
                        else
                        {
                            // All three are reset together so that no factor left over from an
                            // earlier item leaks into this one.
                            vat = 0.00;
                            vat1 = 0.00;
                            vat2 = 0.00;
                        }
                    }
                    else
                    {
                        // For a plain structure, only one factor applies. It goes into vat, and
                        // vat1 and vat2 are cleared.
                        string strt = "select Factor,TaxOn,STax,Cummulative_Type,Tax_Type from APOS_Tax_Structure where Tax_Structure_Code=@Tax_Structure_Code";
                        da = new SqlDataAdapter(strt, con);
                        da.SelectCommand.Parameters.AddWithValue("@Tax_Structure_Code", tax ?? "");
                        dsFACTOR2 = new DataSet();
                        da.Fill(dsFACTOR2, "APOS_Tax_Structure");
                        if (dsFACTOR2.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                        {
                            taxon = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                            stax = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["STax"].ToString();
                            cumtype = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Cummulative_Type"].ToString();
                            Structaxtype = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Type"].ToString();
                            string strsalesvat = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();
                            // When taxenbl is "True", the item is priced without tax, so all three
                            // factors are zeroed even though a structure row exists.
                            if (taxenbl == "True")
                            {
                                vat = 0.00;
                                vat1 = 0.00;
                                vat2 = 0.00;
                            }
                            if (taxenbl == "False")
                            {
                                if (string.IsNullOrEmpty(strsalesvat))
                                {
                                    vat = 0.00;
                                    vat1 = 0.00;
                                    vat2 = 0.00;
                                }
                                else
                                {
                                    vat = Convert.ToDouble(strsalesvat);
                                    vat1 = 0.00;
                                    vat2 = 0.00;
                                }
                            }
                        }
                        else
                        {
                            // This is reached only if the row disappears between the first query
                            // and this one. It is then treated like a missing code.
                            vat = 0.00;
                            vat1 = 0.00;
                            vat2 = 0.00;
                            Structaxtype = "N-NonTaxable";
                        }
                    }
                }
                else
                {
                    // An unknown code, including "NT" when it has no row, is treated as
                    // non-taxable with zero factors.
                    vat = 0.00;
                    vat1 = 0.00;
                    vat2 = 0.00;
                    Structaxtype = "N-NonTaxable";
                }
            }
            catch (SqlException ex)
            {
                // Errors are only displayed. The method returns normally, so btnAdd_Click
                // continues with the current field values.
                MessageBox.Show(ex.Message.ToString(), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // SqlDataAdapter.Fill opens and closes the connection on its own when it finds it
                // closed. This Close matters only if the connection was already open, and it has
                // no effect on a closed one.
                con.Close();
            }
        }
        #endregion

        #region Add
        /// <summary>
        /// Adds the entered item to dgvTI, or updates the row that has the same item code, tax code
        /// and purchase rate, and then recomputes every footer total from the grid. The checks run
        /// in a fixed order, and the first one that fails stops the method.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // Each empty required field shows a tooltip on that control and moves focus there.
                // Nothing is added until all of them are filled.
                if (string.IsNullOrEmpty(cmbFLocation.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Please Select Location", cmbFLocation);
                    cmbFLocation.Focus();
                }
                else if (string.IsNullOrEmpty(cmbToLocation.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Please Select Location", cmbToLocation);
                    cmbToLocation.Focus();
                }
                else if (string.IsNullOrEmpty(txtRefNo.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Reference No. should not Empty", txtRefNo);
                    txtRefNo.Focus();
                }
                else if (string.IsNullOrEmpty(txtICode.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Please Enter Item Code", txtICode);
                    txtICode.Focus();
                }
                else if (string.IsNullOrEmpty(txtIDescription.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Please Enter Description", txtIDescription);
                    txtIDescription.Focus();
                }
                else if (Convert.ToDateTime(DateTime.Now.ToShortDateString()) > DateTime.Parse(timeexpiry))
                {
                    MessageBox.Show("You can't transfer this Item because Item has been expired");
                    txtICode.Text = "";
                    txtICode.Focus();
                }
                else if (Convert.ToDouble(numericUpDown1.Value) > tfqoh)
                {
                    MessageBox.Show("Transfer Quantity Should be less than or equal to QOH");
                    numericUpDown1.Value = 1;
                }
                else
                {
                    // An empty tax structure combo is looked up as code "NT". Because of this,
                    // GetVAT must run after this assignment.
                    if (string.IsNullOrEmpty(cmbTSCode.Text.Trim()))
                    {
                        tax = "NT";
                    }
                    else
                    {
                        tax = cmbTSCode.Text.Trim();
                    }
                    // GetVAT sets taxon, stax and the vat factors that the row-building code below
                    // reads.
                    GetVAT();

                    searchvalue = txtICode.Text.Trim();
                    rowIndex = -1;
                    // The loop does not stop at the first match, so rowIndex and code end up
                    // pointing at the last row that matches. A match needs all three of these to
                    // agree: the item code (cell 0), tax (cell 6) and the rate text (cell 10).
                    foreach (DataGridViewRow row in dgvTI.Rows)
                    {
                        if (row.Cells[0].Value.ToString().Equals(searchvalue) && row.Cells[6].Value.ToString().Equals(tax) && row.Cells[10].Value.ToString().Equals(txtRate.Text.Trim()))
                        {
                            rowIndex = row.Index;
                            code = dgvTI[0, rowIndex].Value.ToString();
                        }
                    }

                    // rowIndex == -1 means no row matches, so a new row is added. Otherwise, the
                    // matching row is offered for update.
                    if (rowIndex == -1)
                    {
                        // This query checks whether this reference number is already saved for the
                        // same source location, session and firm.
                        con.Open();
                        bool rowcheck = false;
                        string strsearch = "select Reference_No from APOS_Transfer_Internal where Reference_No=@Reference_No and From_Location=@From_Location and Session=@Session and Firm=@Firm";
                        cmd = new SqlCommand(strsearch, con);
                        cmd.Parameters.AddWithValue("@Reference_No", txtRefNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@From_Location", cmbFLocation.Text.Trim());
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        SqlDataReader dr = null;
                        dr = cmd.ExecuteReader();
                        // HasRows is captured before Close, because closing the connection also
                        // closes the open reader.
                        rowcheck = dr.HasRows;
                        con.Close();
                        // When the reference already exists, dgvTI is expected to be bound to a
                        // DataTable. A data-bound DataGridView rejects Rows.Add, so the row is
                        // added to the underlying table by column name.
                        if (rowcheck)
                        {
                            // quantity, rate1, total and discount1 are assigned before
                            // StaxStructure is called. The row is then filled from fields such as
                            // subvalue, tax1, ctaxamt, nontax, tax2, tax3, cessper, cessamt and
                            // caldiscount as they stand after that call.
                            quantity = Convert.ToDouble(numericUpDown1.Value);
                            rate1 = Convert.ToDouble(txtRate.Text.Trim());
                            total = quantity * rate1;
                            discount1 = 0.00;
                            StaxStructure();
                            // If the grid is not bound to a DataTable, table is null here and
                            // NewRow throws. The general catch handles that.
                            DataTable table = dgvTI.DataSource as DataTable;
                            DataRow row = table.NewRow();
                            row["Item_Code"] = txtICode.Text.Trim();
                            row["Item_Description"] = txtIDescription.Text.Trim();
                            row["UOM"] = cmbUOM.Text.Trim();
                            // For an inclusive structure, the displayed rate is the tax-inclusive
                            // line value divided by the quantity. It is rounded to a whole number
                            // with banker's rounding, for example (90 + 10) / 3 = 33.33 gives 33.
                            if (stax == "Inclusive")
                            {
                                row["Rate"] = Math.Round((ctaxamt + nontax) / Convert.ToDouble(numericUpDown1.Value));
                            }
                            else
                            {
                                row["Rate"] = txtRate.Text.Trim();
                            }
                            row["Quantity"] = numericUpDown1.Value;
                            row["Amount"] = subvalue.ToString("0.00");
                            row["Tax_Code"] = cmbTSCode.Text.Trim();
                            row["Item_Remark"] = txtIRemark.Text.Trim();
                            // ToEven rounding to two places sends exact midpoints to the even
                            // digit, for example 2.125 becomes 2.12.
                            row["Cal_Vat"] = Math.Round(tax1, 2, MidpointRounding.ToEven);
                            if (stax == "Inclusive")
                            {
                                row["Cal_Amt"] = Math.Round(ctaxamt, 2, MidpointRounding.ToEven);
                            }
                            else
                            {
                                row["Cal_Amt"] = total.ToString("0.00");
                            }
                            // Pur_Cost always keeps the rate as typed. This is the value that the
                            // duplicate search compares with txtRate.
                            row["Pur_Cost"] = txtRate.Text.Trim();
                            row["Tax_Amt"] = Math.Round(ctaxamt, 2, MidpointRounding.ToEven);
                            row["NonTax_Amt"] = Math.Round(nontax, 2, MidpointRounding.ToEven);
                            row["DiscPer"] = discount1;
                            row["DiscAmt"] = caldiscount.ToString("0.00");
                            // taxon holds the code's own TaxOn as set by GetVAT. Only stacked
                            // structures record the two factors and their amounts. Otherwise the
                            // columns hold "NT" and "0.00".
                            if (taxon == "On Tax")
                            {
                                row["VT"] = vat1;
                                row["VT_Value"] = Math.Round(tax2, 2, MidpointRounding.ToEven);
                                row["ST"] = vat2;
                                row["ST_Value"] = Math.Round(tax3, 2, MidpointRounding.ToEven);
                            }
                            else
                            {
                                row["VT"] = "NT";
                                row["VT_Value"] = "0.00";
                                row["ST"] = "NT";
                                row["ST_Value"] = "0.00";
                            }
                            row["CessPer"] = cessper;
                            row["CessAmt"] = Math.Round(cessamt, 2, MidpointRounding.ToEven);
                            table.Rows.Add(row);

                            // The entry fields are cleared only after the row is stored, because
                            // the row values above are read from them.
                            txtICode.Text = ""; txtIDescription.Text = ""; cmbUOM.Text = ""; txtRate.Text = "";
                            numericUpDown1.Value = 1; txtAmount.Text = ""; txtIRemark.Text = ""; cmbTSCode.Text = ""; txtICode.Focus();

                            // The totals are rebuilt from every grid row rather than adjusted by
                            // the new line. Columns 5, 9, 14 and 8 must stay at these indices,
                            // because the named columns above map to indices 0–20 in order. vat,
                            // which held a factor from GetVAT, is reused here as the sum of the
                            // rows' tax amounts.
                            stotal = 0.00; gtotal = 0.00; vat = 0.00; subtotal1 = 0.00; subtotal2 = 0.00; discount = 0.00;
                            for (int i = 0; i < dgvTI.Rows.Count; i++)
                            {
                                subtotal1 = subtotal1 + Convert.ToDouble(dgvTI.Rows[i].Cells[5].Value.ToString());
                                stotal = stotal + Convert.ToDouble(dgvTI.Rows[i].Cells[9].Value.ToString());
                                discount = discount + Convert.ToDouble(dgvTI.Rows[i].Cells[14].Value);
                                vat = vat + Convert.ToDouble(dgvTI.Rows[i].Cells[8].Value);
                                // excise and otax are reset on every pass and never accumulated,
                                // so the CESS and Others boxes always show 0.00.
                                excise = 0.00; otax = 0.00;
                            }
                            txtSTotal.Text = stotal.ToString("0.00");
                            txtDiscount.Text = discount.ToString("0.00");
                            txtTTax.Text = vat.ToString("0.00");
                            txtCESS.Text = excise.ToString("0.00");
                            txtOthers.Text = otax.ToString("0.00");
                            // Formatting with the invariant culture guarantees a '.' separator, so
                            // spl[0] is the whole part and spl[1] the two-digit fraction. Example:
                            // 123.45 gives spl = {"123", "45"} and values = 45.
                            string[] spl = subtotal1.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split(new char[] { '.' });
                            values = Convert.ToDouble(spl[1]);
                            // A subtotal with no paise is used as is, with a rounding adjustment
                            // of 0.
                            if (values == 0.00)  // NO Round Value
                            {
                                subtotal2 = Convert.ToDouble(spl[0]);
                                getroundValue = 0;
                            }
                            else if (valuetype == "Low")
                            {
                                if (values < roundvalue)
                                {
                                    subtotal2 = Math.Floor(subtotal1);
                                    getroundValue = -(values / 100);
                                }
                                else
                                {
                                    subtotal2 = subtotal1;
                                    getroundValue = 0;
                                }
                            }
                            else if (valuetype == "Both")
                            {
                                if (values < roundvalue)
                                {
                                    subtotal2 = Math.Floor(subtotal1);
                                    getroundValue = -(values / 100);
                                }
                                else
                                {
                                    subtotal2 = Math.Ceiling(subtotal1);
                                    getroundValue = (100 - values) / 100;
                                }
                            }
                            else if (valuetype == "High")
                            {
                                if (values >= roundvalue)
                                {
                                    subtotal2 = Math.Ceiling(subtotal1);
                                    getroundValue = (100 - values) / 100;
                                }
                                else
                                {
                                    subtotal2 = subtotal1;
                                    getroundValue = 0;
                                }
                            }
                            else
                            {
                                subtotal2 = subtotal1;
                                getroundValue = 0;
                            }
                            txtGTotal.Text = subtotal2.ToString("0.00");
                            // Convert.ToString uses the default double format, so 0.4 shows as
                            // "0.4" and -0.45 as "-0.45", not with two fixed decimals.
                            txtRNDVALUE.Text = Convert.ToString(getroundValue);
                            dgvTI.ClearSelection();
                        }
                        // For a reference number that is not yet saved, the grid is filled cell by
                        // cell. The cell indices match the named columns in the bound branch.
                        if (!rowcheck)
                        {
                            quantity = Convert.ToDouble(numericUpDown1.Value);
                            rate1 = Convert.ToDouble(txtRate.Text.Trim());
                            total = quantity * rate1;
                            discount1 = 0.00;
                            StaxStructure();
                            // The field row is reused as a grid index and set to the last row,
                            // which is taken to be the one Rows.Add just appended.
                            row = 0;
                            dgvTI.Rows.Add();
                            row = dgvTI.Rows.Count - 1;
                            dgvTI[0, row].Value = txtICode.Text.Trim(); dgvTI[1, row].Value = txtIDescription.Text.Trim();
                            dgvTI[2, row].Value = cmbUOM.Text.Trim();
                            if (stax == "Inclusive")
                            {
                                dgvTI[3, row].Value = Math.Round((ctaxamt + nontax) / Convert.ToDouble(numericUpDown1.Value));
                            }
                            else
                            {
                                dgvTI[3, row].Value = txtRate.Text.Trim();
                            }
                            dgvTI[4, row].Value = numericUpDown1.Value; dgvTI[5, row].Value = subvalue.ToString("0.00");
                            dgvTI[6, row].Value = cmbTSCode.Text.Trim(); dgvTI[7, row].Value = txtIRemark.Text.Trim();
                            dgvTI[8, row].Value = Math.Round(tax1, 2, MidpointRounding.ToEven);
                            if (stax == "Inclusive")
                            {
                                dgvTI[9, row].Value = Math.Round(ctaxamt, 2, MidpointRounding.ToEven);
                            }
                            else
                            {
                                dgvTI[9, row].Value = total.ToString("0.00");
                            }
                            // Column 10 keeps the rate as typed, whereas column 3 may show the
                            // inclusive rate. This is why the duplicate search matches on column
                            // 10.
                            dgvTI[10, row].Value = txtRate.Text.Trim(); dgvTI[11, row].Value = Math.Round(ctaxamt, 2, MidpointRounding.ToEven);
                            dgvTI[12, row].Value = Math.Round(nontax, 2, MidpointRounding.ToEven); dgvTI[13, row].Value = discount1; dgvTI[14, row].Value = caldiscount.ToString("0.00");
                            if (taxon == "On Tax")
                            {
                                dgvTI[15, row].Value = vat1;
                                dgvTI[16, row].Value = Math.Round(tax2, 2, MidpointRounding.ToEven);
                                dgvTI[17, row].Value = vat2;
                                dgvTI[18, row].Value = Math.Round(tax3, 2, MidpointRounding.ToEven);
                            }
                            else
                            {
                                dgvTI[15, row].Value = "NT";
                                dgvTI[16, row].Value = "0.00";
                                dgvTI[17, row].Value = "NT";
                                dgvTI[18, row].Value = "0.00";
                            }
                            dgvTI[19, row].Value = cessper; dgvTI[20, row].Value = Math.Round(cessamt, 2, MidpointRounding.ToEven);

                            // The totals are recomputed over the whole grid, using the same
                            // indices and rounding rules as the bound branch.
                            stotal = 0.00; gtotal = 0.00; vat = 0.00; subtotal1 = 0.00; subtotal2 = 0.00; discount = 0.00;
                            for (int i = 0; i < dgvTI.Rows.Count; i++)
                            {
                                subtotal1 = subtotal1 + Convert.ToDouble(dgvTI.Rows[i].Cells[5].Value.ToString());
                                stotal = stotal + Convert.ToDouble(dgvTI.Rows[i].Cells[9].Value.ToString());
                                discount = discount + Convert.ToDouble(dgvTI.Rows[i].Cells[14].Value);
                                vat = vat + Convert.ToDouble(dgvTI.Rows[i].Cells[8].Value);
                                excise = 0.00; otax = 0.00;
                            }
                            txtSTotal.Text = stotal.ToString("0.00");
                            txtDiscount.Text = discount.ToString("0.00");
                            txtTTax.Text = vat.ToString("0.00");
                            txtCESS.Text = excise.ToString("0.00");
                            txtOthers.Text = otax.ToString("0.00");
                            string[] spl = subtotal1.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split(new char[] { '.' });
                            values = Convert.ToDouble(spl[1]);
                            if (values == 0.00)  // NO Round Value
                            {
                                subtotal2 = Convert.ToDouble(spl[0]);
                                // values is 0 on this path, so the adjustment works out to 0, the
                                // same as in the bound branch.
                                getroundValue = (values / 100);
                            }
                            else if (valuetype == "Low")
                            {
                                if (values < roundvalue)
                                {
                                    subtotal2 = Math.Floor(subtotal1);
                                    getroundValue = -(values / 100);
                                }
                                else
                                {
                                    subtotal2 = subtotal1;
                                    getroundValue = 0;
                                }
                            }
                            else if (valuetype == "Both")
                            {
                                if (values < roundvalue)
                                {
                                    subtotal2 = Math.Floor(subtotal1);
                                    getroundValue = -(values / 100);
                                }
                                else
                                {
                                    subtotal2 = Math.Ceiling(subtotal1);
                                    getroundValue = (100 - values) / 100;
                                }
                            }
                            else if (valuetype == "High")
                            {
                                if (values >= roundvalue)
                                {
                                    subtotal2 = Math.Ceiling(subtotal1);
                                    getroundValue = (100 - values) / 100;
                                }
                                else
                                {
                                    subtotal2 = subtotal1;
                                    getroundValue = 0;
                                }
                            }
                            else
                            {
                                subtotal2 = subtotal1;
                                getroundValue = 0;
                            }
                            txtGTotal.Text = subtotal2.ToString("0.00");
                            txtRNDVALUE.Text = Convert.ToString(getroundValue);

                            txtICode.Text = "";
                            txtIDescription.Text = "";
                            cmbUOM.Text = "";
                            txtRate.Text = "";
                            numericUpDown1.Value = 1;
                            txtAmount.Text = "";
                            txtIRemark.Text = "";
                            cmbTSCode.Text = "";
                            txtICode.Focus();
                            dgvTI.ClearSelection();
                            dataGridView2.Visible = false;
                        }
                    }
                    else if (code == txtICode.Text.Trim())
                    {
                        DialogResult dr = MessageBox.Show("Item Code already exist. Do you want to Update?", "Update", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                        if (dr == DialogResult.OK)
                        {
                            quantity = Convert.ToDouble(numericUpDown1.Value);
                            rate1 = Convert.ToDouble(txtRate.Text.Trim());
                            total = quantity * rate1;
                            discount1 = 0.00;
                            // The line is recomputed with StaxStructure from the current inputs,
                            // exactly as it is for a new row.
                            StaxStructure();
                            dgvTI[0, rowIndex].Value = txtICode.Text.Trim(); dgvTI[1, rowIndex].Value = txtIDescription.Text.Trim();
                            dgvTI[2, rowIndex].Value = cmbUOM.Text.Trim();
                            if (stax == "Inclusive")
                            {
                                dgvTI[3, rowIndex].Value = Math.Round((ctaxamt + nontax) / Convert.ToDouble(numericUpDown1.Value));
                            }
                            else
                            {
                                dgvTI[3, rowIndex].Value = txtRate.Text.Trim();
                            }
                            // The entered quantity replaces the row's quantity rather than adding
                            // to it. Every other cell in the row is also rewritten.
                            dgvTI[4, rowIndex].Value = numericUpDown1.Value; dgvTI[5, rowIndex].Value = subvalue.ToString("0.00");
                            dgvTI[6, rowIndex].Value = cmbTSCode.Text.Trim(); dgvTI[7, rowIndex].Value = txtIRemark.Text.Trim();
                            dgvTI[8, rowIndex].Value = Math.Round(tax1, 2, MidpointRounding.ToEven);
                            if (stax == "Inclusive")
                            {
                                dgvTI[9, rowIndex].Value = Math.Round(ctaxamt, 2, MidpointRounding.ToEven);
                            }
                            else
                            {
                                dgvTI[9, rowIndex].Value = total.ToString("0.00");
                            }
                            dgvTI[10, rowIndex].Value = txtRate.Text.Trim(); dgvTI[11, rowIndex].Value = Math.Round(ctaxamt, 2, MidpointRounding.ToEven);
                            dgvTI[12, rowIndex].Value = Math.Round(nontax, 2, MidpointRounding.ToEven); dgvTI[13, rowIndex].Value = discount1; dgvTI[14, rowIndex].Value = caldiscount.ToString("0.00");
                            if (taxon == "On Tax")
                            {
                                dgvTI[15, rowIndex].Value = vat1;
                                dgvTI[16, rowIndex].Value = Math.Round(tax2, 2, MidpointRounding.ToEven);
                                dgvTI[17, rowIndex].Value = vat2;
                                dgvTI[18, rowIndex].Value = Math.Round(tax3, 2, MidpointRounding.ToEven);
                            }
                            else
                            {
                                dgvTI[15, rowIndex].Value = "NT";
                                dgvTI[16, rowIndex].Value = "0.00";
                                dgvTI[17, rowIndex].Value = "NT";
                                dgvTI[18, rowIndex].Value = "0.00";
                            }
                            dgvTI[19, rowIndex].Value = cessper; dgvTI[20, rowIndex].Value = Math.Round(cessamt, 2, MidpointRounding.ToEven);

                            // After an update, the totals are rebuilt from all rows, so the old
                            // values of the edited row drop out.
                            stotal = 0.00; gtotal = 0.00; vat = 0.00; subtotal1 = 0.00; subtotal2 = 0.00; discount = 0.00;
                            for (int i = 0; i < dgvTI.Rows.Count; i++)
                            {
                                subtotal1 = subtotal1 + Convert.ToDouble(dgvTI.Rows[i].Cells[5].Value.ToString());
                                stotal = stotal + Convert.ToDouble(dgvTI.Rows[i].Cells[9].Value.ToString());
                                discount = discount + Convert.ToDouble(dgvTI.Rows[i].Cells[14].Value);
                                vat = vat + Convert.ToDouble(dgvTI.Rows[i].Cells[8].Value);
                                excise = 0.00; otax = 0.00;
                            }
                            txtSTotal.Text = stotal.ToString("0.00");
                            txtDiscount.Text = discount.ToString("0.00");
                            txtTTax.Text = vat.ToString("0.00");
                            txtCESS.Text = excise.ToString("0.00");
                            txtOthers.Text = otax.ToString("0.00");
                            string[] spl = subtotal1.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split(new char[] { '.' });
                            values = Convert.ToDouble(spl[1]);
                            if (values == 0.00)  // NO Round Value
                            {
                                subtotal2 = Convert.ToDouble(spl[0]);
                                getroundValue = (values / 100);
                            }
                            else if (valuetype == "Low")
                            {
                                if (values < roundvalue)
                                {
                                    subtotal2 = Math.Floor(subtotal1);
                                    getroundValue = -(values / 100);
                                }
                                else
                                {
                                    subtotal2 = subtotal1;
                                    getroundValue = 0;
                                }
                            }
                            else if (valuetype == "Both")
                            {
                                if (values < roundvalue)
                                {
                                    subtotal2 = Math.Floor(subtotal1);
                                    getroundValue = -(values / 100);
                                }
                                else
                                {
                                    subtotal2 = Math.Ceiling(subtotal1);
                                    getroundValue = (100 - values) / 100;
                                }
                            }
                            else if (valuetype == "High")
                            {
                                if (values >= roundvalue)
                                {
                                    subtotal2 = Math.Ceiling(subtotal1);
                                    getroundValue = (100 - values) / 100;
                                }
                                else
                                {
                                    subtotal2 = subtotal1;
                                    getroundValue = 0;
                                }
                            }
                            else
                            {
                                subtotal2 = subtotal1;
                                getroundValue = 0;
                            }
                            txtGTotal.Text = subtotal2.ToString("0.00");
                            txtRNDVALUE.Text = Convert.ToString(getroundValue);

                            txtICode.Text = "";
                            txtIDescription.Text = "";
                            cmbUOM.Text = "";
                            txtRate.Text = "";
                            numericUpDown1.Value = 1;
                            txtAmount.Text = "";
                            txtIRemark.Text = "";
                            cmbTSCode.Text = "";
                            txtICode.Focus();
                            dgvTI.ClearSelection();
                            dataGridView2.Visible = false;
                        }
                        else if (dr == DialogResult.Cancel)
                        {
                            txtICode.Text = "";
                            txtIDescription.Text = "";
                            cmbUOM.Text = "";
                            txtRate.Text = "";
                            numericUpDown1.Value = 1;
                            txtAmount.Text = "";
                            txtIRemark.Text = "";
                            cmbTSCode.Text = "";
                            txtICode.Focus();
                        }
                    }
                }
            }
            catch (SqlException ex)
            {
                // SQL errors from the reference lookup surface here. Rows already added to the
                // grid stay in place.
                MessageBox.Show(ex.Message, "Error 1707", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error 1711", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // This ensures the connection opened for the reference lookup is closed, even when
                // ExecuteReader throws before the explicit Close.
                con.Close();
            }
        }
        #endregion
    }
}
