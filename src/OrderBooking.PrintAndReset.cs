/*
 * Prints a booked order through Crystal Reports, returns the order-entry form to a blank new-order
 * state, and filters keystrokes in several entry boxes. OrderTypeConfigure runs a stored procedure
 * for the current optype and then looks up this machine's default printer for the firm, storing it
 * in printernm. GETPRINT calls it first, then loads the order's rows by joining five tables and
 * prints the report file named after optype once per copy. GETRESET clears txtOrderNo, so it has
 * to run after GETPRINT when an order is printed and then reset. The shared con connection and the
 * da, dt and i fields are reused by all of these methods.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using System.Data.SqlClient;

namespace POS
{
    public partial class OrderBooking : Form
    {
        private void OrderTypeConfigure()
        {
            try
            {
                // cmdORDERPAPER is a form field that is rebuilt on every call, so parameters from
                // a previous call never carry over.
                cmdORDERPAPER = new SqlCommand("SP_BILLPAPERTYPE_MASTER", con);
                cmdORDERPAPER.CommandType = CommandType.StoredProcedure;
                cmdORDERPAPER.Parameters.AddWithValue("@BillType", optype);
                // Variable-length output parameters need an explicit size or ADO.NET refuses to
                // execute the command. Longer values from the procedure are cut to 13, 15 and 35
                // characters.
                cmdORDERPAPER.Parameters.Add("@PaperType", SqlDbType.VarChar, 13);
                cmdORDERPAPER.Parameters.Add("@PrintType", SqlDbType.VarChar, 15);
                cmdORDERPAPER.Parameters.Add("@TEXTRETURN", SqlDbType.VarChar, 35);
                cmdORDERPAPER.Parameters["@PaperType"].Direction = ParameterDirection.Output;
                cmdORDERPAPER.Parameters["@PrintType"].Direction = ParameterDirection.Output;
                cmdORDERPAPER.Parameters["@TEXTRETURN"].Direction = ParameterDirection.Output;
                // The output values can only be read after ExecuteNonQuery completes, so the
                // connection is opened just around the call.
                con.Open();
                cmdORDERPAPER.ExecuteNonQuery();
                con.Close();
                // A NULL output value arrives as DBNull, and its ToString() is empty. So both NULL
                // and an empty string mean "continue with the printer lookup", while any text
                // skips it.
                if (string.IsNullOrEmpty(cmdORDERPAPER.Parameters["@TEXTRETURN"].Value.ToString()))
                {
                    // Only rows flagged IsDefault = 1 for this machine (mname) and firm qualify.
                    string query = "Select PrinterName,IsGeneric from AUTO_PrinterSetup where PrintType=@PrintType and PaperType=@PaperType and MachineName=@MachineName and IsDefault=@IsDefault and Firm=@Firm";
                    da = new SqlDataAdapter(query, con);
                    // The procedure's outputs feed the lookup as strings. A NULL output becomes an
                    // empty string and can only match rows whose types are empty.
                    da.SelectCommand.Parameters.AddWithValue("@PrintType", cmdORDERPAPER.Parameters["@PrintType"].Value.ToString());
                    da.SelectCommand.Parameters.AddWithValue("@PaperType", cmdORDERPAPER.Parameters["@PaperType"].Value.ToString());
                    da.SelectCommand.Parameters.AddWithValue("@MachineName", mname);
                    da.SelectCommand.Parameters.AddWithValue("@IsDefault", 1);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dsORDERPAPER = new DataSet();
                    // Fill opens and closes con by itself when the connection starts closed.
                    da.Fill(dsORDERPAPER, "AUTO_PrinterSetup");
                    if (dsORDERPAPER.Tables["AUTO_PrinterSetup"].Rows.Count > 0)
                    {
                        // When several default rows match, the first one returned is taken. The
                        // query has no ORDER BY, so the database decides which row comes first.
                        printernm = dsORDERPAPER.Tables["AUTO_PrinterSetup"].Rows[0]["PrinterName"].ToString();
                    }
                }
            }
            catch (SqlException se)
            {
                // A SqlException from either the procedure or the lookup lands here with its own
                // title code, which separates it from the general failures below.
                MessageBox.Show(se.Message, "ERROR 7072", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 7076", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Needed when ExecuteNonQuery throws after Open, which skips the Close above.
                // Closing an already closed connection does no harm.
                con.Close();
            }
        }

        /// <summary>
        /// Prints the order named in txtOrderNo. optype selects the query and the report
        /// parameters, and the report file is reportpath + optype + ".rpt". For example, reportpath
        /// "Reports\" and optype "GA5-O1" give "Reports\GA5-O1.rpt". Nothing is printed when the
        /// query returns no rows.
        /// </summary>
        private void GETPRINT()
        {
            try
            {
                // Runs first so that printernm holds the printer for this order type before any
                // copy is sent.
                OrderTypeConfigure();
                // This branch uses the same query text and print steps as the final else branch.
                if (optype == "GA4-O1")
                {
                    // Inner joins keep an order line only when matching item, sale-info,
                    // order-print and customer-order rows exist for the same POS code and firm,
                    // and for the same session in the last two tables. If any of them is missing,
                    // the line is dropped, and if every line is dropped dt is empty and nothing
                    // prints.
                    string query = " SELECT APOS_OrderBooking.Order_No, APOS_OrderBooking.Item_Code, APOS_OrderBooking.Item_Description,APOS_OrderBooking.SerialNo, APOS_OrderBooking.Quantity, APOS_OrderBooking.Rate,APOS_OrderBooking.NetAmount, APOS_OrderBooking.Date,APOS_OrderBooking.SubTotal,APOS_OrderPrint.Discount,APOS_OrderPrint.VAT,APOS_OrderPrint.Advance_Amt,APOS_CustOrder.Address,APOS_CustOrder.Mobile_No, APOS_OrderBooking.POS_Code, APOS_Item_Master.UOM, APOS_SaleInfo.Company_Name,APOS_SaleInfo.Company_Code, APOS_OrderPrint.Delivery_Message, APOS_OrderPrint.Billing_Instruction,APOS_CustOrder.Cust_Name,APOS_CustOrder.OB_Date,APOS_CustOrder.OB_Time,APOS_CustOrder.OD_Date,APOS_CustOrder.OD_Time FROM APOS_OrderBooking INNER JOIN APOS_Item_Master ON APOS_OrderBooking.Item_Code = APOS_Item_Master.Item_Code and APOS_OrderBooking.POS_Code=APOS_Item_Master.POS_Code and APOS_OrderBooking.Firm=APOS_Item_Master.Firm INNER JOIN APOS_SaleInfo ON APOS_OrderBooking.POS_Code = APOS_SaleInfo.POS_Code and APOS_OrderBooking.Firm=APOS_SaleInfo.Firm INNER JOIN APOS_OrderPrint ON APOS_OrderBooking.Order_No = APOS_OrderPrint.Order_No and APOS_OrderBooking.POS_Code=APOS_OrderPrint.POS_Code and APOS_OrderBooking.Session=APOS_OrderPrint.Session and APOS_OrderBooking.Firm=APOS_OrderPrint.Firm INNER JOIN APOS_CustOrder ON APOS_OrderBooking.Order_No=APOS_CustOrder.Order_No and APOS_OrderBooking.POS_Code=APOS_CustOrder.POS_Code and APOS_OrderBooking.Session=APOS_CustOrder.Session and APOS_OrderBooking.Firm=APOS_CustOrder.Firm where APOS_OrderBooking.Order_No=@Order_No and APOS_OrderBooking.POS_Code=@POS_Code and APOS_OrderBooking.Date=@Date and APOS_OrderBooking.Location=@Location and APOS_OrderBooking.Session=@Session and APOS_OrderBooking.Firm=@Firm";
                    da = new SqlDataAdapter(query, con);
                    da.SelectCommand.Parameters.AddWithValue("@Order_No", txtOrderNo.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                    // The form's date string is parsed with the current culture. A value that
                    // cannot be parsed throws FormatException, which the general handler reports
                    // as ERROR 7216.
                    da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);
                    // An empty result prints nothing and shows no message.
                    if (dt.Rows.Count > 0)
                    {
                        // i is a form field that serves as the copy counter. With copies = 2 the
                        // loop prints twice, and a copies value of 0 or less prints nothing.
                        i = 0;
                        while (i < copies)
                        {
                            // Each copy gets its own ReportDocument, which is loaded, bound,
                            // printed and disposed before the next copy.
                            ReportDocument cr = new ReportDocument();
                            cr.Load(reportpath + optype + ".rpt");
                            cr.SetDataSource(dt);
                            cr.PrintOptions.PrinterName = printernm;
                            // Arguments are one copy, collated, and start and end page 0, which
                            // prints every page. Further copies come from the surrounding loop.
                            cr.PrintToPrinter(1, true, 0, 0);
                            cr.Dispose();
                            i = i + 1;
                        }

                    }
                }
                else if (optype == "GA5-O1")
                {
                    // Besides the basic columns, this query reads service charge, per-line tax and
                    // discount amounts, and the sale-info header and footer text. The line-level
                    // VAT and Discount are aliased to Expr1 and Expr2 because the order-print
                    // table already supplies columns with those names.
                    string query = "SELECT APOS_OrderBooking.Order_No, APOS_OrderBooking.Item_Code, APOS_OrderBooking.Item_Description,APOS_OrderBooking.SerialNo, APOS_OrderBooking.Quantity, APOS_OrderBooking.Rate, APOS_OrderBooking.NetAmount, APOS_OrderBooking.Date, APOS_OrderBooking.POS_Code, APOS_Item_Master.UOM, APOS_SaleInfo.Company_Name, APOS_OrderBooking.SubTotal, APOS_OrderPrint.Discount, APOS_OrderPrint.VAT, APOS_OrderPrint.Advance_Amt, APOS_SaleInfo.Company_Code, APOS_OrderPrint.Delivery_Message, APOS_OrderPrint.Billing_Instruction, APOS_CustOrder.Cust_Name, APOS_CustOrder.OB_Date, APOS_CustOrder.OB_Time, APOS_CustOrder.OD_Date, APOS_CustOrder.OD_Time, APOS_CustOrder.Address, APOS_CustOrder.Mobile_No, APOS_OrderPrint.Service_ChargePer, APOS_OrderPrint.Service_ChargeAmt, APOS_OrderPrint.Order_Type, APOS_OrderPrint.Firm, APOS_OrderPrint.Location, APOS_OrderPrint.Session, APOS_OrderPrint.Amount, APOS_OrderBooking.Item_Rate, APOS_OrderBooking.NonTax_Amt, APOS_OrderBooking.Taxable_Amt,APOS_OrderBooking.Discount_Percentage, APOS_OrderBooking.VAT_Percentage, APOS_OrderBooking.VAT AS Expr1, APOS_OrderBooking.Discount AS Expr2, APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.OE_Header,APOS_SaleInfo.OE_Footer,  APOS_SaleInfo.Other_Info FROM APOS_OrderBooking INNER JOIN APOS_Item_Master ON APOS_OrderBooking.Item_Code = APOS_Item_Master.Item_Code and APOS_OrderBooking.POS_Code=APOS_Item_Master.POS_Code and APOS_OrderBooking.Firm=APOS_Item_Master.Firm INNER JOIN APOS_SaleInfo ON APOS_OrderBooking.POS_Code = APOS_SaleInfo.POS_Code and APOS_OrderBooking.Firm=APOS_SaleInfo.Firm INNER JOIN APOS_OrderPrint ON APOS_OrderBooking.Order_No = APOS_OrderPrint.Order_No and APOS_OrderBooking.POS_Code=APOS_OrderPrint.POS_Code and APOS_OrderBooking.Session=APOS_OrderPrint.Session and APOS_OrderBooking.Firm=APOS_OrderPrint.Firm INNER JOIN APOS_CustOrder ON APOS_OrderBooking.Order_No=APOS_CustOrder.Order_No and APOS_OrderBooking.POS_Code=APOS_CustOrder.POS_Code and APOS_OrderBooking.Session=APOS_CustOrder.Session and APOS_OrderBooking.Firm=APOS_CustOrder.Firm where APOS_OrderBooking.POS_Code=@POS_Code and APOS_OrderBooking.Order_No=@Order_No and APOS_OrderBooking.Date=@Date and APOS_OrderBooking.Location=@Location and APOS_OrderBooking.Firm=@Firm and APOS_OrderBooking.Session=@Session";
                    da = new SqlDataAdapter(query, con);
                    da.SelectCommand.Parameters.AddWithValue("@Order_No", txtOrderNo.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                    da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);
                    if (dt.Rows.Count > 0)
                    {
                        i = 0;
                        while (i < copies)
                        {
                            // Same per-copy load, bind, print and dispose cycle as the first
                            // branch. It differs only in the extra report parameters set below.
                            ReportDocument cr = new ReportDocument();
                            cr.Load(reportpath + optype + ".rpt");
                            cr.SetDataSource(dt);
                            // Each name must exist as a parameter in the .rpt file. An unknown
                            // name throws, the general handler catches it, and any copies still
                            // outstanding are not printed.
                            cr.SetParameterValue("Header", Header);
                            // Parameter text is assembled from form fields. For example, city
                            // "Pune" and state "MH" give "Pune, MH", and country "India" with pin
                            // "411001" gives "India-411001".
                            cr.SetParameterValue("Address", add + ", " + add1);
                            cr.SetParameterValue("Address1", city + ", " + state);
                            cr.SetParameterValue("Country", country + "-" + pin);
                            cr.SetParameterValue("Phone", "Mobile No. " + contact);
                            cr.SetParameterValue("TIN", "TIN No. " + TIN);
                            cr.SetParameterValue("SNO", sno);
                            cr.PrintOptions.PrinterName = printernm;
                            cr.PrintToPrinter(1, true, 0, 0);
                            cr.Dispose();
                            i = i + 1;
                        }
                    }
                }
                else if (optype == "GT3-O1")
                {
                    // Same query as the GA5-O1 branch. Only the report parameter set before
                    // printing differs.
                    string query = "SELECT APOS_OrderBooking.Order_No, APOS_OrderBooking.Item_Code, APOS_OrderBooking.Item_Description,APOS_OrderBooking.SerialNo, APOS_OrderBooking.Quantity, APOS_OrderBooking.Rate, APOS_OrderBooking.NetAmount, APOS_OrderBooking.Date, APOS_OrderBooking.POS_Code, APOS_Item_Master.UOM, APOS_SaleInfo.Company_Name, APOS_OrderBooking.SubTotal, APOS_OrderPrint.Discount, APOS_OrderPrint.VAT, APOS_OrderPrint.Advance_Amt, APOS_SaleInfo.Company_Code, APOS_OrderPrint.Delivery_Message, APOS_OrderPrint.Billing_Instruction, APOS_CustOrder.Cust_Name, APOS_CustOrder.OB_Date, APOS_CustOrder.OB_Time, APOS_CustOrder.OD_Date, APOS_CustOrder.OD_Time, APOS_CustOrder.Address, APOS_CustOrder.Mobile_No, APOS_OrderPrint.Service_ChargePer, APOS_OrderPrint.Service_ChargeAmt, APOS_OrderPrint.Order_Type, APOS_OrderPrint.Firm, APOS_OrderPrint.Location, APOS_OrderPrint.Session, APOS_OrderPrint.Amount, APOS_OrderBooking.Item_Rate, APOS_OrderBooking.NonTax_Amt, APOS_OrderBooking.Taxable_Amt,APOS_OrderBooking.Discount_Percentage, APOS_OrderBooking.VAT_Percentage, APOS_OrderBooking.VAT AS Expr1, APOS_OrderBooking.Discount AS Expr2, APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.OE_Header,APOS_SaleInfo.OE_Footer,  APOS_SaleInfo.Other_Info FROM APOS_OrderBooking INNER JOIN APOS_Item_Master ON APOS_OrderBooking.Item_Code = APOS_Item_Master.Item_Code and APOS_OrderBooking.POS_Code=APOS_Item_Master.POS_Code and APOS_OrderBooking.Firm=APOS_Item_Master.Firm INNER JOIN APOS_SaleInfo ON APOS_OrderBooking.POS_Code = APOS_SaleInfo.POS_Code and APOS_OrderBooking.Firm=APOS_SaleInfo.Firm INNER JOIN APOS_OrderPrint ON APOS_OrderBooking.Order_No = APOS_OrderPrint.Order_No and APOS_OrderBooking.POS_Code=APOS_OrderPrint.POS_Code and APOS_OrderBooking.Session=APOS_OrderPrint.Session and APOS_OrderBooking.Firm=APOS_OrderPrint.Firm INNER JOIN APOS_CustOrder ON APOS_OrderBooking.Order_No=APOS_CustOrder.Order_No and APOS_OrderBooking.POS_Code=APOS_CustOrder.POS_Code and APOS_OrderBooking.Session=APOS_CustOrder.Session and APOS_OrderBooking.Firm=APOS_CustOrder.Firm where APOS_OrderBooking.POS_Code=@POS_Code and APOS_OrderBooking.Order_No=@Order_No and APOS_OrderBooking.Date=@Date and APOS_OrderBooking.Location=@Location and APOS_OrderBooking.Firm=@Firm and APOS_OrderBooking.Session=@Session";
                    da = new SqlDataAdapter(query, con);
                    da.SelectCommand.Parameters.AddWithValue("@Order_No", txtOrderNo.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                    da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);
                    if (dt.Rows.Count > 0)
                    {
                        i = 0;
                        while (i < copies)
                        {
                            ReportDocument cr = new ReportDocument();
                            cr.Load(reportpath + optype + ".rpt");
                            cr.SetDataSource(dt);
                            // This report takes just the firm as a parameter.
                            cr.SetParameterValue("FIRM", firm);
                            cr.PrintOptions.PrinterName = printernm;
                            cr.PrintToPrinter(1, true, 0, 0);
                            cr.Dispose();
                            i = i + 1;
                        }
                    }
                }
                else
                {
                    // Fallback for every other optype. It prints only if a matching .rpt file
                    // exists under reportpath, and otherwise Load throws and ERROR 7216 is shown.
                    string query = " SELECT APOS_OrderBooking.Order_No, APOS_OrderBooking.Item_Code, APOS_OrderBooking.Item_Description,APOS_OrderBooking.SerialNo, APOS_OrderBooking.Quantity, APOS_OrderBooking.Rate,APOS_OrderBooking.NetAmount, APOS_OrderBooking.Date,APOS_OrderBooking.SubTotal,APOS_OrderPrint.Discount,APOS_OrderPrint.VAT,APOS_OrderPrint.Advance_Amt,APOS_CustOrder.Address,APOS_CustOrder.Mobile_No, APOS_OrderBooking.POS_Code, APOS_Item_Master.UOM, APOS_SaleInfo.Company_Name,APOS_SaleInfo.Company_Code, APOS_OrderPrint.Delivery_Message, APOS_OrderPrint.Billing_Instruction,APOS_CustOrder.Cust_Name,APOS_CustOrder.OB_Date,APOS_CustOrder.OB_Time,APOS_CustOrder.OD_Date,APOS_CustOrder.OD_Time FROM APOS_OrderBooking INNER JOIN APOS_Item_Master ON APOS_OrderBooking.Item_Code = APOS_Item_Master.Item_Code and APOS_OrderBooking.POS_Code=APOS_Item_Master.POS_Code and APOS_OrderBooking.Firm=APOS_Item_Master.Firm INNER JOIN APOS_SaleInfo ON APOS_OrderBooking.POS_Code = APOS_SaleInfo.POS_Code and APOS_OrderBooking.Firm=APOS_SaleInfo.Firm INNER JOIN APOS_OrderPrint ON APOS_OrderBooking.Order_No = APOS_OrderPrint.Order_No and APOS_OrderBooking.POS_Code=APOS_OrderPrint.POS_Code and APOS_OrderBooking.Session=APOS_OrderPrint.Session and APOS_OrderBooking.Firm=APOS_OrderPrint.Firm INNER JOIN APOS_CustOrder ON APOS_OrderBooking.Order_No=APOS_CustOrder.Order_No and APOS_OrderBooking.POS_Code=APOS_CustOrder.POS_Code and APOS_OrderBooking.Session=APOS_CustOrder.Session and APOS_OrderBooking.Firm=APOS_CustOrder.Firm where APOS_OrderBooking.Order_No=@Order_No and APOS_OrderBooking.POS_Code=@POS_Code and APOS_OrderBooking.Date=@Date and APOS_OrderBooking.Location=@Location and APOS_OrderBooking.Session=@Session and APOS_OrderBooking.Firm=@Firm";
                    da = new SqlDataAdapter(query, con);
                    da.SelectCommand.Parameters.AddWithValue("@Order_No", txtOrderNo.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                    da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);
                    if (dt.Rows.Count > 0)
                    {
                        i = 0;
                        while (i < copies)
                        {
                            ReportDocument cr = new ReportDocument();
                            cr.Load(reportpath + optype + ".rpt");
                            cr.SetDataSource(dt);
                            cr.PrintOptions.PrinterName = printernm;
                            cr.PrintToPrinter(1, true, 0, 0);
                            cr.Dispose();
                            i = i + 1;
                        }
                    }
                }
            }
            catch (SqlException se)
            {
                // A database failure while filling dt ends the print here, and any remaining
                // copies are skipped.
                MessageBox.Show(se.Message, "ERROR 7212", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 7216", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Fill manages the connection itself, so this Close only covers an exception that
                // leaves con open.
                con.Close();
            }
        }

        /// <summary>
        /// Puts the form back to a new-order state. It resets header fields, totals, tax boxes, the
        /// item-entry line, customer details and the grids, then reloads the default customer and
        /// places the cursor in the item-code box.
        /// </summary>
        private void GETRESET()
        {
            // The tax mode goes back to "INTRA" for each new order.
            statetype = "INTRA";
            // Both booking and delivery dates start from the form's current date string.
            dateOB.Text = date;
            dateOD.Text = date;
            // DateTime.Today carries a midnight time, so both time boxes show midnight in the
            // local short format (for example "12:00 AM" in en-US), not the current clock time.
            timeOB.Text = DateTime.Today.ToShortTimeString();
            timeOD.Text = DateTime.Today.ToShortTimeString();
            txtOrderNo.Text = "";
            txtDiscount.Text = "";
            txtSTotal.Text = "";
            txtVAT.Text = "";
            txtAdvanceAmt.Text = "";
            txtNAmount.Text = "";
            txtSGST.Text = "";
            txtCGST.Text = "";
            txtIGST.Text = "";
            // Serial numbering for order lines starts again at 1.
            txtSNo.Text = "1";
            txtCode.Text = "";
            txtDescription.Text = "";
            // The rate box is set to "0" rather than left empty.
            txtRate.Text = "0";
            txtDisc.Text = "";
            txtTaxAmt.Text = "";
            txtCess.Text = "";
            txtCode.Text = "";
            txtCustName.Text = "";
            txtGSTIN.Text = "";
            txtQOH.Text = "";
            lblCurrQOH.Text = "0";
            txtCustPhoneNo.Text = "";
            txtCard.Text = "";
            txtMRP.Text = "";
            txtSP.Text = "";
            numericUpDown3.Value = 1;
            cmbCity.Text = "";
            txtRemark.Text = "";
            txtDMsg.Text = "";
            txtSChrgAmt.Text = "";
            txtSChrgPer.Text = "";
            txtBInst.Text = "";
            cmbTitle.Text = "";
            index = -1;
            PRODUCTPIC.Image = null;
            cmbOBooking.Text = "";
            txtSalePerson.Text = "";
            ceLearningToggleTax.IsOn = false;
            grpTAX.Visible = false;
            chkMSMode.Checked = false;
            btnSaveOrder.Enabled = false;
            // The grid must be unbound before Rows.Clear, because clearing rows of a data-bound
            // DataGridView throws InvalidOperationException.
            dgvOE.DataSource = null;
            dgvOE.Rows.Clear();
            dgvOE.RowHeadersVisible = true;
            // Requires dgvOE to have at least one column. Otherwise the index throws
            // ArgumentOutOfRangeException.
            dgvOE.Columns[0].Visible = true;
            // The lookup grids are unbound and hidden so no earlier search list stays on screen.
            dgvProductList.DataSource = null;
            dgvProductList.Visible = false;
            dgvILEmployeeList.DataSource = null;
            dgvILEmployeeList.Visible = false;
            dgvEmployeeList.DataSource = null;
            dgvEmployeeList.Visible = false;
            // The operation selector returns to "N-New".
            cmbOOperation.Text = "N-New";
            txtCode.Enabled = true;
            // Runs after the customer fields are cleared so that the default customer it loads is
            // not wiped out by the reset.
            GETDEFAULTCUST();
            txtCode.Focus();
        }

        /// <summary>
        /// Accepts only digits and control keys such as Backspace. Pasted text does not pass
        /// through KeyPress and is not filtered here.
        /// </summary>
        private void txtSNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(txtSNo);
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        private void txtCode_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(txtCode);
        }

        /// <summary>
        /// Every keystroke is swallowed, Backspace included, so the description can be set only
        /// from code.
        /// </summary>
        private void txtDescription_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Rate entry is allowed only when crate is "Y", and then only digits, control keys and a
        /// single dot are accepted. Any other crate value blocks every key.
        /// </summary>
        private void txtRate_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(txtRate);
            if (crate == "Y")
            {
                e.Handled = false;
                if (e.KeyChar == '.')
                {
                    // Blocks a second dot. For example, with "12.5" already in the box, another
                    // "." is rejected.
                    if (txtRate.Text.Contains("."))
                    {
                        e.Handled = true;
                        return;
                    }
                }
                else if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) && e.KeyChar != '.')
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

        private void numericUpDown3_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(numericUpDown3);
        }

        private void txtAmount_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// A "Fixed" disctype blocks all typing. Otherwise the box accepts digits, control keys,
        /// one '+', and dots. This allows two-part entries such as "10.5+2.5".
        /// </summary>
        private void txtDisc_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(txtDisc);
            if (disctype == "Fixed")
            {
                e.Handled = true;
                return;
            }
            if (e.KeyChar == '+')
            {
                // Only one '+' is allowed in the discount text.
                if (txtDisc.Text.Contains("+"))
                {
                    e.Handled = true;
                    return;
                }
            }
            else if (e.KeyChar == '.')
            {
                // Once a '+' is present, a dot is accepted without checking for earlier dots. For
                // "10.5+2" a second dot is allowed, giving "10.5+2.".
                if (txtDisc.Text.Contains("+"))
                {
                    e.Handled = false;
                    return;
                }
                // Before any '+', only one dot is allowed.
                if (txtDisc.Text.Contains("."))
                {
                    e.Handled = true;
                    return;
                }
            }
            else if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '.' && e.KeyChar != '+')
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Opens the ListofUser lookup for "Item Code". The POS code, firm and session are handed
        /// to its TXTAData through the delPassData delegate before the window is shown. Show is
        /// non-modal, so this method returns at once while the lookup stays open, owned by this
        /// form.
        /// </summary>
        private void pictureBox3_Click(object sender, EventArgs e)
        {
            tooltip.Hide(txtCode);
            txtCode.Focus();
            str = "Item Code";
            ListofUser lou = new ListofUser(this);
            new delPassData(lou.TXTAData).Invoke(str, getposcode, firm, session);
            lou.Owner = this;
            lou.Show();
        }
    }
}
