/*
 * Drives a refund screen for point-of-sale bills. When the POS combo text changes, it resolves the
 * effective POS code, its SBS flag and a stock location, loads that day's open bills into
 * cmbBillNo and resets the entry fields. Picking a bill number loads its line items into dgvBILL
 * and copies the linked customer's details into fields and text boxes, and selecting a grid row
 * caches the item code, description and rate. Three helpers run numbering stored procedures on the
 * shared connection con inside the transaction tran, so a caller must open con and begin tran
 * before using them. The queries share the form-level da, ds, dt and cmd fields, so each step
 * replaces the previous one's objects.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Drawing.Printing;
using ClosedXML.Excel;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using System.Security.Cryptography;
using ZXing.QrCode;
using ZXing;

namespace POS
{
    public partial class BillRefund : Form
    {
        /// <summary>
        /// Rebuilds the whole refund context from the selected POS. The order matters: getposcode
        /// must be settled first because the SBS flag, the location, the bill list and the
        /// settlement mode are all looked up by it. Any exception, including a missing MdiParent,
        /// is caught and shown in a message box, and the remaining steps are skipped.
        /// </summary>
        private void cmbPOS_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Takes the first digits/digits/digits run in the parent window's title as the
                // working date. When the title holds no such run, the match is unsuccessful and
                // date becomes an empty string.
                string text = this.MdiParent.Text;
                Regex r = new Regex("(\\d+)[/](\\d+)[/](\\d+)");
                Match m = r.Match(text);
                date = m.Value;
                // spd and the other flags are compared as the exact string "True", so any other
                // text, including "true", takes the else path. The first lookup finds the POS
                // registered for this machine name and firm and shows it in cmbPOS. Assigning a
                // different text raises this handler again, and that pass finds the same row.
                if (spd == "True")
                {
                    string cs = "select POSNAME from AUTO_CDPOS where MACHINENAME=@MACHINENAME and Firm=@Firm";
                    da = new SqlDataAdapter(cs, con);
                    da.SelectCommand.Parameters.AddWithValue("@MACHINENAME", mname);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_CDPOS");
                    if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                    {
                        cmbPOS.Text = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                    }
                    // A POS row marked PDEFAULT='Y' takes precedence for getposcode over whatever
                    // cmbPOS shows. With spd on, getposcode can therefore differ from the
                    // displayed POS.
                    string cl = "select POSNAME from AUTO_CDPOS where PDEFAULT='Y' and Firm=@Firm";
                    da = new SqlDataAdapter(cl, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_CDPOS");
                    if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                    {
                        this.getposcode = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                    }
                    else
                    {
                        this.getposcode = cmbPOS.Text.Trim();
                    }
                }
                else
                {
                    this.getposcode = cmbPOS.Text.Trim();
                }
                // When the POS has no APOS_SaleInfo row, sbs keeps whatever value it already had,
                // and GETCURRSERIES later branches on it.
                string ck = "select SBS from APOS_SaleInfo where POS_Code=@POS_Code and Firm=@Firm";
                da = new SqlDataAdapter(ck, con);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.getposcode);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_SaleInfo");
                if (ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
                {
                    sbs = ds.Tables["APOS_SaleInfo"].Rows[0]["SBS"].ToString();
                }
                // assignloc is the firm-wide fallback location. If no default row exists, it also
                // keeps its previous value.
                string cj = "select Location from APOS_DefaultLocation where Default_Set='True' and Firm=@Firm";
                da = new SqlDataAdapter(cj, con);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_DefaultLocation");
                if (ds.Tables["APOS_DefaultLocation"].Rows.Count > 0)
                {
                    assignloc = ds.Tables["APOS_DefaultLocation"].Rows[0]["Location"].ToString();
                }
                // Both branches resolve defloc from the POS's own location assignment and fall
                // back to assignloc. They differ only in the key: with dlcpos on it is the
                // resolved getposcode, otherwise the raw cmbPOS text.
                if (dlcpos == "True")
                {
                    string ch = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                    da = new SqlDataAdapter(ch, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.getposcode);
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
                    string ch = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                    da = new SqlDataAdapter(ch, con);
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
                // Lists only refundable sale bills: Sett_Type 'Bill', not Cancelled, Finished or
                // Refund, for this POS, location, session and firm. The date is dateTimePicker2's
                // text read with SQL Server style 103, so that text must be in day/month/year
                // order or the conversion fails with a SqlException. The ?? "" fallbacks stop a C#
                // null from being sent, which SqlClient would treat as a parameter that was never
                // supplied.
                string ci = "select Bill_No from APOS_BillPrint where POS_Code=@POS_Code and Sett_Type='Bill' and Bill_Status<>'Cancelled' and Bill_Status<>'Finished' and Bill_Status<>'Refund' and Date=Convert(DateTime,@Date,103) and Location=@Location and Session=@Session and Firm=@Firm order by Bill_No";
                da = new SqlDataAdapter(ci, con);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.getposcode ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Date", dateTimePicker2.Text);
                da.SelectCommand.Parameters.AddWithValue("@Location", defloc ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Session", session ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm.Replace("'", "''").Replace("''", "'"));
                ds = new DataSet();
                da.Fill(ds, "APOS_BillPrint");
                // SelectedIndex -1 leaves the list filled but nothing chosen, so no bill is loaded
                // until the user picks one. When there are no bills, the DataSource is cleared so
                // that the previous POS's bills do not remain.
                if (ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                {
                    cmbBillNo.DataSource = ds.Tables["APOS_BillPrint"];
                    cmbBillNo.DisplayMember = "Bill_No";
                    cmbBillNo.SelectedIndex = -1;
                }
                else
                {
                    cmbBillNo.DataSource = null;
                }
                // Clears the bill grid, the refund grid, the totals and the item entry fields, and
                // resets the quantity to 1. This keeps data from a previously chosen bill from
                // carrying over to the new POS.
                dgvBILL.DataSource = null;
                dgvREFUND.Rows.Clear();
                txtBillNo.Text = "";
                txtSTotal.Text = "";
                txtDiscount.Text = "";
                txttaxamt.Text = "";
                txtVAT.Text = "";
                txtCess.Text = "";
                txtNAmount.Text = "";
                txtSNo.Text = "";
                txtCode.Text = "";
                txtDescription.Text = "";
                txtRate.Text = "";
                numericUpDown3.Value = 1;
                // If the POS has a default settlement mode, it is shown as text and the totals and
                // bill combo text are cleared again. Otherwise every settlement mode is bound,
                // with none selected.
                string cm = "select Default_SettlementMode from APOS_SaleInfo where POS_Code=@POS_Code and Firm=@Firm";
                da = new SqlDataAdapter(cm, con);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.getposcode);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_SaleInfo");
                if (ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
                {
                    cmbSMode.Text = ds.Tables["APOS_SaleInfo"].Rows[0]["Default_SettlementMode"].ToString();
                    txtBillNo.Text = "";
                    txtSTotal.Text = "";
                    txtVAT.Text = "";
                    txtDiscount.Text = "";
                    txtCess.Text = "";
                    txtNAmount.Text = "";
                    cmbBillNo.Text = "";
                }
                else
                {
                    string co = "select Description from APOS_Settlement_Master";
                    da = new SqlDataAdapter(co, con);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_Settlement_Master");
                    if (ds.Tables["APOS_Settlement_Master"].Rows.Count > 0)
                    {
                        cmbSMode.DataSource = ds.Tables["APOS_Settlement_Master"];
                        cmbSMode.DisplayMember = "Description";
                        cmbSMode.SelectedIndex = -1;
                    }
                }
            }
            catch (SqlException se)
            {
                MessageBox.Show(se.Message.ToString(), "Error 734", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "Error 738", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Fill opens and closes a closed connection by itself, so this Close only matters
                // when con was already open on entry.
                con.Close();
            }
        }

        /// <summary>
        /// Runs on every text change of the bill combo, including when the text is cleared. It
        /// loads the chosen bill's lines and its customer using the same POS, location, session and
        /// firm keys as the bill list.
        /// </summary>
        private void cmbBillNo_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Sorting by len(S_No) and then S_No orders text serial numbers numerically. For
                // example, "2" (length 1) sorts before "10" (length 2), whereas a plain text sort
                // would put "10" first.
                string cl = "select S_No,Item_Code,Item_Description,SubTotal,VAT,Discount,Rate,Quantity,NetAmount,Discount_Percentage,VAT_Percentage,Taxable_Amt,NonTax_Amt,Tax_Code,Type,FreeWith,RoundOff,Item_Rate,VT,VT_Value,ST,ST_Value,MRP,ITYPE,CessPer,CessAmt from APOS_Billing where POS_Code=@POS_Code and Bill_No=@Bill_No and Location=@Location and Session=@Session and Firm=@Firm order by len(S_No),S_No";
                da = new SqlDataAdapter(cl, con);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@Location", this.defloc ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Session", this.session ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm.Replace("'", "''").Replace("''", "'"));
                dt = new DataTable();
                da.Fill(dt);
                // The grid uses its designer columns, and only the indices set here are bound to
                // query fields. The grid must therefore have at least 40 columns. The Names given
                // here are what other handlers use to read the cells, for example "Item Code" and
                // "Rate" in the selection handler.
                dgvBILL.AutoGenerateColumns = false;
                dgvBILL.Columns[0].Name = "S_No";
                dgvBILL.Columns[0].DataPropertyName = "S_No";
                dgvBILL.Columns[1].Name = "Item Code";
                dgvBILL.Columns[1].DataPropertyName = "Item_Code";
                dgvBILL.Columns[2].Name = "Item Description";
                dgvBILL.Columns[2].DataPropertyName = "Item_Description";
                dgvBILL.Columns[3].Name = "Rate";
                dgvBILL.Columns[3].DataPropertyName = "Rate";
                dgvBILL.Columns[4].Name = "Quantity";
                dgvBILL.Columns[4].DataPropertyName = "Quantity";
                dgvBILL.Columns[5].Name = "SubTotal";
                dgvBILL.Columns[5].DataPropertyName = "SubTotal";
                dgvBILL.Columns[6].Name = "NetAmount";
                dgvBILL.Columns[6].DataPropertyName = "NetAmount";
                dgvBILL.Columns[13].Name = "Discount_Percentage";
                dgvBILL.Columns[13].DataPropertyName = "Discount_Percentage";
                dgvBILL.Columns[14].Name = "VAT_Percentage";
                dgvBILL.Columns[14].DataPropertyName = "VAT_Percentage";
                dgvBILL.Columns[15].Name = "Discount";
                dgvBILL.Columns[15].DataPropertyName = "Discount";
                dgvBILL.Columns[16].Name = "VAT";
                dgvBILL.Columns[16].DataPropertyName = "VAT";
                dgvBILL.Columns[17].Name = "Taxable_Amt";
                dgvBILL.Columns[17].DataPropertyName = "Taxable_Amt";
                dgvBILL.Columns[19].Name = "Tax_Code";
                dgvBILL.Columns[19].DataPropertyName = "Tax_Code";
                dgvBILL.Columns[27].Name = "Type";
                dgvBILL.Columns[27].DataPropertyName = "Type";
                dgvBILL.Columns[28].Name = "FreeWith";
                dgvBILL.Columns[28].DataPropertyName = "FreeWith";
                dgvBILL.Columns[29].Name = "NonTax_Amt";
                dgvBILL.Columns[29].DataPropertyName = "NonTax_Amt";
                dgvBILL.Columns[30].Name = "RoundOff";
                dgvBILL.Columns[30].DataPropertyName = "RoundOff";
                dgvBILL.Columns[31].Name = "Item_Rate";
                dgvBILL.Columns[31].DataPropertyName = "Item_Rate";
                dgvBILL.Columns[32].Name = "ST";
                dgvBILL.Columns[32].DataPropertyName = "ST";
                dgvBILL.Columns[33].Name = "ST_Value";
                dgvBILL.Columns[33].DataPropertyName = "ST_Value";
                dgvBILL.Columns[34].Name = "VT";
                dgvBILL.Columns[34].DataPropertyName = "VT";
                dgvBILL.Columns[35].Name = "VT_Value";
                dgvBILL.Columns[35].DataPropertyName = "VT_Value";
                dgvBILL.Columns[36].Name = "MRP";
                dgvBILL.Columns[36].DataPropertyName = "MRP";
                dgvBILL.Columns[37].Name = "ITYPE";
                dgvBILL.Columns[37].DataPropertyName = "ITYPE";
                dgvBILL.Columns[38].Name = "CessPer";
                dgvBILL.Columns[38].DataPropertyName = "CessPer";
                dgvBILL.Columns[39].Name = "CessAmt";
                dgvBILL.Columns[39].DataPropertyName = "CessAmt";
                dgvBILL.DataSource = dt;
                dgvBILL.ClearSelection();
                // Makes the last line the current, selected row. When there is more than one row,
                // the grid scrolls down by one.
                if (dgvBILL.Rows.Count > 0)
                {
                    int i = dgvBILL.Rows.Count - 1;
                    dgvBILL.Rows[i].Selected = true;
                    dgvBILL.CurrentCell = dgvBILL.Rows[i].Cells[0];
                    if (dgvBILL.Rows.Count > 1)
                    {
                        dgvBILL.FirstDisplayedScrollingRowIndex = dgvBILL.FirstDisplayedScrollingRowIndex + 1;
                    }
                }
                // Renumbers S_No from 1 in display order, overwriting the stored values in the
                // bound table. For example, lines stored as 1, 3 and 4 show as 1, 2 and 3.
                int a = 1;
                foreach (DataGridViewRow row in dgvBILL.Rows)
                {
                    row.Cells["S_No"].Value = a;
                    a = a + 1;
                }
                // The inner join returns nothing if the bill's Cust_Code has no customer row. In
                // that case the customer fields and text boxes keep the previous bill's values.
                // Round_Value comes from the bill header, not from the customer.
                string cm = "select APOS_Customer.Cust_Code,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_EmailId,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_Credit,APOS_BillPrint.Round_Value from APOS_BillPrint INNER JOIN APOS_Customer ON APOS_BillPrint.Cust_Code=APOS_Customer.Cust_Code where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Location=@Location and APOS_BillPrint.Session=@Session and APOS_BillPrint.Firm=@Firm";
                da = new SqlDataAdapter(cm, con);
                da.SelectCommand.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Location", this.defloc ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Session", session ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm.Replace("'", "''").Replace("''", "'"));
                ds = new DataSet();
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    this.custcode = ds.Tables[0].Rows[0]["Cust_Code"].ToString();
                    this.custname = ds.Tables[0].Rows[0]["Cust_Name"].ToString();
                    txtCustomer.Text = ds.Tables[0].Rows[0]["Cust_Code"].ToString();
                    txtCustName.Text = ds.Tables[0].Rows[0]["Cust_Name"].ToString();
                    this.roundoff = ds.Tables[0].Rows[0]["Round_Value"].ToString();
                    this.address = ds.Tables[0].Rows[0]["Cust_Address"].ToString();
                    this.emailid = ds.Tables[0].Rows[0]["Cust_EmailId"].ToString();
                    this.mobileno = ds.Tables[0].Rows[0]["Cust_MobileNo"].ToString();
                    this.creditlimit = ds.Tables[0].Rows[0]["Cust_Credit"].ToString();
                }
            }
            catch (SqlException se)
            {
                MessageBox.Show(se.Message.ToString(), "Error 849", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "Error 853", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Caches the item code, description and rate of the row that owns the first cell in
        /// SelectedCells. That cell need not be the current cell. With nothing selected, the cached
        /// values stay as they were.
        /// </summary>
        private void dataGridView1_SelectionChanged(object sender, EventArgs e)
        {
            DataGridViewCell cell = null;
            foreach (DataGridViewCell c in dgvBILL.SelectedCells)
            {
                cell = c;
                break;
            }
            if (cell != null)
            {
                DataGridViewRow row = cell.OwningRow;
                // Value is null on a new or unbound row; Convert.ToString then gives an empty
                // string.
                cell2 = Convert.ToString(row.Cells["Item Code"].Value);
                cell3 = Convert.ToString(row.Cells["Item Description"].Value);
                cell4 = Convert.ToString(row.Cells["Rate"].Value);
            }
        }

        private void GETVOUCHERCURRSERIES()
        {
            try
            {
                cmd = new SqlCommand("GETVOUCHERCURRSERIES", con);
                cmd.CommandType = CommandType.StoredProcedure;
                {
                    // The braces only group the input parameters. Transaction_Location receives
                    // the POS code, not a location.
                    cmd.Parameters.AddWithValue("@Transaction_Description", "Voucher");
                    cmd.Parameters.AddWithValue("@Transaction_Location", getposcode);
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                }
                cmd.Parameters.Add("@CurrNo", SqlDbType.VarChar, 30);
                cmd.Parameters["@CurrNo"].Direction = ParameterDirection.Output;
                cmd.Transaction = tran;
                cmd.ExecuteNonQuery();
                voucher1 = cmd.Parameters["@CurrNo"].Value.ToString();
            }
            catch (SqlException se)
            {
                MessageBox.Show(se.Message.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same pattern as the voucher helper, but for the "Payment" series, with the result stored
        /// in prefno. It likewise needs con open with tran active, and on an error prefno is left
        /// unchanged.
        /// </summary>
        private void GETPAYMENTCURRSERIES()
        {
            try
            {
                cmd = new SqlCommand("GETPAYMENTCURRSERIES", con);
                cmd.CommandType = CommandType.StoredProcedure;
                {
                    cmd.Parameters.AddWithValue("@Transaction_Description", "Payment");
                    cmd.Parameters.AddWithValue("@Transaction_Location", getposcode);
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                }
                cmd.Parameters.Add("@CurrNo", SqlDbType.VarChar, 30);
                cmd.Parameters["@CurrNo"].Direction = ParameterDirection.Output;
                cmd.Transaction = tran;
                cmd.ExecuteNonQuery();
                prefno = cmd.Parameters["@CurrNo"].Value.ToString();
            }
            catch (SqlException se)
            {
                MessageBox.Show(se.Message.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
        }

        private void GETCURRSERIES()
        {
            try
            {
                // Only an sbs of exactly "Y" sends @SBS "Y" with @Type "1". Any other value,
                // including an empty string or null left by the POS lookup, sends "N" with "0".
                if (sbs == "Y")
                {
                    cmd = new SqlCommand("GETREFUNDCURR", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    {
                        cmd.Parameters.AddWithValue("@OrderBill", type);
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@SBS", "Y");
                        cmd.Parameters.AddWithValue("@Type", "1");
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                    }
                    cmd.Parameters.Add("@CurrNo", SqlDbType.VarChar, 30);
                    cmd.Parameters.Add("@Prefix", SqlDbType.VarChar, 15);
                    cmd.Parameters["@CurrNo"].Direction = ParameterDirection.Output;
                    cmd.Parameters["@Prefix"].Direction = ParameterDirection.Output;
                    // The command is enlisted in tran, so the caller must have begun the
                    // transaction on con. On an error, txtBillNo and serprefix keep their previous
                    // values.
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();
                    txtBillNo.Text = cmd.Parameters["@CurrNo"].Value.ToString();
                    serprefix = cmd.Parameters["@Prefix"].Value.ToString();
                }
                else
                {
                    // Identical to the SBS branch except for the @SBS and @Type inputs. Both
                    // branches write the same two outputs.
                    cmd = new SqlCommand("GETREFUNDCURR", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    {
                        cmd.Parameters.AddWithValue("@OrderBill", type);
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@SBS", "N");
                        cmd.Parameters.AddWithValue("@Type", "0");
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                    }
                    cmd.Parameters.Add("@CurrNo", SqlDbType.VarChar, 30);
                    cmd.Parameters.Add("@Prefix", SqlDbType.VarChar, 15);
                    cmd.Parameters["@CurrNo"].Direction = ParameterDirection.Output;
                    cmd.Parameters["@Prefix"].Direction = ParameterDirection.Output;
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();
                    txtBillNo.Text = cmd.Parameters["@CurrNo"].Value.ToString();
                    serprefix = cmd.Parameters["@Prefix"].Value.ToString();

                }
            }
            catch (SqlException se)
            {
                MessageBox.Show(se.Message.ToString(), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
