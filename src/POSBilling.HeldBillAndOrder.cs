/*
 * Loads either a held bill or a pending booked order into the billing grid dgvBILL, then sets up a
 * fresh bill on the form. Both loaders follow the same order of steps. They query the saved lines,
 * bind them to the designer's grid columns and select the last row. Then they set the next serial
 * number, fetch a bill number from the GETSERIES procedure, add up the line amounts and apply the
 * configured rounding. They share the form's fields (con, da, dt, cmd and the running totals),
 * which is why each load resets the totals before adding. GetOrderNo also reads the order header
 * for advance, customer and service charge. The rest of the file blocks window moves, stores who
 * is signed in, and finds an already open form by type.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
using CrystalDecisions.CrystalReports.Engine;

namespace POS
{
    public partial class POSBilling : Form
    {
        /// <summary>
        /// Reloads a held bill's saved lines and rebuilds every total from them. strbill must
        /// contain a comma, because only the text before the last comma is used as the bill number,
        /// so "H12,Table 4" queries Bill_No "H12". Without a comma, LastIndexOf returns -1 and
        /// Substring throws, which ends in the general catch as ERROR 1004. The shared connection
        /// is opened only around GETSERIES, and the finally block closes it on every exit.
        /// </summary>
        public void GetBillNo(string strbill)
        {
            try
            {
                // getbilltype is set before any query runs, so it stays "Hold" even when the load
                // fails or finds no rows.
                getbilltype = "Hold";
                // Sorting by len(S_No) first and then S_No puts digit-only serials in numeric
                // order, so "2" comes before "10" even though the column is compared as text.
                string ORD_DETAIL = "select S_No,Item_Code,Item_Description,Rate,Quantity,SubTotal,SerialNo,NetAmount,Discount_Percentage,VAT_Percentage,Discount,VAT,Taxable_Amt,Tax_Code,Free_With,Type,NonTax_Amt,Round_Value,Item_Rate,ST,ST_Value,VT,VT_Value,MRP,ITYPE,CessPer,CessAmt,SalePerson,SPCommPer,SPCommAmt,Pur_Cost,APur_Cost,IBSuppCode,Pur_GST,SUOM,MUOM,UC,UnitType from AUTO_SAVEITEM where POS_Code=@POS_Code and Bill_No=@Bill_No " +
                            " and Location=@Location and Session=@Session and Firm=@Firm order by len(S_No),S_No ";
                da = new SqlDataAdapter(ORD_DETAIL, con);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                // This is the same bill-number text that is stored in holdno once the rows have
                // loaded.
                da.SelectCommand.Parameters.AddWithValue("@Bill_No", strbill.Substring(0, strbill.LastIndexOf(",")));
                da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dt = new DataTable();
                da.Fill(dt);
                // With auto-generation off, the grid keeps its designer columns, and each
                // DataPropertyName links one to a query column that may have another name, for
                // example Tax to VAT and Item_MRP to MRP. A column name missing from the grid
                // makes the indexer return null, and the assignment then throws.
                dgvBILL.AutoGenerateColumns = false;
                dgvBILL.Columns["S_No"].DataPropertyName = "S_No";
                dgvBILL.Columns["Item_Code"].DataPropertyName = "Item_Code";
                dgvBILL.Columns["Item_Description"].DataPropertyName = "Item_Description";
                dgvBILL.Columns["Item_MRP"].DataPropertyName = "MRP";
                dgvBILL.Columns["Sub_Rate"].DataPropertyName = "Rate";
                dgvBILL.Columns["Item_Qty"].DataPropertyName = "Quantity";
                dgvBILL.Columns["Sub_Total"].DataPropertyName = "SubTotal";
                dgvBILL.Columns["Serial_No"].DataPropertyName = "SerialNo";
                dgvBILL.Columns["NetAmount"].DataPropertyName = "NetAmount";
                dgvBILL.Columns["Discount_Percentage"].DataPropertyName = "Discount_Percentage";
                dgvBILL.Columns["Tax_Percentage"].DataPropertyName = "VAT_Percentage";
                dgvBILL.Columns["Discount"].DataPropertyName = "Discount";
                dgvBILL.Columns["Tax"].DataPropertyName = "VAT";
                dgvBILL.Columns["Taxable_Amt"].DataPropertyName = "Taxable_Amt";
                dgvBILL.Columns["Tax_Code"].DataPropertyName = "Tax_Code";
                dgvBILL.Columns["Item_Type"].DataPropertyName = "Type";
                dgvBILL.Columns["Free_With"].DataPropertyName = "Free_With";
                dgvBILL.Columns["NonTax_Amt"].DataPropertyName = "NonTax_Amt";
                dgvBILL.Columns["Round_Value"].DataPropertyName = "Round_Value";
                dgvBILL.Columns["Item_Rate"].DataPropertyName = "Item_Rate";
                dgvBILL.Columns["SGST_Per"].DataPropertyName = "ST";
                dgvBILL.Columns["SGST_Value"].DataPropertyName = "ST_Value";
                dgvBILL.Columns["CGST_Per"].DataPropertyName = "VT";
                dgvBILL.Columns["CGST_Value"].DataPropertyName = "VT_Value";
                dgvBILL.Columns["ITYPE"].DataPropertyName = "ITYPE";
                dgvBILL.Columns["CESS_Per"].DataPropertyName = "CessPer";
                dgvBILL.Columns["CESS_Value"].DataPropertyName = "CessAmt";
                dgvBILL.Columns["Sale_Person"].DataPropertyName = "SalePerson";
                dgvBILL.Columns["COMM_Per"].DataPropertyName = "SPCommPer";
                dgvBILL.Columns["COMM_Value"].DataPropertyName = "SPCommAmt";
                dgvBILL.Columns["PurCost_L"].DataPropertyName = "Pur_Cost";
                dgvBILL.Columns["PurCost_A"].DataPropertyName = "APur_Cost";
                dgvBILL.Columns["Supplier_Code"].DataPropertyName = "IBSuppCode";
                dgvBILL.Columns["Pur_Tax"].DataPropertyName = "Pur_GST";
                dgvBILL.Columns["S_UOM"].DataPropertyName = "SUOM";
                dgvBILL.Columns["M_UOM"].DataPropertyName = "MUOM";
                dgvBILL.Columns["U_C"].DataPropertyName = "UC";
                dgvBILL.Columns["UNIT_TYPE"].DataPropertyName = "UnitType";

                // Binding the new table replaces whatever rows the grid showed before, including
                // any lines already keyed in.
                dgvBILL.DataSource = dt;
                if (dgvBILL.Rows.Count > 0)
                {
                    // Selects the last row and makes its S_No cell current. With two or more rows,
                    // the view also scrolls down by one row from where it stood.
                    int currentRow = dgvBILL.Rows.Count - 1;
                    dgvBILL.Rows[currentRow].Selected = true;
                    dgvBILL.CurrentCell = dgvBILL.Rows[currentRow].Cells["S_No"];
                    if (dgvBILL.Rows.Count > 1)
                    {
                        dgvBILL.FirstDisplayedScrollingRowIndex = dgvBILL.FirstDisplayedScrollingRowIndex + 1;
                    }
                }
                if (dgvBILL.Rows.Count > 0)
                {
                    // The next serial number is one above the highest S_No, not the row count:
                    // rows numbered 1, 2 and 5 give 6. Every S_No must convert to Int32, or the
                    // FormatException ends up as ERROR 1004.
                    int maxserialNo = dgvBILL.Rows.Cast<DataGridViewRow>().Max(r => Convert.ToInt32(r.Cells["S_No"].Value));
                    maxserialNo = maxserialNo + 1;
                    txtSNo.Text = Convert.ToString(maxserialNo);
                }
                else
                {
                    // With no saved rows the method stops here, so holdno, the bill number and all
                    // totals keep their earlier values even though the grid is now empty.
                    return;
                }
                holdno = strbill.Substring(0, strbill.LastIndexOf(","));
                // The two branches differ only in the flags they pass: "Y" with @Type "1", or "N"
                // with @Type "0". @OrderBill takes the current type field, which this method never
                // sets. @Manual is declared as an output but is not read here.
                if (sbs == "Y")
                {
                    cmd = new SqlCommand("GETSERIES", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@OrderBill", type);
                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                    cmd.Parameters.AddWithValue("@SBS", "Y");
                    cmd.Parameters.AddWithValue("@Type", "1");
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Parameters.Add("@CurrSeries", SqlDbType.VarChar, 30);
                    cmd.Parameters.Add("@Manual", SqlDbType.VarChar, 10);
                    cmd.Parameters["@CurrSeries"].Direction = ParameterDirection.Output;
                    cmd.Parameters["@Manual"].Direction = ParameterDirection.Output;
                    // The connection is opened just for this call and closed straight after it. If
                    // ExecuteNonQuery throws, the finally block closes it instead.
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                    // The series number returned in @CurrSeries, up to 30 characters, becomes the
                    // bill number shown for the reloaded bill.
                    txtBillNo.Text = cmd.Parameters["@CurrSeries"].Value.ToString();
                }
                else
                {
                    cmd = new SqlCommand("GETSERIES", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@OrderBill", type);
                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                    cmd.Parameters.AddWithValue("@SBS", "N");
                    cmd.Parameters.AddWithValue("@Type", "0");
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Parameters.Add("@CurrSeries", SqlDbType.VarChar, 30);
                    cmd.Parameters.Add("@Manual", SqlDbType.VarChar, 10);
                    cmd.Parameters["@CurrSeries"].Direction = ParameterDirection.Output;
                    cmd.Parameters["@Manual"].Direction = ParameterDirection.Output;
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                    txtBillNo.Text = cmd.Parameters["@CurrSeries"].Value.ToString();
                }
                // These totals are form fields kept between loads, so they must be zeroed first.
                // Otherwise a second load would add its rows on top of the first load's sums.
                subtotal = 0;
                totalNonTax = 0;
                totalTax = 0;
                calVAT = 0;
                caldiscount = 0;
                totalquan = 0;
                subtotal1 = 0;
                subtotal2 = 0;
                totalCess = 0; cgst = 0; sgst = 0; igst = 0;
                for (int i = 0; i < dgvBILL.Rows.Count; i++)
                {
                    // subtotal (shown in txtSTotal) is taxable plus non-taxable amount. subtotal1
                    // sums NetAmount and is the figure that gets rounded below. Each value is read
                    // from the cell's FormattedValue, so the cell text must parse as a number.
                    subtotal += ((Convert.ToDouble(dgvBILL.Rows[i].Cells["Taxable_Amt"].FormattedValue) + (Convert.ToDouble(dgvBILL.Rows[i].Cells["NonTax_Amt"].FormattedValue))));
                    subtotal1 += Convert.ToDouble(dgvBILL.Rows[i].Cells["NetAmount"].FormattedValue);
                    totalquan += Convert.ToDouble(dgvBILL.Rows[i].Cells["Item_Qty"].FormattedValue);
                    caldiscount += Convert.ToDouble(dgvBILL.Rows[i].Cells["Discount"].FormattedValue);
                    calVAT += Convert.ToDouble(dgvBILL.Rows[i].Cells["Tax"].FormattedValue);
                    totalTax += Convert.ToDouble(dgvBILL.Rows[i].Cells["Taxable_Amt"].FormattedValue);
                    totalNonTax += Convert.ToDouble(dgvBILL.Rows[i].Cells["NonTax_Amt"].FormattedValue);
                    totalCess += Convert.ToDouble(dgvBILL.Rows[i].Cells["CESS_Value"].FormattedValue);
                    sgst += Convert.ToDouble(dgvBILL.Rows[i].Cells["SGST_Value"].FormattedValue);
                    cgst += Convert.ToDouble(dgvBILL.Rows[i].Cells["CGST_Value"].FormattedValue);
                    // Tax counts toward IGST only when Tax_Code exactly matches one of these five
                    // codes, and the match is case-sensitive. SGST and CGST values are added for
                    // every row whatever its code.
                    if (dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST5") ||
                        dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST12") ||
                        dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST18") ||
                        dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST28") ||
                        dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST40"))
                        igst += Convert.ToDouble(dgvBILL.Rows[i].Cells["Tax"].FormattedValue);
                }
                txtSTotal.Text = subtotal.ToString("0.00");
                // Splits the two-decimal text into whole and paise parts, so 245.37 gives "245"
                // and 37.
                string[] getval = subtotal1.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                // values holds the paise part as a whole number from 0 to 99; for 245.37 it is 37.
                values = Convert.ToDouble(getval[1]);
                // A whole amount needs no rounding, so the net becomes the integer part and the
                // round-off is 0.
                if (values == 0)
                {
                    subtotal2 = Convert.ToDouble(getval[0]);
                    getroundValue = 0;
                }
                else
                {
                    // valuetype picks the rounding mode, and roundvalue is the paise threshold it
                    // is compared with. With roundvalue 50, Low turns 245.37 into 245.00 and sets
                    // getroundValue to -0.37, but leaves 245.62 unchanged.
                    if (valuetype == "Low")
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
                        // Both rounds in either direction. With threshold 50, 245.37 is floored to
                        // 245 (-0.37), and 245.62 is raised to 246 with getroundValue (100 - 62) /
                        // 100 = 0.38.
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
                        // High only rounds up: 245.62 becomes 246 (+0.38) and 245.37 stays as it
                        // is. Paise exactly equal to roundvalue round up in Both and High but stay
                        // unchanged in Low, because Low tests with < while High tests with >=.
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
                        // Any other valuetype, including an empty one, leaves the net amount
                        // unrounded with no round-off.
                        subtotal2 = subtotal1;
                        getroundValue = 0;
                    }
                }
                // txtGAMT is the rounded net minus the credit note and advance boxes. Both boxes
                // must hold numeric text, otherwise a FormatException is shown after some fields
                // have already been updated.
                txtNAmount.Text = subtotal2.ToString("0.00");
                txtGAMT.Text = (subtotal2 - Convert.ToDouble(txtCNAMT.Text.Trim()) - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                CALBALAMOUNT();
                txtTQuantity.Text = totalquan.ToString();
                // The discount is always shown as negative. If the sum's text already has a minus
                // sign it is shown as it is; otherwise the "-0.00" format adds a literal minus, so
                // 12.5 shows as "-12.50" and 0 shows as "-0.00".
                if (caldiscount.ToString().Contains("-"))
                {
                    txtDiscount.Text = caldiscount.ToString("0.00");
                }
                else
                {
                    txtDiscount.Text = caldiscount.ToString("-0.00");
                }
                txtVAT.Text = calVAT.ToString("0.00");
                // The non-taxable total is kept only in the nontaxamt string field, not in a text
                // box.
                nontaxamt = totalNonTax.ToString("0.00");
                txtTaxAmt.Text = totalTax.ToString("0.00");
                txtCess.Text = totalCess.ToString("0.00");
                txtSGST.Text = sgst.ToString("0.00");
                txtCGST.Text = cgst.ToString("0.00");
                txtIGST.Text = igst.ToString("0.00");
                return;
            }
            catch (SqlException ex)
            {
                // Database errors show as ERROR 1000 and all others as ERROR 1004. Neither is
                // rethrown, so the caller cannot tell a failed load, and the grid and boxes may be
                // left partly updated.
                MessageBox.Show(ex.Message, "ERROR 1000", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 1004", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                con.Close();
            }
        }
        /// <summary>
        /// Loads the lines of booked order str that still have Order_Status "P", then repeats
        /// GetBillNo's numbering, series, totals and rounding steps. Finally it fills in the
        /// advance, sales person, customer and service charge from the order header. The advance
        /// and balance controls become visible and focus moves to txtCode even when the order has
        /// no pending lines.
        /// </summary>
        public void GetOrderNo(string str)
        {
            label52.Visible = true;
            label53.Visible = true;
            txtAdvAmt.Visible = true;
            txtBalAmount.Visible = true;
            orderno = str;
            this.ActiveControl = txtCode;
            // type is set before GETSERIES so the series is requested with "B-Bill". It stays set
            // afterwards, and GetBillNo later passes this field without assigning it.
            type = "B-Bill";
            try
            {
                // This query has no ORDER BY, so the rows arrive in whatever order the database
                // returns them.
                string ORD_DETAIL = "select S_No,Item_Code,Item_Description,Rate,Quantity,Item_Rate,SubTotal,SerialNo,Discount_Percentage,VAT_Percentage,Discount,VAT,Taxable_Amt,NonTax_Amt,NetAmount,Type,FreeWith,Tax_Code,VT,VT_Value,ST,ST_Value,MRP,ITYPE,CessPer,CessAmt,SalePerson,SPCommPer,SPCommAmt,Pur_Cost,APur_Cost,IBSuppCode,Pur_GST,SUOM,MUOM,UC,UnitType from APOS_OrderBooking where POS_Code=@POS_Code and Order_No=@Order_No and Order_Status=@Order_Status " +
                    "and Location=@Location and Session=@Session and Firm=@Firm";
                da = new SqlDataAdapter(ORD_DETAIL, con);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                da.SelectCommand.Parameters.AddWithValue("@Order_No", orderno);
                da.SelectCommand.Parameters.AddWithValue("@Order_Status", "P");
                da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dt = new DataTable();
                da.Fill(dt);
                // When no pending lines match, the grid, totals and header fields are left as they
                // were and the method just returns.
                if (dt.Rows.Count > 0)
                {
                    dgvBILL.AutoGenerateColumns = false;
                    dgvBILL.Columns["S_No"].DataPropertyName = "S_No";
                    dgvBILL.Columns["Item_Code"].DataPropertyName = "Item_Code";
                    dgvBILL.Columns["Item_Description"].DataPropertyName = "Item_Description";
                    dgvBILL.Columns["Item_MRP"].DataPropertyName = "MRP";
                    dgvBILL.Columns["Sub_Rate"].DataPropertyName = "Rate";
                    dgvBILL.Columns["Item_Qty"].DataPropertyName = "Quantity";
                    dgvBILL.Columns["Sub_Total"].DataPropertyName = "SubTotal";
                    dgvBILL.Columns["Serial_No"].DataPropertyName = "SerialNo";
                    dgvBILL.Columns["NetAmount"].DataPropertyName = "NetAmount";
                    dgvBILL.Columns["Discount_Percentage"].DataPropertyName = "Discount_Percentage";
                    dgvBILL.Columns["Tax_Percentage"].DataPropertyName = "VAT_Percentage";
                    dgvBILL.Columns["Discount"].DataPropertyName = "Discount";
                    dgvBILL.Columns["Tax"].DataPropertyName = "VAT";
                    dgvBILL.Columns["Taxable_Amt"].DataPropertyName = "Taxable_Amt";
                    dgvBILL.Columns["Tax_Code"].DataPropertyName = "Tax_Code";
                    dgvBILL.Columns["Item_Type"].DataPropertyName = "Type";
                    // The order table names its free-item column FreeWith, unlike the held-bill
                    // table's Free_With.
                    dgvBILL.Columns["Free_With"].DataPropertyName = "FreeWith";
                    dgvBILL.Columns["NonTax_Amt"].DataPropertyName = "NonTax_Amt";
                    dgvBILL.Columns["Item_Rate"].DataPropertyName = "Item_Rate";
                    dgvBILL.Columns["SGST_Per"].DataPropertyName = "VT";
                    dgvBILL.Columns["SGST_Value"].DataPropertyName = "VT_Value";
                    dgvBILL.Columns["CGST_Per"].DataPropertyName = "ST";
                    dgvBILL.Columns["CGST_Value"].DataPropertyName = "ST_Value";
                    dgvBILL.Columns["ITYPE"].DataPropertyName = "ITYPE";
                    dgvBILL.Columns["CESS_Per"].DataPropertyName = "CessPer";
                    dgvBILL.Columns["CESS_Value"].DataPropertyName = "CessAmt";
                    dgvBILL.Columns["Sale_Person"].DataPropertyName = "SalePerson";
                    dgvBILL.Columns["COMM_Per"].DataPropertyName = "SPCommPer";
                    dgvBILL.Columns["COMM_Value"].DataPropertyName = "SPCommAmt";
                    dgvBILL.Columns["PurCost_L"].DataPropertyName = "Pur_Cost";
                    dgvBILL.Columns["PurCost_A"].DataPropertyName = "APur_Cost";
                    dgvBILL.Columns["Supplier_Code"].DataPropertyName = "IBSuppCode";
                    dgvBILL.Columns["Pur_Tax"].DataPropertyName = "Pur_GST";
                    dgvBILL.Columns["S_UOM"].DataPropertyName = "SUOM";
                    dgvBILL.Columns["M_UOM"].DataPropertyName = "MUOM";
                    dgvBILL.Columns["U_C"].DataPropertyName = "UC";
                    dgvBILL.Columns["UNIT_TYPE"].DataPropertyName = "UnitType";
                    dgvBILL.DataSource = dt;
                    if (dgvBILL.Rows.Count > 0)
                    {
                        int currentRow = dgvBILL.Rows.Count - 1;
                        dgvBILL.Rows[currentRow].Selected = true;
                        dgvBILL.CurrentCell = dgvBILL.Rows[currentRow].Cells["S_No"];
                        if (dgvBILL.Rows.Count > 1)
                        {
                            dgvBILL.FirstDisplayedScrollingRowIndex = dgvBILL.FirstDisplayedScrollingRowIndex + 1;
                        }
                    }
                    if (dgvBILL.Rows.Count > 0)
                    {
                        int maxserialNo = dgvBILL.Rows.Cast<DataGridViewRow>().Max(r => Convert.ToInt32(r.Cells["S_No"].Value));
                        maxserialNo = maxserialNo + 1;
                        txtSNo.Text = Convert.ToString(maxserialNo);
                    }
                    else
                    {
                        return;
                    }
                    if (sbs == "Y")
                    {
                        cmd = new SqlCommand("GETSERIES", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@OrderBill", type);
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@SBS", "Y");
                        cmd.Parameters.AddWithValue("@Type", "1");
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        cmd.Parameters.Add("@CurrSeries", SqlDbType.VarChar, 30);
                        cmd.Parameters.Add("@Manual", SqlDbType.VarChar, 10);
                        cmd.Parameters["@CurrSeries"].Direction = ParameterDirection.Output;
                        cmd.Parameters["@Manual"].Direction = ParameterDirection.Output;
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        txtBillNo.Text = cmd.Parameters["@CurrSeries"].Value.ToString();
                    }
                    else
                    {
                        cmd = new SqlCommand("GETSERIES", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@OrderBill", type);
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@SBS", "N");
                        cmd.Parameters.AddWithValue("@Type", "0");
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        cmd.Parameters.Add("@CurrSeries", SqlDbType.VarChar, 30);
                        cmd.Parameters.Add("@Manual", SqlDbType.VarChar, 10);
                        cmd.Parameters["@CurrSeries"].Direction = ParameterDirection.Output;
                        cmd.Parameters["@Manual"].Direction = ParameterDirection.Output;
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        txtBillNo.Text = cmd.Parameters["@CurrSeries"].Value.ToString();
                    }
                    subtotal = 0;
                    totalNonTax = 0;
                    totalTax = 0;
                    calVAT = 0;
                    caldiscount = 0;
                    totalquan = 0;
                    subtotal1 = 0;
                    subtotal2 = 0;
                    totalCess = 0;
                    cgst = 0; sgst = 0; igst = 0;
                    for (int i = 0; i < dgvBILL.Rows.Count; i++)
                    {
                        subtotal += ((Convert.ToDouble(dgvBILL.Rows[i].Cells["Taxable_Amt"].FormattedValue) + (Convert.ToDouble(dgvBILL.Rows[i].Cells["NonTax_Amt"].FormattedValue))));
                        subtotal1 += Convert.ToDouble(dgvBILL.Rows[i].Cells["NetAmount"].FormattedValue);
                        totalquan += Convert.ToDouble(dgvBILL.Rows[i].Cells["Item_Qty"].FormattedValue);
                        caldiscount += Convert.ToDouble(dgvBILL.Rows[i].Cells["Discount"].FormattedValue);
                        calVAT += Convert.ToDouble(dgvBILL.Rows[i].Cells["Tax"].FormattedValue);
                        totalTax += Convert.ToDouble(dgvBILL.Rows[i].Cells["Taxable_Amt"].FormattedValue);
                        totalNonTax += Convert.ToDouble(dgvBILL.Rows[i].Cells["NonTax_Amt"].FormattedValue);
                        totalCess += Convert.ToDouble(dgvBILL.Rows[i].Cells["CESS_Value"].FormattedValue);
                        sgst += Convert.ToDouble(dgvBILL.Rows[i].Cells["SGST_Value"].FormattedValue);
                        cgst += Convert.ToDouble(dgvBILL.Rows[i].Cells["CGST_Value"].FormattedValue);
                        if (dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST5") ||
                        dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST12") ||
                        dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST18") ||
                        dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST28") ||
                        dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST40"))
                            igst += Convert.ToDouble(dgvBILL.Rows[i].Cells["Tax"].FormattedValue);
                    }
                    txtSTotal.Text = subtotal.ToString("0.00");
                    string[] getval = subtotal1.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                    values = Convert.ToDouble(getval[1]);
                    if (values == 0)
                    {
                        subtotal2 = Convert.ToDouble(getval[0]);
                        getroundValue = 0;
                    }
                    else
                    {
                        if (valuetype == "Low")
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
                    }
                    txtNAmount.Text = subtotal2.ToString("0.00");
                    // At this point txtAdvAmt still holds whatever it showed before this order was
                    // loaded. Both this figure and the balance are recomputed below once the
                    // header's advance has been read.
                    txtGAMT.Text = (subtotal2 - Convert.ToDouble(txtCNAMT.Text.Trim()) - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                    txtTQuantity.Text = totalquan.ToString();
                    if (caldiscount.ToString().Contains("-"))
                    {
                        txtDiscount.Text = caldiscount.ToString("0.00");
                    }
                    else
                    {
                        txtDiscount.Text = caldiscount.ToString("-0.00");
                    }
                    txtVAT.Text = calVAT.ToString("0.00");
                    nontaxamt = totalNonTax.ToString("0.00");
                    txtTaxAmt.Text = totalTax.ToString("0.00");
                    txtCess.Text = totalCess.ToString("0.00");
                    txtSGST.Text = sgst.ToString("0.00");
                    txtCGST.Text = cgst.ToString("0.00");
                    txtIGST.Text = igst.ToString("0.00");
                    // The header query is not filtered by Order_Status, and only its first
                    // returned row is used.
                    string ORD_CHARGE = "select Advance_Amt,Cust_Code,Service_ChargeAmt,Service_ChargePer,OSale_Person from APOS_OrderPrint where Order_No=@Order_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                    da = new SqlDataAdapter(ORD_CHARGE, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Order_No", orderno);
                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dsOPDETAIL = new DataSet();
                    da.Fill(dsOPDETAIL, "APOS_OrderPrint");
                    if (dsOPDETAIL.Tables["APOS_OrderPrint"].Rows.Count > 0)
                    {
                        odvamtget = dsOPDETAIL.Tables["APOS_OrderPrint"].Rows[0]["Advance_Amt"].ToString();
                        // A null or empty Advance_Amt gives an empty string and shows 0.00.
                        // Otherwise the value is parsed, kept in oadvamt and shown with two
                        // decimals.
                        if (string.IsNullOrEmpty(odvamtget.ToString()))
                        {
                            txtAdvAmt.Text = "0.00";
                        }
                        else
                        {
                            oadvamt = Convert.ToDouble(odvamtget);
                            txtAdvAmt.Text = oadvamt.ToString("0.00");
                        }
                        txtSalePerson.Text = dsOPDETAIL.Tables["APOS_OrderPrint"].Rows[0]["OSale_Person"].ToString();
                        // The balance is net minus advance only, while txtGAMT also takes off the
                        // credit note. For a net of 1000, an advance of 300 and a credit note of
                        // 50, the balance is 700 and txtGAMT is 650.
                        txtBalAmount.Text = (Convert.ToDouble(txtNAmount.Text.Trim()) - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                        txtGAMT.Text = (Convert.ToDouble(txtNAmount.Text.Trim()) - Convert.ToDouble(txtCNAMT.Text.Trim()) - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                        txtCustomer.Text = dsOPDETAIL.Tables["APOS_OrderPrint"].Rows[0]["Cust_Code"].ToString();
                        // Service_ChargeAmt is copied as raw text without two-decimal formatting.
                        // Service_ChargePer is selected by the query but not used here.
                        txtInsurance.Text = dsOPDETAIL.Tables["APOS_OrderPrint"].Rows[0]["Service_ChargeAmt"].ToString();
                        // The customer code is stored in set before GETPASSVALUECUST is called
                        // with the customer box.
                        set = txtCustomer.Text.Trim();
                        GETPASSVALUECUST(txtCustomer);
                    }
                }
                return;
            }
            catch (SqlException ex)
            {
                // These captions differ from GetBillNo's, so the message box shows which loader
                // failed.
                MessageBox.Show(ex.Message, "Error 1527", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error 1531", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                con.Close();
            }
        }
        /// <summary>
        /// Drops WM_SYSCOMMAND (0x0112) messages whose command, after masking off the low four bits
        /// as Windows requires, is SC_MOVE (0xF010). This stops the form from being moved by its
        /// title bar or system menu, while every other message still reaches the base handler.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message message)
        {
            if (message.Msg == 0x0112
                && (message.WParam.ToInt32() & 0xfff0) == 0xF010)
            {
                return;
            }
            base.WndProc(ref message);
        }
        /// <summary>
        /// Stores the signed-in name; a null or empty name makes the cashier "Admin".
        /// </summary>
        public void SNMDATA(string snm)
        {
            sname = snm;
            cashier = string.IsNullOrEmpty(sname) ? "Admin" : sname;
        }
        /// <summary>
        /// Returns the first open form whose runtime type equals FormType exactly, so subclasses do
        /// not match, or null when none is open. Being static, it can be called before any billing
        /// form exists.
        /// </summary>
        public static Form IsFormAlreadyOpen(Type FormType)
        {
            foreach (Form OpenForm in Application.OpenForms)
            {
                if (OpenForm.GetType() == FormType)
                    return OpenForm;
            }
            return null;
        }
        /// <summary>
        /// Copies the caller's user level and user id into form fields as given, with no checks.
        /// </summary>
        public void LevelDATA(string level, string userid)
        {
            userlevel = level;
            operationaluid = userid;
        }
    }
}
