/*
 * Adds the item typed into the entry fields to the bill grid dgvBILL, or updates a row already
 * there, then recomputes the bill totals shown on the form. addItemGrid takes one of three paths:
 * it rewrites the row at `index`, merges into a matching "Billed" row by adding the quantities, or
 * appends a new row to the grid's bound DataTable. The last two paths can also add, resize or
 * remove a linked "Free" row after an APOS_Item_Master lookup. Each path computes discount, tax,
 * cess, net and commission into form fields and writes them to the row. It then clears the inputs,
 * sums every row into the summary boxes and rounds the net amount.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using ExcelDataReader;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Runtime.Hosting;
using System.Security.Policy;
using System.Windows.Forms;

namespace POS
{
	public partial class BillModify : System.Windows.Forms.Form
	{
		/// <summary>
		/// Works through three steps: it scans for a row to merge with, computes and writes one
		/// line, then totals the bill. The tax settings and rates it reads (vat, vat1, vat2,
		/// cessper, taxon, taxon1, stax, cumtype, Structaxtype) are not assigned in this method.
		/// The same goes for the free-offer fields (freeitem, billed, fqty, ifqty, iqoh,
		/// fdescription, frate, fuom). Each of these must already hold the current item's values
		/// when it is called. Results land in form fields such as rowIndex, quan, calTaxAmt and
		/// subvalue.
		/// </summary>
		public void addItemGrid()
		{
			try
			{
				// Called before anything else is read, so every figure below uses whatever state
				// is in place once GetVAT returns.
				GetVAT();
				var maxSno = 0;
				// rowIndex = -1 means no row has matched yet. Each match in the loop overwrites
				// rowIndex, so when several rows qualify the last one in grid order wins.
				searchvalue = txtCode.Text.Trim();
				rowIndex = -1;
				foreach (DataGridViewRow r in dgvBILL.Rows)
				{
					// Decides how a row's discount must compare with the entered discount: this
					// branch handles an entry of "0" or "0.00", and the else branch below handles
					// any other text.
					if (txtDisc.Text.Trim().Equals("0") || txtDisc.Text.Trim().Equals("0.00"))
					{
						// For the "A - Amount" type, a row matches only if the entered discount,
						// formatted with "N" + dir decimals, equals the row's Discount_Value text.
						// For example, with dir "2" an entry of 0 becomes "0.00" and matches a row
						// showing "0.00". "N" formatting adds the current culture's group
						// separators, so 1500 becomes "1,500.00" and must match that exact text.
						if (idisctype == "A - Amount")
						{
							if (r.Cells["Item_Code"].Value.ToString().Equals(searchvalue) && r.Cells["Item_Description"].Value.ToString().Equals(txtDescription.Text.Trim()) && r.Cells["Serial_No"].Value.ToString().Equals(getserialno))
							{
								var amt = r.Cells["Discount_Value"].FormattedValue.ToString();
								var disc = Convert.ToDouble(txtDisc.Text.Trim());
								// Rate, MRP, sale person and selling UOM are compared as plain
								// text, so "10" and "10.00" count as different. Any such
								// difference leaves rowIndex at -1, and the entry is then added as
								// a new line instead of being merged.
								if (amt.Equals(disc.ToString("N" + dir)) && r.Cells["Item_Type"].Value.ToString().Equals("Billed") && r.Cells["Item_Rate"].Value.ToString().Equals(txtRate.Text.Trim()) && r.Cells["Item_MRP"].Value.ToString().Equals(txtMRP.Text.Trim()) && r.Cells["Sale_Person"].Value.ToString().Equals(txtSP.Text.Trim()) && r.Cells["S_UOM"].Value.ToString().Equals(cmbUOM.Text.Trim()))
								{
									// The matched row's identity and current quantity are kept in
									// fields; quan is added to the entered quantity later, in the
									// merge path.
									rowIndex = r.Index;
									code = dgvBILL["Item_Code", rowIndex].FormattedValue.ToString();
									itemdesc = dgvBILL["Item_Description", rowIndex].FormattedValue.ToString();
									billtype = dgvBILL["Item_Type", rowIndex].FormattedValue.ToString();
									quan = Convert.ToDouble(dgvBILL["Item_Qty", rowIndex].FormattedValue.ToString());
								}
							}
						}
						else
						{
							// For a percentage discount type with a zero entry, the row's
							// Discount_Percentage must show "0" or "0.00", and the other fields
							// must match as in the amount branch.
							if (r.Cells["Item_Code"].Value.ToString().Equals(searchvalue) && r.Cells["Item_Description"].Value.ToString().Equals(txtDescription.Text.Trim()) && r.Cells["Serial_No"].Value.ToString().Equals(getserialno) && (r.Cells["Discount_Percentage"].FormattedValue.ToString().Equals("0") || r.Cells["Discount_Percentage"].FormattedValue.ToString().Equals("0.00")) && (r.Cells["Item_Type"].Value.ToString().Equals("Billed") && r.Cells["Item_Rate"].Value.ToString().Equals(txtRate.Text.Trim()) && r.Cells["Item_MRP"].Value.ToString().Equals(txtMRP.Text.Trim()) && r.Cells["Sale_Person"].Value.ToString().Equals(txtSP.Text.Trim()) && r.Cells["S_UOM"].Value.ToString().Equals(cmbUOM.Text.Trim())))
							{
								rowIndex = r.Index;
								code = dgvBILL["Item_Code", rowIndex].FormattedValue.ToString();
								itemdesc = dgvBILL["Item_Description", rowIndex].FormattedValue.ToString();
								billtype = dgvBILL["Item_Type", rowIndex].FormattedValue.ToString();
								quan = Convert.ToDouble(dgvBILL["Item_Qty", rowIndex].FormattedValue.ToString());
							}
						}
					}
					else
					{
						// A non-zero discount: the row merges only when it carries the same
						// discount as the one now entered.
						if (idisctype == "A - Amount")
						{
							if (r.Cells["Item_Code"].Value.ToString().Equals(searchvalue) && r.Cells["Item_Description"].Value.ToString().Equals(txtDescription.Text.Trim()) && r.Cells["Serial_No"].Value.ToString().Equals(getserialno))
							{
								// This branch reads the raw cell Value, not FormattedValue. The
								// stored text from caldiscount.ToString("0.00") must equal the
								// entered amount in "N" + dir form for the row to match.
								var amt = r.Cells["Discount_Value"].Value.ToString();
								var disc = Convert.ToDouble(txtDisc.Text.Trim());
								if (amt.Equals(disc.ToString("N" + dir)) && r.Cells["Item_Type"].Value.ToString().Equals("Billed") && r.Cells["Item_Rate"].Value.ToString().Equals(txtRate.Text.Trim()) && r.Cells["Item_MRP"].Value.ToString().Equals(txtMRP.Text.Trim()) && r.Cells["Sale_Person"].Value.ToString().Equals(txtSP.Text.Trim()) && r.Cells["S_UOM"].Value.ToString().Equals(cmbUOM.Text.Trim()))
								{
									rowIndex = r.Index;
									code = dgvBILL["Item_Code", rowIndex].FormattedValue.ToString();
									itemdesc = dgvBILL["Item_Description", rowIndex].FormattedValue.ToString();
									billtype = dgvBILL["Item_Type", rowIndex].FormattedValue.ToString();
									quan = Convert.ToDouble(dgvBILL["Item_Qty", rowIndex].FormattedValue.ToString());
								}
							}
						}
						else if (r.Cells["Item_Code"].Value.ToString().Equals(searchvalue) && r.Cells["Item_Description"].Value.ToString().Equals(txtDescription.Text.Trim()) && r.Cells["Serial_No"].Value.ToString().Equals(getserialno) && r.Cells["Discount_Percentage"].Value.ToString().Equals(txtDisc.Text.Trim()) && r.Cells["Item_Type"].Value.ToString().Equals("Billed") && r.Cells["Item_Rate"].Value.ToString().Equals(txtRate.Text.Trim()) && r.Cells["Item_MRP"].Value.ToString().Equals(txtMRP.Text.Trim()) && r.Cells["Sale_Person"].Value.ToString().Equals(txtSP.Text.Trim()) && r.Cells["S_UOM"].Value.ToString().Equals(cmbUOM.Text.Trim()))
						{
							// For the percentage type the row's Discount_Percentage value must
							// equal the entered text exactly. A split discount such as "10+5"
							// therefore only merges with a row that also holds "10+5".
							rowIndex = r.Index;
							code = dgvBILL["Item_Code", rowIndex].FormattedValue.ToString();
							itemdesc = dgvBILL["Item_Description", rowIndex].FormattedValue.ToString();
							billtype = dgvBILL["Item_Type", rowIndex].FormattedValue.ToString();
							quan = Convert.ToDouble(dgvBILL["Item_Qty", rowIndex].FormattedValue.ToString());
						}
					}
				}
				
				// Update-in-place path: taken whenever `index` holds a grid row number, whatever
				// the scan above found.
				if (!(index.ToString() == " ") && index != -1)
				{
					quantity = Convert.ToDouble(numericUpDown3.Value);
					rate = Convert.ToDouble(txtRate.Text.Trim());
					// For unit type "AU" the entered rate is divided by conversionunit before
					// pricing. For example, rate 120 with conversionunit 12 gives 10 per unit;
					// with quantity 5 the total is 50.
					if (lblUNITTYPE.Text.Equals("AU"))
					{
						rate = rate / conversionunit;
					}
					total = Convert.ToDouble(rate * quantity);
					// Receives the final quantity of this line and is called after total is set
					// but before the discount text is read.
					GETQUANTDISC(quantity);
					// An amount discount is turned into a percentage in disc. When lid is "True"
					// the amount is per unit: discount4 = 100 - (total -
					// quantity*amount)/total*100. With total 500, quantity 5 and amount 10 this
					// gives 100 - 90 = 10%. Otherwise the amount applies to the whole line, and 50
					// off 500 also gives 10%.
					if (idisctype == "A - Amount")
					{
						// An empty discount field means no discount at all.
						if (string.IsNullOrEmpty(txtDisc.Text.Trim()))
						{
							disc = 0;
							discount3 = 0;
						}
						else if (lid == "True")
						{
							// In the "+" form, the text before '+' is the amount and the text
							// after it is a second percentage held in discount3. For example,
							// "10+5" gives an amount of 10 and discount3 = 5.
							if (txtDisc.Text.Contains("+"))
							{
								discount4 = (double)(100 - (total - quantity * Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf("+")))) / total * 100);
								disc = discount4;
								discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1));
								if (string.IsNullOrEmpty(discount3.ToString()))
								{
									discount3 = 0;
								}
								else
								{
									discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1));
								}
							}
							else
							{
								// A zero total (zero quantity or rate) would divide by zero, so
								// the percentage is forced to 0.
								if (total.Equals(0) || total == 0)
								{
									discount4 = 0;
								}
								else
								{
									discount4 = (double)(100 - (total - quantity * Convert.ToDouble(txtDisc.Text.Trim())) / total * 100);
								}

								// Rounds the percentage by formatting it to "N" + dir and parsing
								// it back. With dir "2", 9.996 becomes "10.00", which parses to
								// 10.
								disc = Convert.ToDouble(discount4.ToString("N" + dir));
								discount3 = 0;
							}
						}
						else
						{
							if (txtDisc.Text.Contains("+"))
							{
								// Without lid "True" the amount before '+' is taken off the whole
								// line total, not multiplied by quantity.
								discount4 = (double)(100 - (total - Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf("+")))) / total * 100);
								disc = discount4;
								discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1));
								if (string.IsNullOrEmpty(discount3.ToString()))
								{
									discount3 = 0;
								}
								else
								{
									discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1));
								}
							}
							else
							{
								if (total.Equals(0) || total == 0)
								{
									discount4 = 0;
								}
								else
								{
									discount4 = (double)(100 - (total - Convert.ToDouble(txtDisc.Text.Trim())) / total * 100);
								}

								disc = Convert.ToDouble(discount4.ToString("N" + dir));
								discount3 = 0;
							}
						}
					}
					else
					{
						// For a percentage discount type the text is the percentage itself. "10+5"
						// gives disc 10 and discount3 5, and a plain "10" gives disc 10 and
						// discount3 0.
						if (string.IsNullOrEmpty(txtDisc.Text.Trim()))
						{
							disc = 0;
							discount3 = 0;
						}
						else if (txtDisc.Text.Contains("+"))
						{
							disc = Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf("+")));
							discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1));
							if (string.IsNullOrEmpty(discount3.ToString()))
							{
								discount3 = 0;
							}
							else
							{
								discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1));
							}
						}
						else
						{
							disc = Convert.ToDouble(txtDisc.Text.Trim());
							discount3 = 0;
						}
					}
					// The two discounts cascade: discount3 applies to what is left after disc. For
					// example, total 1000 with disc 10 and discount3 5 gives 100, leaving 900,
					// then 45 more, so caldiscount = 145.
					caldiscount = 0;
					caldiscount1 = (double)(total * disc / 100);
					caldiscount2 = Convert.ToDouble(total - caldiscount1);
					caldiscount = (double)(caldiscount2 * discount3 / 100 + caldiscount1);
					// These are zeroed because several tax branches below assign only some of
					// them. Without the reset, values left from the previous item would be written
					// into this row.
					gettt = 0;
					taxamt = 0;
					calTaxAmt = 0;
					nontax = 0;
					calVAT = 0;
					calVAT1 = 0;
					calVAT2 = 0;
					cessamt = 0;
					// Tax amounts are computed only when cumtype is "Percentage". For any other
					// value calVAT, calTaxAmt and cessamt stay 0.
					if (cumtype == "Percentage")
					{
						// "On Value" taxes the line total before discount.
						if (taxon == "On Value")
						{
							// "Extra" adds tax on top of the price. For example, total 1000 with
							// vat 18 and cessper 2 gives calVAT 180 and cessamt 20.
							if (stax == "Extra")
							{
								calTaxAmt = total;
								calVAT = (double)(total * vat / 100);
								cessamt = (double)(calTaxAmt * cessper / 100);
							}

							// "Inclusive" treats the total as already containing tax and cess and
							// backs out the base. For example, total 1200 with vat 18 and cessper
							// 2 gives 1200/120*100 = 1000, so calVAT is 180 and cessamt is 20.
							if (stax == "Inclusive")
							{
								calTaxAmt = (double)(total / (100 + vat + cessper) * 100);
								calVAT = (double)(calTaxAmt * vat / 100);
								cessamt = (double)(calTaxAmt * cessper / 100);
							}
						}

						// "On Discounted Value" taxes the total minus caldiscount. For example,
						// total 1000 less 145 leaves a base of 855, and at vat 18 calVAT is
						// 153.90.
						if (taxon == "On Discounted Value")
						{
							if (stax == "Extra")
							{
								calTaxAmt = total - caldiscount;
								calVAT = (double)(calTaxAmt * vat / 100);
								cessamt = (double)(calTaxAmt * cessper / 100);
							}

							if (stax == "Inclusive")
							{
								gettt = total - caldiscount;
								calTaxAmt = (double)(gettt / (100 + vat + cessper) * 100);
								calVAT = (double)(calTaxAmt * vat / 100);
								cessamt = (double)(calTaxAmt * cessper / 100);
							}
						}

						// "On Tax" splits the tax into a vat1 part and a vat2 part, each rounded
						// to two places with banker's rounding before they are added into calVAT.
						// The inclusive base is still found by dividing by vat + cessper.
						if (taxon == "On Tax")
						{
							if (taxon1 == "On Value")
							{
								if (stax == "Extra")
								{
									calTaxAmt = total;
									calVAT1 = (double)(calTaxAmt * vat1 / 100);
									calVAT2 = (double)(calTaxAmt * vat2 / 100);
									cessamt = (double)(calTaxAmt * cessper / 100);
									// calVAT is the sum of the two rounded parts, so the SGST and
									// CGST cells written later add up exactly to Tax_Value.
									calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
								}

								if (stax == "Inclusive")
								{
									calTaxAmt = (double)(total / (100 + vat + cessper) * 100);
									calVAT1 = (double)(calTaxAmt * vat1 / 100);
									calVAT2 = (double)(calTaxAmt * vat2 / 100);
									cessamt = (double)(calTaxAmt * cessper / 100);
									calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
								}
							}

							if (taxon1 == "On Discounted Value")
							{
								if (stax == "Extra")
								{
									calTaxAmt = total - caldiscount;
									calVAT1 = (double)(calTaxAmt * vat1 / 100);
									calVAT2 = (double)(calTaxAmt * vat2 / 100);
									cessamt = (double)(calTaxAmt * cessper / 100);
									calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
								}

								if (stax == "Inclusive")
								{
									gettt = total - caldiscount;
									calTaxAmt = (double)(gettt / (100 + vat + cessper) * 100);
									calVAT1 = (double)(calTaxAmt * vat1 / 100);
									calVAT2 = (double)(calTaxAmt * vat2 / 100);
									cessamt = (double)(calTaxAmt * cessper / 100);
									// Recomputes the base as the rounded gross minus the rounded
									// tax parts and cess, so base + taxes + cess equal the gross
									// exactly. For example, gross 100.00 at vat1 = vat2 = 9 gives
									// a base near 84.75 and parts of 7.627, each rounded to 7.63.
									// The base becomes 100 - 15.26 = 84.74.
									calTaxAmt = (double)(Math.Round(gettt, 2, MidpointRounding.ToEven) - (Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven) + Math.Round(cessamt, 2, MidpointRounding.ToEven)));
									calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
								}
							}
						}
					}

					// The net for "Inclusive" is rebuilt from its parts. Otherwise it is the total
					// less discount plus tax and cess. For example, 1000 - 145 + 153.90 = 1008.90.
					// Formatting to "0.00" and parsing back rounds subvalue to two decimals.
					if (stax == "Inclusive")
					{
						value = calTaxAmt + calVAT + cessamt;
						subvalue1 = (value).ToString("0.00");
					}
					else
					{
						value = total - caldiscount + calVAT + cessamt;
						subvalue1 = (value).ToString("0.00");
					}

					subvalue = Convert.ToDouble(subvalue1);
					// Runs after the net is fixed, so moving the base into nontax for
					// "N-NonTaxable" changes Taxable_Amt and NonTax_Amt but not Net_Amount.
					if (Structaxtype.Equals("T-Taxable"))
					{
						nontax = 0;
					}

					if (Structaxtype.Equals("N-NonTaxable"))
					{
						nontax = calTaxAmt;
						calTaxAmt = 0;
					}

					// When commpercal is "A", commission is taken on the net including tax.
					// Otherwise it is taken on the base alone. For example, a net of 1008.90 at
					// spcomm 2 gives 20.178, stored as "20.18".
					if (commpercal == "A")
					{
						spcommamt = subvalue * spcomm / 100;
					}
					else
					{
						spcommamt = (calTaxAmt + nontax) * spcomm / 100;
					}

					// This path writes straight into grid cells by grid column name. The new-row
					// path instead writes the bound DataTable's column names (Rate, Quantity,
					// SubTotal, NetAmount and others), which are spelled differently.
					dgvBILL["Item_Description", index].Value = txtDescription.Text.Trim();
					if (stax == "Inclusive")
					{
						// Math.Round with no digit count rounds to a whole number. For example, a
						// base of 847.46 over quantity 5 gives 169.49, shown as 169.
						dgvBILL["Sub_Rate", index].Value = Math.Round((calTaxAmt + nontax) / quantity);
					}
					else
					{
						// For "AU" units this is the rate after division by conversionunit,
						// formatted with dirbrate decimals.
						dgvBILL["Sub_Rate", index].Value = rate.ToString("N" + dirbrate);
					}

					dgvBILL["Item_Qty", index].Value = quantity;
					if (stax == "Inclusive")
					{
						// Math.Round(double, 2) also rounds half to even, the same as the explicit
						// ToEven calls.
						dgvBILL["Sub_Total", index].Value = Math.Round(calTaxAmt + nontax, 2, MidpointRounding.ToEven);
					}
					else
					{
						dgvBILL["Sub_Total", index].Value = Math.Round((double)total, 2);
					}

					dgvBILL["Net_Amount", index].Value = subvalue.ToString("0.00");
					dgvBILL["Serial_No", index].Value = getserialno;
					// For an amount discount the computed percentage is stored, with "+discount3"
					// added when a second discount exists. For example, disc 10 and discount3 5
					// with dir "2" give "10.00+5.00". A percentage discount stores the entered
					// text as is.
					if (idisctype == "A - Amount")
					{
						if (discount3.Equals(0))
						{
							dgvBILL["Discount_Percentage", index].Value = disc.ToString("N" + dir);
						}
						else
						{
							dgvBILL["Discount_Percentage", index].Value = (disc.ToString("N" + dir) + "+" + discount3.ToString("N" + dir));
						}
					}
					else
					{
						dgvBILL["Discount_Percentage", index].Value = txtDisc.Text.Trim();
					}

					dgvBILL["Tax_Percentage", index].Value = vat.ToString();
					dgvBILL["Discount_Value", index].Value = caldiscount.ToString("0.00");
					dgvBILL["Tax_Value", index].Value = Math.Round(calVAT, 2, MidpointRounding.ToEven);
					dgvBILL["Taxable_Amt", index].Value = Math.Round(calTaxAmt, 2, MidpointRounding.ToEven);
					dgvBILL["Tax_Code", index].Value = taxcode;
					dgvBILL["NonTax_Amt", index].Value = (double)(Math.Round(nontax, 2, MidpointRounding.ToEven));
					dgvBILL["Item_Rate", index].Value = itemrateget;
					// Only "On Tax" fills in the split rates and values. Otherwise the rate cells
					// get "NT" and the value cells "0.00", which still parses when the SGST and
					// CGST totals are summed at the end.
					if (taxon == "On Tax")
					{
						dgvBILL["SGST_Per", index].Value = vat1;
						dgvBILL["SGST_Value", index].Value = (Math.Round(calVAT1, 2, MidpointRounding.ToEven));
						dgvBILL["CGST_Per", index].Value = vat2;
						dgvBILL["CGST_Value", index].Value = (Math.Round(calVAT2, 2, MidpointRounding.ToEven));
					}
					else
					{
						dgvBILL["SGST_Per", index].Value = "NT";
						dgvBILL["SGST_Value", index].Value = "0.00";
						dgvBILL["CGST_Per", index].Value = "NT";
						dgvBILL["CGST_Value", index].Value = "0.00";
					}

					dgvBILL["Item_MRP", index].Value = txtMRP.Text.Trim();
					dgvBILL["ITYPE", index].Value = intype;
					dgvBILL["CESS_Per", index].Value = cessper;
					dgvBILL["CESS_Value", index].Value = (Math.Round(cessamt, 2, MidpointRounding.ToEven));
					dgvBILL["Sale_Person", index].Value = txtSP.Text.Trim();
					dgvBILL["COMM_Per", index].Value = spcomm;
					dgvBILL["COMM_Value", index].Value = spcommamt.ToString("0.00");
					dgvBILL["PurCost_L", index].Value = lblLPurCost.Text;
					dgvBILL["PurCost_A", index].Value = lblPurCost.Text;
					dgvBILL["Supplier_Code", index].Value = lblsuppcode.Text;
					dgvBILL["Pur_Tax", index].Value = lblPurGST.Text;
					dgvBILL["S_UOM", index].Value = cmbUOM.Text;
					dgvBILL["M_UOM", index].Value = uom;
					dgvBILL["U_C", index].Value = conversionunit;
					dgvBILL["UNIT_TYPE", index].Value = lblUNITTYPE.Text;
				}
				else if (rowIndex == -1)
				{
					DataTable dt = dgvBILL.DataSource as DataTable;
					DataRow dr = dt.NewRow();
					// The pricing below repeats the in-place path's calculation for a new line
					// built from the entered quantity.
					quantity = Convert.ToDouble(numericUpDown3.Value);
					rate = Convert.ToDouble(txtRate.Text.Trim());
					if (lblUNITTYPE.Text.Equals("AU"))
					{
						rate = rate / conversionunit;
					}
					total = Convert.ToDouble(rate * quantity);
					GETQUANTDISC(quantity);
					if (idisctype == "A - Amount")
					{
						if (string.IsNullOrEmpty(txtDisc.Text.Trim()))
						{
							disc = 0;
							discount3 = 0;
						}
						else if (lid == "True")
						{
							if (txtDisc.Text.Contains("+"))
							{
								discount4 = (double)(100 - (total - quantity * Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf("+")))) / total * 100);
								disc = discount4;
								discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1));
								if (string.IsNullOrEmpty(discount3.ToString()))
								{
									discount3 = 0;
								}
								else
								{
									discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1));
								}
							}
							else
							{
								if (total.Equals(0) || total == 0)
								{
									discount4 = 0;
								}
								else
								{
									discount4 = (double)(100 - (total - quantity * Convert.ToDouble(txtDisc.Text.Trim())) / total * 100);
								}

								disc = Convert.ToDouble(discount4.ToString("N" + dir));
								discount3 = 0;
							}
						}
						else
						{
							if (txtDisc.Text.Contains("+"))
							{
								discount4 = (double)(100 - (total - Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf("+")))) / total * 100);
								disc = discount4;
								discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1));
								if (string.IsNullOrEmpty(discount3.ToString()))
								{
									discount3 = 0;
								}
								else
								{
									discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1));
								}
							}
							else
							{
								if (total.Equals(0) || total == 0)
								{
									discount4 = 0;
								}
								else
								{
									discount4 = (double)(100 - (total - Convert.ToDouble(txtDisc.Text.Trim())) / total * 100);
								}

								disc = Convert.ToDouble(discount4.ToString("N" + dir));
								discount3 = 0;
							}
						}
					}
					else
					{
						if (string.IsNullOrEmpty(txtDisc.Text.Trim()))
						{
							disc = 0;
							discount3 = 0;
						}
						else if (txtDisc.Text.Contains("+"))
						{
							disc = Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf("+")));
							discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1));
							if (string.IsNullOrEmpty(discount3.ToString()))
							{
								discount3 = 0;
							}
							else
							{
								discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1));
							}
						}
						else
						{
							disc = Convert.ToDouble(txtDisc.Text.Trim());
							discount3 = 0;
						}
					}
					caldiscount = 0;
					caldiscount1 = (double)(total * disc / 100);
					caldiscount2 = Convert.ToDouble(total - caldiscount1);
					caldiscount = (double)(caldiscount2 * discount3 / 100 + caldiscount1);
					// As above, every tax output is zeroed first so that branches which do not
					// assign a value leave 0 in the row.
					taxamt = 0;
					calTaxAmt = 0;
					nontax = 0;
					calVAT = 0;
					calVAT1 = 0;
					calVAT2 = 0;
					cessamt = 0;
					if (cumtype == "Percentage")
					{
						if (taxon == "On Value")
						{
							if (stax == "Extra")
							{
								calTaxAmt = total;
								calVAT = (double)(total * vat / 100);
								cessamt = (double)(calTaxAmt * cessper / 100);
							}

							if (stax == "Inclusive")
							{
								calTaxAmt = (double)(total / (100 + vat + cessper) * 100);
								calVAT = (double)(calTaxAmt * vat / 100);
								cessamt = (double)(calTaxAmt * cessper / 100);
							}
						}

						if (taxon == "On Discounted Value")
						{
							if (stax == "Extra")
							{
								calTaxAmt = total - caldiscount;
								calVAT = (double)(calTaxAmt * vat / 100);
								cessamt = (double)(calTaxAmt * cessper / 100);
							}

							if (stax == "Inclusive")
							{
								gettt = total - caldiscount;
								calTaxAmt = (double)(gettt / (100 + vat + cessper) * 100);
								calVAT = (double)(calTaxAmt * vat / 100);
								cessamt = (double)(calTaxAmt * cessper / 100);
							}
						}

						if (taxon == "On Tax")
						{
							if (taxon1 == "On Value")
							{
								if (stax == "Extra")
								{
									calTaxAmt = total;
									calVAT1 = (double)(calTaxAmt * vat1 / 100);
									calVAT2 = (double)(calTaxAmt * vat2 / 100);
									cessamt = (double)(calTaxAmt * cessper / 100);
									calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
								}

								if (stax == "Inclusive")
								{
									calTaxAmt = (double)(total / (100 + vat + cessper) * 100);
									calVAT1 = (double)(calTaxAmt * vat1 / 100);
									calVAT2 = (double)(calTaxAmt * vat2 / 100);
									cessamt = (double)(calTaxAmt * cessper / 100);
									calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
								}
							}

							if (taxon1 == "On Discounted Value")
							{
								if (stax == "Extra")
								{
									calTaxAmt = total - caldiscount;
									calVAT1 = (double)(calTaxAmt * vat1 / 100);
									calVAT2 = (double)(calTaxAmt * vat2 / 100);
									cessamt = (double)(calTaxAmt * cessper / 100);
									calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
								}

								if (stax == "Inclusive")
								{
									gettt = total - caldiscount;
									calTaxAmt = (double)(gettt / (100 + vat + cessper) * 100);
									calVAT1 = (double)(calTaxAmt * vat1 / 100);
									calVAT2 = (double)(calTaxAmt * vat2 / 100);
									cessamt = (double)(calTaxAmt * cessper / 100);
									calTaxAmt = (double)(Math.Round(gettt, 2, MidpointRounding.ToEven) - (Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven) + Math.Round(cessamt, 2, MidpointRounding.ToEven)));
									calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
								}
							}
						}
					}

					if (stax == "Inclusive")
					{
						value = calTaxAmt + calVAT + cessamt;
						subvalue1 = (value).ToString("0.00");
					}
					else
					{
						value = total - caldiscount + calVAT + cessamt;
						subvalue1 = (value).ToString("0.00");
					}

					subvalue = Convert.ToDouble(subvalue1);
					if (Structaxtype.Equals("T-Taxable"))
					{
						nontax = 0;
					}

					if (Structaxtype.Equals("N-NonTaxable"))
					{
						nontax = calTaxAmt;
						calTaxAmt = 0;
					}

					if (commpercal == "A")
					{
						spcommamt = subvalue * spcomm / 100;
					}
					else
					{
						spcommamt = (calTaxAmt + nontax) * spcomm / 100;
					}

					// The new row takes the serial number shown in txtSNo. The serial numbers are
					// recomputed from the grid right after the row is added.
					dr["S_No"] = txtSNo.Text.Trim();
					dr["Item_Code"] = txtCode.Text.Trim();
					dr["Item_Description"] = txtDescription.Text.Trim();
					if (stax == "Inclusive")
					{
						// Same whole-number rate as the in-place path, here divided by the
						// quantity control value itself.
						dr["Rate"] = Math.Round((calTaxAmt + nontax) / Convert.ToDouble(numericUpDown3.Value));
					}
					else
					{
						dr["Rate"] = rate.ToString("N" + dirbrate);
					}

					dr["Quantity"] = numericUpDown3.Value.ToString();
					if (stax == "Inclusive")
					{
						dr["SubTotal"] = Math.Round(calTaxAmt + nontax, 2, MidpointRounding.ToEven);
					}
					else
					{
						dr["SubTotal"] = Math.Round((double)total, 2);
					}

					dr["NetAmount"] = subvalue.ToString("0.00");
					dr["SerialNo"] = getserialno;
					if (idisctype == "A - Amount")
					{
						if (discount3.Equals(0))
						{
							dr["Discount_Percentage"] = disc.ToString("N" + dir);
						}
						else
						{
							dr["Discount_Percentage"] = (disc.ToString("N" + dir) + "+" + discount3.ToString("N" + dir));
						}
					}
					else
					{
						dr["Discount_Percentage"] = txtDisc.Text.Trim();
					}

					dr["VAT_Percentage"] = vat.ToString();
					dr["Discount"] = caldiscount.ToString("0.00");
					dr["VAT"] = Math.Round(calVAT, 2, MidpointRounding.ToEven);
					dr["Taxable_Amt"] = Math.Round(calTaxAmt, 2, MidpointRounding.ToEven);
					dr["Tax_Code"] = taxcode;
					// Marks the row "Billed", which is what the scan at the top looks for when
					// deciding whether a later entry can merge with it.
					dr["Type"] = "Billed";
					dr["NonTax_Amt"] = (double)(Math.Round(nontax, 2, MidpointRounding.ToEven));
					dr["Item_Rate"] = itemrateget;
					if (taxon == "On Tax")
					{
						dr["ST"] = vat1;
						dr["ST_Value"] = (Math.Round(calVAT1, 2, MidpointRounding.ToEven));
						dr["VT"] = vat2;
						dr["VT_Value"] = (Math.Round(calVAT2, 2, MidpointRounding.ToEven));
					}
					else
					{
						dr["ST"] = "NT";
						dr["ST_Value"] = "0.00";
						dr["VT"] = "NT";
						dr["VT_Value"] = "0.00";
					}

					dr["MRP"] = txtMRP.Text.Trim();
					dr["ITYPE"] = intype;
					dr["CessPer"] = cessper;
					dr["CessAmt"] = (Math.Round(cessamt, 2, MidpointRounding.ToEven));
					dr["SalePerson"] = txtSP.Text.Trim();
					dr["SPCommPer"] = spcomm;
					dr["SPCommAmt"] = spcommamt.ToString("0.00");
					dr["Pur_Cost"] = lblLPurCost.Text;
					dr["APur_Cost"] = lblPurCost.Text;
					dr["IBSuppCode"] = lblsuppcode.Text;
					dr["Pur_GST"] = lblPurGST.Text;
					dr["SUOM"] = cmbUOM.Text;
					dr["MUOM"] = uom;
					dr["UC"] = conversionunit;
					dr["UnitType"] = lblUNITTYPE.Text;
					// Adding the row to the bound table makes the grid show it. The next serial is
					// then the highest S_No plus one; for example, rows 1, 2 and 3 give "4", which
					// the free row below takes. Convert.ToInt32 throws if any S_No cell is not a
					// whole number.
					dt.Rows.Add(dr);
					maxSno = dgvBILL.Rows.Cast<DataGridViewRow>().Max(r => Convert.ToInt32(r.Cells["S_No"].Value));
					maxSno++;
					txtSNo.Text = maxSno.ToString();

					// A free row is considered only when ifqty, billed and fqty are all set and
					// not "0".
					if (!string.IsNullOrEmpty(ifqty) && !ifqty.Equals("0") && billed != "0" && !string.IsNullOrEmpty(billed) && fqty != "0" && !string.IsNullOrEmpty(fqty))
					{
						// Parameterised lookup of the free item for this POS code and firm. Only
						// whether a row comes back is used; the selected columns are never read.
						string query2 = "select Item_Code,Description,Rate from APOS_Item_Master where Item_Code=@Item_Code and POS_Code=@POS_Code and Firm=@Firm";

						da = new SqlDataAdapter(query2, con);
						da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem ?? "");
						da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
						da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
						ds = new DataSet();
						da.Fill(ds);
						if (ds.Tables[0].Rows.Count > 0)
						{
							// Whole sets only: quantity 7 with billed 3 gives 2 sets, so 2 × fqty
							// free units. Fractional quantities are cut down to whole units first.
							int billdivisionqty = Convert.ToInt32(Math.Floor(numericUpDown3.Value)) / Convert.ToInt32(billed);
							if (!billdivisionqty.Equals(0))
							{
								// The else branch returns before the reset and totals code below,
								// though the finally block still closes con.
								if (Convert.ToDouble(billed) * billdivisionqty <= Convert.ToDouble(numericUpDown3.Value))
								{
									// The free row carries zero money values, Type "Free" and
									// FreeWith set to the billed item's code. Its quantity is fqty
									// times the number of sets; for example, fqty 1 and 2 sets
									// give "2".
									dr = (dgvBILL.DataSource as DataTable).NewRow();
									dr["S_No"] = txtSNo.Text.Trim();
									dr["Item_Code"] = freeitem;
									dr["Item_Description"] = fdescription;
									dr["Rate"] = frate;
									dr["Quantity"] = (Convert.ToDouble(fqty) * billdivisionqty).ToString();
									dr["SubTotal"] = "0";
									dr["NetAmount"] = "0";
									dr["SerialNo"] = "";
									dr["Discount_Percentage"] = "0";
									dr["VAT_Percentage"] = "0";
									dr["Discount"] = "0";
									dr["VAT"] = "0";
									dr["Taxable_Amt"] = "0";
									dr["Tax_Code"] = "NT";
									dr["Type"] = "Free";
									dr["FreeWith"] = txtCode.Text.Trim();
									dr["NonTax_Amt"] = "0.00";
									dr["Item_Rate"] = "0.00";
									dr["VT"] = "NT";
									dr["VT_Value"] = "0.00";
									dr["ST"] = "NT";
									dr["ST_Value"] = "0.00";
									dr["MRP"] = "0.00";
									dr["ITYPE"] = "I";
									dr["CessPer"] = "0";
									dr["CessAmt"] = "0";
									dr["SalePerson"] = "";
									dr["SPCommPer"] = "";
									dr["SPCommAmt"] = "";
									dr["Pur_Cost"] = "0.00";
									dr["APur_Cost"] = "0.00";
									dr["IBSuppCode"] = "";
									dr["Pur_GST"] = "NT";
									dr["SUOM"] = fuom;
									dr["MUOM"] = fuom;
									dr["UC"] = "0";
									dr["UnitType"] = "MU";
									dt.Rows.Add(dr);
								}
								else
								{
									return;
								}
							}
						}
					}
				}
				else
				{
					// Merge path: the line is priced again on the combined quantity, not by adding
					// amounts. For example, a row holding 3 plus an entry of 2 is recomputed for
					// 5, so tiered or per-unit discounts apply to the full 5.
					row = 0;
					quantity = Convert.ToDouble(numericUpDown3.Value) + quan;
					rate = Convert.ToDouble(txtRate.Text.Trim());
					if (lblUNITTYPE.Text.Equals("AU"))
					{
						rate = rate / conversionunit;
					}
					total = Convert.ToDouble(rate * quantity);
					GETQUANTDISC(quantity);
					if (idisctype == "A - Amount")
					{
						if (string.IsNullOrEmpty(txtDisc.Text.Trim()))
						{
							disc = 0;
							discount3 = 0;
						}
						else if (lid == "True")
						{
							if (txtDisc.Text.Contains("+"))
							{
								discount4 = (double)(100 - (total - quantity * Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf("+")))) / total * 100);
								disc = discount4;
								discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1));
								if (string.IsNullOrEmpty(discount3.ToString()))
								{
									discount3 = 0;
								}
								else
								{
									discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1));
								}
							}
							else
							{
								if (total.Equals(0) || total == 0)
								{
									discount4 = 0;
								}
								else
								{
									discount4 = (double)(100 - (total - quantity * Convert.ToDouble(txtDisc.Text.Trim())) / total * 100);
								}

								disc = Convert.ToDouble(discount4.ToString("N" + dir));
								discount3 = 0;
							}
						}
						else
						{
							if (txtDisc.Text.Contains("+"))
							{
								discount4 = (double)(100 - (total - Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf("+")))) / total * 100);
								disc = discount4;
								discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1));
								if (string.IsNullOrEmpty(discount3.ToString()))
								{
									discount3 = 0;
								}
								else
								{
									discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1));
								}
							}
							else
							{
								if (total.Equals(0) || total == 0)
								{
									discount4 = 0;
								}
								else
								{
									discount4 = (double)(100 - (total - Convert.ToDouble(txtDisc.Text.Trim())) / total * 100);
								}

								disc = Convert.ToDouble(discount4.ToString("N" + dir));
								discount3 = 0;
							}
						}
					}
					else
					{
						if (string.IsNullOrEmpty(txtDisc.Text.Trim()))
						{
							disc = 0;
							discount3 = 0;
						}
						else if (txtDisc.Text.Contains("+"))
						{
							disc = Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf("+")));
							discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1));
							if (string.IsNullOrEmpty(discount3.ToString()))
							{
								discount3 = 0;
							}
							else
							{
								discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1));
							}
						}
						else
						{
							disc = Convert.ToDouble(txtDisc.Text.Trim());
							discount3 = 0;
						}
					}
					caldiscount = 0;
					caldiscount1 = (double)(total * disc / 100);
					caldiscount2 = Convert.ToDouble(total - caldiscount1);
					caldiscount = (double)(caldiscount2 * discount3 / 100 + caldiscount1);
					// nontax is not zeroed in this path, so it keeps its value from the previous
					// call unless the "N-NonTaxable" step below assigns it.
					taxamt = 0;
					calTaxAmt = 0;
					calVAT = 0;
					calVAT1 = 0;
					calVAT2 = 0;
					cessamt = 0;
					if (cumtype == "Percentage")
					{
						if (taxon == "On Value")
						{
							if (stax == "Extra")
							{
								calTaxAmt = total;
								calVAT = (double)(total * vat / 100);
								cessamt = (double)(calTaxAmt * cessper / 100);
							}

							if (stax == "Inclusive")
							{
								calTaxAmt = (double)(total / (100 + vat + cessper) * 100);
								calVAT = (double)(calTaxAmt * vat / 100);
								cessamt = (double)(calTaxAmt * cessper / 100);
							}
						}

						if (taxon == "On Discounted Value")
						{
							if (stax == "Extra")
							{
								calTaxAmt = total - caldiscount;
								calVAT = (double)(calTaxAmt * vat / 100);
								cessamt = (double)(calTaxAmt * cessper / 100);
							}

							if (stax == "Inclusive")
							{
								gettt = total - caldiscount;
								calTaxAmt = (double)(gettt / (100 + vat + cessper) * 100);
								calVAT = (double)(calTaxAmt * vat / 100);
								cessamt = (double)(calTaxAmt * cessper / 100);
							}
						}

						if (taxon == "On Tax")
						{
							if (taxon1 == "On Value")
							{
								if (stax == "Extra")
								{
									calTaxAmt = total;
									calVAT1 = (double)(calTaxAmt * vat1 / 100);
									calVAT2 = (double)(calTaxAmt * vat2 / 100);
									cessamt = (double)(calTaxAmt * cessper / 100);
									calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
								}

								if (stax == "Inclusive")
								{
									calTaxAmt = (double)(total / (100 + vat + cessper) * 100);
									calVAT1 = (double)(calTaxAmt * vat1 / 100);
									calVAT2 = (double)(calTaxAmt * vat2 / 100);
									cessamt = (double)(calTaxAmt * cessper / 100);
									calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
								}
							}

							if (taxon1 == "On Discounted Value")
							{
								if (stax == "Extra")
								{
									calTaxAmt = total - caldiscount;
									calVAT1 = (double)(calTaxAmt * vat1 / 100);
									calVAT2 = (double)(calTaxAmt * vat2 / 100);
									cessamt = (double)(calTaxAmt * cessper / 100);
									calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
								}

								if (stax == "Inclusive")
								{
									gettt = total - caldiscount;
									calTaxAmt = (double)(gettt / (100 + vat + cessper) * 100);
									calVAT1 = (double)(calTaxAmt * vat1 / 100);
									calVAT2 = (double)(calTaxAmt * vat2 / 100);
									cessamt = (double)(calTaxAmt * cessper / 100);
									calTaxAmt = (double)(Math.Round(gettt, 2, MidpointRounding.ToEven) - (Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven) + Math.Round(cessamt, 2, MidpointRounding.ToEven)));
									calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
								}
							}
						}
					}

					if (stax == "Inclusive")
					{
						value = calTaxAmt + calVAT + cessamt;
						subvalue1 = (value).ToString("0.00");
					}
					else
					{
						value = total - caldiscount + calVAT + cessamt;
						subvalue1 = (value).ToString("0.00");
					}

					subvalue = Convert.ToDouble(subvalue1);
					if (Structaxtype.Equals("T-Taxable"))
					{
						nontax = 0;
					}

					if (Structaxtype.Equals("N-NonTaxable"))
					{
						nontax = calTaxAmt;
						calTaxAmt = 0;
					}

					if (commpercal == "A")
					{
						spcommamt = subvalue * spcomm / 100;
					}
					else
					{
						spcommamt = (calTaxAmt + nontax) * spcomm / 100;
					}

					row = dgvBILL.Rows.Count - 1;
					// Writes go to rowIndex, the row matched by the scan at the top; the row count
					// stored just before is not used for these writes.
					dgvBILL["Item_Code", rowIndex].Value = txtCode.Text.Trim();
					dgvBILL["Item_Description", rowIndex].Value = txtDescription.Text.Trim();
					if (stax == "Inclusive")
					{
						dgvBILL["Sub_Rate", rowIndex].Value = Math.Round((calTaxAmt + nontax) / quantity);
					}
					else
					{
						dgvBILL["Sub_Rate", rowIndex].Value = rate.ToString("N" + dirbrate);
					}

					dgvBILL["Item_Qty", rowIndex].Value = quantity;
					if (stax == "Inclusive")
					{
						dgvBILL["Sub_Total", rowIndex].Value = Math.Round(calTaxAmt + nontax, 2, MidpointRounding.ToEven);
					}
					else
					{
						dgvBILL["Sub_Total", rowIndex].Value = Math.Round((double)total, 2);
					}

					dgvBILL["Net_Amount", rowIndex].Value = subvalue.ToString("0.00");
					dgvBILL["Serial_No", rowIndex].Value = getserialno;
					if (idisctype == "A - Amount")
					{
						if (discount3.Equals(0))
						{
							dgvBILL["Discount_Percentage", rowIndex].Value = disc.ToString("N" + dir);
						}
						else
						{
							dgvBILL["Discount_Percentage", rowIndex].Value = (disc.ToString("N" + dir) + "+" + discount3.ToString("N" + dir));
						}
					}
					else
					{
						dgvBILL["Discount_Percentage", rowIndex].Value = txtDisc.Text.Trim();
					}

					dgvBILL["Tax_Percentage", rowIndex].Value = vat.ToString();
					dgvBILL["Discount_Value", rowIndex].Value = caldiscount.ToString("0.00");
					dgvBILL["Tax_Value", rowIndex].Value = Math.Round(calVAT, 2, MidpointRounding.ToEven);
					dgvBILL["Taxable_Amt", rowIndex].Value = Math.Round(calTaxAmt, 2, MidpointRounding.ToEven);
					dgvBILL["Tax_Code", rowIndex].Value = taxcode;
					dgvBILL["NonTax_Amt", rowIndex].Value = (double)(Math.Round(nontax, 2, MidpointRounding.ToEven));
					dgvBILL["Item_Rate", rowIndex].Value = itemrateget;
					if (taxon == "On Tax")
					{
						dgvBILL["SGST_Per", rowIndex].Value = vat1;
						dgvBILL["SGST_Value", rowIndex].Value = (Math.Round(calVAT1, 2, MidpointRounding.ToEven));
						dgvBILL["CGST_Per", rowIndex].Value = vat2;
						dgvBILL["CGST_Value", rowIndex].Value = (Math.Round(calVAT2, 2, MidpointRounding.ToEven));
					}
					else
					{
						dgvBILL["SGST_Per", rowIndex].Value = "NT";
						dgvBILL["SGST_Value", rowIndex].Value = "0.00";
						dgvBILL["CGST_Per", rowIndex].Value = "NT";
						dgvBILL["CGST_Value", rowIndex].Value = "0.00";
					}

					dgvBILL["Item_MRP", rowIndex].Value = txtMRP.Text.Trim();
					dgvBILL["ITYPE", rowIndex].Value = intype;
					dgvBILL["CESS_Per", rowIndex].Value = cessper;
					dgvBILL["CESS_Value", rowIndex].Value = (Math.Round(cessamt, 2, MidpointRounding.ToEven));
					dgvBILL["Sale_Person", rowIndex].Value = txtSP.Text.Trim();
					dgvBILL["COMM_Per", rowIndex].Value = spcomm;
					dgvBILL["COMM_Value", rowIndex].Value = spcommamt.ToString("0.00");
					dgvBILL["PurCost_L", rowIndex].Value = lblLPurCost.Text;
					dgvBILL["PurCost_A", rowIndex].Value = lblPurCost.Text;
					dgvBILL["Supplier_Code", rowIndex].Value = lblsuppcode.Text;
					dgvBILL["Pur_Tax", rowIndex].Value = lblPurGST.Text;
					dgvBILL["S_UOM", rowIndex].Value = cmbUOM.Text;
					dgvBILL["M_UOM", rowIndex].Value = uom;
					dgvBILL["U_C", rowIndex].Value = conversionunit;
					dgvBILL["UNIT_TYPE", rowIndex].Value = lblUNITTYPE.Text;
					// Looks for an existing "Free" row for freeitem; the last match sets rowIndex,
					// code, quan and billtype. If there is none, code and billtype keep the billed
					// row's values ("Billed"), so the test below falls to the branch that adds a
					// new free row.
					dgvBILL.ClearSelection();
					foreach (DataGridViewRow r in dgvBILL.Rows)
					{
						if (r.Cells["Item_Code"].Value.ToString().Equals(freeitem) && r.Cells["Item_Type"].Value.ToString().Equals("Free"))
						{
							rowIndex = r.Index;
							code = dgvBILL["Item_Code", rowIndex].Value.ToString();
							quan = Convert.ToDouble(dgvBILL["Item_Qty", rowIndex].Value.ToString());
							billtype = dgvBILL["Item_Type", rowIndex].Value.ToString();
						}
					}

					// Free handling in this path also needs iqoh to be set and not "0".
					if (!string.IsNullOrEmpty(iqoh) && !iqoh.Equals("0") && !string.IsNullOrEmpty(ifqty) && !ifqty.Equals("0"))
					{
						if (code == freeitem && billtype == "Free")
						{
							if (billed != "0" && !string.IsNullOrEmpty(billed) && fqty != "0" && !string.IsNullOrEmpty(fqty))
							{
								string query2 = "select Item_Code,Description,Rate from APOS_Item_Master where Item_Code=@Item_Code and POS_Code=@POS_Code and Firm=@Firm";
								da = new SqlDataAdapter(query2, con);
								da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem ?? "");
								da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
								da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
								ds = new DataSet();
								da.Fill(ds);
								if (ds.Tables[0].Rows.Count > 0)
								{
									// Sets are recomputed on the merged quantity. If none remain,
									// for example billed 3 with a quantity of 2, the linked free
									// row is removed.
									int billdivisionqty = Convert.ToInt32(Math.Floor(quantity)) / Convert.ToInt32(billed);
									if (billdivisionqty.Equals(0))
									{
										// Finds the free row whose Free_With is the current item
										// code. If no row matches, freewith keeps its earlier
										// value and the comparison below decides whether anything
										// is removed.
										foreach (DataGridViewRow r in dgvBILL.Rows)
										{
											if (r.Cells["Item_Type"].Value.ToString().Equals("Free") && r.Cells["Item_Code"].Value.ToString().Equals(freeitem) && r.Cells["Free_With"].Value.ToString().Equals(txtCode.Text.Trim()))
											{
												rowIndex = r.Index;
												freewith = dgvBILL["Free_With", rowIndex].Value.ToString();
											}
										}
										
										if (txtCode.Text.Trim() == freewith)
										{
											dgvBILL.Rows.RemoveAt(rowIndex);
										}
									}
									else if (Convert.ToDouble(billed) * billdivisionqty <= Convert.ToDouble(quantity))
									{
										// The existing free row is rewritten in place with fqty
										// times the new number of sets; for example, 7 units
										// against billed 3 give 2 sets.
										dgvBILL["Item_Code", rowIndex].Value = freeitem;
										dgvBILL["Item_Description", rowIndex].Value = fdescription;
										dgvBILL["Sub_Rate", rowIndex].Value = frate;
										dgvBILL["Item_Qty", rowIndex].Value = (Convert.ToDouble(fqty) * billdivisionqty).ToString();
										dgvBILL["Sub_Total", rowIndex].Value = "0";
										dgvBILL["Net_Amount", rowIndex].Value = "0";
										dgvBILL["Serial_No", rowIndex].Value = "";
										dgvBILL["Discount_Percentage", rowIndex].Value = "0";
										dgvBILL["Tax_Percentage", rowIndex].Value = "0";
										dgvBILL["Discount_Value", rowIndex].Value = "0";
										dgvBILL["Tax_Value", rowIndex].Value = "0";
										dgvBILL["Taxable_Amt", rowIndex].Value = "0";
										dgvBILL["Tax_Code", rowIndex].Value = "NT";
										dgvBILL["Item_Type", rowIndex].Value = "Free";
										dgvBILL["Free_With", rowIndex].Value = txtCode.Text.Trim();
										dgvBILL["NonTax_Amt", rowIndex].Value = "0";
										dgvBILL["Item_Rate", rowIndex].Value = "0";
										dgvBILL["SGST_Per", rowIndex].Value = "NT";
										dgvBILL["SGST_Value", rowIndex].Value = "0.00";
										dgvBILL["CGST_Per", rowIndex].Value = "NT";
										dgvBILL["CGST_Value", rowIndex].Value = "0.00";
										dgvBILL["Item_MRP", rowIndex].Value = txtMRP.Text.Trim();
										dgvBILL["ITYPE", rowIndex].Value = "I";
										dgvBILL["CESS_Per", rowIndex].Value = "0";
										dgvBILL["CESS_Value", rowIndex].Value = "0";
										dgvBILL["Sale_Person", rowIndex].Value = "";
										dgvBILL["COMM_Per", rowIndex].Value = "";
										dgvBILL["COMM_Value", rowIndex].Value = "";
										dgvBILL["PurCost_L", rowIndex].Value = "0.00";
										dgvBILL["PurCost_A", rowIndex].Value = "0.00";
										dgvBILL["Supplier_Code", rowIndex].Value = "";
										dgvBILL["Pur_Tax", rowIndex].Value = "NT";
										dgvBILL["S_UOM", rowIndex].Value = fuom;
										dgvBILL["M_UOM", rowIndex].Value = fuom;
										dgvBILL["U_C", rowIndex].Value = "0";
										dgvBILL["UNIT_TYPE", rowIndex].Value = "MU";
										dgvBILL.ClearSelection();
									}
									else
									{
										return;
									}
								}
							}
						}
						else
						{
							// No free row exists yet, so one is appended when at least one full
							// set is now reached, built in the same way as in the new-row path.
							if (billed != "0" && !string.IsNullOrEmpty(billed) && fqty != "0" && !string.IsNullOrEmpty(fqty))
							{
								string query2 = "select Item_Code,Description,Rate from APOS_Item_Master where Item_Code=@Item_Code and POS_Code=@POS_Code and Firm=@Firm";

								da = new SqlDataAdapter(query2, con);
								da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem ?? "");
								da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
								da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
								ds = new DataSet();
								da.Fill(ds);
								if (ds.Tables[0].Rows.Count > 0)
								{
									int billdivisionqty = Convert.ToInt32(Math.Floor(quantity)) / Convert.ToInt32(billed);
									if (!billdivisionqty.Equals(0))
									{
										if (Convert.ToDouble(billed) * billdivisionqty <= Convert.ToDouble(quantity))
										{
											DataRow dr = (dgvBILL.DataSource as DataTable).NewRow();
											dr["S_No"] = txtSNo.Text.Trim();
											dr["Item_Code"] = freeitem;
											dr["Item_Description"] = fdescription;
											dr["Rate"] = frate;
											dr["Quantity"] = (Convert.ToDouble(fqty) * billdivisionqty).ToString();
											dr["SubTotal"] = "0";
											dr["NetAmount"] = "0";
											dr["SerialNo"] = "";
											dr["Discount_Percentage"] = "0";
											dr["VAT_Percentage"] = "0";
											dr["Discount"] = "0";
											dr["VAT"] = "0";
											dr["Taxable_Amt"] = "0";
											dr["Tax_Code"] = "NT";
											dr["Type"] = "Free";
											dr["FreeWith"] = txtCode.Text.Trim();
											dr["NonTax_Amt"] = "0.00";
											dr["Item_Rate"] = "0.00";
											dr["VT"] = "NT";
											dr["VT_Value"] = "0.00";
											dr["ST"] = "NT";
											dr["ST_Value"] = "0.00";
											dr["MRP"] = "0.00";
											dr["ITYPE"] = "I";
											dr["CessPer"] = "0";
											dr["CessAmt"] = "0";
											dr["SalePerson"] = "";
											dr["SPCommPer"] = "";
											dr["SPCommAmt"] = "";
											dr["Pur_Cost"] = "0.00";
											dr["APur_Cost"] = "0.00";
											dr["IBSuppCode"] = "";
											dr["Pur_GST"] = "NT";
											dr["SUOM"] = fuom;
											dr["MUOM"] = fuom;
											dr["UC"] = "0";
											dr["UnitType"] = "MU";
											(dgvBILL.DataSource as DataTable).Rows.Add(dr);
										}
										else
										{
											return;
										}
									}
								}
							}
						}
					}

					// Renumbers the grid 1..n in display order. This closes any gap left by a
					// removed free row and leaves txtSNo at n+1; for example, 4 rows give S_No 1
					// to 4 and "5".
					count = 1;
					for (int i = 0; i < dgvBILL.Rows.Count; i++)
					{
						dgvBILL.Rows[i].Cells["S_No"].Value = count.ToString();
						count++;
						txtSNo.Text = count.ToString();
					}
				}

				// Selects the last row and scrolls down by one row so that the newest line stays
				// in view.
				if (dgvBILL.Rows.Count > 0)
				{
					int row = dgvBILL.Rows.Count - 1;
					dgvBILL.Rows[row].Selected = true;
					dgvBILL.CurrentCell = dgvBILL.Rows[row].Cells["S_No"];
					if (dgvBILL.Rows.Count > 1)
					{
						dgvBILL.FirstDisplayedScrollingRowIndex = dgvBILL.FirstDisplayedScrollingRowIndex + 1;
					}
				}

				// Clears the entry for the next item. Setting index to -1 keeps the next call from
				// taking the update-in-place path, the quantity resets to 1 and the discount to
				// "0".
				txtCode.Text = "";
				txtDescription.Text = "";
				txtSNo.Text = "";
				txtRate.Text = "";
				txtMRP.Text = "";
				txtSP.Text = "";
				freeitem = "";
				numericUpDown3.Value = 1;
				txtDisc.Text = "0";
				imrp = 0;
				index = -1;
				PRODUCTPIC.Image = null;
				txtCode.Focus();
				// All totals are zeroed and rebuilt from every grid row, free rows included, so
				// they always reflect the grid as it now stands rather than a running sum.
				totalquan = 0;
				subtotal = 0;
				subtotal2 = 0;
				netAmount = 0;
				discount = 0;
				VAT = 0;
				taxAmt = 0;
				totalCess = 0;
				totalNonTax = 0;
				sgst = 0;
				cgst = 0;
				igst = 0;
				for (int i = 0; i < dgvBILL.Rows.Count; i++)
				{
					totalquan += Convert.ToDouble(dgvBILL.Rows[i].Cells["Item_Qty"].FormattedValue);
					subtotal += Convert.ToDouble(dgvBILL.Rows[i].Cells["Taxable_Amt"].FormattedValue) + Convert.ToDouble(dgvBILL.Rows[i].Cells["NonTax_Amt"].FormattedValue);
					netAmount += Convert.ToDouble(dgvBILL.Rows[i].Cells["Net_Amount"].FormattedValue);
					discount += Convert.ToDouble(dgvBILL.Rows[i].Cells["Discount_Value"].FormattedValue);
					VAT += Convert.ToDouble(dgvBILL.Rows[i].Cells["Tax_Value"].FormattedValue);
					taxAmt += Convert.ToDouble(dgvBILL.Rows[i].Cells["Taxable_Amt"].FormattedValue);
					totalNonTax += Convert.ToDouble(dgvBILL.Rows[i].Cells["NonTax_Amt"].FormattedValue);
					totalCess += Convert.ToDouble(dgvBILL.Rows[i].Cells["CESS_Value"].FormattedValue);
					sgst += Convert.ToDouble(dgvBILL.Rows[i].Cells["SGST_Value"].FormattedValue);
					cgst += Convert.ToDouble(dgvBILL.Rows[i].Cells["CGST_Value"].FormattedValue);
					// Only rows whose Tax_Code is one of the five listed codes add their Tax_Value
					// to igst. These rows also count in VAT, so igst is a share of VAT, not an
					// addition to it.
					if (dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST5") || dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST12") || dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST18") || dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST28") || dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST40"))
					{
						igst += Convert.ToDouble(dgvBILL.Rows[i].Cells["Tax_Value"].FormattedValue);
					}
				}

				txtSTotal.Text = subtotal.ToString("0.00");
				// values is the paise part of the net as a whole number. Example: 123.45 gives 45.
				// The invariant "0.00" format always yields '.' and two digits.
				string[] words = netAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
				values = Convert.ToDouble(words[1]);
				// With no paise the net is already whole: subtotal2 takes the integer part and no
				// round-off is recorded.
				if (values == 0)
				{
					subtotal2 = Convert.ToDouble(words[0]);
					getroundvalue = 0;
				}
				else if (valuetype == "Low")
				{
					// "Low" rounds down only below the roundvalue threshold. For example, with a
					// net of 123.45 and roundvalue 50, the result is 123.00 with getroundvalue
					// -0.45; a net of 123.60 is left unchanged.
					if (values < roundvalue)
					{
						subtotal2 = (double)(Math.Floor(netAmount));
						getroundvalue = -(values / 100);
					}
					else
					{
						subtotal2 = netAmount;
						getroundvalue = 0;
					}
				}
				else if (valuetype == "Both")
				{
					// "Both" rounds down below the threshold and up at or above it. For example,
					// with roundvalue 50, a net of 123.45 gives 123 (-0.45) and a net of 123.60
					// gives 124 (+0.40).
					if (values < roundvalue)
					{
						subtotal2 = (double)(Math.Floor(netAmount));
						getroundvalue = -(values / 100);
					}
					else
					{
						subtotal2 = (double)(Math.Ceiling(netAmount));
						getroundvalue = (100 - values) / 100;
					}
				}
				else if (valuetype == "High")
				{
					// "High" rounds up only at or above the threshold. For example, with
					// roundvalue 50, a net of 123.60 gives 124.00 and getroundvalue 0.40, while
					// 123.45 is left unchanged.
					if (values >= roundvalue)
					{
						subtotal2 = (double)(Math.Ceiling(netAmount));
						getroundvalue = (100 - values) / 100;
					}
					else
					{
						subtotal2 = netAmount;
						getroundvalue = 0;
					}
				}
				else
				{
					// Any other valuetype, including an empty one, leaves the net unrounded.
					subtotal2 = netAmount;
					getroundvalue = 0;
				}

				txtNAmount.Text = subtotal2.ToString("0.00");
				txtNAmt.Text = subtotal2.ToString("0.00");
				// Subtracts the amounts in txtCNAMT and txtAdvAmt; for example, 124 - 20 - 0 gives
				// "104.00". An empty or non-numeric value in either box throws and shows "Error
				// 2808".
				txtGAMT.Text = (subtotal2 - Convert.ToDouble(txtCNAMT.Text.Trim()) - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
				// Runs only after txtNAmount, txtNAmt and txtGAMT hold the new figures.
				CALBALAMOUNT();
				// The discount is always shown as negative. For a positive sum, the custom format
				// "-0.00" puts a literal minus in front, so 145 shows as "-145.00". A sum that is
				// already negative is formatted plainly, so it keeps a single minus sign.
				if (discount.ToString().Contains("-"))
				{
					txtDiscount.Text = discount.ToString("0.00");
				}
				else
				{
					txtDiscount.Text = discount.ToString("-0.00");
				}

				txtVAT.Text = VAT.ToString("0.00");
				txtTaxAmt.Text = taxAmt.ToString("0.00");
				nonTaxAmt = totalNonTax.ToString("0.00");
				txtCess.Text = totalCess.ToString("0.00");
				txtSGST.Text = sgst.ToString("0.00");
				txtCGST.Text = cgst.ToString("0.00");
				txtIGST.Text = igst.ToString("0.00");
				// The next serial is taken again from the grid. After the merge path's renumbering
				// this matches the count + 1 already written into txtSNo.
				maxSno = dgvBILL.Rows.Cast<DataGridViewRow>().Max(r => Convert.ToInt32(r.Cells["S_No"].Value));
				maxSno++;
				txtSNo.Text = maxSno.ToString();
				// Selects the last row again and moves the scroll position down by one more row.
				if (dgvBILL.Rows.Count > 0)
				{
					int row = dgvBILL.Rows.Count - 1;
					dgvBILL.Rows[row].Selected = true;
					dgvBILL.CurrentCell = dgvBILL.Rows[row].Cells["S_No"];
					if (dgvBILL.Rows.Count > 1)
					{
						dgvBILL.FirstDisplayedScrollingRowIndex = dgvBILL.FirstDisplayedScrollingRowIndex + 1;
					}
				}
			}
			catch (SqlException ex)
			{
				// Errors from the free-item lookups appear as "Error 2804", and every other
				// exception as "Error 2808". Either way the input fields keep their values because
				// the reset was skipped, and the grid keeps whatever was written before the
				// failure.
				System.Windows.Forms.MessageBox.Show(ex.Message, "Error 2804", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message, "Error 2808", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
			finally
			{
				// Runs on every exit, including the early returns, so con is closed whether or not
				// a lookup ran.
				con.Close();
			}

			return;
		}
	}
}
