/*
 * Handles the order-booking form's till choice, its row picking and the save, modify and delete
 * buttons. When the till combo's text changes, the handler works out the till code, from the
 * machine and firm when spd is "True". It then resets the order fields and grid and reloads the
 * location, settlement modes and default settlement mode for the mode held in type. A row-header
 * click on dgvOE either copies a billed row back into the entry fields, keeping its position in
 * index, or deletes it with its free row and rebuilds the totals, the rounded net amount and the
 * serial numbers from the grid. btnModify and btnDelete show the row headers that the click needs,
 * btnSave hides them, and the three try blocks close con in finally.
 */
using System.Linq;

namespace POS
{
	public partial class OrderBooking : global::System.Windows.Forms.Form
	{
		/// <summary>
		/// Resolves getposcode first, then clears the order and reloads lookups according to type.
		/// "M" and "C" share one reset path that also sets defloc. "N" clears more fields, skips
		/// the location lookup and calls GETDEFAULTCUST last. A lookup that returns no rows leaves
		/// the earlier value in place, except defloc, which falls back to assignloc.
		/// </summary>
		private void cmbPOS_TextChanged(object sender, global::System.EventArgs e)
		{
			try
			{
				// With spd "True" the till is tied to the machine: the combo text is overwritten
				// with the POS name stored for mname and firm, and getposcode comes from the
				// firm's default till rather than from the combo. Assigning a different name to
				// cmbPOS.Text raises TextChanged again, so this handler can run a nested pass.
				if (spd == "True")
				{
					string selectCommandText = "select POSNAME from AUTO_CDPOS where MACHINENAME=@MACHINENAME and Firm=@Firm";
					da = new global::System.Data.SqlClient.SqlDataAdapter(selectCommandText, con);
					da.SelectCommand.Parameters.AddWithValue("@MACHINENAME", mname);
					da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
					ds = new global::System.Data.DataSet();
					da.Fill(ds, "AUTO_CDPOS");
					if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
					{
						cmbPOS.Text = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
					}
					// Row 0 of the firm's PDEFAULT='Y' tills becomes getposcode. With none,
					// getposcode falls back to the combo text, which is the machine's name set
					// above or the previous text if no machine row was found.
					string selectCommandText2 = "select POSNAME from AUTO_CDPOS where PDEFAULT='Y' and Firm=@Firm";
					da = new global::System.Data.SqlClient.SqlDataAdapter(selectCommandText2, con);
					da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
					ds = new global::System.Data.DataSet();
					da.Fill(ds, "AUTO_CDPOS");
					if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
					{
						getposcode = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
					}
					else
					{
						getposcode = cmbPOS.Text.Trim();
					}
				}
				else
				{
					// Without spd, the selected till name itself is the code used by every later
					// lookup.
					getposcode = cmbPOS.Text.Trim();
				}
				// Both "M" and "C" start from an empty grid and blank totals, with txtSNo back at
				// 1.
				if (type == "M" || type == "C")
				{
					txtSNo.Text = "1";
					txtOrderNo.Text = "";
					txtSTotal.Text = "";
					txtDiscount.Text = "";
					txtVAT.Text = "";
					txtCess.Text = "";
					txtNAmount.Text = "";
					txtSGST.Text = "";
					txtCGST.Text = "";
					txtIGST.Text = "";
					dgvOE.DataSource = null;
					// DataSource is cleared before Rows.Clear because a bound DataGridView refuses
					// to clear its rows directly.
					dgvOE.Rows.Clear();
					// The location lookup is keyed by getposcode when dlcpos is "True" and by the
					// raw combo text otherwise. The two differ only when spd redirected getposcode
					// to the default till. A till with no assigned location takes assignloc.
					if (dlcpos == "True")
					{
						string selectCommandText3 = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
						da = new global::System.Data.SqlClient.SqlDataAdapter(selectCommandText3, con);
						da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
						da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
						ds = new global::System.Data.DataSet();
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
						string selectCommandText4 = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
						da = new global::System.Data.SqlClient.SqlDataAdapter(selectCommandText4, con);
						da.SelectCommand.Parameters.AddWithValue("@POS_Code", cmbPOS.Text.Trim());
						da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
						ds = new global::System.Data.DataSet();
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
					// The settlement list is loaded into dsSETTCODE, apart from ds, which the next
					// query replaces, and the combo binds to its first table. SelectedIndex -1
					// leaves nothing chosen until the till's default mode is written to the combo
					// text below.
					string selectCommandText5 = "select Settlement_Code from APOS_Settlement_Master";
					da = new global::System.Data.SqlClient.SqlDataAdapter(selectCommandText5, con);
					dsSETTCODE = new global::System.Data.DataSet();
					da.Fill(dsSETTCODE, "APOS_Settlement_Master");
					if (dsSETTCODE.Tables["APOS_Settlement_Master"].Rows.Count > 0)
					{
						cmbSettMode.DataSource = dsSETTCODE.Tables[0];
						cmbSettMode.DisplayMember = "Settlement_Code";
						cmbSettMode.SelectedIndex = -1;
					}
					// The default settlement mode stored for getposcode becomes the combo text.
					// With no APOS_SaleInfo row the combo keeps no selection.
					string selectCommandText6 = "select Default_SettlementMode from APOS_SaleInfo where POS_Code=@POS_Code and Firm=@Firm";
					da = new global::System.Data.SqlClient.SqlDataAdapter(selectCommandText6, con);
					da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
					da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
					ds = new global::System.Data.DataSet();
					da.Fill(ds, "APOS_SaleInfo");
					if (ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
					{
						cmbSettMode.Text = ds.Tables["APOS_SaleInfo"].Rows[0]["Default_SettlementMode"].ToString();
					}
				}
				// Mode "N" also blanks the order booking combo, card, GSTIN and tax amount. It
				// leaves defloc untouched and runs GETDEFAULTCUST after the settlement lookups.
				if (type == "N")
				{
					txtSNo.Text = "1";
					cmbOBooking.Text = "";
					txtCard.Text = "";
					txtGSTIN.Text = "";
					txtOrderNo.Text = "";
					txtSTotal.Text = "";
					txtDiscount.Text = "";
					txtTaxAmt.Text = "";
					txtVAT.Text = "";
					txtCess.Text = "";
					txtNAmount.Text = "";
					txtSGST.Text = "";
					txtCGST.Text = "";
					txtIGST.Text = "";
					dgvOE.DataSource = null;
					dgvOE.Rows.Clear();
					string selectCommandText7 = "select Settlement_Code from APOS_Settlement_Master";
					da = new global::System.Data.SqlClient.SqlDataAdapter(selectCommandText7, con);
					dsSETTCODE = new global::System.Data.DataSet();
					da.Fill(dsSETTCODE, "APOS_Settlement_Master");
					if (dsSETTCODE.Tables["APOS_Settlement_Master"].Rows.Count > 0)
					{
						cmbSettMode.DataSource = dsSETTCODE.Tables[0];
						cmbSettMode.DisplayMember = "Settlement_Code";
						cmbSettMode.SelectedIndex = -1;
					}
					string selectCommandText8 = "select Default_SettlementMode from APOS_SaleInfo where POS_Code=@POS_Code and Firm=@Firm";
					da = new global::System.Data.SqlClient.SqlDataAdapter(selectCommandText8, con);
					da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
					da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
					ds = new global::System.Data.DataSet();
					da.Fill(ds, "APOS_SaleInfo");
					if (ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
					{
						cmbSettMode.Text = ds.Tables["APOS_SaleInfo"].Rows[0]["Default_SettlementMode"].ToString();
					}
					dgvOE.Rows.Clear();
					dgvOE.DataSource = null;
					GETDEFAULTCUST();
				}
			}
			catch (global::System.Data.SqlClient.SqlException ex)
			{
				global::System.Windows.Forms.MessageBox.Show(ex.Message, "Error 7570", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Hand);
			}
			catch (global::System.Exception ex2)
			{
				global::System.Windows.Forms.MessageBox.Show(ex2.Message, "Error 7574", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Hand);
			}
			finally
			{
				// con is closed both after successful lookups and after either error box.
				con.Close();
			}
		}

		/// <summary>
		/// Closes the form only when the user confirms with OK; Cancel keeps the order open.
		/// </summary>
		private void btnClose_Click(object sender, global::System.EventArgs e)
		{
			if (global::System.Windows.Forms.MessageBox.Show("Do You want to Close ?", "Warning", global::System.Windows.Forms.MessageBoxButtons.OKCancel, global::System.Windows.Forms.MessageBoxIcon.Asterisk) == global::System.Windows.Forms.DialogResult.OK)
			{
				Close();
			}
		}

		/// <summary>
		/// Same confirmation as btnClose_Click, for the toolbar button.
		/// </summary>
		private void toolStripButton1_Click(object sender, global::System.EventArgs e)
		{
			if (global::System.Windows.Forms.MessageBox.Show("Do You want to Close ?", "Warning", global::System.Windows.Forms.MessageBoxButtons.OKCancel, global::System.Windows.Forms.MessageBoxIcon.Asterisk) == global::System.Windows.Forms.DialogResult.OK)
			{
				Close();
			}
		}

		/// <summary>
		/// Resets the customer section by blanking name, phone, GSTIN and card and checking
		/// rbtnCUSTN before GETDEFAULTCUST runs. Its database errors are reported in the boxes
		/// below, and con is closed afterwards.
		/// </summary>
		private void pictureBox2_Click(object sender, global::System.EventArgs e)
		{
			txtCustName.Text = "";
			txtCustPhoneNo.Text = "";
			txtGSTIN.Text = "";
			txtCard.Text = "";
			rbtnCUSTN.Checked = true;
			try
			{
				GETDEFAULTCUST();
			}
			catch (global::System.Data.SqlClient.SqlException ex)
			{
				global::System.Windows.Forms.MessageBox.Show(ex.Message, "Error 7669", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Hand);
			}
			catch (global::System.Exception ex2)
			{
				global::System.Windows.Forms.MessageBox.Show(ex2.Message, "Error 7673", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Hand);
			}
			finally
			{
				con.Close();
			}
		}

		private void cmbPOS_KeyPress(object sender, global::System.Windows.Forms.KeyPressEventArgs e)
		{
			// Swallowing every key stops typing into the till combo, so cmbPOS_TextChanged and its
			// queries don't run on each keystroke.
			e.Handled = true;
		}

		/// <summary>
		/// In "N" and "M", a Yes/No/Cancel box chooses modify (Yes), delete (No) or nothing
		/// (Cancel); in "C" only a message is shown. index holds the grid position of the row being
		/// modified and is reset to -1 after a delete.
		/// </summary>
		private void dgvOE_RowHeaderMouseClick(object sender, global::System.Windows.Forms.DataGridViewCellMouseEventArgs e)
		{
			try
			{
				if (type == "N")
				{
					// index starts at -1, so Cancel leaves no row marked for modification.
					index = -1;
					global::System.Windows.Forms.DialogResult dialogResult = global::System.Windows.Forms.MessageBox.Show("What you want to do ?", "Modify/Delete Record", global::System.Windows.Forms.MessageBoxButtons.YesNoCancel, global::System.Windows.Forms.MessageBoxIcon.Question);
					if (dialogResult == global::System.Windows.Forms.DialogResult.Yes)
					{
						// index comes from the current cell, while the field values below are read
						// from the clicked row, e.RowIndex.
						index = dgvOE.CurrentCell.RowIndex;
						// Only rows typed "Billed" can be edited; free rows are refused with a
						// message.
						if (dgvOE["Item_Type", e.RowIndex].FormattedValue.ToString().Equals("Billed"))
						{
							txtCode.Focus();
							txtCode.Text = dgvOE["Item_Code", e.RowIndex].FormattedValue.ToString();
							txtDescription.Text = dgvOE["Item_Description", e.RowIndex].FormattedValue.ToString();
							txtRate.Text = dgvOE["Item_Rate", e.RowIndex].FormattedValue.ToString();
							// The quantity is parsed from the row's formatted text into a decimal
							// for the spinner.
							numericUpDown3.Value = global::System.Convert.ToDecimal(dgvOE["Item_Qty", e.RowIndex].FormattedValue.ToString());
							// In amount mode with lid "True", the row's Discount is divided by the
							// quantity and formatted with dir decimals: Discount 30 and quantity 4
							// with dir "2" give "7.50". Without lid the row's Discount is shown as
							// it is, and percentage mode shows Discount_Percentage.
							if (idisctype == "A - Amount")
							{
								if (lid == "True")
								{
									txtDisc.Text = (global::System.Convert.ToDouble(dgvOE["Discount", e.RowIndex].FormattedValue) / global::System.Convert.ToDouble(numericUpDown3.Value)).ToString("N" + dir);
								}
								else
								{
									txtDisc.Text = dgvOE["Discount", e.RowIndex].FormattedValue.ToString();
								}
							}
							else
							{
								txtDisc.Text = dgvOE["Discount_Percentage", e.RowIndex].FormattedValue.ToString();
							}
							txtSP.Text = dgvOE["Sale_Person", e.RowIndex].FormattedValue.ToString();
							// With crate "Y", focus goes to the MRP box with its text selected;
							// otherwise it goes to the quantity spinner.
							if (crate == "Y")
							{
								txtMRP.Focus();
								txtMRP.Select(0, txtMRP.Text.Trim().Length);
							}
							else
							{
								numericUpDown3.Focus();
								numericUpDown3.Select(0, numericUpDown3.ToString().Length);
							}
							cmbUOM.Text = dgvOE["S_UOM", e.RowIndex].FormattedValue.ToString();
						}
						else
						{
							global::System.Windows.Forms.MessageBox.Show("You can't modify free item");
						}
					}
					if (dialogResult == global::System.Windows.Forms.DialogResult.No)
					{
						// count restarts at 1 so the renumbering below numbers the remaining rows
						// from 1.
						count = 1;
						index = dgvOE.CurrentCell.RowIndex;
						if (dgvOE.Rows[index].Cells["Item_Type"].FormattedValue.ToString().Equals("Billed"))
						{
							// Every row is scanned for a free row whose Free_With equals the
							// deleted item's code. When several match, the last one found is kept
							// in num, and code and billtype take that row's values.
							string selectedCode = dgvOE.Rows[index].Cells["Item_Code"].FormattedValue.ToString();
							int num = -1;
							foreach (global::System.Windows.Forms.DataGridViewRow row in dgvOE.Rows)
							{
								if (row.Cells["Item_Type"].FormattedValue.ToString().Equals("Free") && row.Cells["Free_With"].FormattedValue.ToString().Equals(selectedCode))
								{
									num = row.Index;
									code = dgvOE["Item_Code", num].FormattedValue.ToString();
									billtype = dgvOE["Item_Type", num].FormattedValue.ToString();
								}
							}
							// num > -1 confirms a match in this pass, since billtype is a field
							// that can keep a value from earlier calls. The free row is removed
							// first; when it lies after the billed row, index still points at the
							// billed row afterwards.
							if (billtype == "Free" && num > -1)
							{
								dgvOE.Rows.RemoveAt(num);
							}
							dgvOE.Rows.RemoveAt(index);
							// Every running total is zeroed and summed again from the rows that
							// remain, rather than subtracting the removed rows from the old
							// totals.
							totalquan = 0.0;
							subtotal = 0.0;
							netamount = 0.0;
							subtotal2 = 0.0;
							caldiscount = 0.0;
							calVAT = 0.0;
							totalTax = 0.0;
							totalNonTax = 0.0;
							totalCess = 0.0;
							sgst = 0.0;
							cgst = 0.0;
							igst = 0.0;
							for (int i = 0; i < dgvOE.Rows.Count; i++)
							{
								totalquan += global::System.Convert.ToDouble(dgvOE.Rows[i].Cells["Item_Qty"].FormattedValue);
								subtotal += global::System.Convert.ToDouble(dgvOE.Rows[i].Cells["Sub_Total"].FormattedValue);
								netamount += global::System.Convert.ToDouble(dgvOE.Rows[i].Cells["Net_Amount"].FormattedValue);
								caldiscount += global::System.Convert.ToDouble(dgvOE.Rows[i].Cells["Discount"].FormattedValue);
								calVAT += global::System.Convert.ToDouble(dgvOE.Rows[i].Cells["Tax"].FormattedValue);
								totalTax += global::System.Convert.ToDouble(dgvOE.Rows[i].Cells["Taxable_Amt"].FormattedValue);
								totalNonTax += global::System.Convert.ToDouble(dgvOE.Rows[i].Cells["NonTax_Amt"].FormattedValue);
								totalCess += global::System.Convert.ToDouble(dgvOE.Rows[i].Cells["CESS_Value"].FormattedValue);
								sgst += global::System.Convert.ToDouble(dgvOE.Rows[i].Cells["SGST_Value"].FormattedValue);
								cgst += global::System.Convert.ToDouble(dgvOE.Rows[i].Cells["CGST_Value"].FormattedValue);
								// IGST has no column of its own: it adds the Tax of rows whose
								// Tax_Code is one of the five IGST codes listed, while SGST and
								// CGST come from their own value columns.
								if (dgvOE.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST5") || dgvOE.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST12") || dgvOE.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST18") || dgvOE.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST28") || dgvOE.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST40"))
								{
									igst += global::System.Convert.ToDouble(dgvOE.Rows[i].Cells["Tax"].FormattedValue);
								}
							}
							txtSTotal.Text = subtotal.ToString("0.00");
							// Rounding works on the two-digit fraction. The net amount is printed
							// with two decimals in invariant culture and split at the point, so
							// 123.45 gives values 45. A zero fraction keeps the whole part, so
							// 250.00 gives 250, and getroundvalue is 0.
							string[] array = netamount.ToString("0.00", global::System.Globalization.CultureInfo.InvariantCulture).Split('.');
							values = global::System.Convert.ToDouble(array[1]);
							// valuetype picks the rule against roundvalue. "Low" drops fractions
							// below it: 123.45 with roundvalue 50 gives 123 and getroundvalue
							// -0.45. "High" raises fractions at or above it: 123.60 gives 124 and
							// +0.40. "Both" does either. Any other valuetype, or a fraction on the
							// other side of the threshold, keeps the exact amount with
							// getroundvalue 0.
							if (values == 0.0)
							{
								subtotal2 = global::System.Convert.ToDouble(array[0]);
								getroundvalue = 0.0;
							}
							else if (valuetype == "Low")
							{
								if (values < roundvalue)
								{
									subtotal2 = global::System.Math.Floor(netamount);
									getroundvalue = 0.0 - values / 100.0;
								}
								else
								{
									subtotal2 = netamount;
									getroundvalue = 0.0;
								}
							}
							else if (valuetype == "Both")
							{
								if (values < roundvalue)
								{
									subtotal2 = global::System.Math.Floor(netamount);
									getroundvalue = 0.0 - values / 100.0;
								}
								else
								{
									subtotal2 = global::System.Math.Ceiling(netamount);
									getroundvalue = (100.0 - values) / 100.0;
								}
							}
							else if (valuetype == "High")
							{
								if (values >= roundvalue)
								{
									subtotal2 = global::System.Math.Ceiling(netamount);
									getroundvalue = (100.0 - values) / 100.0;
								}
								else
								{
									subtotal2 = netamount;
									getroundvalue = 0.0;
								}
							}
							else
							{
								subtotal2 = netamount;
								getroundvalue = 0.0;
							}
							txtNAmount.Text = subtotal2.ToString("0.00");
							// A negative discount total is printed as it is. A zero or positive
							// one uses "-0.00", whose minus is a literal, so 12.5 shows as
							// "-12.50" and 0 as "-0.00".
							if (caldiscount.ToString().Contains("-"))
							{
								txtDiscount.Text = caldiscount.ToString("0.00");
							}
							else
							{
								txtDiscount.Text = caldiscount.ToString("-0.00");
							}
							txtVAT.Text = calVAT.ToString("0.00");
							txtTaxAmt.Text = totalTax.ToString("0.00");
							// nonTaxAmt is a string field rather than a box, so the non-taxable
							// total is stored but not displayed here.
							nonTaxAmt = totalNonTax.ToString("0.00");
							txtCess.Text = totalCess.ToString("0.00");
							txtSGST.Text = sgst.ToString("0.00");
							txtCGST.Text = cgst.ToString("0.00");
							txtIGST.Text = igst.ToString("0.00");
							// Renumbering gives the rows serials 1 to n, and txtSNo ends at n+1.
							for (int j = 0; j < dgvOE.Rows.Count; j++)
							{
								dgvOE.Rows[j].Cells["S_No"].Value = count.ToString();
								count++;
								txtSNo.Text = count.ToString();
							}
						}
						else
						{
							global::System.Windows.Forms.MessageBox.Show("You can't delete free Item");
						}
						// The last row is made current and selected, and the view scrolls one row
						// further when more than one row remains.
						if (dgvOE.Rows.Count > 0)
						{
							int num2 = dgvOE.Rows.Count - 1;
							dgvOE.Rows[num2].Selected = true;
							dgvOE.CurrentCell = dgvOE.Rows[num2].Cells["S_No"];
							if (dgvOE.Rows.Count > 1)
							{
								dgvOE.FirstDisplayedScrollingRowIndex++;
							}
						}
						// txtSNo is then set to the highest S_No plus one, so serials 1 to 3 give
						// "4", and an empty grid gives "1". This also runs after a refused delete,
						// when no renumbering took place.
						if (dgvOE.Rows.Count > 0)
						{
							int num3 = dgvOE.Rows.Cast<global::System.Windows.Forms.DataGridViewRow>().Max((global::System.Windows.Forms.DataGridViewRow r) => global::System.Convert.ToInt32(r.Cells["S_No"].Value));
							num3++;
							txtSNo.Text = num3.ToString();
						}
						else
						{
							txtSNo.Text = "1";
						}
						// index returns to -1 so no row stays marked for modification.
						index = -1;
						txtCode.Focus();
					}
					if (dialogResult == global::System.Windows.Forms.DialogResult.Cancel)
					{
						return;
					}
				}
				// In mode "M" a delete removes the selected billed row with its free row, as in
				// mode "N"; the total quantity is not rebuilt here.
				if (type == "M")
				{
					index = -1;
					global::System.Windows.Forms.DialogResult dialogResult2 = global::System.Windows.Forms.MessageBox.Show("What you want to do ?", "Modify/Delete Record", global::System.Windows.Forms.MessageBoxButtons.YesNoCancel, global::System.Windows.Forms.MessageBoxIcon.Question);
					if (dialogResult2 == global::System.Windows.Forms.DialogResult.Yes)
					{
						// Modify in "M" copies any row, free ones included, and doesn't copy
						// Sale_Person. The quantity is read with Convert.ToInt32, so quantity text
						// with decimals raises an error that the general catch shows.
						index = dgvOE.CurrentCell.RowIndex;
						txtCode.Focus();
						txtCode.Text = dgvOE["Item_Code", e.RowIndex].FormattedValue.ToString();
						txtDescription.Text = dgvOE["Item_Description", e.RowIndex].FormattedValue.ToString();
						txtRate.Text = dgvOE["Item_Rate", e.RowIndex].FormattedValue.ToString();
						numericUpDown3.Value = global::System.Convert.ToInt32(dgvOE["Item_Qty", e.RowIndex].FormattedValue.ToString());
						if (idisctype == "A - Amount")
						{
							if (lid == "True")
							{
								txtDisc.Text = (global::System.Convert.ToDouble(dgvOE["Discount", e.RowIndex].FormattedValue) / global::System.Convert.ToDouble(numericUpDown3.Value)).ToString("N" + dir);
							}
							else
							{
								txtDisc.Text = dgvOE["Discount", e.RowIndex].FormattedValue.ToString();
							}
						}
						else
						{
							txtDisc.Text = dgvOE["Discount_Percentage", e.RowIndex].FormattedValue.ToString();
						}
						if (crate == "Y")
						{
							txtMRP.Focus();
							txtMRP.Select(0, txtMRP.Text.Trim().Length);
						}
						else
						{
							numericUpDown3.Focus();
							numericUpDown3.Select(0, numericUpDown3.ToString().Length);
						}
						cmbUOM.Text = dgvOE["S_UOM", e.RowIndex].FormattedValue.ToString();
					}
					if (dialogResult2 == global::System.Windows.Forms.DialogResult.No)
					{
						// As in "N", only billed rows are deleted. RemoveFreeRowOf receives the
						// item code before the billed row is removed, and the totals, rounding,
						// discount sign and serials are rebuilt in the same way.
						count = 1;
						index = dgvOE.CurrentCell.RowIndex;
						if (dgvOE.Rows[index].Cells["Item_Type"].FormattedValue.ToString().Equals("Billed"))
						{
							RemoveFreeRowOf(dgvOE.Rows[index].Cells["Item_Code"].FormattedValue.ToString());
							dgvOE.Rows.RemoveAt(index);
							subtotal = 0.0;
							netamount = 0.0;
							subtotal2 = 0.0;
							caldiscount = 0.0;
							calVAT = 0.0;
							totalTax = 0.0;
							totalNonTax = 0.0;
							totalCess = 0.0;
							sgst = 0.0;
							cgst = 0.0;
							igst = 0.0;
							for (int num4 = 0; num4 < dgvOE.Rows.Count; num4++)
							{
								subtotal += global::System.Convert.ToDouble(dgvOE.Rows[num4].Cells["Sub_Total"].FormattedValue);
								netamount += global::System.Convert.ToDouble(dgvOE.Rows[num4].Cells["Net_Amount"].FormattedValue);
								caldiscount += global::System.Convert.ToDouble(dgvOE.Rows[num4].Cells["Discount"].FormattedValue);
								calVAT += global::System.Convert.ToDouble(dgvOE.Rows[num4].Cells["Tax"].FormattedValue);
								totalTax += global::System.Convert.ToDouble(dgvOE.Rows[num4].Cells["Taxable_Amt"].FormattedValue);
								totalNonTax += global::System.Convert.ToDouble(dgvOE.Rows[num4].Cells["NonTax_Amt"].FormattedValue);
								totalCess += global::System.Convert.ToDouble(dgvOE.Rows[num4].Cells["CESS_Value"].FormattedValue);
								sgst += global::System.Convert.ToDouble(dgvOE.Rows[num4].Cells["SGST_Value"].FormattedValue);
								cgst += global::System.Convert.ToDouble(dgvOE.Rows[num4].Cells["CGST_Value"].FormattedValue);
								if (dgvOE.Rows[num4].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST5") || dgvOE.Rows[num4].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST12") || dgvOE.Rows[num4].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST18") || dgvOE.Rows[num4].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST28") || dgvOE.Rows[num4].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST40"))
								{
									igst += global::System.Convert.ToDouble(dgvOE.Rows[num4].Cells["Tax"].FormattedValue);
								}
							}
							txtSTotal.Text = subtotal.ToString("0.00");
							string[] array2 = netamount.ToString("0.00", global::System.Globalization.CultureInfo.InvariantCulture).Split('.');
							values = global::System.Convert.ToDouble(array2[1]);
							if (values == 0.0)
							{
								subtotal2 = global::System.Convert.ToDouble(array2[0]);
								getroundvalue = 0.0;
							}
							else if (valuetype == "Low")
							{
								if (values < roundvalue)
								{
									subtotal2 = global::System.Math.Floor(netamount);
									getroundvalue = 0.0 - values / 100.0;
								}
								else
								{
									subtotal2 = netamount;
									getroundvalue = 0.0;
								}
							}
							else if (valuetype == "Both")
							{
								if (values < roundvalue)
								{
									subtotal2 = global::System.Math.Floor(netamount);
									getroundvalue = 0.0 - values / 100.0;
								}
								else
								{
									subtotal2 = global::System.Math.Ceiling(netamount);
									getroundvalue = (100.0 - values) / 100.0;
								}
							}
							else if (valuetype == "High")
							{
								if (values >= roundvalue)
								{
									subtotal2 = global::System.Math.Ceiling(netamount);
									getroundvalue = (100.0 - values) / 100.0;
								}
								else
								{
									subtotal2 = netamount;
									getroundvalue = 0.0;
								}
							}
							else
							{
								subtotal2 = netamount;
								getroundvalue = 0.0;
							}
							txtNAmount.Text = subtotal2.ToString("0.00");
							if (caldiscount.ToString().Contains("-"))
							{
								txtDiscount.Text = caldiscount.ToString("0.00");
							}
							else
							{
								txtDiscount.Text = caldiscount.ToString("-0.00");
							}
							txtVAT.Text = calVAT.ToString("0.00");
							txtTaxAmt.Text = totalTax.ToString("0.00");
							nonTaxAmt = totalNonTax.ToString("0.00");
							txtCess.Text = totalCess.ToString("0.00");
							txtSGST.Text = sgst.ToString("0.00");
							txtCGST.Text = cgst.ToString("0.00");
							txtIGST.Text = igst.ToString("0.00");
							for (int k = 0; k < dgvOE.Rows.Count; k++)
							{
								dgvOE.Rows[k].Cells["S_No"].Value = count.ToString();
								count++;
								txtSNo.Text = count.ToString();
							}
						}
						else
						{
							global::System.Windows.Forms.MessageBox.Show("You can't delete free Item");
						}
						if (dgvOE.Rows.Count > 0)
						{
							int num5 = dgvOE.Rows.Count - 1;
							dgvOE.Rows[num5].Selected = true;
							dgvOE.CurrentCell = dgvOE.Rows[num5].Cells["S_No"];
							if (dgvOE.Rows.Count > 1)
							{
								dgvOE.FirstDisplayedScrollingRowIndex++;
							}
						}
						if (dgvOE.Rows.Count > 0)
						{
							int num6 = dgvOE.Rows.Cast<global::System.Windows.Forms.DataGridViewRow>().Max((global::System.Windows.Forms.DataGridViewRow r) => global::System.Convert.ToInt32(r.Cells["S_No"].Value));
							num6++;
							txtSNo.Text = num6.ToString();
						}
						else
						{
							txtSNo.Text = "1";
						}
						index = -1;
						txtCode.Focus();
					}
					if (dialogResult2 == global::System.Windows.Forms.DialogResult.Cancel)
					{
						return;
					}
				}
				// In "C" rows can't be changed; the click only shows a message.
				if (type == "C")
				{
					global::System.Windows.Forms.MessageBox.Show("You can't perform action because of opertaion type");
				}
			}
			catch (global::System.Data.SqlClient.SqlException ex)
			{
				global::System.Windows.Forms.MessageBox.Show(ex.Message, "ERROR 8203", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Hand);
			}
			catch (global::System.Exception ex2)
			{
				global::System.Windows.Forms.MessageBox.Show(ex2.Message, "ERROR 8207", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Hand);
			}
			finally
			{
				con.Close();
			}
		}

		private void btnSave_Click(object sender, global::System.EventArgs e)
		{
			// Hiding the row headers removes the targets of dgvOE_RowHeaderMouseClick, so no more
			// rows can be modified or deleted. Code entry is disabled, an empty advance becomes
			// "0.00", and btnSaveOrder is enabled with focus on the sale person.
			dgvOE.RowHeadersVisible = false;
			dgvOE.Columns[0].Visible = false;
			txtCode.Enabled = false;
			if (string.IsNullOrEmpty(txtAdvanceAmt.Text.Trim()))
			{
				txtAdvanceAmt.Text = "0.00";
			}
			btnSaveOrder.Enabled = true;
			txtSalePerson.Focus();
		}

		private void btnModify_Click(object sender, global::System.EventArgs e)
		{
			// Shows the row headers and first column again so a row can be picked. Whether the
			// pick modifies or deletes is decided in the row-header box, not by this button.
			dgvOE.RowHeadersVisible = true;
			dgvOE.Columns[0].Visible = true;
			global::System.Windows.Forms.MessageBox.Show("Please Select Row which you want to Modify");
		}

		private void btnDelete_Click(object sender, global::System.EventArgs e)
		{
			// Identical to btnModify_Click apart from the message; the Yes/No box still offers
			// both actions.
			dgvOE.RowHeadersVisible = true;
			dgvOE.Columns[0].Visible = true;
			global::System.Windows.Forms.MessageBox.Show("Please Select Row which you want to Delete");
		}
	}
}
