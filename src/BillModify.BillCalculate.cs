/*
 * Recalculates a modified bill's net amount and runs its save-and-print setup. BILLCALCULATE sums
 * each bill grid row's quantity times rate, less the discount from CalculateDiscountAmount, then
 * subtracts txtCNAMT, leaving the result in the shared field tbillamt. The next-bill button runs
 * that total, copies the net amount and enables both save buttons. Save-and-print loads the
 * copies, printing, bill type and ED settings for this POS code and firm into form fields. It then
 * either opens OtherDetail or calls SAVEBMPRINT. BillTypeConfigure uses the btype loaded there to
 * pick paper and print types through a stored procedure, then stores this machine's default
 * printer in printernm.
 */
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using ZXing;

namespace POS

{
    public partial class BillModify : Form
    {
        private void dgvITEMGROUPDISC_CellValidated(object sender, DataGridViewCellEventArgs e)
        {

            try
            {
                // Header cells report row index -1, so they are skipped.
                if (e.RowIndex > -1)
                {
                    var row = dgvITEMGROUPDISC.Rows[e.RowIndex];
                    // A missing or non-numeric Group_Amount throws, and the catch shows the
                    // message, leaving Group_DiscAmt unchanged.
                    double gAmount = Convert.ToDouble(row.Cells["Group_Amount"].Value.ToString());
                    // The check uses FormattedValue but the parse uses Value, so a blank discount
                    // counts as 0 and gives a zero discount amount.
                    double discPer = (row.Cells["Group_DiscPer"].FormattedValue != null && row.Cells["Group_DiscPer"].FormattedValue.ToString() != string.Empty)
                        ? Convert.ToDouble(row.Cells["Group_DiscPer"].Value.ToString())
                        : 0;

                    // The group discount amount is written into the Group_DiscAmt column of this
                    // row. 500 at 10 gives 50.
                    row.Cells["Group_DiscAmt"].Value = gAmount * discPer / 100;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void txtNAmt_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits and control keys such as backspace get through, so a decimal point or
            // minus sign cannot be typed into txtNAmt.
            if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// The discount text is either "P" or "P+F". P is a percentage of the amount, and F is a
        /// second percentage taken from what remains after P. For 1000 with "10+5": 1000*10/100 =
        /// 100, then (1000-100)*5/100 = 45, so 145 is returned.
        /// </summary>
        private double CalculateDiscountAmount(double amount, string discountText)
        {
            double discount = 0;
            double flat = 0;

            if (!string.IsNullOrWhiteSpace(discountText))
            {
                // TryParse sets 0 on failure, so "+5" means 0 percent then 5 percent. Any part
                // after the second is ignored.
                if (discountText.Contains("+"))
                {
                    string[] parts = discountText.Split('+');
                    double.TryParse(parts[0], out discount);
                    if (parts.Length > 1) double.TryParse(parts[1], out flat);
                }
                else
                {
                    double.TryParse(discountText, out discount);
                }
            }

            double afterPercentDiscount = amount * discount / 100;
            double afterFlatDiscount = (amount - afterPercentDiscount) * flat / 100;
            return afterPercentDiscount + afterFlatDiscount;
        }

        /// <summary>
        /// tbillamt is reset and rebuilt from every row on each call, so repeated calls do not
        /// accumulate.
        /// </summary>
        private void BILLCALCULATE()
        {
            try
            {
                tbillamt = 0;
                for (int row = 0; row < dgvBILL.Rows.Count; row++)
                {
                    var gridRow = dgvBILL.Rows[row];
                    // The grid's blank new-entry row is left out of the total.
                    if (!gridRow.IsNewRow)
                    {
                        double qty = 0;
                        double rate = 0;
                        double unit = 1;

                        double.TryParse(gridRow.Cells["Item_Qty"].FormattedValue?.ToString(), out qty);
                        double.TryParse(gridRow.Cells["Item_Rate"].FormattedValue?.ToString(), out rate);
                        // A blank or non-numeric U_C makes TryParse overwrite the default 1 with
                        // 0. The divide below treats that 0 as 1.
                        double.TryParse(gridRow.Cells["U_C"].FormattedValue?.ToString(), out unit);
                        string discountText = gridRow.Cells["Discount_Percentage"].FormattedValue?.ToString();

                        // For "AU" rows the rate covers U_C units. Qty 3, rate 120 and U_C 12 give
                        // 3*(120/12) = 30. Other rows use qty*rate.
                        double totalamt = gridRow.Cells["UNIT_TYPE"].FormattedValue?.ToString() == "AU"
                            ? (qty * (rate / (unit == 0 ? 1 : unit)))
                            : (qty * rate);

                        double discount = CalculateDiscountAmount(totalamt, discountText);

                        tbillamt += (totalamt - discount);
                    }
                }

                // A blank or non-numeric txtCNAMT throws here. tbillamt then keeps the row sum
                // without the subtraction, and the message is shown.
                tbillamt = tbillamt - Convert.ToDouble(txtCNAMT.Text.Trim());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnnextbill_Click(object sender, EventArgs e)
        {
            try
            {
                // BILLCALCULATE shows its own errors, so this catch only covers the control
                // updates that follow it.
                BILLCALCULATE();
                txtNAmt.Text = txtNAmount.Text.Trim();
                btnSave.Enabled = true;
                btnSavePrint.Enabled = true;
                txtRemark.Focus();
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Error 6113", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void btnSavePrint_Click(object sender, EventArgs e)
        {
            // There is no try block in this handler, so query or conversion errors leave it as
            // unhandled exceptions.
            string sSQLSelect = "select Copies,Bill_Printing,Bill_Type,ED from APOS_SaleInfo where POS_Code=@POS_Code and Firm=@Firm";
            da = new SqlDataAdapter(sSQLSelect, con);
            da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
            dsCOPY = new DataSet();
            da.Fill(dsCOPY, "APOS_SaleInfo");
            // When no settings row matches, copies, billprint, btype and extdetail keep the values
            // they already held.
            if (dsCOPY.Tables["APOS_SaleInfo"].Rows.Count > 0)
            {
                copies = Convert.ToInt32(dsCOPY.Tables["APOS_SaleInfo"].Rows[0]["Copies"].ToString());
                billprint = dsCOPY.Tables["APOS_SaleInfo"].Rows[0]["Bill_Printing"].ToString();
                btype = dsCOPY.Tables["APOS_SaleInfo"].Rows[0]["Bill_Type"].ToString();
                extdetail = dsCOPY.Tables["APOS_SaleInfo"].Rows[0]["ED"].ToString();
            }
            // The ED value is compared as the text "True". The extra-details form is used only
            // when MS mode is unchecked.
            if ((chkMSMode.Checked == false) && (extdetail == "True"))
            {
                bform = "BMPRINT";
                OtherDetail frm = new OtherDetail(this);
                delPASSOD PSOD = frm.BMODDATA;
                // The delegate passes the bill number box and sale context to the new form before
                // it is shown. Show is non-modal, so this branch returns without calling
                // SAVEBMPRINT.
                PSOD(bform, this.txtBillNo, getposcode, defloc, session, firm);
                frm.Owner = this;
                frm.Show();
            }
            else
            {
                SAVEBMPRINT();
            }
        }
        private void BillTypeConfigure()
        {
            try
            {
                cmdBILLPAPER = new SqlCommand("SP_BILLPAPERTYPE_MASTER", con);
                cmdBILLPAPER.CommandType = CommandType.StoredProcedure;
                cmdBILLPAPER.Parameters.AddWithValue("@BillType", btype);
                // The sizes set here cap the length of the output values the procedure can return.
                cmdBILLPAPER.Parameters.Add("@PaperType", SqlDbType.VarChar, 13);
                cmdBILLPAPER.Parameters.Add("@PrintType", SqlDbType.VarChar, 15);
                cmdBILLPAPER.Parameters.Add("@TEXTRETURN", SqlDbType.VarChar, 35);
                cmdBILLPAPER.Parameters["@PaperType"].Direction = ParameterDirection.Output;
                cmdBILLPAPER.Parameters["@PrintType"].Direction = ParameterDirection.Output;
                cmdBILLPAPER.Parameters["@TEXTRETURN"].Direction = ParameterDirection.Output;
                // The connection is opened by hand only for ExecuteNonQuery. The adapter Fill
                // below opens and closes it by itself. The finally block's Close is harmless when
                // the connection is already closed.
                con.Open();
                cmdBILLPAPER.ExecuteNonQuery();
                con.Close();
                // An empty or null TEXTRETURN lets the printer lookup go ahead. Any returned text
                // skips it.
                if (string.IsNullOrEmpty(cmdBILLPAPER.Parameters["@TEXTRETURN"].Value.ToString()))
                {
                    string sSQLSelectPRINT = "Select PrinterName,IsGeneric from AUTO_PrinterSetup where PrintType=@PrintType and PaperType=@PaperType and MachineName=@MachineName and IsDefault=@IsDefault and Firm=@Firm";
                    da = new SqlDataAdapter(sSQLSelectPRINT, con);
                    da.SelectCommand.Parameters.AddWithValue("@PrintType", cmdBILLPAPER.Parameters["@PrintType"].Value.ToString());
                    da.SelectCommand.Parameters.AddWithValue("@PaperType", cmdBILLPAPER.Parameters["@PaperType"].Value.ToString());
                    da.SelectCommand.Parameters.AddWithValue("@MachineName", mname);
                    da.SelectCommand.Parameters.AddWithValue("@IsDefault", 1);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dsBILLPAPER = new DataSet();
                    da.Fill(dsBILLPAPER, "AUTO_PrinterSetup");
                    // If no default printer matches this machine, printernm keeps its earlier
                    // value.
                    if ((dsBILLPAPER.Tables["AUTO_PrinterSetup"].Rows.Count > 0))
                    {
                        printernm = dsBILLPAPER.Tables["AUTO_PrinterSetup"].Rows[0]["PrinterName"].ToString();
                    }
                }
            }
            catch (SqlException sqle)
            {
                MessageBox.Show(sqle.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                con.Close();
            }
        }
    }
}
