using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace POS
{
	public partial class POSBilling : Form
	{
#if REPEATED_FIELDS // these fields repeat POSBilling.cs and POSBilling.FieldsAndCustomer.cs, which the build keeps
		private SaleCustomerDisplay saleCustomerDisplay;

		public string taxcode;

		public string taxon1;

		public string cod;

		public string taxon;

		public string stax;

		public string cumtype;

		public string Structaxtype;

		public string subvalue1;

		private double discount1;

		private double value;

		private double vat;

		private double getroundValue;

		private double spcomm;

		private double spcommamt;

		private double calVAT;

		private double rate;

		private double total;

		private double vat1;

		private double calVAT1;

		private double vat2;

		private double calVAT2;

		private double cessamt;

		private double cessper;

		private double getpntdisc;

		private double getcoudisc;

		private double nontax;

		private double calTaxAmt;

		private double gettt;

		private double subvalue;

		private TextBox txtAllDiscount;

		private TextBox txtCOUCODE;

		public DataGridView dgvBILL;

		private DataGridViewTextBoxColumn Item_Code;

		private DataGridViewTextBoxColumn Sub_Rate;

		private DataGridViewTextBoxColumn Item_Qty;

		private DataGridViewTextBoxColumn Sub_Total;

		private DataGridViewTextBoxColumn NetAmount;

		private DataGridViewTextBoxColumn Discount_Percentage;

		private DataGridViewTextBoxColumn Tax_Percentage;

		private DataGridViewTextBoxColumn Tax;

		private DataGridViewTextBoxColumn Taxable_Amt;

		private DataGridViewTextBoxColumn Tax_Code;

		private DataGridViewTextBoxColumn Item_Type;

		private DataGridViewTextBoxColumn NonTax_Amt;

		private DataGridViewTextBoxColumn Round_Value;

		private DataGridViewTextBoxColumn Item_Rate;

		private DataGridViewTextBoxColumn SGST_Per;

		private DataGridViewTextBoxColumn SGST_Value;

		private DataGridViewTextBoxColumn CGST_Per;

		private DataGridViewTextBoxColumn CGST_Value;

		private DataGridViewTextBoxColumn CESS_Per;

		private DataGridViewTextBoxColumn CESS_Value;

		private DataGridViewTextBoxColumn TRDDISC_Per;

		private DataGridViewTextBoxColumn TRDDISC_Value;

		private DataGridViewTextBoxColumn PDISC_Per;

		private DataGridViewTextBoxColumn PDISC_Value;

		private DataGridViewTextBoxColumn COUDISC_Per;

		private DataGridViewTextBoxColumn COUDISC_Value;

		private DataGridViewTextBoxColumn COMM_Per;

		private DataGridViewTextBoxColumn COMM_Value;

		private DataGridViewTextBoxColumn U_C;

		private DataGridViewTextBoxColumn UNIT_TYPE;

		private SqlConnection con;

		private string dirbrate;

		public string commpercal;

		public string cdactivate;

		public string posscreendisplay;
#endif

		/// <summary>
		/// Recomputes every "Billed" row using the bill-wide percentage in txtAllDiscount together
		/// with each row's own point and coupon percentages, then refreshes the totals and, when
		/// enabled, the customer display. Rows of any other Item_Type are left as they are. Any
		/// exception stops the loop and shows a message, so rows already processed keep their new
		/// values while later rows keep their old ones.
		/// </summary>
		private void addDISC()
		{
			try
			{
				// An empty box counts as 0%. Text that is not a number throws before any row is
				// touched. Parsing follows the current culture.
				discount1 = (string.IsNullOrEmpty(txtAllDiscount.Text.Trim()) ? 0.0 : Convert.ToDouble(txtAllDiscount.Text.Trim()));
				for (int i = 0; i < dgvBILL.Rows.Count; i++)
				{
					if (!dgvBILL.Rows[i].Cells["Item_Type"].Value.ToString().Equals("Billed"))
					{
						continue;
					}
					dgvBILL.Rows[i].Cells["Item_Code"].Value.ToString();
					string discountText = dgvBILL.Rows[i].Cells["Discount_Percentage"].Value?.ToString();
					rate = Convert.ToDouble(dgvBILL.Rows[i].Cells["Item_Rate"].Value.ToString());
					// For "AU" rows the rate is divided by U_C, which gives a per-unit rate. A U_C
					// of 0 produces an infinite rate.
					if (dgvBILL.Rows[i].Cells["UNIT_TYPE"].Value.ToString().Equals("AU"))
					{
						rate /= Convert.ToDouble(dgvBILL.Rows[i].Cells["U_C"].FormattedValue);
					}
					double qty = Convert.ToDouble(dgvBILL.Rows[i].Cells["Item_Qty"].Value.ToString());
					taxcode = dgvBILL.Rows[i].Cells["Tax_Code"].Value.ToString();
					cessper = Convert.ToDouble(dgvBILL.Rows[i].Cells["CESS_Per"].Value);
					spcomm = Convert.ToDouble(dgvBILL.Rows[i].Cells["COMM_Per"].FormattedValue);
					getpntdisc = ((!string.IsNullOrEmpty(dgvBILL.Rows[i].Cells["PDISC_Per"].FormattedValue.ToString())) ? Convert.ToDouble(dgvBILL.Rows[i].Cells["PDISC_Per"].FormattedValue.ToString()) : 0.0);
					getcoudisc = ((!string.IsNullOrEmpty(dgvBILL.Rows[i].Cells["COUDISC_Per"].FormattedValue.ToString())) ? Convert.ToDouble(dgvBILL.Rows[i].Cells["COUDISC_Per"].FormattedValue.ToString()) : 0.0);
					total = rate * qty;
					double itemDiscount = CalculateDiscountAmount(total, discountText);
					double discountedTotal = total - itemDiscount;
					// Trade, point and coupon percentages each apply to the amount left after the
					// item discount, not to one another. For example, total 200 with an item
					// discount of 20 gives 180; 10% trade is 18 and 5% point is 9, so
					// totalDiscount is 20 + 18 + 9 = 47.
					double tradeDiscount = discountedTotal * discount1 / 100.0;
					double pointDiscount = discountedTotal * getpntdisc / 100.0;
					double couponDiscount = discountedTotal * getcoudisc / 100.0;
					double totalDiscount = tradeDiscount + itemDiscount + pointDiscount + couponDiscount;
					// Called only after taxcode holds this row's code. The tax fields read below
					// (vat, vat1, vat2, taxon, taxon1, stax, cumtype, Structaxtype) are used after
					// this call.
					GetVAT();
					// These are reset for each row so a branch that does not run leaves zero
					// instead of the previous row's figures.
					gettt = 0.0;
					cessamt = 0.0;
					calTaxAmt = 0.0;
					calVAT = 0.0;
					calVAT1 = 0.0;
					calVAT2 = 0.0;
					nontax = 0.0;
					if (cumtype == "Percentage")
					{
						if (taxon == "On Value")
						{
							if (stax == "Extra")
							{
								// With "On Value" and "Extra", tax is charged on the full
								// undiscounted total, while the net amount further down still
								// subtracts the discounts.
								calTaxAmt = total;
								calVAT = total * vat / 100.0;
								cessamt = calTaxAmt * cessper / 100.0;
							}
							if (stax == "Inclusive")
							{
								// Backs the tax out of a price that already includes it. For
								// example, total 118 with vat 18 and cess 0 gives 118 / 118 * 100
								// = 100 taxable and 18 tax.
								calTaxAmt = total / (100.0 + vat + cessper) * 100.0;
								calVAT = calTaxAmt * vat / 100.0;
								cessamt = calTaxAmt * cessper / 100.0;
							}
						}
						if (taxon == "On Discounted Value")
						{
							if (stax == "Extra")
							{
								calTaxAmt = total - totalDiscount;
								calVAT = calTaxAmt * vat / 100.0;
								cessamt = calTaxAmt * cessper / 100.0;
							}
							if (stax == "Inclusive")
							{
								gettt = total - totalDiscount;
								calTaxAmt = gettt / (100.0 + vat + cessper) * 100.0;
								calVAT = calTaxAmt * vat / 100.0;
								cessamt = calTaxAmt * cessper / 100.0;
							}
						}
						if (taxon == "On Tax" && taxon1 == "On Value")
						{
							if (stax == "Extra")
							{
								calTaxAmt = total;
								calVAT1 = calTaxAmt * vat1 / 100.0;
								calVAT2 = calTaxAmt * vat2 / 100.0;
								cessamt = calTaxAmt * cessper / 100.0;
								// Adds the two halves after each is rounded to 2 places, so Tax
								// always equals the shown SGST_Value plus CGST_Value.
								calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
							}
							if (stax == "Inclusive")
							{
								calTaxAmt = total / (100.0 + vat + cessper) * 100.0;
								calVAT1 = calTaxAmt * vat1 / 100.0;
								calVAT2 = calTaxAmt * vat2 / 100.0;
								cessamt = calTaxAmt * cessper / 100.0;
								calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
							}
						}
						if (taxon == "On Tax" && taxon1 == "On Discounted Value")
						{
							if (stax == "Extra")
							{
								calTaxAmt = total - totalDiscount;
								calVAT1 = calTaxAmt * vat1 / 100.0;
								calVAT2 = calTaxAmt * vat2 / 100.0;
								cessamt = calTaxAmt * cessper / 100.0;
								calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
							}
							if (stax == "Inclusive")
							{
								gettt = total - totalDiscount;
								calTaxAmt = gettt / (100.0 + vat + cessper) * 100.0;
								calVAT1 = calTaxAmt * vat1 / 100.0;
								calVAT2 = calTaxAmt * vat2 / 100.0;
								cessamt = calTaxAmt * cessper / 100.0;
								// Recomputes the taxable amount as the rounded gross minus the
								// rounded tax and cess. This makes taxable + SGST + CGST + cess
								// add up exactly to the discounted gross, with any rounding
								// difference absorbed by the taxable amount.
								calTaxAmt = Math.Round(gettt, 2, MidpointRounding.ToEven) - (Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven) + Math.Round(cessamt, 2, MidpointRounding.ToEven));
								calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
							}
						}
					}
					// For inclusive pricing, the net amount is rebuilt from its parts. For extra
					// pricing, tax and cess are added on top of the discounted total.
					if (stax == "Inclusive")
					{
						value = calTaxAmt + calVAT + cessamt;
						subvalue1 = value.ToString("0.00");
					}
					else
					{
						value = total - totalDiscount + calVAT + cessamt;
						subvalue1 = value.ToString("0.00");
					}
					// Parsing the "0.00" text rounds the net amount to 2 places, so commission
					// mode "A" and NetAmount both use the rounded figure.
					subvalue = Convert.ToDouble(subvalue1);
					if (Structaxtype.Equals("T-Taxable"))
					{
						nontax = 0.0;
					}
					// For non-taxable items the computed taxable base moves into nontax. This
					// happens after the net amount is fixed, so NetAmount is not affected by the
					// move.
					if (Structaxtype.Equals("N-NonTaxable"))
					{
						nontax = calTaxAmt;
						calTaxAmt = 0.0;
					}
					if (commpercal == "A")
					{
						// Mode "A" takes commission on the net amount including tax; any other
						// mode takes it on taxable plus non-taxable value.
						spcommamt = subvalue * spcomm / 100.0;
					}
					else
					{
						spcommamt = (calTaxAmt + nontax) * spcomm / 100.0;
					}
					if (stax == "Inclusive")
					{
						// Math.Round with no digits rounds to a whole number using banker's
						// rounding. A quantity of 0 gives an infinite or undefined rate here.
						dgvBILL["Sub_Rate", i].Value = Math.Round((calTaxAmt + nontax) / Convert.ToDouble(qty));
					}
					else
					{
						// dirbrate sets the number of decimals; the "N" format also inserts group
						// separators.
						dgvBILL["Sub_Rate", i].Value = rate.ToString("N" + dirbrate);
					}
					if (stax == "Inclusive")
					{
						dgvBILL["Sub_Total", i].Value = Math.Round(calTaxAmt + nontax, 2, MidpointRounding.ToEven);
					}
					else
					{
						dgvBILL["Sub_Total", i].Value = Math.Round(total, 2);
					}
					dgvBILL["NetAmount", i].Value = subvalue.ToString("0.00");
					dgvBILL["Tax_Percentage", i].Value = vat.ToString();
					dgvBILL["Tax", i].Value = Math.Round(calVAT, 2, MidpointRounding.ToEven);
					dgvBILL["Taxable_Amt", i].Value = Math.Round(calTaxAmt, 2, MidpointRounding.ToEven);
					dgvBILL["NonTax_Amt", i].Value = Math.Round(nontax, 2, MidpointRounding.ToEven);
					dgvBILL["Round_Value", i].Value = getroundValue;
					// Only "On Tax" rows carry the SGST/CGST split; the others show "NT" with zero
					// values.
					if (taxon == "On Tax")
					{
						dgvBILL["SGST_Per", i].Value = vat1.ToString();
						dgvBILL["SGST_Value", i].Value = Math.Round(calVAT1, 2, MidpointRounding.ToEven);
						dgvBILL["CGST_Per", i].Value = vat2.ToString();
						dgvBILL["CGST_Value", i].Value = Math.Round(calVAT2, 2, MidpointRounding.ToEven);
					}
					else
					{
						dgvBILL["SGST_Per", i].Value = "NT";
						dgvBILL["SGST_Value", i].Value = "0.00";
						dgvBILL["CGST_Per", i].Value = "NT";
						dgvBILL["CGST_Value", i].Value = "0.00";
					}
					dgvBILL["CESS_Value", i].Value = Math.Round(cessamt, 2, MidpointRounding.ToEven);
					dgvBILL["TRDDISC_Per", i].Value = discount1;
					dgvBILL["TRDDISC_Value", i].Value = tradeDiscount.ToString("0.00");
					dgvBILL["PDISC_Per", i].Value = getpntdisc;
					dgvBILL["PDISC_Value", i].Value = pointDiscount.ToString("0.00");
					dgvBILL["COUDISC_Per", i].Value = getcoudisc;
					dgvBILL["COUDISC_Value", i].Value = couponDiscount.ToString("0.00");
					dgvBILL["COMM_Value", i].Value = spcommamt.ToString("0.00");
				}
				// Runs after every row is written so the bill totals use the new row values.
				RECALCULATE();
				// Both settings are compared with the exact text "True"; the customer display
				// refreshes only after the totals are recalculated.
				if (cdactivate.Equals("True") && posscreendisplay.Equals("True"))
				{
					saleCustomerDisplay.LOADITEMLISTVALUE();
					saleCustomerDisplay.LOADVALUE();
				}
				txtCOUCODE.Focus();
			}
			catch (SqlException ex2)
			{
				MessageBox.Show(ex2.Message);
			}
			catch (Exception ex3)
			{
				MessageBox.Show(ex3.Message);
			}
			finally
			{
				con.Close();
			}
		}

		/// <summary>
		/// Same recalculation as addDISC, except that the bill-wide discount applies only when cod
		/// is "True". The point percentage is not read from each row: the value already held in
		/// getpntdisc is applied to every billed row and written back into PDISC_Per.
		/// </summary>
		private void addPNTDISC()
		{
			try
			{
				// When cod is anything other than "True", the trade discount is 0% whatever
				// txtAllDiscount contains.
				discount1 = ((cod == "True") ? (string.IsNullOrEmpty(txtAllDiscount.Text.Trim()) ? 0.0 : Convert.ToDouble(txtAllDiscount.Text.Trim())) : 0.0);
				for (int i = 0; i < dgvBILL.Rows.Count; i++)
				{
					if (!dgvBILL.Rows[i].Cells["Item_Type"].Value.ToString().Equals("Billed"))
					{
						continue;
					}
					dgvBILL.Rows[i].Cells["Item_Code"].Value.ToString();
					string discountText = dgvBILL.Rows[i].Cells["Discount_Percentage"].Value?.ToString();
					rate = Convert.ToDouble(dgvBILL.Rows[i].Cells["Item_Rate"].Value.ToString());
					if (dgvBILL.Rows[i].Cells["UNIT_TYPE"].Value.ToString().Equals("AU"))
					{
						rate /= Convert.ToDouble(dgvBILL.Rows[i].Cells["U_C"].FormattedValue);
					}
					double qty = Convert.ToDouble(dgvBILL.Rows[i].Cells["Item_Qty"].Value.ToString());
					taxcode = dgvBILL.Rows[i].Cells["Tax_Code"].Value.ToString();
					cessper = Convert.ToDouble(dgvBILL.Rows[i].Cells["CESS_Per"].Value);
					spcomm = Convert.ToDouble(dgvBILL.Rows[i].Cells["COMM_Per"].FormattedValue);
					getcoudisc = ((!string.IsNullOrEmpty(dgvBILL.Rows[i].Cells["COUDISC_Per"].FormattedValue.ToString())) ? Convert.ToDouble(dgvBILL.Rows[i].Cells["COUDISC_Per"].FormattedValue.ToString()) : 0.0);
					total = rate * qty;
					double itemDiscount = CalculateDiscountAmount(total, discountText);
					double discountedTotal = total - itemDiscount;
					double tradeDiscount = discountedTotal * discount1 / 100.0;
					// getpntdisc comes from the field as it stands when this method starts, not
					// from this row's PDISC_Per.
					double pointDiscount = discountedTotal * getpntdisc / 100.0;
					double couponDiscount = discountedTotal * getcoudisc / 100.0;
					double totalDiscount = tradeDiscount + itemDiscount + pointDiscount + couponDiscount;
					GetVAT();
					gettt = 0.0;
					cessamt = 0.0;
					calTaxAmt = 0.0;
					calVAT = 0.0;
					calVAT1 = 0.0;
					calVAT2 = 0.0;
					nontax = 0.0;
					if (cumtype == "Percentage")
					{
						if (taxon == "On Value")
						{
							if (stax == "Extra")
							{
								calTaxAmt = total;
								calVAT = total * vat / 100.0;
								cessamt = calTaxAmt * cessper / 100.0;
							}
							if (stax == "Inclusive")
							{
								calTaxAmt = total / (100.0 + vat + cessper) * 100.0;
								calVAT = calTaxAmt * vat / 100.0;
								cessamt = calTaxAmt * cessper / 100.0;
							}
						}
						if (taxon == "On Discounted Value")
						{
							if (stax == "Extra")
							{
								calTaxAmt = total - totalDiscount;
								calVAT = calTaxAmt * vat / 100.0;
								cessamt = calTaxAmt * cessper / 100.0;
							}
							if (stax == "Inclusive")
							{
								gettt = total - totalDiscount;
								calTaxAmt = gettt / (100.0 + vat + cessper) * 100.0;
								calVAT = calTaxAmt * vat / 100.0;
								cessamt = calTaxAmt * cessper / 100.0;
							}
						}
						if (taxon == "On Tax" && taxon1 == "On Value")
						{
							if (stax == "Extra")
							{
								calTaxAmt = total;
								calVAT1 = calTaxAmt * vat1 / 100.0;
								calVAT2 = calTaxAmt * vat2 / 100.0;
								cessamt = calTaxAmt * cessper / 100.0;
								calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
							}
							if (stax == "Inclusive")
							{
								calTaxAmt = total / (100.0 + vat + cessper) * 100.0;
								calVAT1 = calTaxAmt * vat1 / 100.0;
								calVAT2 = calTaxAmt * vat2 / 100.0;
								cessamt = calTaxAmt * cessper / 100.0;
								calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
							}
						}
						if (taxon == "On Tax" && taxon1 == "On Discounted Value")
						{
							if (stax == "Extra")
							{
								calTaxAmt = total - totalDiscount;
								calVAT1 = calTaxAmt * vat1 / 100.0;
								calVAT2 = calTaxAmt * vat2 / 100.0;
								cessamt = calTaxAmt * cessper / 100.0;
								calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
							}
							if (stax == "Inclusive")
							{
								gettt = total - totalDiscount;
								calTaxAmt = gettt / (100.0 + vat + cessper) * 100.0;
								calVAT1 = calTaxAmt * vat1 / 100.0;
								calVAT2 = calTaxAmt * vat2 / 100.0;
								cessamt = calTaxAmt * cessper / 100.0;
								// Forces taxable + SGST + CGST + cess to equal the rounded
								// discounted gross; the rounding remainder ends up in the taxable
								// amount.
								calTaxAmt = Math.Round(gettt, 2, MidpointRounding.ToEven) - (Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven) + Math.Round(cessamt, 2, MidpointRounding.ToEven));
								calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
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
						value = total - totalDiscount + calVAT + cessamt;
						subvalue1 = value.ToString("0.00");
					}
					subvalue = Convert.ToDouble(subvalue1);
					if (Structaxtype.Equals("T-Taxable"))
					{
						nontax = 0.0;
					}
					if (Structaxtype.Equals("N-NonTaxable"))
					{
						nontax = calTaxAmt;
						calTaxAmt = 0.0;
					}
					if (commpercal == "A")
					{
						spcommamt = subvalue * spcomm / 100.0;
					}
					else
					{
						spcommamt = (calTaxAmt + nontax) * spcomm / 100.0;
					}
					if (stax == "Inclusive")
					{
						// Rounded to a whole number; a quantity of 0 gives an infinite or
						// undefined rate.
						dgvBILL["Sub_Rate", i].Value = Math.Round((calTaxAmt + nontax) / Convert.ToDouble(qty));
					}
					else
					{
						dgvBILL["Sub_Rate", i].Value = rate.ToString("N" + dirbrate);
					}
					if (stax == "Inclusive")
					{
						dgvBILL["Sub_Total", i].Value = Math.Round(calTaxAmt + nontax, 2, MidpointRounding.ToEven);
					}
					else
					{
						dgvBILL["Sub_Total", i].Value = Math.Round(total, 2);
					}
					dgvBILL["NetAmount", i].Value = subvalue.ToString("0.00");
					dgvBILL["Tax_Percentage", i].Value = vat.ToString();
					dgvBILL["Tax", i].Value = Math.Round(calVAT, 2, MidpointRounding.ToEven);
					dgvBILL["Taxable_Amt", i].Value = Math.Round(calTaxAmt, 2, MidpointRounding.ToEven);
					dgvBILL["NonTax_Amt", i].Value = Math.Round(nontax, 2, MidpointRounding.ToEven);
					dgvBILL["Round_Value", i].Value = getroundValue;
					if (taxon == "On Tax")
					{
						dgvBILL["SGST_Per", i].Value = vat1.ToString();
						dgvBILL["SGST_Value", i].Value = Math.Round(calVAT1, 2, MidpointRounding.ToEven);
						dgvBILL["CGST_Per", i].Value = vat2.ToString();
						dgvBILL["CGST_Value", i].Value = Math.Round(calVAT2, 2, MidpointRounding.ToEven);
					}
					else
					{
						dgvBILL["SGST_Per", i].Value = "NT";
						dgvBILL["SGST_Value", i].Value = "0.00";
						dgvBILL["CGST_Per", i].Value = "NT";
						dgvBILL["CGST_Value", i].Value = "0.00";
					}
					dgvBILL["CESS_Value", i].Value = Math.Round(cessamt, 2, MidpointRounding.ToEven);
					dgvBILL["TRDDISC_Per", i].Value = discount1;
					dgvBILL["TRDDISC_Value", i].Value = tradeDiscount.ToString("0.00");
					dgvBILL["PDISC_Per", i].Value = getpntdisc;
					dgvBILL["PDISC_Value", i].Value = pointDiscount.ToString("0.00");
					dgvBILL["COUDISC_Per", i].Value = getcoudisc;
					dgvBILL["COUDISC_Value", i].Value = couponDiscount.ToString("0.00");
					dgvBILL["COMM_Value", i].Value = spcommamt.ToString("0.00");
				}
				// Totals are refreshed only after all rows are rewritten.
				RECALCULATE();
				if (cdactivate.Equals("True") && posscreendisplay.Equals("True"))
				{
					saleCustomerDisplay.LOADITEMLISTVALUE();
					saleCustomerDisplay.LOADVALUE();
				}
			}
			catch (SqlException ex2)
			{
				MessageBox.Show(ex2.Message);
			}
			catch (Exception ex3)
			{
				MessageBox.Show(ex3.Message);
			}
			finally
			{
				con.Close();
			}
		}

		/// <summary>
		/// Same recalculation as addPNTDISC, but this time the coupon percentage is taken from the
		/// getcoudisc field for every billed row, while the point percentage is read from each
		/// row's PDISC_Per.
		/// </summary>
		private void addCOUDISC()
		{
			try
			{
				// The bill-wide discount counts only when cod is "True".
				discount1 = ((cod == "True") ? (string.IsNullOrEmpty(txtAllDiscount.Text.Trim()) ? 0.0 : Convert.ToDouble(txtAllDiscount.Text.Trim())) : 0.0);
				for (int i = 0; i < dgvBILL.Rows.Count; i++)
				{
					if (!dgvBILL.Rows[i].Cells["Item_Type"].Value.ToString().Equals("Billed"))
					{
						continue;
					}
					dgvBILL.Rows[i].Cells["Item_Code"].Value.ToString();
					string discountText = dgvBILL.Rows[i].Cells["Discount_Percentage"].Value?.ToString();
					rate = Convert.ToDouble(dgvBILL.Rows[i].Cells["Item_Rate"].Value.ToString());
					if (dgvBILL.Rows[i].Cells["UNIT_TYPE"].Value.ToString().Equals("AU"))
					{
						rate /= Convert.ToDouble(dgvBILL.Rows[i].Cells["U_C"].FormattedValue);
					}
					double qty = Convert.ToDouble(dgvBILL.Rows[i].Cells["Item_Qty"].Value.ToString());
					taxcode = dgvBILL.Rows[i].Cells["Tax_Code"].Value.ToString();
					cessper = Convert.ToDouble(dgvBILL.Rows[i].Cells["CESS_Per"].Value);
					spcomm = Convert.ToDouble(dgvBILL.Rows[i].Cells["COMM_Per"].FormattedValue);
					// An empty PDISC_Per counts as 0%.
					getpntdisc = ((!string.IsNullOrEmpty(dgvBILL.Rows[i].Cells["PDISC_Per"].FormattedValue.ToString())) ? Convert.ToDouble(dgvBILL.Rows[i].Cells["PDISC_Per"].FormattedValue.ToString()) : 0.0);
					total = rate * qty;
					double itemDiscount = CalculateDiscountAmount(total, discountText);
					double discountedTotal = total - itemDiscount;
					double tradeDiscount = discountedTotal * discount1 / 100.0;
					double pointDiscount = discountedTotal * getpntdisc / 100.0;
					// getcoudisc is the field's current value, applied to every row and written
					// back into COUDISC_Per.
					double couponDiscount = discountedTotal * getcoudisc / 100.0;
					double totalDiscount = tradeDiscount + itemDiscount + pointDiscount + couponDiscount;
					GetVAT();
					gettt = 0.0;
					calTaxAmt = 0.0;
					calVAT = 0.0;
					nontax = 0.0;
					cessamt = 0.0;
					calVAT1 = 0.0;
					calVAT2 = 0.0;
					if (cumtype == "Percentage")
					{
						if (taxon == "On Value")
						{
							if (stax == "Extra")
							{
								calTaxAmt = total;
								calVAT = total * vat / 100.0;
								cessamt = calTaxAmt * cessper / 100.0;
							}
							if (stax == "Inclusive")
							{
								calTaxAmt = total / (100.0 + vat + cessper) * 100.0;
								calVAT = calTaxAmt * vat / 100.0;
								cessamt = calTaxAmt * cessper / 100.0;
							}
						}
						if (taxon == "On Discounted Value")
						{
							if (stax == "Extra")
							{
								calTaxAmt = total - totalDiscount;
								calVAT = calTaxAmt * vat / 100.0;
								cessamt = calTaxAmt * cessper / 100.0;
							}
							if (stax == "Inclusive")
							{
								gettt = total - totalDiscount;
								calTaxAmt = gettt / (100.0 + vat + cessper) * 100.0;
								calVAT = calTaxAmt * vat / 100.0;
								cessamt = calTaxAmt * cessper / 100.0;
							}
						}
						if (taxon == "On Tax" && taxon1 == "On Value")
						{
							if (stax == "Extra")
							{
								calTaxAmt = total;
								calVAT1 = calTaxAmt * vat1 / 100.0;
								calVAT2 = calTaxAmt * vat2 / 100.0;
								cessamt = calTaxAmt * cessper / 100.0;
								calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
							}
							if (stax == "Inclusive")
							{
								calTaxAmt = total / (100.0 + vat + cessper) * 100.0;
								calVAT1 = calTaxAmt * vat1 / 100.0;
								calVAT2 = calTaxAmt * vat2 / 100.0;
								cessamt = calTaxAmt * cessper / 100.0;
								calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
							}
						}
						if (taxon == "On Tax" && taxon1 == "On Discounted Value")
						{
							if (stax == "Extra")
							{
								calTaxAmt = total - totalDiscount;
								calVAT1 = calTaxAmt * vat1 / 100.0;
								calVAT2 = calTaxAmt * vat2 / 100.0;
								cessamt = calTaxAmt * cessper / 100.0;
								calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
							}
							if (stax == "Inclusive")
							{
								gettt = total - totalDiscount;
								calTaxAmt = gettt / (100.0 + vat + cessper) * 100.0;
								calVAT1 = calTaxAmt * vat1 / 100.0;
								calVAT2 = calTaxAmt * vat2 / 100.0;
								cessamt = calTaxAmt * cessper / 100.0;
								// Rounded gross minus the rounded tax and cess, so the parts add
								// up exactly to the discounted gross.
								calTaxAmt = Math.Round(gettt, 2, MidpointRounding.ToEven) - (Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven) + Math.Round(cessamt, 2, MidpointRounding.ToEven));
								calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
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
						value = total - totalDiscount + calVAT + cessamt;
						subvalue1 = value.ToString("0.00");
					}
					subvalue = Convert.ToDouble(subvalue1);
					if (Structaxtype.Equals("T-Taxable"))
					{
						nontax = 0.0;
					}
					if (Structaxtype.Equals("N-NonTaxable"))
					{
						nontax = calTaxAmt;
						calTaxAmt = 0.0;
					}
					if (commpercal == "A")
					{
						spcommamt = subvalue * spcomm / 100.0;
					}
					else
					{
						spcommamt = (calTaxAmt + nontax) * spcomm / 100.0;
					}
					if (stax == "Inclusive")
					{
						// Rounded to a whole number; a quantity of 0 gives an infinite or
						// undefined rate.
						dgvBILL["Sub_Rate", i].Value = Math.Round((calTaxAmt + nontax) / Convert.ToDouble(qty));
					}
					else
					{
						dgvBILL["Sub_Rate", i].Value = rate.ToString("N" + dirbrate);
					}
					if (stax == "Inclusive")
					{
						dgvBILL["Sub_Total", i].Value = Math.Round(calTaxAmt + nontax, 2, MidpointRounding.ToEven);
					}
					else
					{
						dgvBILL["Sub_Total", i].Value = Math.Round(total, 2);
					}
					dgvBILL["NetAmount", i].Value = subvalue.ToString("0.00");
					dgvBILL["Tax_Percentage", i].Value = vat.ToString();
					dgvBILL["Tax", i].Value = Math.Round(calVAT, 2, MidpointRounding.ToEven);
					dgvBILL["Taxable_Amt", i].Value = Math.Round(calTaxAmt, 2, MidpointRounding.ToEven);
					dgvBILL["NonTax_Amt", i].Value = Math.Round(nontax, 2, MidpointRounding.ToEven);
					dgvBILL["Round_Value", i].Value = getroundValue;
					if (taxon == "On Tax")
					{
						dgvBILL["SGST_Per", i].Value = vat1.ToString();
						dgvBILL["SGST_Value", i].Value = Math.Round(calVAT1, 2, MidpointRounding.ToEven);
						dgvBILL["CGST_Per", i].Value = vat2.ToString();
						dgvBILL["CGST_Value", i].Value = Math.Round(calVAT2, 2, MidpointRounding.ToEven);
					}
					else
					{
						dgvBILL["SGST_Per", i].Value = "NT";
						dgvBILL["SGST_Value", i].Value = "0.00";
						dgvBILL["CGST_Per", i].Value = "NT";
						dgvBILL["CGST_Value", i].Value = "0.00";
					}
					dgvBILL["CESS_Value", i].Value = Math.Round(cessamt, 2, MidpointRounding.ToEven);
					dgvBILL["TRDDISC_Per", i].Value = discount1;
					dgvBILL["TRDDISC_Value", i].Value = tradeDiscount.ToString("0.00");
					dgvBILL["PDISC_Per", i].Value = getpntdisc;
					dgvBILL["PDISC_Value", i].Value = pointDiscount.ToString("0.00");
					dgvBILL["COUDISC_Per", i].Value = getcoudisc;
					dgvBILL["COUDISC_Value", i].Value = couponDiscount.ToString("0.00");
					dgvBILL["COMM_Value", i].Value = spcommamt.ToString("0.00");
				}
				// Runs after all rows are updated so the totals include the coupon discount.
				RECALCULATE();
				if (cdactivate.Equals("True") && posscreendisplay.Equals("True"))
				{
					saleCustomerDisplay.LOADITEMLISTVALUE();
					saleCustomerDisplay.LOADVALUE();
				}
			}
			catch (SqlException ex2)
			{
				MessageBox.Show(ex2.Message);
			}
			catch (Exception ex3)
			{
				MessageBox.Show(ex3.Message);
			}
			finally
			{
				con.Close();
			}
		}
	}
}
