/*
 * Handles the refund side of the billing screen: clearing the form, starting an item or whole-bill
 * refund, and printing a saved refund bill through a Crystal Reports template. A whole-bill refund
 * asks the GETREFUND stored procedure for the next refund number and puts it in txtBillNo. It then
 * copies the original bill's totals, found by cmbBillNo, into the total boxes and sums one grid
 * column into nonTaxAmt. GETPRINT reads the refund back by txtBillNo together with the shared
 * date, getposcode, firm and session fields, then prints it. All methods share the form's con, da,
 * cmd, dt and ds fields, and each path closes con when it finishes.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Drawing.Printing;

using POS;
namespace POS
{
    public partial class BillRefund : Form
    {
        /// <summary>
        /// Unbinds the grid and blanks the bill number and every total box. DTPCHANGED runs last,
        /// after all fields are empty.
        /// </summary>
        private void GETRESET()
        {
            dgvBILL.DataSource = null;
            cmbBillNo.Text = "";
            txtBillNo.Text = "";
            txtSTotal.Text = "";
            txtVAT.Text = "";
            txttaxamt.Text = "";
            txtDiscount.Text = "";
            txtNAmount.Text = "";
            txtCess.Text = "";
            DTPCHANGED();
           
        }
        /// <summary>
        /// Prints the refund whose number is in txtBillNo. Errors are shown in a message box rather
        /// than thrown, and con is closed in every case.
        /// </summary>
        private void GETPRINT()
        {
          
     try
            {
                // Only rows saved with Sett_Type 'Refund' are returned. The date text is read with
                // SQL Server style 103, which is dd/mm/yyyy. Every join is INNER, so a bill line
                // with no match in the purchase master, item master, sale info or customer tables
                // drops out of the report.
                string str = "SELECT APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal," +
                               "APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_Billing.ST," +
                               "APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM," +
                               "APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5," +
                               "APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, " +
                               "APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt," +
                               "APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt," +
                               "APOS_SaleInfo.Company_Code,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address," +
                               "APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO," +
                               "APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No " +
                               "and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Sett_Type=APOS_BillPrint.Sett_Type and APOS_Billing.Firm=APOS_BillPrint.Firm " +
                               "INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm " +
                               "Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code  " +
                                "Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code " +
                               " where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Sett_Type='Refund' and APOS_BillPrint.Date=Convert(DateTime,@Date,103) and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session";


                da = new SqlDataAdapter(str, con);
                da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                // A null field is sent as DBNull, and an equality test against NULL matches
                // nothing, so the report would get no rows.
                da.SelectCommand.Parameters.AddWithValue("@Date", (object)date ?? DBNull.Value);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", (object)getposcode ?? DBNull.Value);
                da.SelectCommand.Parameters.AddWithValue("@Firm", (object)firm ?? DBNull.Value);
                da.SelectCommand.Parameters.AddWithValue("@Session", (object)session ?? DBNull.Value);
                dt = new DataTable();
                DataSet ds1 = new DataSet();
                // The same query fills two separate tables: dt feeds the main report and ds1's
                // first table feeds subreport 0, so each gets its own rows.
                da.Fill(dt);
                da.Fill(ds1);

                CrystalDecisions.CrystalReports.Engine.ReportDocument cryRpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                // The file name is appended to reportpath directly, so reportpath has to end with
                // a path separator.
                cryRpt.Load(reportpath + "RT1.rpt");

                cryRpt.Subreports[0].SetDataSource(ds1.Tables[0]);
                cryRpt.SetDataSource(dt);
                cryRpt.SetParameterValue("Header", firm);

                PrintDocument pd = new PrintDocument();
                // A new PrintDocument carries the system default printer, so the report goes to
                // that printer.
                cryRpt.PrintOptions.PrinterName = pd.PrinterSettings.PrinterName;
                // The arguments are the copy count, collation on, and start and end pages of 0,
                // which print every page.
                cryRpt.PrintToPrinter(copies, true, 0, 0);
                cryRpt.Close();
                cryRpt.Dispose();

            }
            catch (SqlException q)
            {
                MessageBox.Show(q.Message.ToString());
            }
            catch (Exception q)
            {
                MessageBox.Show(q.Message.ToString());
            }
            finally
            {
                con.Close();
            }
           
        }
        /// <summary>
        /// Closes the form only after the user confirms with OK.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
            {
                this.Close();
            }
        }
        /// <summary>
        /// Same confirm-then-close behaviour as btnClose_Click.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Item refund only checks the input and unlocks item-code entry. Bill refund gets a new
        /// refund number and loads the original bill's totals.
        /// </summary>
        private void btnRefund_Click(object sender, EventArgs e)
        {
            if (rbtnItemRefund.Checked)
            {
                if (string.IsNullOrEmpty(cmbBillNo.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Please Select Bill_No", cmbBillNo);
                    // No return follows, but the else branch is skipped, so nothing else runs for
                    // the item path.
                    cmbBillNo.Focus();             
                    
                }
                else
                {
                    if (dgvBILL.Rows.Count == 0)
                    {
                        MessageBox.Show("Must be one item in a Bill");
                    }
                    else
                    {
                        // Opens item entry and starts the serial count at 1 for the first refunded
                        // line.
                        txtCode.Enabled = true;
                        pictureBox3.Enabled = true;
                        txtCode.Focus();
                        txtSNo.Text = "1";
                    }
                }
            }
            // This is a separate if, not an else, so the bill-refund path runs whenever its radio
            // button is checked.
            if (rbtnBillRefund.Checked)
            {
                if (dgvBILL.Rows.Count == 0)
                {
                    MessageBox.Show("Must be one item in a Bill");
                }
                else
                {
                    try
                    {
                        // The two branches differ only in the flag pair sent: SBS "Y" with Type
                        // "1", or SBS "N" with Type "0".
                        if (sbs == "Y")
                        {
                            cmd = new SqlCommand("GETREFUND", con);
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.Parameters.AddWithValue("@OrderBill", type);
                            cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                            cmd.Parameters.AddWithValue("@SBS", "Y");
                            cmd.Parameters.AddWithValue("@Type", "1");
                            cmd.Parameters.AddWithValue("@Session", session);
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            // The procedure returns the new refund number through this
                            // 30-character output parameter. It can only be read after
                            // ExecuteNonQuery has run.
                            cmd.Parameters.Add("@CurrSeries", SqlDbType.VarChar, 30);
                            cmd.Parameters["@CurrSeries"].Direction = ParameterDirection.Output;
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();
                            // If the procedure leaves the output NULL, DBNull.ToString() yields an
                            // empty string, which the check below catches.
                            txtBillNo.Text = cmd.Parameters["@CurrSeries"].Value.ToString();
                        }
                        else
                        {
                            cmd = new SqlCommand("GETREFUND", con);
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
                            txtBillNo.Text = cmd.Parameters["@CurrSeries"].Value.ToString();
                        }

                        // An empty refund number shows a tooltip and leaves the totals untouched.
                        // The non-tax sum below still runs.
                        if (string.IsNullOrEmpty(txtBillNo.Text.Trim()))
                        {
                            tooltip.ToolTipTitle = "Empty";
                            tooltip.Show("Bill No. should not empty", txtBillNo);                           
                            txtBillNo.Focus();
                            
                        }
                        else
                        {
                            // Totals come from the original bill chosen in cmbBillNo, not the new
                            // refund number. The extra Location filter uses defloc.
                            String str1 = "select Amount,Discount,SubTotal,VAT,Taxable_Amt from APOS_BillPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                            da = new SqlDataAdapter(str1, con);
                            da.SelectCommand.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", (object)getposcode ?? DBNull.Value);
                            da.SelectCommand.Parameters.AddWithValue("@Location", (object)defloc ?? DBNull.Value);
                            da.SelectCommand.Parameters.AddWithValue("@Session", (object)session ?? DBNull.Value);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", (object)firm ?? DBNull.Value);
                            ds = new DataSet();
                            da.Fill(ds, "APOS_BillPrint");
                            // If no row matches, the total boxes keep whatever they held before.
                            if (ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                            {
                                txtSTotal.Text = ds.Tables["APOS_BillPrint"].Rows[0]["SubTotal"].ToString();
                                txtDiscount.Text = ds.Tables["APOS_BillPrint"].Rows[0]["Discount"].ToString();
                                txttaxamt.Text= ds.Tables["APOS_BillPrint"].Rows[0]["Taxable_Amt"].ToString();
                                txtVAT.Text = ds.Tables["APOS_BillPrint"].Rows[0]["VAT"].ToString();
                                // Cess is always shown as zero for a whole-bill refund, whatever
                                // the original bill held.
                                txtCess.Text = "0.00";
                                txtNAmount.Text = ds.Tables["APOS_BillPrint"].Rows[0]["Amount"].ToString();
                            }
                        }
                        // Adds up grid column 29 over every row. For example, values 10.5 and 4
                        // give 14.5, which is stored as "14.50". A null cell converts to 0, but a
                        // DBNull cell throws and lands in the general catch.
                        double t = 0;

                        for (int i = 0; i < dgvBILL.Rows.Count; i++)
                        {
                            t = t + Convert.ToDouble(dgvBILL.Rows[i].Cells[29].Value);
                        }
                        nonTaxAmt = t.ToString("0.00");

                    }
                    catch (SqlException ex)
                    {
                        // Returning here still runs the finally block, so con is closed.
                        MessageBox.Show(ex.Message.ToString(), "Error 2350", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message.ToString(), "Error 2354", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    finally
                    {
                        con.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Cancel only resets the form through GETRESET; nothing is written to the database.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            GETRESET();
        }
    }
}
