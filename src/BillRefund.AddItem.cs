/*
 * Handles the refund form's add button. It first fetches the next refund series number through the
 * GETREFUND stored procedure. It then checks in APOS_Billing that the entered item code and rate
 * belong to the chosen bill, and copies that item's billed data from dgvBILL into dgvREFUND.
 * Quantity, discount, tax, cess and net amount for the refund line are recomputed from the bill
 * row and from tax settings held in form fields; they either overwrite a refund row with the same
 * code and rate or fill a new one. Every dgvREFUND column total is then re-summed into the summary
 * boxes, the net total is rounded by the configured rule, and the next serial number is set. The
 * form-level connection con and command cmd are reused for each database step, so each step opens
 * and closes con in turn, and the finally block closes it on every exit path.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace POS
{
    public partial class BillRefund : Form
    {
        #region "Add data To Grid"

        /// <summary>
        /// Runs the whole add-to-refund flow in one try block. SQL failures are reported as Error
        /// 3053, and any other exception, including a failed number conversion or an empty grid
        /// cell read through Value.ToString, as Error 3058.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // The two branches differ only in the @SBS and @Type values they pass: sbs equal
                // to "Y" sends "Y" and "1", and any other value, null included, sends "N" and "0".
                if (sbs == "Y")
                {
                    // Command For Executing MSSQL stored procedure GETREFUND

                    cmd = new SqlCommand("GETREFUND", con);

                    // Here we are specifying that this will be executing a stored procedure, not a straight text-based SQL command

                    cmd.CommandType = CommandType.StoredProcedure;

                    // @OrderBill takes the form field type, not the bill chosen in cmbBillNo, and
                    // the procedure runs on every click, before the item itself has been checked.
                    cmd.Parameters.AddWithValue("@OrderBill", type);
                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                    cmd.Parameters.AddWithValue("@SBS", "Y");
                    cmd.Parameters.AddWithValue("@Type", "1");
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    // @CurrSeries is declared as a 30-character varchar output, so the procedure's
                    // result is read from the parameter after execution rather than from a result
                    // set.
                    cmd.Parameters.Add("@CurrSeries", SqlDbType.VarChar, 30);
                    cmd.Parameters["@CurrSeries"].Direction = ParameterDirection.Output;
                    // con is the form's shared connection. It must be closed again before the item
                    // lookup opens it, because opening a SqlConnection that is already open
                    // throws.
                    con.Open();

                    cmd.ExecuteNonQuery();
                    con.Close();
                    // The output value stays readable on the parameter after the connection is
                    // closed; a database NULL becomes an empty string through DBNull.ToString.
                    txtBillNo.Text = cmd.Parameters["@CurrSeries"].Value.ToString();
                }
                else
                {
                    // Command For Executing MSSQL stored procedure GETREFUND

                    cmd = new SqlCommand("GETREFUND", con);

                    // Here we are specifying that this will be executing a stored procedure, not a straight text-based SQL command

                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.AddWithValue("@OrderBill", type);
                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                    cmd.Parameters.AddWithValue("@SBS", "N");
                    cmd.Parameters.AddWithValue("@Type", "0");
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Parameters.Add("@CurrSeries", SqlDbType.VarChar, 30);
                    cmd.Parameters["@CurrSeries"].Direction = ParameterDirection.Output;
                    con.Open();

                    cmd.ExecuteNonQuery();
                    con.Close();
                    // As in the first branch, txtBillNo receives the series number returned in
                    // @CurrSeries.
                    txtBillNo.Text = cmd.Parameters["@CurrSeries"].Value.ToString();
                }


                // The lookup matches the item on all seven values (code, rate, selected bill
                // number, POS code, location, session and firm), so the same code billed at a
                // different rate or under another bill counts as absent.
                con.Open();
                bool exists = false;
                string str1 = "select Item_Code,Item_Description from APOS_Billing where Item_Code=@Item_Code and Item_Rate=@Item_Rate and Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                cmd = new SqlCommand(str1, con);
                cmd.Parameters.AddWithValue("@Item_Code", txtCode.Text.Trim());
                cmd.Parameters.AddWithValue("@Item_Rate", txtRate.Text.Trim());
                cmd.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                cmd.Parameters.AddWithValue("@Location", defloc);
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                SqlDataReader dr12 = null;
                // Only HasRows is consulted and the selected columns are never read, so the reader
                // serves purely as an existence test for the item on the bill.
                dr12 = cmd.ExecuteReader();
                if (dr12 != null)
                {
                    if (dr12.HasRows)
                    {
                        exists = true;
                    }
                }
                con.Close();
                // Everything from here to the totals runs only for an item found in APOS_Billing;
                // the !exists check near the end reports the other case.
                if (exists)
                {
                    // An empty rate stops the flow with a tooltip on txtRate and moves focus
                    // there, leaving both grids unchanged.
                    if (string.IsNullOrEmpty(txtRate.Text.Trim()))
                    {
                        tooltip.ToolTipTitle = "Empty";
                        tooltip.Show("Item Rate should not empty", txtRate);
                        txtRate.Focus();
                    }
                    else
                    {
                        string itemcode = txtCode.Text.Trim();

                        // rowIndex stays -1 when no billed row matches, and the item is then
                        // reported as not found.
                        rowIndex = -1;
                        // Every bill row is scanned without a break, so when several rows share
                        // the code, the Billed status and the rate text, the last one wins. Cells
                        // 1, 27 and 31 must hold values, since a null cell reached here throws at
                        // ToString and ends the click in the Error 3058 handler.
                        foreach (DataGridViewRow row in dgvBILL.Rows)
                        {
                            // Column 31 is compared as text with the trimmed rate, so a stored
                            // "50.00" does not match an entered "50".
                            if (row.Cells[1].Value.ToString().Equals(itemcode) && row.Cells[27].Value.ToString().Equals("Billed") && row.Cells[31].Value.ToString().Equals(txtRate.Text.Trim()))
                            {
                                rowIndex = row.Index;
                                quan = Convert.ToDouble(dgvBILL[4, rowIndex].Value.ToString());
                                rate = Convert.ToDouble(dgvBILL[31, rowIndex].Value.ToString());
                                discpercentage = Convert.ToDouble(dgvBILL[13, rowIndex].Value.ToString());
                                vatpercentage = Convert.ToDouble(dgvBILL[14, rowIndex].Value.ToString());
                                taxcode = dgvBILL[19, rowIndex].Value.ToString();
                                billtype = dgvBILL[27, rowIndex].Value.ToString();
                                cessper = Convert.ToDouble((dgvBILL[38, rowIndex].Value.ToString()));
                            }
                        }
                        // Returning here still runs the finally block, which closes con.
                        if (rowIndex == -1)
                        {
                            MessageBox.Show("Item Code not found in Selected Bill No.");
                            txtCode.Focus();
                            return;
                        }
                        // GetVAT runs after the bill row is loaded and before the tax branches
                        // below read cumtype, taxon, taxon1, stax, vat, vat1 and vat2.
                        GetVAT();
                        // rowIndex1 stays -1 unless a refund row already holds the same code and
                        // rate text, and qty1 then stays 0.
                        rowIndex1 = -1;
                        double qty1 = 0;
                        foreach (DataGridViewRow row in dgvREFUND.Rows)
                        {
                            // Unlike the bill scan, this one compares FormattedValue and ignores
                            // the status column; again the last matching row wins.
                            if (row.Cells[1].FormattedValue.ToString().Equals(itemcode) && row.Cells[31].FormattedValue.ToString().Equals(txtRate.Text.Trim()))
                            {
                                rowIndex1 = row.Index;
                                // code and itemdesc are form fields; the update test below reads
                                // them back together with rowIndex1.
                                code = dgvREFUND[1, rowIndex1].Value.ToString();
                                // qty1 is the quantity the refund already holds for this item,
                                // which the new entry replaces rather than adds to.
                                qty1 = Convert.ToDouble(dgvREFUND[4, rowIndex1].FormattedValue.ToString());
                                itemdesc = dgvREFUND[2, rowIndex1].FormattedValue.ToString();
                            }
                        }
                        // Both branches reduce to quantity = quan - requested + qty1. Example:
                        // quan 5, qty1 2 and requested 4 give sub 2 and quantity 5 - 2 = 3;
                        // requested 1 gives sub 1 and quantity 5 + 1 = 6.
                        string sub = null;
                        quantity = 0;
                        if (qty1 > Convert.ToDouble(numericUpDown3.Value))
                        {
                            sub = (qty1 - Convert.ToDouble(numericUpDown3.Value.ToString())).ToString();
                            quantity = quan + Convert.ToDouble(sub);
                        }
                        else
                        {
                            sub = (Convert.ToDouble(numericUpDown3.Value.ToString()) - qty1).ToString();
                            quantity = quan - Convert.ToDouble(sub);
                        }
                        // A negative result means the requested quantity exceeds quan + qty1, and
                        // the else branch at the end rejects the entry.
                        if (quantity >= 0)
                        {
                            // The update path needs a matching refund row whose stored code and
                            // description also equal the current inputs. Otherwise a new row is
                            // appended, so a changed description produces a second row for the
                            // same code and rate.
                            if (rowIndex1 != -1 && code == txtCode.Text.Trim() && itemdesc == txtDescription.Text.Trim())
                            {
                                double addqty;
                                // addqty is the new quantity for the existing row; it is stored in
                                // column 4 in place of qty1.
                                addqty = Convert.ToDouble(numericUpDown3.Value.ToString());
                                // subvalue is the gross line amount before discount, rate times
                                // quantity, for example 50 × 4 = 200.
                                double subvalue = Convert.ToDouble(txtRate.Text.Trim()) * addqty;
                                if (string.IsNullOrEmpty(discpercentage.ToString()))
                                {
                                    discount1 = 0;
                                    discount3 = 0;
                                }
                                else if (discpercentage.ToString().Contains('+'))
                                {
                                    discount1 = Convert.ToDouble(discpercentage.ToString().Substring(0, discpercentage.ToString().IndexOf("+")));
                                    discount3 = Convert.ToDouble(discpercentage.ToString().Substring(discpercentage.ToString().IndexOf("+") + 1));
                                    if (string.IsNullOrEmpty(discount3.ToString()))
                                    {
                                        discount3 = 0;
                                    }
                                    else
                                    {
                                        discount3 = Convert.ToDouble(discpercentage.ToString().Substring(discpercentage.ToString().IndexOf("+") + 1));
                                    }
                                }
                                else
                                {
                                    discount1 = Convert.ToDouble(discpercentage.ToString());
                                    discount3 = 0;
                                }
                                // Discounts compound: caldiscount1 is discount1 applied to
                                // subvalue, caldiscount2 is what remains, and caldiscount3 is the
                                // total, namely discount3 on the remainder plus the first
                                // discount. Example: subvalue 200, discount1 10 and discount3 5
                                // give 20, 180 and 9 + 20 = 29.
                                double caldiscount3 = 0;
                                caldiscount1 = Convert.ToDouble((subvalue * discount1) / 100);
                                caldiscount2 = Convert.ToDouble(subvalue - caldiscount1);
                                caldiscount3 = Convert.ToDouble((caldiscount2 * discount3) / 100) + caldiscount1;
                                // These fields are reset for each line, so amounts from an earlier
                                // click do not carry into this row when no tax branch matches.
                                // calVAT1 and calVAT2 are not reset here, and columns 33 and 35
                                // read them only when taxon is "On Tax".
                                calTaxAmt = 0;
                                cessamt = 0;
                                calVAT = 0;
                                nontax = 0;
                                gettt = 0;
                                // Tax is calculated only when cumtype is "Percentage". In any
                                // other case calTaxAmt, calVAT, nontax and cessamt stay 0.
                                if (cumtype == "Percentage")
                                {
                                    // On Value taxes the undiscounted subvalue. Extra adds VAT and
                                    // cess on top, while Inclusive treats subvalue as already
                                    // containing them and extracts the base: subvalue 118 with vat
                                    // 18 and cessper 0 gives a base of 118 / 118 × 100 = 100 and
                                    // VAT of 18.
                                    if (taxon == "On Value")
                                    {
                                        if (stax == "Extra")
                                        {
                                            calTaxAmt = Convert.ToDouble(subvalue);
                                            calVAT = Convert.ToDouble((subvalue * (vat)) / 100);
                                            cessamt = (subvalue * (cessper)) / 100;
                                        }
                                        if (stax == "Inclusive")
                                        {
                                            calTaxAmt = (subvalue) / ((100 + vat + cessper)) * 100;
                                            calVAT = (calTaxAmt * (vat)) / 100;
                                            // Inclusive cess here is worked on calTaxAmt, as in
                                            // the other inclusive branches.
                                            cessamt = (calTaxAmt * (cessper)) / 100;

                                        }
                                    }
                                    // On Discounted Value applies the same Extra and Inclusive
                                    // formulas to subvalue - caldiscount3. With subvalue 200 and
                                    // discount 29, the Extra base is 171 and VAT at 18 percent is
                                    // 30.78.
                                    if (taxon == "On Discounted Value")
                                    {
                                        if (stax == "Extra")
                                        {
                                            calTaxAmt = Convert.ToDouble(subvalue - caldiscount3);
                                            calVAT = Convert.ToDouble((calTaxAmt * (vat)) / 100);
                                            cessamt = (calTaxAmt * (cessper)) / 100;
                                        }
                                        if (stax == "Inclusive")
                                        {
                                            // gettt keeps the discounted gross so the inclusive
                                            // base can be taken out of it.
                                            gettt = Convert.ToDouble(subvalue - caldiscount3);
                                            calTaxAmt = (gettt) / ((100 + vat + cessper)) * 100;
                                            calVAT = (calTaxAmt * (vat)) / 100;
                                            cessamt = (calTaxAmt * (cessper)) / 100;

                                        }
                                    }
                                    // On Tax splits VAT into two parts at rates vat1 and vat2,
                                    // each rounded to two places with banker's rounding before
                                    // being summed into calVAT. The inclusive base in these
                                    // branches is still found by dividing with the single rate
                                    // vat.
                                    if (taxon == "On Tax")
                                    {
                                        if (taxon1 == "On Value")
                                        {
                                            if (stax == "Extra")
                                            {
                                                calTaxAmt = Convert.ToDouble(subvalue);
                                                calVAT1 = Convert.ToDouble((calTaxAmt * (vat1)) / 100);
                                                calVAT2 = Convert.ToDouble((calTaxAmt * (vat2)) / 100);
                                                cessamt = (calTaxAmt * (cessper)) / 100;
                                                calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                            }
                                            if (stax == "Inclusive")
                                            {
                                                calTaxAmt = (subvalue) / ((100 + vat + cessper)) * 100;
                                                calVAT1 = (calTaxAmt * (vat1)) / 100;
                                                calVAT2 = (calTaxAmt * (vat2)) / 100;
                                                cessamt = (calTaxAmt * (cessper)) / 100;
                                                calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                            }
                                        }
                                        if (taxon1 == "On Discounted Value")
                                        {
                                            if (stax == "Extra")
                                            {
                                                calTaxAmt = Convert.ToDouble(subvalue - caldiscount3);
                                                calVAT1 = Convert.ToDouble((calTaxAmt * (vat1)) / 100);
                                                calVAT2 = Convert.ToDouble((calTaxAmt * (vat2)) / 100);
                                                cessamt = (calTaxAmt * (cessper)) / 100;
                                                calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                            }
                                            if (stax == "Inclusive")
                                            {
                                                gettt = Convert.ToDouble(subvalue - caldiscount3);
                                                calTaxAmt = (gettt) / ((100 + vat + cessper)) * 100;
                                                calVAT1 = (calTaxAmt * (vat1)) / 100;
                                                calVAT2 = (calTaxAmt * (vat2)) / 100;
                                                cessamt = (calTaxAmt * (cessper)) / 100;
                                                // After the parts are rounded, the base is
                                                // recomputed as the rounded gross minus the rounded
                                                // VAT parts and cess, so base plus taxes adds back
                                                // to the gross exactly. Example: gettt 100, vat 18,
                                                // vat1 and vat2 9, cessper 0. Each part is 7.6271
                                                // and rounds to 7.63, so calTaxAmt becomes 100 -
                                                // 15.26 = 84.74 instead of 84.7458.
                                                calTaxAmt = Math.Round(gettt, 2, MidpointRounding.ToEven) - (Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven) + Math.Round(cessamt, 2, MidpointRounding.ToEven));
                                                calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                            }
                                        }
                                    }
                                }
                                // For Inclusive lines the net is rebuilt from base, VAT and cess.
                                // For any other stax it is the discounted gross plus VAT and cess;
                                // with the On Discounted Value figures above that is 200 - 29 +
                                // 30.78 + 0 = 201.78.
                                if (stax == "Inclusive")
                                {
                                    value = calTaxAmt + calVAT + cessamt;
                                    subvalue1 = value.ToString("0.00");
                                }
                                else
                                {
                                    value = subvalue - caldiscount3 + calVAT + cessamt;
                                    subvalue1 = value.ToString("0.00");
                                }
                                double NAmount = 0;
                                // Formatting with "0.00" and parsing back rounds the net to two
                                // places; both steps use the current culture, so the round trip is
                                // consistent. txtNAmount shows this line amount only until it is
                                // set again to the rounded grid total further down.
                                NAmount = Convert.ToDouble(subvalue1);
                                txtNAmount.Text = NAmount.ToString("0.00");
                                // For a non-taxable structure the base moves into nontax and
                                // calTaxAmt becomes 0. This runs after the net is fixed, so it
                                // only shifts the amount between columns 17 and 29; columns 3 and
                                // 5 add calTaxAmt and nontax back together.
                                if (Structaxtype.Equals("T-Taxable"))
                                {
                                    nontax = 0;
                                }
                                if (Structaxtype.Equals("N-NonTaxable"))
                                {
                                    nontax = calTaxAmt;
                                    calTaxAmt = 0;
                                }
                                // The matched refund row keeps its serial number in column 0; only
                                // the cells below are rewritten.
                                dgvREFUND[1, rowIndex1].Value = txtCode.Text.Trim();
                                dgvREFUND[2, rowIndex1].Value = txtDescription.Text.Trim();
                                if (stax == "Inclusive")
                                {
                                    // For Inclusive lines the unit price stored is the base per
                                    // unit, rounded to a whole number by Math.Round's default
                                    // banker's rounding: a base of 84.74 over 2 units gives 42.37,
                                    // stored as 42. Other lines store the entered rate text.
                                    dgvREFUND[3, rowIndex1].Value = Math.Round((calTaxAmt + nontax) / addqty);
                                }
                                else
                                {
                                    dgvREFUND[3, rowIndex1].Value = txtRate.Text.Trim();
                                }
                                dgvREFUND[4, rowIndex1].Value = addqty;
                                // Column 5, later summed into txtSTotal, holds the tax-exclusive
                                // base for Inclusive lines and the undiscounted gross for the
                                // rest.
                                if (stax == "Inclusive")
                                {
                                    dgvREFUND[5, rowIndex1].Value = Math.Round(calTaxAmt + nontax, 2, MidpointRounding.ToEven);
                                }
                                else
                                {
                                    dgvREFUND[5, rowIndex1].Value = Math.Round(subvalue, 2);
                                }
                                // Column 6 takes the rounded net, which feeds the rounded grand
                                // total. Columns 15, 16, 17, 29 and 39 take caldiscount3, calVAT,
                                // calTaxAmt, nontax and cessamt, which the total loops below read
                                // back.
                                dgvREFUND[6, rowIndex1].Value = NAmount.ToString("0.00");
                                dgvREFUND[13, rowIndex1].Value = discpercentage.ToString();
                                dgvREFUND[14, rowIndex1].Value = vatpercentage.ToString();
                                dgvREFUND[15, rowIndex1].Value = caldiscount3.ToString("0.00");
                                dgvREFUND[16, rowIndex1].Value = Math.Round(calVAT, 2, MidpointRounding.ToEven);
                                dgvREFUND[17, rowIndex1].Value = Math.Round(calTaxAmt, 2, MidpointRounding.ToEven);
                                dgvREFUND[19, rowIndex1].Value = taxcode;
                                // This branch writes "Billed" directly; the new-row branch copies
                                // column 27 from the bill row, which the bill scan already
                                // required to be "Billed".
                                dgvREFUND[27, rowIndex1].Value = "Billed";
                                // Columns 28, 31 and 36 to 38 are copied as displayed text from
                                // the matched bill row, so rowIndex must still point at it here.
                                dgvREFUND[28, rowIndex1].Value = dgvBILL[28, rowIndex].FormattedValue.ToString();
                                dgvREFUND[29, rowIndex1].Value = Math.Round(nontax, 2, MidpointRounding.ToEven);
                                dgvREFUND[30, rowIndex1].Value = "";
                                dgvREFUND[31, rowIndex1].Value = dgvBILL[31, rowIndex].FormattedValue.ToString();
                                // Columns 32 to 35 carry the split rates and amounts only for On
                                // Tax. Otherwise they are set to "NT" and "0.00", so calVAT1 and
                                // calVAT2 left from an earlier line are not written.
                                if (taxon == "On Tax")
                                {
                                    dgvREFUND[32, rowIndex1].Value = vat1.ToString();
                                    dgvREFUND[33, rowIndex1].Value = Math.Round(calVAT1, 2, MidpointRounding.ToEven);
                                    dgvREFUND[34, rowIndex1].Value = vat2.ToString();
                                    dgvREFUND[35, rowIndex1].Value = Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                }
                                else
                                {
                                    dgvREFUND[32, rowIndex1].Value = "NT";
                                    dgvREFUND[33, rowIndex1].Value = "0.00";
                                    dgvREFUND[34, rowIndex1].Value = "NT";
                                    dgvREFUND[35, rowIndex1].Value = "0.00";
                                }
                                dgvREFUND[36, rowIndex1].Value = dgvBILL[36, rowIndex].FormattedValue.ToString();
                                dgvREFUND[37, rowIndex1].Value = dgvBILL[37, rowIndex].FormattedValue.ToString();
                                dgvREFUND[38, rowIndex1].Value = dgvBILL[38, rowIndex].FormattedValue.ToString();
                                dgvREFUND[39, rowIndex1].Value = Math.Round(cessamt, 2, MidpointRounding.ToEven);
                                // In this branch ADDGRID runs after the row is written but before
                                // the inputs are cleared and the totals rebuilt; the new-row
                                // branch calls it only after the totals.
                                ADDGRID();
                                // The inputs are reset for the next entry, with the quantity put
                                // back to 1.
                                txtCode.Text = "";
                                txtDescription.Text = "";
                                txtRate.Text = "";
                                numericUpDown3.Value = 1;
                                txtCode.Focus();
                                // Each total is rebuilt from every refund row rather than adjusted
                                // by this line, so overwriting a row cannot count it twice. Every
                                // row must have cells 5, 15, 16, 17, 6 and 29 filled, since a null
                                // Value throws at ToString and the handler reports Error 3058.
                                double totalt1 = 0;
                                for (int i = 0; i < dgvREFUND.Rows.Count; i++)
                                {
                                    totalt1 = totalt1 + Convert.ToDouble(dgvREFUND.Rows[i].Cells[5].Value.ToString());
                                }
                                // In the custom format "-0.00" the minus sign is a literal, so a
                                // positive subtotal of 245.5 is shown as -245.50.
                                txtSTotal.Text = totalt1.ToString("-0.00");
                                double disamt = 0;
                                for (int i = 0; i < dgvREFUND.Rows.Count; i++)
                                {
                                    disamt = disamt + Convert.ToDouble(dgvREFUND.Rows[i].Cells[15].Value.ToString());

                                }
                                txtDiscount.Text = disamt.ToString("0.00");
                                double taxab = 0;
                                for (int i = 0; i < dgvREFUND.Rows.Count; i++)
                                {
                                    // Column 17 is calTaxAmt, which is 0 for non-taxable lines, so
                                    // txttaxamt excludes their base; that base is summed from
                                    // column 29 into nonTaxAmt instead.
                                    taxab = taxab + Convert.ToDouble(dgvREFUND.Rows[i].Cells[17].Value.ToString());

                                }
                                txttaxamt.Text = taxab.ToString("0.00");
                                double vatamt = 0;
                                for (int i = 0; i < dgvREFUND.Rows.Count; i++)
                                {
                                    vatamt = vatamt + Convert.ToDouble(dgvREFUND.Rows[i].Cells[16].Value.ToString());

                                }
                                txtVAT.Text = vatamt.ToString("0.00");
                                double totalvalue = 0;
                                double roundnamt = 0;
                                for (int i = 0; i < dgvREFUND.Rows.Count; i++)
                                {
                                    totalvalue = totalvalue + Convert.ToDouble(dgvREFUND.Rows[i].Cells[6].Value.ToString());
                                }
                                // Rounding works on the two decimal digits of the total. The
                                // invariant culture fixes '.' as the separator, so valsplit[1] is
                                // the part after the point, 0 to 99, which is compared with the
                                // roundvalue threshold; getroundvalue records the signed
                                // adjustment.
                                getroundvalue = 0;
                                string[] valsplit = totalvalue.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                                values = Convert.ToDouble(valsplit[1]);
                                // Example with roundvalue 50 and valuetype Both: a total of 245.37
                                // gives values 37 and rounds down to 245 with getroundvalue -0.37,
                                // while 245.62 gives 62 and rounds up to 246 with 0.38. Low only
                                // rounds down below the threshold, High only rounds up at or above
                                // it, and any other valuetype leaves the total as it is.
                                if (values == 0)
                                {
                                    // A whole total is taken from the integer part of the string,
                                    // with no adjustment.
                                    roundnamt = Convert.ToDouble(valsplit[0]);
                                    getroundvalue = 0;
                                }
                                else if (valuetype == "Low")
                                {
                                    if (values < (roundvalue))
                                    {
                                        roundnamt = Math.Floor(totalvalue);
                                        getroundvalue = -(values / 100);
                                    }
                                    else
                                    {
                                        roundnamt = totalvalue;
                                        getroundvalue = 0;
                                    }
                                }
                                else if (valuetype == "Both")
                                {
                                    if (values < (roundvalue))
                                    {
                                        roundnamt = Math.Floor(totalvalue);
                                        getroundvalue = -(values / 100);
                                    }
                                    else
                                    {
                                        roundnamt = Math.Ceiling(totalvalue);
                                        getroundvalue = (100 - values) / 100;
                                    }

                                }
                                else if (valuetype == "High")
                                {
                                    if (values >= (roundvalue))
                                    {
                                        roundnamt = Math.Ceiling(totalvalue);
                                        getroundvalue = (100 - values) / 100;
                                    }
                                    else
                                    {
                                        roundnamt = totalvalue;
                                        getroundvalue = 0;
                                    }
                                }
                                else
                                {
                                    roundnamt = totalvalue;
                                    getroundvalue = 0;
                                }
                                // The net box shows the rounded total with the same literal minus
                                // sign as the subtotal.
                                txtNAmount.Text = roundnamt.ToString("-0.00");
                                double notaxtotal = 0;
                                for (int i = 0; i < dgvREFUND.Rows.Count; i++)
                                {
                                    notaxtotal = notaxtotal + Convert.ToDouble(dgvREFUND.Rows[i].Cells[29].Value.ToString());
                                }
                                // nonTaxAmt is a form field kept as formatted text rather than
                                // shown in a control here.
                                nonTaxAmt = notaxtotal.ToString("0.00");
                                totalCess = 0;
                                for (int i = 0; i < dgvREFUND.Rows.Count; i++)
                                {
                                    totalCess = totalCess + Convert.ToDouble(dgvREFUND.Rows[i].Cells[39].FormattedValue);
                                }
                                txtCess.Text = totalCess.ToString("0.00");
                                // The next serial number is one more than the largest value in
                                // column 0: rows numbered 1, 2 and 5 give 6. Convert.ToInt32
                                // throws on text that is not a whole number.
                                int x = dgvREFUND.Rows.Cast<DataGridViewRow>().Max(r => Convert.ToInt32(r.Cells[0].Value));
                                x = x + 1;
                                txtSNo.Text = x.ToString();
                                dgvREFUND.ClearSelection();
                            }
                            else
                            {
                                // New-row path. quantity here is simply quan minus the requested
                                // amount, because no existing row is replaced; refundqty records
                                // the requested amount.
                                quantity = quan - Convert.ToDouble(numericUpDown3.Value.ToString());
                                // The row is added before any cell is computed, so rowIndex1 can
                                // point at it as the last row of the grid.
                                dgvREFUND.Rows.Add();
                                rowIndex1 = dgvREFUND.Rows.Count - 1;
                                refundqty = Convert.ToDouble(numericUpDown3.Value.ToString());
                                // The discount and tax computation that follows matches the update
                                // branch, with the quantity read directly from numericUpDown3.
                                double subvalue = Convert.ToDouble(txtRate.Text.Trim()) * Convert.ToDouble(numericUpDown3.Value.ToString());
                                if (string.IsNullOrEmpty(discpercentage.ToString()))
                                {
                                    discount1 = 0;
                                    discount3 = 0;
                                }
                                else if (discpercentage.ToString().Contains('+'))
                                {
                                    discount1 = Convert.ToDouble(discpercentage.ToString().Substring(0, discpercentage.ToString().IndexOf("+")));
                                    discount3 = Convert.ToDouble(discpercentage.ToString().Substring(discpercentage.ToString().IndexOf("+") + 1));
                                    if (string.IsNullOrEmpty(discount3.ToString()))
                                    {
                                        discount3 = 0;
                                    }
                                    else
                                    {
                                        discount3 = Convert.ToDouble(discpercentage.ToString().Substring(discpercentage.ToString().IndexOf("+") + 1));
                                    }
                                }
                                else
                                {
                                    discount1 = Convert.ToDouble(discpercentage.ToString());
                                    discount3 = 0;
                                }
                                double caldiscount3 = 0;
                                caldiscount1 = Convert.ToDouble((subvalue * discount1) / 100);
                                caldiscount2 = Convert.ToDouble(subvalue - caldiscount1);
                                caldiscount3 = Convert.ToDouble((caldiscount2 * discount3) / 100) + caldiscount1;
                                calTaxAmt = 0;
                                cessamt = 0;
                                calVAT = 0;
                                nontax = 0;
                                gettt = 0;
                                // This tax block repeats the update branch formula for formula, so
                                // a change to one must be made in both places.
                                if (cumtype == "Percentage")
                                {
                                    if (taxon == "On Value")
                                    {
                                        if (stax == "Extra")
                                        {
                                            calTaxAmt = Convert.ToDouble(subvalue);
                                            calVAT = Convert.ToDouble((subvalue * (vat)) / 100);
                                            cessamt = (subvalue * (cessper)) / 100;
                                        }
                                        if (stax == "Inclusive")
                                        {
                                            calTaxAmt = (subvalue) / ((100 + vat + cessper)) * 100;
                                            calVAT = (calTaxAmt * (vat)) / 100;
                                            cessamt = (calTaxAmt * (cessper)) / 100;

                                        }
                                    }
                                    if (taxon == "On Discounted Value")
                                    {
                                        if (stax == "Extra")
                                        {
                                            calTaxAmt = Convert.ToDouble(subvalue - caldiscount3);
                                            calVAT = Convert.ToDouble((calTaxAmt * (vat)) / 100);
                                            cessamt = (calTaxAmt * (cessper)) / 100;
                                        }
                                        if (stax == "Inclusive")
                                        {
                                            gettt = Convert.ToDouble(subvalue - caldiscount3);
                                            calTaxAmt = (gettt) / ((100 + vat + cessper)) * 100;
                                            calVAT = (calTaxAmt * (vat)) / 100;
                                            cessamt = (calTaxAmt * (cessper)) / 100;

                                        }
                                    }
                                    if (taxon == "On Tax")
                                    {
                                        if (taxon1 == "On Value")
                                        {
                                            if (stax == "Extra")
                                            {
                                                calTaxAmt = Convert.ToDouble(subvalue);
                                                calVAT1 = Convert.ToDouble((calTaxAmt * (vat1)) / 100);
                                                calVAT2 = Convert.ToDouble((calTaxAmt * (vat2)) / 100);
                                                cessamt = (calTaxAmt * (cessper)) / 100;
                                                calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                            }
                                            if (stax == "Inclusive")
                                            {
                                                calTaxAmt = (subvalue) / ((100 + vat + cessper)) * 100;
                                                calVAT1 = (calTaxAmt * (vat1)) / 100;
                                                calVAT2 = (calTaxAmt * (vat2)) / 100;
                                                cessamt = (calTaxAmt * (cessper)) / 100;
                                                calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                            }
                                        }
                                        if (taxon1 == "On Discounted Value")
                                        {
                                            if (stax == "Extra")
                                            {
                                                calTaxAmt = Convert.ToDouble(subvalue - caldiscount3);
                                                calVAT1 = Convert.ToDouble((calTaxAmt * (vat1)) / 100);
                                                calVAT2 = Convert.ToDouble((calTaxAmt * (vat2)) / 100);
                                                cessamt = (calTaxAmt * (cessper)) / 100;
                                                calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                            }
                                            if (stax == "Inclusive")
                                            {
                                                gettt = Convert.ToDouble(subvalue - caldiscount3);
                                                calTaxAmt = (gettt) / ((100 + vat + cessper)) * 100;
                                                calVAT1 = (calTaxAmt * (vat1)) / 100;
                                                calVAT2 = (calTaxAmt * (vat2)) / 100;
                                                cessamt = (calTaxAmt * (cessper)) / 100;
                                                // As in the update branch, the base is rederived so
                                                // the rounded parts add back to the rounded
                                                // discounted gross.
                                                calTaxAmt = Math.Round(gettt, 2, MidpointRounding.ToEven) - (Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven) + Math.Round(cessamt, 2, MidpointRounding.ToEven));
                                                calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                            }
                                        }
                                    }
                                }
                                if (stax == "Inclusive")
                                {
                                    value = calTaxAmt + calVAT + cessamt;
                                    subvalue1 = value.ToString("0.00");
                                }
                                else
                                {
                                    value = subvalue - caldiscount3 + calVAT + cessamt;
                                    subvalue1 = value.ToString("0.00");
                                }
                                double NAmount = 0;
                                NAmount = Convert.ToDouble(subvalue1);
                                txtNAmount.Text = NAmount.ToString("0.00");
                                if (Structaxtype.Equals("T-Taxable"))
                                {
                                    nontax = 0;
                                }
                                if (Structaxtype.Equals("N-NonTaxable"))
                                {
                                    nontax = calTaxAmt;
                                    calTaxAmt = 0;
                                }
                                // A new row takes its serial number from txtSNo, which each
                                // completed add in this method sets to one past the highest serial
                                // in the grid.
                                dgvREFUND[0, rowIndex1].Value = txtSNo.Text.Trim();
                                dgvREFUND[1, rowIndex1].Value = txtCode.Text.Trim();
                                dgvREFUND[2, rowIndex1].Value = txtDescription.Text.Trim();
                                if (stax == "Inclusive")
                                {
                                    // The per-unit base divides by the requested quantity.
                                    // numericUpDown3 is reset only after the totals, so it still
                                    // holds that amount here.
                                    dgvREFUND[3, rowIndex1].Value = Math.Round((calTaxAmt + nontax) / Convert.ToDouble(numericUpDown3.Value));
                                }
                                else
                                {
                                    dgvREFUND[3, rowIndex1].Value = txtRate.Text.Trim();
                                }
                                // Column 4 stores the quantity as text, which a later refund scan
                                // reads back through FormattedValue as qty1.
                                dgvREFUND[4, rowIndex1].Value = numericUpDown3.Value.ToString();
                                if (stax == "Inclusive")
                                {
                                    dgvREFUND[5, rowIndex1].Value = Math.Round(calTaxAmt + nontax, 2, MidpointRounding.ToEven);
                                }
                                else
                                {
                                    dgvREFUND[5, rowIndex1].Value = Math.Round(subvalue, 2);
                                }
                                dgvREFUND[6, rowIndex1].Value = NAmount.ToString("0.00");
                                dgvREFUND[13, rowIndex1].Value = discpercentage.ToString();
                                dgvREFUND[14, rowIndex1].Value = vatpercentage.ToString();
                                dgvREFUND[15, rowIndex1].Value = caldiscount3.ToString("0.00");
                                dgvREFUND[16, rowIndex1].Value = Math.Round(calVAT, 2, MidpointRounding.ToEven);
                                dgvREFUND[17, rowIndex1].Value = Math.Round(calTaxAmt, 2, MidpointRounding.ToEven);
                                dgvREFUND[19, rowIndex1].Value = taxcode;
                                // Bill type comes from the matched bill row, whose column 27 the
                                // bill scan required to be "Billed".
                                dgvREFUND[27, rowIndex1].Value = dgvBILL[27, rowIndex].FormattedValue.ToString();
                                dgvREFUND[28, rowIndex1].Value = dgvBILL[28, rowIndex].FormattedValue.ToString();
                                dgvREFUND[29, rowIndex1].Value = Math.Round(nontax, 2, MidpointRounding.ToEven);
                                dgvREFUND[30, rowIndex1].Value = "";
                                dgvREFUND[31, rowIndex1].Value = dgvBILL[31, rowIndex].FormattedValue.ToString();
                                if (taxon == "On Tax")
                                {
                                    dgvREFUND[32, rowIndex1].Value = vat1.ToString();
                                    dgvREFUND[33, rowIndex1].Value = Math.Round(calVAT1, 2, MidpointRounding.ToEven);
                                    dgvREFUND[34, rowIndex1].Value = vat2.ToString();
                                    dgvREFUND[35, rowIndex1].Value = Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                }
                                else
                                {

                                    dgvREFUND[32, rowIndex1].Value = "NT";
                                    dgvREFUND[33, rowIndex1].Value = "0.00";
                                    dgvREFUND[34, rowIndex1].Value = "NT";
                                    dgvREFUND[35, rowIndex1].Value = "0.00";
                                }
                                dgvREFUND[36, rowIndex1].Value = dgvBILL[36, rowIndex].FormattedValue.ToString();
                                dgvREFUND[37, rowIndex1].Value = dgvBILL[37, rowIndex].FormattedValue.ToString();
                                dgvREFUND[38, rowIndex1].Value = dgvBILL[38, rowIndex].FormattedValue.ToString();
                                dgvREFUND[39, rowIndex1].Value = Math.Round(cessamt, 2, MidpointRounding.ToEven);
                                // Totals are rebuilt here before ADDGRID, the reverse of the
                                // update branch, with the same formulas and the same need for
                                // every summed cell to hold a value.
                                double totalt1 = 0;
                                for (int i = 0; i < dgvREFUND.Rows.Count; i++)
                                {
                                    totalt1 = totalt1 + Convert.ToDouble(dgvREFUND.Rows[i].Cells[5].Value.ToString());
                                }
                                txtSTotal.Text = totalt1.ToString("-0.00");
                                double disamt = 0;
                                for (int i = 0; i < dgvREFUND.Rows.Count; i++)
                                {
                                    disamt = disamt + Convert.ToDouble(dgvREFUND.Rows[i].Cells[15].Value.ToString());

                                }
                                txtDiscount.Text = disamt.ToString("0.00");
                                double taxab = 0;
                                for (int i = 0; i < dgvREFUND.Rows.Count; i++)
                                {
                                    taxab = taxab + Convert.ToDouble(dgvREFUND.Rows[i].Cells[17].Value.ToString());

                                }
                                txttaxamt.Text = taxab.ToString("0.00");
                                double vatamt = 0;
                                for (int i = 0; i < dgvREFUND.Rows.Count; i++)
                                {
                                    vatamt = vatamt + Convert.ToDouble(dgvREFUND.Rows[i].Cells[16].Value.ToString());

                                }
                                txtVAT.Text = vatamt.ToString("0.00");
                                double totalvalue = 0;
                                double roundnamt = 0;
                                for (int i = 0; i < dgvREFUND.Rows.Count; i++)
                                {
                                    totalvalue = totalvalue + Convert.ToDouble(dgvREFUND.Rows[i].Cells[6].Value.ToString());
                                }
                                getroundvalue = 0;
                                // Same two-digit rounding rule as in the update branch, applied to
                                // the grid total that now includes the new row.
                                string[] valsplit = totalvalue.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                                values = Convert.ToDouble(valsplit[1]);
                                if (values == 0)
                                {
                                    roundnamt = Convert.ToDouble(valsplit[0]);
                                    getroundvalue = 0;
                                }
                                else if (valuetype == "Low")
                                {
                                    if (values < (roundvalue))
                                    {
                                        roundnamt = Math.Floor(totalvalue);
                                        getroundvalue = -(values / 100);
                                    }
                                    else
                                    {
                                        roundnamt = totalvalue;
                                        getroundvalue = 0;
                                    }
                                }
                                else if (valuetype == "Both")
                                {
                                    if (values < (roundvalue))
                                    {
                                        roundnamt = Math.Floor(totalvalue);
                                        getroundvalue = -(values / 100);
                                    }
                                    else
                                    {
                                        roundnamt = Math.Ceiling(totalvalue);
                                        getroundvalue = (100 - values) / 100;
                                    }

                                }
                                else if (valuetype == "High")
                                {
                                    if (values >= (roundvalue))
                                    {
                                        roundnamt = Math.Ceiling(totalvalue);
                                        getroundvalue = (100 - values) / 100;
                                    }
                                    else
                                    {
                                        roundnamt = totalvalue;
                                        getroundvalue = 0;
                                    }
                                }
                                else
                                {
                                    roundnamt = totalvalue;
                                    getroundvalue = 0;
                                }
                                txtNAmount.Text = roundnamt.ToString("-0.00");
                                double notaxtotal = 0;
                                for (int i = 0; i < dgvREFUND.Rows.Count; i++)
                                {
                                    notaxtotal = notaxtotal + Convert.ToDouble(dgvREFUND.Rows[i].Cells[29].Value.ToString());
                                }
                                nonTaxAmt = notaxtotal.ToString("0.00");
                                totalCess = 0;
                                for (int i = 0; i < dgvREFUND.Rows.Count; i++)
                                {
                                    totalCess = totalCess + Convert.ToDouble(dgvREFUND.Rows[i].Cells[39].FormattedValue);
                                }
                                txtCess.Text = totalCess.ToString("0.00");
                                ADDGRID();
                                txtCode.Text = "";
                                txtDescription.Text = "";
                                txtRate.Text = "";
                                numericUpDown3.Value = 1;
                                txtCode.Focus();
                                // The next serial is taken after the new row is in the grid, so it
                                // is at least one past this row's own number.
                                int x = dgvREFUND.Rows.Cast<DataGridViewRow>().Max(r => Convert.ToInt32(r.Cells[0].Value));
                                x = x + 1;
                                txtSNo.Text = x.ToString();
                                dgvREFUND.ClearSelection();
                            }
                        }
                        else
                        {
                            // When the requested quantity is too large, the series number fetched
                            // at the start is cleared from txtBillNo and neither grid is changed.
                            txtBillNo.Text = "";
                            MessageBox.Show("Quantity should be less than or equal to refundable item quantity");
                        }
                    }
                }
                // exists is false only when the APOS_Billing lookup returned no rows; the tooltip
                // path, the dgvBILL miss and the quantity rejection never reach this message.
                if (!exists)
                {
                    MessageBox.Show("Item Code not found in Selected Bill No.");
                    txtCode.Focus();
                }

            }
            catch (SqlException se)
            {
                // SQL errors from the stored procedure or the item lookup arrive here.
                MessageBox.Show(se.Message, "Error 3053", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception em)
            {
                MessageBox.Show(em.Message, "Error 3058", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Closing in finally covers the early return and any exception thrown while con is
                // open, such as a failed ExecuteReader.
                con.Close();
            }
        }
        #endregion
    }
}
