/*
 * Two event handlers on the OrderBooking form put the form into new, modify or cancel mode and
 * load a pending order into it. A change to the operation combo clears the form. In modify and
 * cancel mode it also fills cmbOBooking with pending (status P) order numbers from
 * APOS_OrderPrint, filtered by POS code, order type, session and firm. Choosing an order number
 * runs the second handler. It loads that order's lines into dgvOE, then the header values, calls
 * RECALCULATE, then loads the customer record. Both handlers share the form-level fields da, ds,
 * dt, con, getposcode, session and firm, and both close con in finally.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;
using System.Windows.Forms.VisualStyles;

namespace POS
{
    public partial class OrderBooking : Form
    {
        /// <summary>
        /// Runs on every text change of the operation combo, so typing can trigger it as well as
        /// picking from the list. Only the exact strings "N-New", "M-Modify" and "C-Cancel" do
        /// anything, and any other text leaves the form as it is. The three ifs are separate, but
        /// the texts exclude each other, so at most one branch runs.
        /// </summary>
        private void cmbOOperation_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (cmbOOperation.Text == "N-New")
                {
                    // New mode does not pick an existing order, so the order-number combo is
                    // disabled and every entry, total and customer field is emptied.
                    cmbOBooking.Enabled = false;
                    // type holds the mode letter N, M or C for the rest of the form to read.
                    type = "N";
                    txtSNo.Text = "1";
                    txtOrderNo.Text = "";
                    txtSTotal.Text = "";
                    txtDiscount.Text = "";
                    txtNAmount.Text = "";
                    txtSGST.Text = "";
                    txtCGST.Text = "";
                    txtIGST.Text = "";
                    txtVAT.Text = "";
                    txtTaxAmt.Text = "";
                    txtCess.Text = "";
                    txtCustCode.Text = "";
                    txtCustName.Text = "";
                    txtCustPhoneNo.Text = "";
                    txtGSTIN.Text = "";
                    txtCard.Text = "";
                    txtAdvanceAmt.Text = "";
                    txtDiscount1.Text = "";
                    txtTotalAmount.Text = "";
                    txtDMsg.Text = "";
                    txtBInst.Text = "";
                    cmbCity.Text = "";
                    txtRemark.Text = "";
                    txtSalePerson.Text = "";

                    PRODUCTPIC.Image = null;
                    // DateTime.Today is midnight, so the two time pickers show midnight in short
                    // time format, not the current clock time.
                    dateOB.Text = DateTime.Today.ToShortDateString();
                    dateOD.Text = DateTime.Today.ToShortDateString();
                    timeOB.Text = DateTime.Today.ToShortTimeString();
                    timeOD.Text = DateTime.Today.ToShortTimeString();

                    // DataSource is set to null before Rows.Clear because clearing rows of a
                    // data-bound grid throws. In this order, rows from a previously loaded order
                    // and hand-added rows are both removed.
                    dgvOE.DataSource = null;
                    dgvOE.Rows.Clear();
                    dgvOE.RowHeadersVisible = true;
                    dgvOE.Columns[0].Visible = true;
                    // Tax entry starts switched off, and the tax group is hidden a few lines
                    // below.
                    ceLearningToggleTax.IsOn = false;

                    dgvProductList.DataSource = null;
                    dgvProductList.Visible = false;
                    dgvILEmployeeList.DataSource = null;
                    dgvILEmployeeList.Visible = false;
                    dgvEmployeeList.DataSource = null;
                    dgvEmployeeList.Visible = false;
                    txtSGST.Text = "";
                    txtCGST.Text = "";
                    txtIGST.Text = "";
                    grpTAX.Visible = false;
                    txtCode.Enabled = true;
                    cmbOBooking.Text = "";
                    cmbOrderType.Enabled = true;
                    // GETDEFAULTCUST is called last, after the customer fields were emptied, so
                    // whatever it fills in is not overwritten by the resets above.
                    GETDEFAULTCUST();
                }
                if (cmbOOperation.Text == "M-Modify")
                {
                    // Modify mode enables the combo so an existing order can be chosen.
                    // cmbOrderType is disabled further down, and its text is instead set from the
                    // loaded order's COrderType.
                    cmbOBooking.Enabled = true;
                    type = "M";
                    txtSNo.Text = "1";
                    txtOrderNo.Text = "";
                    txtSTotal.Text = "";
                    txtDiscount.Text = "";
                    txtNAmount.Text = "";
                    txtSGST.Text = "";
                    txtCGST.Text = "";
                    txtIGST.Text = "";
                    txtVAT.Text = "";
                    txtTaxAmt.Text = "";
                    txtCess.Text = "";
                    txtAdvanceAmt.Text = "";
                    txtDiscount1.Text = "";
                    txtTotalAmount.Text = "";
                    txtDMsg.Text = "";
                    txtBInst.Text = "";
                    txtSalePerson.Text = "";

                    PRODUCTPIC.Image = null;
                    dateOB.Text = DateTime.Today.ToShortDateString();
                    dateOD.Text = DateTime.Today.ToShortDateString();
                    timeOB.Text = DateTime.Today.ToShortTimeString();
                    timeOD.Text = DateTime.Today.ToShortTimeString();

                    // Unbinding first drops the previous list, so if the query finds no rows the
                    // combo stays empty instead of showing stale numbers.
                    cmbOBooking.DataSource = null;
                    // Sorting by length and then by value gives numeric order for plain digit
                    // strings. For example, "9" sorts before "10", whereas a plain string sort
                    // would put "10" first.
                    String sql = "select Order_No from APOS_OrderPrint where POS_Code=@POS_Code and Order_Status=@Order_Status and Order_Type=@Order_Type and Session=@Session and Firm=@Firm order by len(Order_No),Order_No";
                    // da and ds are form fields that every query reuses, so each query replaces
                    // the previous adapter and data set.
                    da = new SqlDataAdapter(sql, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Order_Status", "P");
                    // The order-type filter is read from cmbOType, trimmed, and not from
                    // cmbOrderType.
                    da.SelectCommand.Parameters.AddWithValue("@Order_Type", cmbOType.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_OrderPrint");
                    if (ds.Tables["APOS_OrderPrint"].Rows.Count > 0)
                    {
                        cmbOBooking.DataSource = ds.Tables["APOS_OrderPrint"];
                        cmbOBooking.DisplayMember = "Order_No";
                        // SelectedIndex -1 leaves no order selected, so the user has to choose
                        // one. Binding the list and this reset can raise SelectedIndexChanged on
                        // cmbOBooking while no real order is chosen.
                        cmbOBooking.SelectedIndex = -1;
                    }
                    cmbOBooking.Text = "";
                    txtOrderNo.Text = "";
                    txtSTotal.Text = "";
                    txtDiscount.Text = "";
                    txtTaxAmt.Text = "";
                    txtVAT.Text = "";
                    txtSGST.Text = "";
                    txtCGST.Text = "";
                    txtIGST.Text = "";
                    txtCess.Text = "";
                    txtNAmount.Text = "";
                    txtCustCode.Text = "";
                    txtCustName.Text = "";
                    txtCustPhoneNo.Text = "";
                    txtGSTIN.Text = "";
                    cmbCity.Text = "";
                    txtRemark.Text = "";
                    txtCard.Text = "";
                    txtAdvanceAmt.Text = "";

                    dgvOE.DataSource = null;
                    dgvOE.Rows.Clear();
                    dgvOE.RowHeadersVisible = true;
                    dgvOE.Columns[0].Visible = true;
                    ceLearningToggleTax.IsOn = false;

                    dgvProductList.DataSource = null;
                    dgvProductList.Visible = false;
                    dgvILEmployeeList.DataSource = null;
                    dgvILEmployeeList.Visible = false;
                    dgvEmployeeList.DataSource = null;
                    dgvEmployeeList.Visible = false;
                    txtSGST.Text = "";
                    txtCGST.Text = "";
                    txtIGST.Text = "";
                    grpTAX.Visible = false;
                    txtCode.Enabled = true;
                    cmbOrderType.Enabled = false;
                    txtDMsg.Text = "";
                    txtBInst.Text = "";
                }
                // Cancel mode prepares the form like modify, with the same pending-order list and
                // with cmbOrderType disabled. Unlike the other two modes, cmbCity and txtRemark
                // are not emptied here.
                if (cmbOOperation.Text == "C-Cancel")
                {
                    cmbOBooking.Enabled = true;
                    type = "C";
                    txtSNo.Text = "1";
                    txtOrderNo.Text = "";
                    txtSTotal.Text = "";
                    txtDiscount.Text = "";
                    txtNAmount.Text = "";
                    txtVAT.Text = "";
                    txtSGST.Text = "";
                    txtCGST.Text = "";
                    txtIGST.Text = "";
                    txtTaxAmt.Text = "";
                    txtCess.Text = "";
                    txtCustCode.Text = "";
                    txtCustName.Text = "";
                    txtCustPhoneNo.Text = "";
                    txtGSTIN.Text = "";
                    txtCard.Text = "";
                    txtAdvanceAmt.Text = "";
                    txtDiscount1.Text = "";
                    txtTotalAmount.Text = "";
                    txtDMsg.Text = "";
                    txtBInst.Text = "";
                    txtSalePerson.Text = "";

                    PRODUCTPIC.Image = null;
                    dateOB.Text = DateTime.Today.ToShortDateString();
                    dateOD.Text = DateTime.Today.ToShortDateString();
                    timeOB.Text = DateTime.Today.ToShortTimeString();
                    timeOD.Text = DateTime.Today.ToShortTimeString();

                    cmbOBooking.DataSource = null;
                    // Same query and filters as in modify mode, so both modes list exactly the
                    // same pending orders.
                    String sql = "select Order_No from APOS_OrderPrint where POS_Code=@POS_Code and Order_Status=@Order_Status and Order_Type=@Order_Type and Session=@Session and Firm=@Firm order by len(Order_No),Order_No";
                    da = new SqlDataAdapter(sql, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Order_Status", "P");
                    da.SelectCommand.Parameters.AddWithValue("@Order_Type", cmbOType.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_OrderPrint");
                    if (ds.Tables["APOS_OrderPrint"].Rows.Count > 0)
                    {
                        cmbOBooking.DataSource = ds.Tables["APOS_OrderPrint"];
                        cmbOBooking.DisplayMember = "Order_No";
                        cmbOBooking.SelectedIndex = -1;
                    }
                    cmbOBooking.Text = "";
                    txtOrderNo.Text = "";
                    txtSTotal.Text = "";
                    txtDiscount.Text = "";
                    txtTaxAmt.Text = "";
                    txtVAT.Text = "";
                    txtSGST.Text = "";
                    txtCGST.Text = "";
                    txtIGST.Text = "";
                    txtCess.Text = "";
                    txtNAmount.Text = "";
                    txtCustCode.Text = "";
                    txtCustName.Text = "";
                    txtCustPhoneNo.Text = "";
                    txtGSTIN.Text = "";
                    txtCard.Text = "";
                    txtDMsg.Text = "";
                    txtBInst.Text = "";

                    dgvOE.DataSource = null;
                    dgvOE.Rows.Clear();
                    dgvOE.RowHeadersVisible = true;
                    dgvOE.Columns[0].Visible = true;
                    ceLearningToggleTax.IsOn = false;

                    dgvProductList.DataSource = null;
                    dgvProductList.Visible = false;
                    dgvILEmployeeList.DataSource = null;
                    dgvILEmployeeList.Visible = false;
                    dgvEmployeeList.DataSource = null;
                    dgvEmployeeList.Visible = false;
                    txtSGST.Text = "";
                    txtCGST.Text = "";
                    txtIGST.Text = "";
                    grpTAX.Visible = false;
                    txtCode.Enabled = true;
                    cmbOrderType.Enabled = false;
                }
            }
            catch (SqlException eSql)
            {
                // SQL failures, from the connection or the query in Fill, get their own error
                // code. Any other exception goes to the next catch.
                MessageBox.Show(eSql.Message, "ERROR 8470", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 8474", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Fill opens a closed connection itself and returns it to its earlier state.
                // Closing con here also covers a throw while it is open, and closing an already
                // closed connection does nothing.
                con.Close();
            }
        }

        /// <summary>
        /// Acts only in modify or cancel mode. It compares the trimmed operation text, while the
        /// handler above compares the untrimmed text.
        /// </summary>
        private void cmbOBooking_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (cmbOOperation.Text.Trim().Equals("M-Modify") || cmbOOperation.Text.Trim().Equals("C-Cancel"))
                {
                    // Resets the single-item entry fields. Rate and discount go to "0" and
                    // quantity to 1 rather than being left empty.
                    txtSNo.Text = "";
                    txtCode.Text = "";
                    txtDescription.Text = "";
                    txtRate.Text = "0";
                    numericUpDown3.Value = 1;
                    txtDisc.Text = "0";

                    PRODUCTPIC.Image = null;
                    dgvProductList.DataSource = null;
                    dgvProductList.Visible = false;
                    dgvILEmployeeList.DataSource = null;
                    dgvILEmployeeList.Visible = false;
                    dgvEmployeeList.DataSource = null;
                    dgvEmployeeList.Visible = false;

                    // Loads every line of the chosen pending order, in numeric S_No order using
                    // the same length-then-value sort.
                    String sql = "select S_No,Item_Code,Item_Description,Rate,Quantity,SubTotal,Discount_Percentage,VAT_Percentage," +
                        "Discount,VAT,Taxable_Amt,NonTax_Amt,NetAmount,SerialNo,Type,FreeWith,Tax_Code,Item_Rate,VT,VT_Value," +
                        "ST,ST_Value,MRP,ITYPE,CessPer,CessAmt,SalePerson,SPCommPer,SPCommAmt,Pur_Cost,APur_Cost,IBSuppCode," +
                        "Pur_GST,SUOM,MUOM,UC,UnitType from APOS_OrderBooking where POS_Code=@POS_Code and Order_No=@Order_No and Order_Status=@Order_Status and Session=@Session and Firm=@Firm order by len(S_No),S_No";
                    da = new SqlDataAdapter(sql, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    // The order number is the combo's trimmed text. While no order is selected
                    // this text is empty, no lines match, and the handler returns below.
                    da.SelectCommand.Parameters.AddWithValue("@Order_No", cmbOBooking.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@Order_Status", "P");
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);
                    // Turning off column generation keeps the grid's designed columns, and each
                    // one is bound through DataPropertyName. Several names differ from the query:
                    // Tax_Percentage reads VAT_Percentage, Tax reads VAT, SGST_Per reads VT,
                    // CGST_Per reads ST and Item_Type reads Type.
                    dgvOE.AutoGenerateColumns = false;
                    dgvOE.Columns["S_No"].DataPropertyName = "S_No";
                    dgvOE.Columns["Item_Code"].DataPropertyName = "Item_Code";
                    // This column is bound by position, not by name, so reordering the grid's
                    // columns changes which column shows the description.
                    dgvOE.Columns[2].DataPropertyName = "Item_Description";
                    dgvOE.Columns["Sub_Rate"].DataPropertyName = "Rate";
                    dgvOE.Columns["Item_Qty"].DataPropertyName = "Quantity";
                    dgvOE.Columns["Sub_Total"].DataPropertyName = "SubTotal";
                    dgvOE.Columns["Net_Amount"].DataPropertyName = "NetAmount";
                    dgvOE.Columns["Serial_No"].DataPropertyName = "SerialNo";
                    dgvOE.Columns["Discount_Percentage"].DataPropertyName = "Discount_Percentage";
                    dgvOE.Columns["Tax_Percentage"].DataPropertyName = "VAT_Percentage";
                    dgvOE.Columns["Discount"].DataPropertyName = "Discount";
                    dgvOE.Columns["Tax"].DataPropertyName = "VAT";
                    dgvOE.Columns["Taxable_Amt"].DataPropertyName = "Taxable_Amt";
                    dgvOE.Columns["Tax_Code"].DataPropertyName = "Tax_Code";
                    dgvOE.Columns["Item_Type"].DataPropertyName = "Type";
                    dgvOE.Columns["Free_With"].DataPropertyName = "FreeWith";
                    dgvOE.Columns["NonTax_Amt"].DataPropertyName = "NonTax_Amt";
                    dgvOE.Columns["Item_Rate"].DataPropertyName = "Item_Rate";
                    dgvOE.Columns["SGST_Per"].DataPropertyName = "VT";
                    dgvOE.Columns["SGST_Value"].DataPropertyName = "VT_Value";
                    dgvOE.Columns["CGST_Per"].DataPropertyName = "ST";
                    dgvOE.Columns["CGST_Value"].DataPropertyName = "ST_Value";
                    dgvOE.Columns["Item_MRP"].DataPropertyName = "MRP";
                    dgvOE.Columns["INTYPE"].DataPropertyName = "ITYPE";
                    dgvOE.Columns["CESS_Per"].DataPropertyName = "CessPer";
                    dgvOE.Columns["CESS_Value"].DataPropertyName = "CessAmt";
                    dgvOE.Columns["Sale_Person"].DataPropertyName = "SalePerson";
                    dgvOE.Columns["COMM_Per"].DataPropertyName = "SPCommPer";
                    dgvOE.Columns["COMM_Value"].DataPropertyName = "SPCommAmt";
                    dgvOE.Columns["PurCost_L"].DataPropertyName = "Pur_Cost";
                    dgvOE.Columns["PurCost_A"].DataPropertyName = "APur_Cost";
                    dgvOE.Columns["Supplier_Code"].DataPropertyName = "IBSuppCode";
                    dgvOE.Columns["Pur_Tax"].DataPropertyName = "Pur_GST";
                    dgvOE.Columns["S_UOM"].DataPropertyName = "SUOM";
                    dgvOE.Columns["M_UOM"].DataPropertyName = "MUOM";
                    dgvOE.Columns["U_C"].DataPropertyName = "UC";
                    dgvOE.Columns["UNIT_TYPE"].DataPropertyName = "UnitType";
                    dgvOE.DataSource = dt;
                    if (dgvOE.Rows.Count > 0)
                    {
                        // Selects the last row and makes its S_No cell current. When there is more
                        // than one row, the first displayed row is also moved down by one.
                        int newRow = dgvOE.Rows.Count - 1;
                        dgvOE.Rows[newRow].Selected = true;
                        dgvOE.CurrentCell = dgvOE.Rows[newRow].Cells["S_No"];
                        if (dgvOE.Rows.Count > 1)
                        {
                            dgvOE.FirstDisplayedScrollingRowIndex = dgvOE.FirstDisplayedScrollingRowIndex + 1;
                        }
                    }
                    if (dgvOE.Rows.Count > 0)
                    {
                        // The next serial number is the largest S_No plus one. For example, lines
                        // numbered 1, 2 and 5 give txtSNo "6". A null cell converts to 0, and a
                        // non-numeric value throws into the generic catch.
                        var max = dgvOE.Rows.Cast<DataGridViewRow>().Max(r => Convert.ToInt32(r.Cells["S_No"].Value));
                        max = max + 1;
                        txtSNo.Text = max.ToString();
                    }
                    else
                    {
                        // With no lines the handler stops here. Header, customer and date fields
                        // keep what the operation handler left, and finally still closes con.
                        return;
                    }
                    txtNAmount.Text = "";

                    // The header query matches on order number, firm and session with status P
                    // written inline. Unlike the lines query, it does not filter on POS code.
                    String sql1 = "select Order_No,Date,Amount,Discount,Sett_Mode,SubTotal,VAT,Taxable_Amt,NonTax_Amt," +
                        "Advance_Amt,OSale_Person,Delivery_Message,Billing_Instruction,Service_ChargeAmt,Service_ChargePer," +
                        "VT_Value,ST_Value,IGST,Cess,COrderType from APOS_OrderPrint where " +
                        "Order_No=@Order_No and Order_Status='P' and Firm=@Firm and Session=@Session";
                    da = new SqlDataAdapter(sql1, con);
                    da.SelectCommand.Parameters.AddWithValue("@Order_No", cmbOBooking.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_OrderPrint");
                    if (ds.Tables["APOS_OrderPrint"].Rows.Count > 0)
                    {
                        txtOrderNo.Text = ds.Tables["APOS_OrderPrint"].Rows[0]["Order_No"].ToString();
                        // orderdate is a form field that keeps the order date as text for other
                        // code of the form.
                        orderdate = ds.Tables["APOS_OrderPrint"].Rows[0]["Date"].ToString();
                        // Advance, salesperson, instructions, service charge, settlement mode and
                        // order type come from the first matching header row. If no row is found,
                        // these fields keep their earlier values.
                        txtAdvanceAmt.Text = ds.Tables["APOS_OrderPrint"].Rows[0]["Advance_Amt"].ToString();
                        txtSalePerson.Text = ds.Tables["APOS_OrderPrint"].Rows[0]["OSale_Person"].ToString();
                        txtBInst.Text = ds.Tables["APOS_OrderPrint"].Rows[0]["Billing_Instruction"].ToString();
                        txtDMsg.Text = ds.Tables["APOS_OrderPrint"].Rows[0]["Delivery_Message"].ToString();
                        txtSChrgAmt.Text = ds.Tables["APOS_OrderPrint"].Rows[0]["Service_ChargeAmt"].ToString();
                        txtSChrgPer.Text = ds.Tables["APOS_OrderPrint"].Rows[0]["Service_ChargePer"].ToString();
                        cmbSettMode.Text = ds.Tables["APOS_OrderPrint"].Rows[0]["Sett_Mode"].ToString();
                        cmbOrderType.Text = ds.Tables["APOS_OrderPrint"].Rows[0]["COrderType"].ToString();
                    }
                    // RECALCULATE runs after the lines are bound and the header values such as
                    // service charge are set. txtNAmount was emptied just before it.
                    RECALCULATE();

                    String sql2 = "Select Cust_Code,Cust_Name,EmailId,Address,Mobile_No,Credit_Limit," +
                        "OB_Date,OB_Time,OD_Date,OD_Time from APOS_CustOrder " +
                        "where Order_No=@Order_No and POS_Code=@POS_Code and Location=@Location and Firm=@Firm and Session=@Session";
                    da = new SqlDataAdapter(sql2, con);
                    da.SelectCommand.Parameters.AddWithValue("@Order_No", cmbOBooking.Text.Trim());
                    // Null POS code or location is passed as an empty string. AddWithValue with a
                    // null value leaves the parameter without a value, and the command would then
                    // fail for a missing parameter.
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", (object)getposcode ?? string.Empty);
                    da.SelectCommand.Parameters.AddWithValue("@Location", (object)defloc ?? string.Empty);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_CustOrder");
                    if (ds.Tables["APOS_CustOrder"].Rows.Count > 0)
                    {
                        txtCustCode.Text = ds.Tables["APOS_CustOrder"].Rows[0]["Cust_Code"].ToString();
                        txtCustName.Text = ds.Tables["APOS_CustOrder"].Rows[0]["Cust_Name"].ToString();
                        txtCustPhoneNo.Text = ds.Tables["APOS_CustOrder"].Rows[0]["Mobile_No"].ToString();
                        txtCard.Text = ds.Tables["APOS_CustOrder"].Rows[0]["Credit_Limit"].ToString();
                        // Stored customer columns map onto differently named controls: EmailId
                        // goes to txtGSTIN, Address to cmbCity and Credit_Limit to txtCard.
                        txtGSTIN.Text = ds.Tables["APOS_CustOrder"].Rows[0]["EmailId"].ToString();
                        cmbCity.Text = ds.Tables["APOS_CustOrder"].Rows[0]["Address"].ToString();
                        // Convert.ToDateTime throws on a DBNull date. In that case the generic
                        // catch reports it after the name, phone and other fields above are
                        // already filled.
                        dateOB.Value = Convert.ToDateTime(ds.Tables["APOS_CustOrder"].Rows[0]["OB_Date"]);
                        dateOD.Value = Convert.ToDateTime(ds.Tables["APOS_CustOrder"].Rows[0]["OD_Date"]);
                        // Booking and delivery times are set as text on the time pickers, while
                        // the dates are set through Value.
                        timeOB.Text = ds.Tables["APOS_CustOrder"].Rows[0]["OB_Time"].ToString();
                        timeOD.Text = ds.Tables["APOS_CustOrder"].Rows[0]["OD_Time"].ToString();
                    }
                }
            }
            catch (SqlException eSql)
            {
                // SQL failures in any of the three loads are reported under this code. Controls
                // filled by the earlier loads keep their new values.
                MessageBox.Show(eSql.Message, "Error 8669", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                // Any other failure, such as a date or serial-number conversion, is reported under
                // this code.
                MessageBox.Show(ex.Message, "Error 8673", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }
    }
}
