/*
 * Handles customer and item-code entry on the POS billing form. When the customer code changes,
 * the form reads that customer's credit, membership level, state type and month-to-date billed and
 * received totals from the database into labels and shared fields, or resets them to walk-in
 * defaults if no customer matches. When the item code field loses focus, a stored procedure turns
 * the typed text into an item code, and COUNTQOH then subtracts the quantities already billed in
 * dgvBILL from the loaded stock to show what is left on hand. The other handlers mark Delete or
 * all typed characters as handled on several fields, and txtDisc falls back to "0" when cleared.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using ClosedXML.Excel;

namespace POS
{
	public partial class POSBilling : Form
	{
		/// <summary>
		/// Runs on every edit of txtCustomer, so each partial code is looked up in turn. Every
		/// query goes through SqlDataAdapter.Fill, which opens con if it is closed and closes it
		/// again; the finally Close makes sure con is closed even if a query throws.
		/// </summary>
		private void txtCustomer_TextChanged(object sender, EventArgs e)
		{
			try
			{
				string text = "select Cust_Credit,Member_Type,AD,Cust_StateType,Cust_SalePerson,DueDays,Cust_SMS from APOS_Customer where Cust_Code=@Cust_Code";
				da = new SqlDataAdapter(text, con);
				da.SelectCommand.Parameters.AddWithValue("@Cust_Code", txtCustomer.Text.Trim());
				dsMEMTYPE = new DataSet();
				da.Fill(dsMEMTYPE, "APOS_Customer");
				// A matching customer loads their details. No match falls to the else branch,
				// which resets every customer-dependent field to the walk-in defaults.
				if (dsMEMTYPE.Tables["APOS_Customer"].Rows.Count > 0)
				{
					lblCreditLimit.Text = dsMEMTYPE.Tables["APOS_Customer"].Rows[0]["Cust_Credit"].ToString();
					// A blank Member_Type is treated as SILVER, and that value is also used for
					// the level lookup below.
					if (string.IsNullOrEmpty(dsMEMTYPE.Tables["APOS_Customer"].Rows[0]["Member_Type"].ToString()))
					{
						memtype = "SILVER";
					}
					else
					{
						memtype = dsMEMTYPE.Tables["APOS_Customer"].Rows[0]["Member_Type"].ToString();
					}
					cardad = dsMEMTYPE.Tables["APOS_Customer"].Rows[0]["AD"].ToString();
					// A blank Cust_StateType defaults to INTRA, the same value the no-match branch
					// uses.
					statetype = ((!string.IsNullOrEmpty(dsMEMTYPE.Tables["APOS_Customer"].Rows[0]["Cust_StateType"].ToString())) ? dsMEMTYPE.Tables["APOS_Customer"].Rows[0]["Cust_StateType"].ToString() : "INTRA");
					txtSalePerson.Text = dsMEMTYPE.Tables["APOS_Customer"].Rows[0]["Cust_SalePerson"].ToString();
					// An empty DueDays counts as 0 days, the same as the walk-in default.
					bduedays = string.IsNullOrWhiteSpace(dsMEMTYPE.Tables["APOS_Customer"].Rows[0]["DueDays"].ToString()) ? 0 : Convert.ToInt32(dsMEMTYPE.Tables["APOS_Customer"].Rows[0]["DueDays"].ToString());
					custsms = dsMEMTYPE.Tables["APOS_Customer"].Rows[0]["Cust_SMS"].ToString();
					string text2 = "select MUPOINT,MDAMT from APOS_CustomerLevel where Member_Type=@Member_Type";
					da = new SqlDataAdapter(text2, con);
					da.SelectCommand.Parameters.AddWithValue("@Member_Type", memtype);
					dsCUSTLEVEL = new DataSet();
					da.Fill(dsCUSTLEVEL, "APOS_CustomerLevel");
					// If the member type has no APOS_CustomerLevel row, upoint and damt fall back
					// to "0" rather than keeping the previous customer's values.
					if (dsCUSTLEVEL.Tables["APOS_CustomerLevel"].Rows.Count > 0)
					{
						upoint = dsCUSTLEVEL.Tables["APOS_CustomerLevel"].Rows[0]["MUPOINT"].ToString();
						damt = dsCUSTLEVEL.Tables["APOS_CustomerLevel"].Rows[0]["MDAMT"].ToString();
					}
					else
					{
						upoint = "0";
						damt = "0";
					}
					// Only one side grid is filled: the membership grid when gbmem is "Y",
					// otherwise the bill list when showcbhpb is "True". If the query returns no
					// rows, the grid stays unbound because its DataSource was set to null first.
					if (gbmem == "Y")
					{
						dgvCUSTMEMBERSHIP.DataSource = null;
						// Lists all of the customer's memberships except those whose status is
						// InActive.
						string text3 = "select GCategory,GMemJoinDate,GMemValidity,GTCode,GTName,GProgramme,GMemStatus,GRemark from APOS_CTActive where GCust_Code=@GCust_Code and GMemStatus<>@GMemStatus";
						da = new SqlDataAdapter(text3, con);
						da.SelectCommand.Parameters.AddWithValue("@GCust_Code", txtCustomer.Text.Trim());
						da.SelectCommand.Parameters.AddWithValue("@GMemStatus", "InActive");
						dtdgvMEMSHIP = new DataTable();
						da.Fill(dtdgvMEMSHIP);
						if (dtdgvMEMSHIP.Rows.Count > 0)
						{
							// AutoGenerateColumns is turned off so only the designer's columns
							// show, each mapped by DataPropertyName to a query column.
							dgvCUSTMEMBERSHIP.AutoGenerateColumns = false;
							dgvCUSTMEMBERSHIP.Columns["Mem_Category"].DataPropertyName = "GCategory";
							dgvCUSTMEMBERSHIP.Columns["Mem_JoinDate"].DataPropertyName = "GMemJoinDate";
							dgvCUSTMEMBERSHIP.Columns["Mem_Validity"].DataPropertyName = "GMemValidity";
							dgvCUSTMEMBERSHIP.Columns["Trainer_Code"].DataPropertyName = "GTCode";
							dgvCUSTMEMBERSHIP.Columns["Trainer_Name"].DataPropertyName = "GTName";
							dgvCUSTMEMBERSHIP.Columns["Mem_Program"].DataPropertyName = "GProgramme";
							dgvCUSTMEMBERSHIP.Columns["Mem_Status"].DataPropertyName = "GMemStatus";
							dgvCUSTMEMBERSHIP.Columns["Mem_Remark"].DataPropertyName = "GRemark";
							dgvCUSTMEMBERSHIP.DataSource = dtdgvMEMSHIP;
							dgvCUSTMEMBERSHIP.ClearSelection();
						}
					}
					else if (showcbhpb == "True")
					{
						dgvCUSTBILLDETAIL.DataSource = null;
						// Sorting by len(Bill_No) and then Bill_No puts numeric bill numbers in
						// numeric order, e.g. "9" before "10", which a plain text sort would
						// reverse.
						string text4 = "select Bill_No,Date,Amount from APOS_BillPrint where Cust_Code=@Cust_Code and Bill_Status<>'Cancelled' and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm order by len(Bill_No),Bill_No";
						da = new SqlDataAdapter(text4, con);
						da.SelectCommand.Parameters.AddWithValue("@Cust_Code", txtCustomer.Text.Trim());
						da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
						da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
						da.SelectCommand.Parameters.AddWithValue("@Session", session);
						da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
						dtdgvMEMSHIP = new DataTable();
						da.Fill(dtdgvMEMSHIP);
						if (dtdgvMEMSHIP.Rows.Count > 0)
						{
							dgvCUSTBILLDETAIL.AutoGenerateColumns = false;
							dgvCUSTBILLDETAIL.Columns["Bill_No"].DataPropertyName = "Bill_No";
							dgvCUSTBILLDETAIL.Columns["Bill_Date"].DataPropertyName = "Date";
							dgvCUSTBILLDETAIL.Columns["Bill_Amount"].DataPropertyName = "Amount";
							dgvCUSTBILLDETAIL.DataSource = dtdgvMEMSHIP;
							dgvCUSTBILLDETAIL.ClearSelection();
						}
					}
					// Totals the customer's credit-settled (ACR) bills for the current month,
					// year, session and firm. The ISNULL around SUM means the query always returns
					// exactly one row, so Rows[0] below exists even when no bills match.
					string text5 = "select ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Cust_Credit),0)),0) as TotalCustCredit from APOS_BillPrint where Cust_Code=@Cust_Code and Sett_Mode='ACR' and datePart(mm,Date)=@Month and datePart(yyyy,Date)=@Year and Session=@Session and Firm=@Firm";
					da = new SqlDataAdapter(text5, con);
					da.SelectCommand.Parameters.AddWithValue("@Cust_Code", txtCustomer.Text.Trim());
					// Null month, year or session are sent as empty strings so that AddWithValue
					// always gets a value.
					da.SelectCommand.Parameters.AddWithValue("@Month", month ?? "");
					da.SelectCommand.Parameters.AddWithValue("@Year", year ?? "");
					da.SelectCommand.Parameters.AddWithValue("@Session", session ?? "");
					da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
					dt = new DataTable();
					da.Fill(dt);
					double num = Convert.ToDouble(dt.Rows[0]["TotalCustCredit"].ToString());
					// Finds the customer's most recent bill date at this location. If there is
					// none, lblLastBillDate keeps its previous text.
					string text6 = "select top(1) Date from APOS_BillPrint where Cust_Code=@Cust_Code and Location=@Location and Session=@Session and Firm=@Firm order by Date desc";
					da = new SqlDataAdapter(text6, con);
					da.SelectCommand.Parameters.AddWithValue("@Cust_Code", txtCustomer.Text.Trim());
					da.SelectCommand.Parameters.AddWithValue("@Location", defloc ?? "");
					da.SelectCommand.Parameters.AddWithValue("@Session", session ?? "");
					da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
					dsCUSTBILL = new DataSet();
					da.Fill(dsCUSTBILL, "APOS_BillPrint");
					if (dsCUSTBILL.Tables["APOS_BillPrint"].Rows.Count > 0)
					{
						text6 = dsCUSTBILL.Tables["APOS_BillPrint"].Rows[0]["Date"].ToString();
						lblLastBillDate.Text = Convert.ToDateTime(text6).ToShortDateString();
					}
					// Totals the cash, card, cheque and transfer receipts from AR and ARBILL
					// settlements received in the same month, year, session and firm. As above,
					// the ISNULL wrappers guarantee one row with zeros rather than nulls.
					string text7 = "select ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Cash_Amt),0)),0) as TotalCashAmt,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),CrCard_Amt),0)),0) as TotalCrCardAmt,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Cheque_Amt),0)),0) as TotalChequeAmt,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Transfer_Amt),0)),0) as TotalTransferAmt from APOS_AR_CustSettlement where Cust_Code=@Cust_Code and (Type='AR' or Type='ARBILL') and datePart(mm,Received_Date)=@Month and datePart(yyyy,Received_Date)=@Year and Session=@Session and Firm=@Firm";
					da = new SqlDataAdapter(text7, con);
					da.SelectCommand.Parameters.AddWithValue("@Cust_Code", txtCustomer.Text.Trim());
					da.SelectCommand.Parameters.AddWithValue("@Month", month ?? "");
					da.SelectCommand.Parameters.AddWithValue("@Year", year ?? "");
					da.SelectCommand.Parameters.AddWithValue("@Session", session ?? "");
					da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
					dt = new DataTable();
					da.Fill(dt);
					string text8 = dt.Rows[0]["TotalCashAmt"].ToString();
					string value = dt.Rows[0]["TotalCrCardAmt"].ToString();
					string text9 = dt.Rows[0]["TotalChequeAmt"].ToString();
					string text10 = dt.Rows[0]["TotalTransferAmt"].ToString();
					// Receipts are the sum of all four payment columns, e.g. cash 1000 plus card
					// 200 gives 1200.
					double num2 = Convert.ToDouble(value) + Convert.ToDouble(text8) + Convert.ToDouble(text9) + Convert.ToDouble(text10);
					lblBillAmt.Text = num.ToString("0.00");
					lblReceiptAmt.Text = num2.ToString("0.00");
					// Balance is receipts minus credit bills. For example, credit bills of 1500
					// against receipts of 1200 show "-300.00", so a negative value means the
					// customer still owes money.
					lblBalanceAmt.Text = (Convert.ToDouble(num2) - Convert.ToDouble(num)).ToString("0.00");
					rbtnCUSTM.Checked = true;
					// Focus moves to txtCode so item entry can start as soon as a customer is
					// found.
					txtCode.Focus();
				}
				else
				{
					lblBillAmt.Text = "";
					lblReceiptAmt.Text = "";
					lblCreditLimit.Text = "";
					lblLastBillDate.Text = "";
					lblBalanceAmt.Text = "";
					// Card value and points are cleared to "0", while the amount labels are
					// blanked.
					lblCardValue.Text = "0";
					lblCardPoint.Text = "0";
					// memtype becomes empty here, even though lblMemType shows SILVER and the
					// found branch would have used SILVER for a blank type.
					memtype = "";
					upoint = "0";
					damt = "0";
					bduedays = 0;
					custsms = "False";
					rbtnCUSTN.Checked = true;
					lblMemType.Text = "SILVER";
					cardad = "1";
					statetype = "INTRA";
					txtSalePerson.Text = "";
					// Membership detail fields are cleared only in the membership mode, matching
					// the grid that the found branch fills.
					if (gbmem == "Y")
					{
						dgvCUSTMEMBERSHIP.DataSource = null;
						btcode = "";
						btname = "";
						bcategory = "";
						bprogramme = "";
						bmemjoindate = "";
						bmemvalidity = "";
						bremark = "";
					}
					else if (showcbhpb == "True")
					{
						dgvCUSTBILLDETAIL.DataSource = null;
					}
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
		/// If IsFormAlreadyOpen returns null, the new CustomerARR is loaded through the delCustBill
		/// delegate with the POS code, the customer textbox, the session and the firm, and is then
		/// shown as owned by this form.
		/// </summary>
		private void btnBillHistory_Click(object sender, EventArgs e)
		{
			CustomerARR customerARR = new CustomerARR();
			if (IsFormAlreadyOpen(typeof(CustomerARR)) == null)
			{
				new delCustBill(customerARR.CustBill).Invoke(getposcode, txtCustomer, session, firm);
				customerARR.Owner = this;
				customerARR.Show();
			}
			else
			{
				customerARR.Owner = this;
				customerARR.BringToFront();
				customerARR.Focus();
			}
		}

		/// <summary>
		/// Marks every typed character as handled, so the tax amount cannot be typed into from the
		/// keyboard.
		/// </summary>
		private void txtTaxAmt_KeyPress(object sender, KeyPressEventArgs e)
		{
			e.Handled = true;
		}

		private void cmbSMode_KeyPress(object sender, KeyPressEventArgs e)
		{
			e.Handled = true;
		}

		/// <summary>
		/// Marks the Delete key as handled so the control skips its default Delete action. The
		/// KeyDown handlers below follow the same pattern.
		/// </summary>
		private void cmbPOS_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				e.Handled = true;
			}
		}

		private void cmbOType_KeyPress(object sender, KeyPressEventArgs e)
		{
			e.Handled = true;
		}

		private void cmbOType_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Both Delete and Backspace are marked as handled in the customer code box.
		/// </summary>
		private void txtCustomer_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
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

		private void cmbTitle_KeyDown(object sender, KeyEventArgs e)
		{
		}

		/// <summary>
		/// When the discount box is emptied it is reset to "0" and fully selected, so the next
		/// typed character replaces the zero. Setting Text fires this handler again, but by then
		/// the box is not empty, so it stops after one pass.
		/// </summary>
		private void txtDisc_TextChanged(object sender, EventArgs e)
		{
			try
			{
				if (string.IsNullOrEmpty(txtDisc.Text.Trim()))
				{
					txtDisc.Text = "0";
					txtDisc.Select(0, txtDisc.Text.ToString().Length);
				}
			}
			catch (Exception ex)
			{
				// Exceptions are swallowed with no message.
				ex.ToString();
			}
		}

		private void txtSNo_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				e.Handled = true;
			}
		}

		private void cmbSalePerson_KeyDown(object sender, KeyEventArgs e)
		{
		}

		private void txtDescription_KeyDown(object sender, KeyEventArgs e)
		{
		}

		/// <summary>
		/// Delete is passed through only when crate is "Y" and is blocked otherwise. All other keys
		/// are left alone.
		/// </summary>
		private void txtRate_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode != Keys.Delete)
			{
				return;
			}
			if (crate == "Y")
			{
				e.Handled = false;
			}
			else
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// The lookup is skipped while dgvProductList is visible or the code is blank. The finally
		/// block still runs COUNTQOH, which returns early when the code is blank.
		/// </summary>
		private void txtCode_Leave(object sender, EventArgs e)
		{
			try
			{
				if (!dgvProductList.Visible)
				{
					if (!string.IsNullOrEmpty(txtCode.Text.Trim()))
					{
						// The same trimmed text is sent as item code, barcode, short code,
						// description and EAN code, so any of these can identify the item. Only
						// active items for this POS and firm are searched.
						cmd = new SqlCommand("ITEMCODEBILLINGSEARCH", iconn);
						cmd.CommandType = CommandType.StoredProcedure;
						cmd.Parameters.AddWithValue("@Item_Code", txtCode.Text.Trim());
						cmd.Parameters.AddWithValue("@BarCode", txtCode.Text.Trim());
						cmd.Parameters.AddWithValue("@Short_Code", txtCode.Text.Trim());
						cmd.Parameters.AddWithValue("@Description", txtCode.Text.Trim());
						cmd.Parameters.AddWithValue("@EANCode", txtCode.Text.Trim());
						cmd.Parameters.AddWithValue("@Active", "Y");
						cmd.Parameters.AddWithValue("@POS_Code", getposcode);
						cmd.Parameters.AddWithValue("@Firm", firm);
						// Two output parameters are filled by the procedure: @ICODE (up to 20
						// characters) and @TEXTRETURN (up to 35 characters).
						cmd.Parameters.Add("@ICODE", SqlDbType.VarChar, 20);
						cmd.Parameters.Add("@TEXTRETURN", SqlDbType.VarChar, 35);
						cmd.Parameters["@ICODE"].Direction = ParameterDirection.Output;
						cmd.Parameters["@TEXTRETURN"].Direction = ParameterDirection.Output;
						iconn.Open();
						cmd.ExecuteNonQuery();
						iconn.Close();
						// An empty @TEXTRETURN means the item was found. txtCode is then replaced
						// with the item code returned in @ICODE before get() runs.
						if (string.IsNullOrEmpty(cmd.Parameters["@TEXTRETURN"].Value.ToString()))
						{
							txtCode.Text = cmd.Parameters["@ICODE"].Value.ToString();
							get();
						}
						else
						{
							// On failure the item entry fields are reset: rate "0", quantity 1
							// with no decimals, no picture, discount "0", and focus goes back to
							// txtCode for a new entry.
							MessageBox.Show("Item Code neither Found nor Active");
							txtCode.Text = "";
							txtDescription.Text = "";
							txtCode.Text = "";
							txtRate.Text = "0";
							txtQOH.Text = "";
							txtMRP.Text = "";
							numericUpDown1.Value = 1m;
							numericUpDown1.DecimalPlaces = 0;
							PRODUCTPIC.Image = null;
							txtDisc.Text = "0";
							txtCode.Focus();
						}
					}
				}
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
				COUNTQOH();
				// Closes iconn again in case ExecuteNonQuery threw before the earlier Close ran.
				iconn.Close();
			}
		}

		/// <summary>
		/// Computes the quantity on hand that is still available for the item in txtCode by
		/// subtracting the Billed rows already in dgvBILL from the loaded stock. Overall stock goes
		/// to lblCurrQOH, and stock at the MRP shown in txtMRP goes to lblCurrQOHMRP. num stays -1
		/// if no row matches, and then the loaded stock is shown unchanged.
		/// </summary>
		private void COUNTQOH()
		{
			try
			{
				searchvalue = txtCode.Text.Trim();
				int num = -1;
				double num2 = 0.0;
				double num3 = 0.0;
				double num4 = 0.0;
				double num5 = 0.0;
				double num6 = 0.0;
				double num7 = 0.0;
				double num8 = 0.0;
				double num9 = 0.0;
				double num10 = 0.0;
				cquan = 0.0;
				if (!string.IsNullOrEmpty(txtCode.Text.Trim()))
				{
					// With alternate units active, billed quantities are totalled separately for
					// the main unit (uom) and the alternate unit (alteruom). For main-unit rows
					// the quantity times U_C is also totalled. Each total is kept twice: once for
					// all rows of the item, and once only for rows whose MRP matches txtMRP.
					if (imactaltuom)
					{
						foreach (DataGridViewRow row in dgvBILL.Rows)
						{
							if (row.Cells["Item_Code"].FormattedValue.ToString().Equals(searchvalue) && row.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed") && row.Cells["S_UOM"].FormattedValue.ToString().Equals(uom))
							{
								num = row.Index;
								num5 += Convert.ToDouble(dgvBILL["Item_Qty", num].FormattedValue.ToString());
								num6 += Convert.ToDouble(dgvBILL["Item_Qty", num].FormattedValue.ToString()) * Convert.ToDouble(dgvBILL["U_C", num].FormattedValue);
							}
							if (row.Cells["Item_Code"].FormattedValue.ToString().Equals(searchvalue) && row.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed") && row.Cells["S_UOM"].FormattedValue.ToString().Equals(alteruom))
							{
								num = row.Index;
								num7 += Convert.ToDouble(dgvBILL["Item_Qty", num].FormattedValue.ToString());
							}
							if (row.Cells["Item_Code"].FormattedValue.ToString().Equals(searchvalue) && row.Cells["Item_MRP"].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) && row.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed") && row.Cells["S_UOM"].FormattedValue.ToString().Equals(uom))
							{
								num = row.Index;
								num8 += Convert.ToDouble(dgvBILL["Item_Qty", num].FormattedValue.ToString());
								num9 += Convert.ToDouble(dgvBILL["Item_Qty", num].FormattedValue.ToString()) * Convert.ToDouble(dgvBILL["U_C", num].FormattedValue);
							}
							if (row.Cells["Item_Code"].FormattedValue.ToString().Equals(searchvalue) && row.Cells["Item_MRP"].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) && row.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed") && row.Cells["S_UOM"].FormattedValue.ToString().Equals(alteruom))
							{
								num = row.Index;
								num10 += Convert.ToDouble(dgvBILL["Item_Qty", num].FormattedValue.ToString());
							}
						}
					}
					else
					{
						foreach (DataGridViewRow row2 in dgvBILL.Rows)
						{
							if (row2.Cells["Item_Code"].FormattedValue.ToString().Equals(searchvalue) && row2.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed"))
							{
								num = row2.Index;
								// In single-unit mode, cquan totals every Billed row of the item,
								// while num3 totals only the rows at the current MRP.
								cquan += Convert.ToDouble(dgvBILL["Item_Qty", num].Value.ToString());
							}
							if (row2.Cells["Item_Code"].FormattedValue.ToString().Equals(searchvalue) && row2.Cells["Item_MRP"].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) && row2.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed"))
							{
								num = row2.Index;
								num3 += Convert.ToDouble(dgvBILL["Item_Qty", num].Value.ToString());
							}
						}
					}
					// An empty lblStock leaves both base quantities at zero. In alternate-unit
					// mode the base values come from muom, malteruom, mrpuom and mrpalteruom
					// instead.
					if (string.IsNullOrEmpty(lblStock.Text.Trim()))
					{
						num2 = 0.0;
						num4 = 0.0;
					}
					else
					{
						if (imactaltuom)
						{
							mcuom = muom;
							mcalteruom = malteruom;
							mrpcuom = mrpuom;
							mrpcalteruom = mrpalteruom;
						}
						else
						{
							num2 = Convert.ToDouble(lblStock.Text.Trim());
							num4 = Convert.ToDouble(txtQOH.Text.Trim());
						}
					}
					if (num == -1)
					{
						if (imactaltuom)
						{
							lblCurrQOH.Text = muom + " " + uom + " / " + malteruom + " " + alteruom;
							lblCurrQOHMRP.Text = mrpuom + " " + uom + " / " + mrpalteruom + " " + alteruom;
						}
						else
						{
							lblCurrQOH.Text = num2.ToString("0.00");
							lblCurrQOHMRP.Text = num4.ToString("0.00");
						}
					}
					else if (imactaltuom)
					{
						// Example with conversionunit 12, muom 2, malteruom 24, one main-unit row
						// of qty 1 with U_C 12, and 5 alternate-unit units billed. mcuom =
						// floor((24 - 12 - 5) / 12) = 0, and mcalteruom = 24 - 5 - 12 = 7.
						mcuom = Math.Floor((muom * conversionunit - num5 * conversionunit - num7) / conversionunit);
						mcalteruom = malteruom - num7 - num6;
						// 7 % 12 is not 0, so mcuom is recomputed as 7 / 12 using integer
						// division, which gives 0. The label then reads "0 uom / 7 alteruom".
						if (mcalteruom % conversionunit == 0.0 || mcalteruom % conversionunit == 0.0)
						{
							mcuom = Math.Floor((muom * conversionunit - num5 * conversionunit - num7) / conversionunit);
						}
						else
						{
							mcuom = Convert.ToDouble(Convert.ToInt32(mcalteruom) / Convert.ToInt32(conversionunit));
						}
						lblCurrQOH.Text = mcuom + " " + uom + " / " + mcalteruom + " " + alteruom;
						// The MRP-specific figures repeat the same arithmetic using the quantities
						// billed at the current MRP.
						mrpcuom = Math.Floor((mrpuom * conversionunit - num8 * conversionunit - num10) / conversionunit);
						mrpcalteruom = mrpalteruom - num10 - num9;
						if (mrpcalteruom % conversionunit == 0.0 || mrpcalteruom % conversionunit == 0.0)
						{
							mrpcuom = Math.Floor((mrpuom * conversionunit - num8 * conversionunit - num10) / conversionunit);
						}
						else
						{
							mrpcuom = Convert.ToDouble(Convert.ToInt32(mrpcalteruom) / Convert.ToInt32(conversionunit));
						}
						lblCurrQOHMRP.Text = mrpcuom + " " + uom + " / " + mrpcalteruom + " " + alteruom;
					}
					else
					{
						// Example in single-unit mode: stock 10 with Billed rows of 2 and 3 shows
						// "5.00".
						lblCurrQOH.Text = (num2 - Convert.ToDouble(cquan)).ToString("0.00");
						lblCurrQOHMRP.Text = (num4 - Convert.ToDouble(num3)).ToString("0.00");
					}
				}
			}
			catch (Exception ex)
			{
				// Any parse or grid error is swallowed, leaving the labels as they were.
				ex.ToString();
			}
		}
	}
}
