/*
 * Turns the values typed into the billing form's entry controls into one priced bill line and
 * keeps the matching promotional free line in step with it. Input comes from the code, rate,
 * discount and sales-person boxes, the quantity spin box, and many form fields holding the item's
 * tax, discount, commission and promotion settings, which are expected to be loaded before
 * Calculate runs. Each step writes its result into shared fields such as total, caldiscount,
 * calTaxAmt, calVAT, cessamt and subvalue, and those fields are then copied cell by cell into the
 * bill. For orders, estimates and held bills the bill is the DataTable behind dgvBILL, and
 * otherwise it is the unbound grid rows, with different column names in each. Whenever the
 * promotion settings are present, the free item's expiry rule is read from APOS_Item_Master
 * through the form's SqlConnection, and fields such as code, billtype, freewith, quan and rowIndex
 * carry their values from one call into the next.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Drawing.Printing;
using System.Linq;
using System.Management;
using System.Media;
using System.Net.Cache;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using ClosedXML.Excel;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using Microsoft.Win32;

namespace POS
{
	public partial class POSBilling : Form
	{
		/// <summary>
		/// Prices the entered item line and writes it into the bill, then adds, updates or removes
		/// the matching free promotional line and renumbers S_No. There are three paths: editing
		/// the row at index, adding a new row when rowIndex is -1, and otherwise merging the entry
		/// into the existing row at rowIndex by adding the quantities. Any exception ends the whole
		/// calculation and is shown in a message box, so a bad number in the quantity, rate or
		/// discount fields leaves the bill as it was before the failing step.
		/// </summary>
		private void Calculate()
		{
			// nextSerialNo is used only on the add path, where it comes from the highest S_No in
			// the grid rather than from a running counter. Every read of lastRow follows an
			// assignment of Rows.Count - 1 in the same branch, so its starting 0 never addresses a
			// row.
			int nextSerialNo = 0;
			int lastRow = 0;
			// Both round fields are cleared on every call, so a Round_Value written from round1
			// below is always 0 on this path.
			round = 0.0;
			round1 = 0.0;
			// The free-item work and the S_No step come last on each path. A failure in the
			// database lookup or the expiry parse therefore leaves the paid line already written,
			// while the free line and the closing S_No step are skipped.
			try
			{
				// This path edits the row at index in place. The quantity replaces the old one and
				// is not added to it.
				if (this.index.ToString() != " " && this.index != -1)
				{
					// The spin box value is converted through its text into a double, and on this
					// path it becomes the row's whole new quantity. Example: a row holding 5 that
					// is edited to 3 ends with a quantity of 3.
					this.newquan = Convert.ToDouble(this.numericUpDown1.Value.ToString());
					this.rate = Convert.ToDouble(this.txtRate.Text.Trim());
					// For an "AU" unit type the entered rate is per main unit and is scaled down
					// to one sub unit. Example: rate 120 with conversionunit 12 gives 10 per unit.
					if (this.lblUNITTYPE.Text.Equals("AU"))
					{
						this.rate /= this.conversionunit;
					}
					// total is the gross line value before any discount or tax, and every later
					// figure is derived from it. Example: a rate of 10 after the AU scaling and a
					// quantity of 4 give a total of 40.
					this.total = this.rate * this.newquan;
					// GETQUANTDISC runs before the discount text is read, so any discount it puts
					// into txtDisc for this quantity is the one that gets applied.
					this.GETQUANTDISC(this.newquan);
					// In "A - Amount" mode the amount typed is turned into an equivalent
					// percentage in discount1, so the code after this block always works in
					// percentages.
					if (this.idisctype == "A - Amount")
					{
						// In amount mode an empty discount box makes both stages zero. caldiscount
						// below is then 0, and the net equals the total plus any extra tax.
						if (string.IsNullOrEmpty(this.txtDisc.Text.Trim()))
						{
							this.discount1 = 0.0;
							this.discount3 = 0.0;
						}
						else if (this.lid == "True")
						{
							// When lid is "True", the typed amount is per unit and is multiplied
							// by the quantity before it becomes a percentage. Example: quantity 4,
							// total 400 and amount 5 give 20 off, so discount4 is 100 -
							// 380/400*100 = 5%.
							if (this.txtDisc.Text.Contains("+"))
							{
								// In "a+b" form, the part before '+' is an amount turned into a
								// percentage and the part after '+' is a second percentage taken
								// on what remains. This formula divides by total and has no zero
								// guard.
								this.discount4 = 100.0 - (this.total - this.newquan * Convert.ToDouble(this.txtDisc.Text.Trim().Substring(0, this.txtDisc.Text.Trim().IndexOf("+")))) / this.total * 100.0;
								// In "a+b" form discount1 takes discount4 unrounded, while the
								// single-amount form below first rounds it to dir decimals.
								// Example with lid "True": quantity 2, total 200 and text "10+5"
								// give 20 off, so discount1 is 10% and discount3 is 5%.
								this.discount1 = this.discount4;
								this.discount3 = Convert.ToDouble(this.txtDisc.Text.Trim().Substring(this.txtDisc.Text.Trim().IndexOf("+") + 1));
								// A double's ToString is never empty, so this test always falls to
								// the else branch, which parses the same text again.
								if (string.IsNullOrEmpty(this.discount3.ToString()))
								{
									this.discount3 = 0.0;
								}
								else
								{
									this.discount3 = Convert.ToDouble(this.txtDisc.Text.Trim().Substring(this.txtDisc.Text.Trim().IndexOf("+") + 1));
								}
							}
							else
							{
								// A zero total would make the percentage formula divide by zero
								// and give NaN, so the discount is forced to 0%.
								if (this.total == 0.0 || this.total == 0.0)
								{
									this.discount4 = 0.0;
								}
								else
								{
									// The per-unit amount times the quantity is expressed as a
									// share of the total. Example: quantity 3, total 300 and
									// amount 4 give 12 off, so discount4 is 100 - 288/300*100 =
									// 4%.
									this.discount4 = 100.0 - (this.total - this.newquan * Convert.ToDouble(this.txtDisc.Text.Trim())) / this.total * 100.0;
								}
								this.discount1 = Convert.ToDouble(this.discount4.ToString("N" + this.dir));
								// A single amount produces only one percentage, so the second
								// stage of the compound discount is set to zero.
								this.discount3 = 0.0;
							}
						}
						else if (this.txtDisc.Text.Contains("+"))
						{
							// Without lid, the amount before '+' applies to the whole line, not
							// per unit. Example: total 500 with "50+10" gives discount1 10% and
							// discount3 10%, so caldiscount is 50 + 450*10% = 95.
							this.discount4 = 100.0 - (this.total - Convert.ToDouble(this.txtDisc.Text.Trim().Substring(0, this.txtDisc.Text.Trim().IndexOf("+")))) / this.total * 100.0;
							this.discount1 = this.discount4;
							this.discount3 = Convert.ToDouble(this.txtDisc.Text.Trim().Substring(this.txtDisc.Text.Trim().IndexOf("+") + 1));
							if (string.IsNullOrEmpty(this.discount3.ToString()))
							{
								this.discount3 = 0.0;
							}
							else
							{
								this.discount3 = Convert.ToDouble(this.txtDisc.Text.Trim().Substring(this.txtDisc.Text.Trim().IndexOf("+") + 1));
							}
						}
						else
						{
							if (this.total == 0.0 || this.total == 0.0)
							{
								this.discount4 = 0.0;
							}
							else
							{
								// Amount on the whole line: total 400, amount 40 gives 100 - 90 =
								// 10%.
								this.discount4 = 100.0 - (this.total - Convert.ToDouble(this.txtDisc.Text.Trim())) / this.total * 100.0;
							}
							// The whole-line amount is rounded to dir decimals in the same way as
							// in the per-unit case. Example: total 3 with an amount of 1 and dir 2
							// gives 100 - 2/3*100, stored as 33.33%.
							this.discount1 = Convert.ToDouble(this.discount4.ToString("N" + this.dir));
							this.discount3 = 0.0;
						}
					}
					else if (string.IsNullOrEmpty(this.txtDisc.Text.Trim()))
					{
						// In percentage mode an empty box gives 0 for both stages. caldiscount and
						// both discount columns then end at zero.
						this.discount1 = 0.0;
						this.discount3 = 0.0;
					}
					else if (this.txtDisc.Text.Contains("+"))
					{
						// In percentage mode the two numbers are used as typed. Example: "10+5"
						// gives discount1 10 and discount3 5, which the compound formula below
						// turns into 14.5% of the line overall.
						this.discount1 = Convert.ToDouble(this.txtDisc.Text.Trim().Substring(0, this.txtDisc.Text.Trim().IndexOf("+")));
						this.discount3 = Convert.ToDouble(this.txtDisc.Text.Trim().Substring(this.txtDisc.Text.Trim().IndexOf("+") + 1));
						if (string.IsNullOrEmpty(this.discount3.ToString()))
						{
							this.discount3 = 0.0;
						}
						else
						{
							this.discount3 = Convert.ToDouble(this.txtDisc.Text.Trim().Substring(this.txtDisc.Text.Trim().IndexOf("+") + 1));
						}
					}
					else
					{
						this.discount1 = Convert.ToDouble(this.txtDisc.Text.Trim());
						this.discount3 = 0.0;
					}
					// Compound discount: first discount1% of total, then discount3% of what is
					// left. Example: total 1000 with 10+5 gives 100 + 900*5% = 145, not 150.
					this.caldiscount = 0.0;
					this.caldiscount1 = Convert.ToDouble(this.total * this.discount1 / 100.0);
					this.caldiscount2 = Convert.ToDouble(this.total - this.caldiscount1);
					this.caldiscount = Convert.ToDouble(this.caldiscount2 * this.discount3 / 100.0) + this.caldiscount1;
					// All tax fields are reset here, so a cumtype other than "Percentage", or an
					// unmatched taxon, leaves tax and cess at zero.
					this.fcaltaxamt = 0.0;
					this.calTaxAmt = 0.0;
					this.nontax = 0.0;
					this.calVAT = 0.0;
					this.calVAT1 = 0.0;
					this.calVAT2 = 0.0;
					this.gettt = 0.0;
					this.cessamt = 0.0;
					if (this.cumtype == "Percentage")
					{
						// "On Value" taxes the gross total and ignores the discount. "On
						// Discounted Value" taxes total minus caldiscount.
						if (this.taxon == "On Value")
						{
							// "Extra" adds tax on top of the price. "Inclusive" treats the price
							// as already holding tax plus cess.
							if (this.stax == "Extra")
							{
								this.calTaxAmt = this.total;
								// Tax and cess are both taken on the gross total, before the
								// discount. Example: total 1000, vat 18 and cessper 1 give calVAT
								// 180 and cessamt 10. With a discount of 100, the net below is
								// 1000 - 100 + 180 + 10 = 1090.
								this.calVAT = this.total * this.vat / 100.0;
								cessamt = this.total * this.cessper / 100.0;
							}
							if (this.stax == "Inclusive")
							{
								// Tax is backed out of a tax-inclusive gross, with cess in the
								// divisor. Example: total 1180, vat 18, cess 0 gives a taxable
								// amount of 1000 and tax of 180.
								this.calTaxAmt = this.total / (100.0 + this.vat + this.cessper) * 100.0;
								// Tax and cess are computed from the backed-out taxable amount, so
								// taxable plus tax plus cess adds back to the gross. Example:
								// total 1190, vat 18 and cessper 1 give calTaxAmt 1000, calVAT 180
								// and cessamt 10.
								this.calVAT = this.calTaxAmt * this.vat / 100.0;
								cessamt = this.calTaxAmt * cessper / 100.0;
							}
						}
						if (this.taxon == "On Discounted Value")
						{
							if (this.stax == "Extra")
							{
								// The taxable base is the price after both discount stages.
								// Example: total 1000, caldiscount 145 and vat 18 give calTaxAmt
								// 855 and calVAT 153.90.
								this.calTaxAmt = this.total - this.caldiscount;
								this.calVAT = this.calTaxAmt * this.vat / 100.0;
								cessamt = this.calTaxAmt * cessper / 100.0;
							}
							if (this.stax == "Inclusive")
							{
								// Example: total 1180, caldiscount 118, vat 18 and cessper 0 give
								// gettt 1062, calTaxAmt 900 and calVAT 162, which add back to
								// 1062.
								this.gettt = this.total - this.caldiscount;
								this.calTaxAmt = this.gettt / (100.0 + this.vat + this.cessper) * 100.0;
								this.calVAT = this.calTaxAmt * this.vat / 100.0;
								cessamt = this.calTaxAmt * cessper / 100.0;
							}
						}
						// "On Tax" splits tax into two parts at vat1 and vat2. vat is still used
						// as the combined rate in the inclusive divisor, so vat1 + vat2 is
						// expected to equal vat.
						if (this.taxon == "On Tax")
						{
							// Under "On Tax", taxon1 chooses the base in the same way taxon does
							// for single-rate tax. The base is either the gross total or the price
							// after discount.
							if (this.taxon1 == "On Value")
							{
								if (this.stax == "Extra")
								{
									this.calTaxAmt = this.total;
									// Both parts are taken from the same base, each at its own
									// rate. Example: a base of 1000 with vat1 9 and vat2 9 gives
									// 90 for each part and a calVAT of 180 after the rounding
									// below.
									this.calVAT1 = this.calTaxAmt * this.vat1 / 100.0;
									this.calVAT2 = this.calTaxAmt * this.vat2 / 100.0;
									cessamt = this.calTaxAmt * cessper / 100.0;
									// Each part is rounded to paise on its own and then summed, so
									// calVAT matches the two printed part values exactly. Example:
									// 9% of 1000.05 twice gives 90.00 + 90.00 = 180.00.
									calVAT = Math.Round(this.calVAT1, 2, MidpointRounding.ToEven) + Math.Round(this.calVAT2, 2, MidpointRounding.ToEven);
								}
								if (this.stax == "Inclusive")
								{
									// Here the undiscounted total is divided. In inclusive mode
									// the discount is not deducted on this path.
									this.calTaxAmt = this.total / (100.0 + this.vat + this.cessper) * 100.0;
									this.calVAT1 = this.calTaxAmt * this.vat1 / 100.0;
									this.calVAT2 = this.calTaxAmt * this.vat2 / 100.0;
									cessamt = this.calTaxAmt * cessper / 100.0;
									calVAT = Math.Round(this.calVAT1, 2, MidpointRounding.ToEven) + Math.Round(this.calVAT2, 2, MidpointRounding.ToEven);
								}
							}
							if (this.taxon1 == "On Discounted Value")
							{
								if (this.stax == "Extra")
								{
									// Example: total 1000, caldiscount 100, vat1 6 and vat2 6 give
									// a base of 900, parts of 54 each and a calVAT of 108.
									this.calTaxAmt = this.total - this.caldiscount;
									this.calVAT1 = this.calTaxAmt * this.vat1 / 100.0;
									this.calVAT2 = this.calTaxAmt * this.vat2 / 100.0;

									cessamt = this.calTaxAmt * cessper / 100.0;
									this.calVAT = Math.Round(this.calVAT1, 2, MidpointRounding.ToEven) + Math.Round(this.calVAT2, 2, MidpointRounding.ToEven);
								}
								if (this.stax == "Inclusive")
								{
									// gettt keeps the unrounded discounted gross so that it can be
									// rounded on its own when the taxable amount is rebuilt below.
									this.gettt = this.total - this.caldiscount;
									this.calTaxAmt = this.gettt / (100.0 + this.vat + this.cessper) * 100.0;
									this.calVAT1 = this.calTaxAmt * this.vat1 / 100.0;
									this.calVAT2 = this.calTaxAmt * this.vat2 / 100.0;
									// Cess is computed on the unrounded backed-out base, before
									// calTaxAmt is replaced by the rounded remainder on the next
									// line.
									cessamt = this.calTaxAmt * cessper / 100.0;
									// For inclusive pricing the taxable amount is taken as the
									// rounded gross minus the rounded tax parts and cess, so
									// taxable plus taxes add back exactly to the gross. Example:
									// gettt 100 at 9% + 9% gives parts of 7.63 each, and taxable
									// 100 - 15.26 = 84.74 rather than 84.75.
									this.calTaxAmt = Math.Round(this.gettt, 2, MidpointRounding.ToEven) - (Math.Round(this.calVAT1, 2, MidpointRounding.ToEven) + Math.Round(this.calVAT2, 2, MidpointRounding.ToEven)+Math.Round(this.cessamt,2,MidpointRounding.ToEven));
									calVAT = Math.Round(this.calVAT1, 2, MidpointRounding.ToEven) + Math.Round(this.calVAT2, 2, MidpointRounding.ToEven);
								}
							}
						}
					}
					// For inclusive pricing the net is rebuilt from its parts. For extra pricing
					// it is the discounted price plus tax plus cess. Example: 1000 - 145 + 153.90
					// tax = 1008.90.
					if (this.stax == "Inclusive")
					{
						this.value = this.calTaxAmt + this.calVAT + cessamt;
						// Formatting through "0.00" and parsing back rounds the net to two
						// decimals, with midpoints going away from zero, unlike the to-even
						// rounding used elsewhere.
						this.subvalue1 = this.value.ToString("0.00");
					}
					else
					{
						this.value = this.total - this.caldiscount + this.calVAT + cessamt;
						this.subvalue1 = this.value.ToString("0.00");
					}
					// subvalue is the net as a two-decimal double. NetAmount and type "A"
					// commission both use it, so they match the shown net rather than the
					// unrounded value.
					this.subvalue = Convert.ToDouble(this.subvalue1);
					if (this.Structaxtype.Equals("T-Taxable"))
					{
						// For T-Taxable, only nontax is cleared, and it is already 0 from the
						// reset above. A taxable line therefore keeps calTaxAmt as its taxable
						// value.
						this.nontax = 0.0;
					}
					// For a non-taxable item the amount moves from calTaxAmt to nontax. This
					// happens after the net is fixed, so only the stored split changes, not the
					// net.
					if (this.Structaxtype.Equals("N-NonTaxable"))
					{
						// Example: an extra-priced non-taxable line with calTaxAmt 855 ends with a
						// NonTax_Amt of 855 and a Taxable_Amt of 0. Its tax and net keep the
						// values already computed.
						this.nontax = this.calTaxAmt;
						this.calTaxAmt = 0.0;
					}
					// Commission type "A" is paid on the net including tax. Any other value pays
					// on the pre-tax amount, taxable plus non-taxable.
					if (this.commpercal == "A")
					{
						// Example: a net of 1008.90 with spcomm 2 gives 20.178, which is stored
						// later as "20.18".
						this.spcommamt = this.subvalue * this.spcomm / 100.0;
					}
					else
					{
						// Example: taxable 855, nontax 0 and spcomm 2 give 17.10. For a
						// non-taxable line the same 855 comes from nontax instead, so the
						// commission does not change.
						spcommamt = (this.calTaxAmt + nontax) * this.spcomm / 100.0;
					}
					// Orders and estimates, and held bills below, are bound to a DataTable and
					// written through its rows. These use the table's column names (Rate,
					// Quantity, SubTotal, VAT...), which differ from the unbound grid's names
					// (Sub_Rate, Item_Qty, Sub_Total, Tax...).
					if (this.cmbOType.Text.Trim().Equals("O-Order", StringComparison.InvariantCultureIgnoreCase) || this.cmbOType.Text.Trim().Equals("E-Estimate", StringComparison.InvariantCultureIgnoreCase))
					{
						// The as cast yields null when the grid's DataSource is not a DataTable,
						// and the next call then throws, which the catch reports. These modes
						// therefore need the grid bound to a table.
						DataTable dataTable = this.dgvBILL.DataSource as DataTable;
						// AcceptChanges commits pending edits, so the row at index can be
						// addressed by position. The NewRow that follows is not added to the
						// table.
						dataTable.AcceptChanges();
						dataTable.NewRow();
						// Rows are addressed by the grid's row index. The table's row order must
						// match the order shown in the grid for the edit to land on the selected
						// line.
						dataTable.Rows[index]["Item_Code"] = this.txtCode.Text.Trim();
						dataTable.Rows[index]["Item_Description"] = this.txtDescription.Text.Trim();
						dataTable.Rows[index]["MRP"] = this.txtMRP.Text.Trim();
						if (this.stax == "Inclusive")
						{
							// The inclusive rate per unit is the pre-tax line amount divided by
							// quantity, rounded to a whole number with banker's rounding. Example:
							// 84.74 / 1 gives 85, and 2.5 gives 2.
							dataTable.Rows[index]["Rate"] = Math.Round((this.calTaxAmt + this.nontax) / this.newquan);
						}
						else
						{
							// For extra pricing the rate is stored as text with dirbrate decimals.
							// Example: a rate of 10 with dirbrate 2 gives "10.00". "N" also
							// inserts group separators, so in a culture that groups with commas,
							// 1250 gives "1,250.00".
							dataTable.Rows[index]["Rate"] = this.rate.ToString("N" + this.dirbrate);
						}
						// On the edit path Quantity receives the double, while the add path stores
						// the spin box's text. The same column can therefore hold either form.
						dataTable.Rows[index]["Quantity"] = this.newquan;
						if (this.stax == "Inclusive")
						{
							// For inclusive pricing SubTotal holds the pre-tax amount. For extra
							// pricing it holds the gross before discount.
							dataTable.Rows[index]["SubTotal"] = Math.Round(this.calTaxAmt + this.nontax, 2, MidpointRounding.ToEven);
						}
						else
						{
							// Math.Round with two arguments also sends midpoints to the even
							// digit, so this matches the to-even rounding used for the tax
							// columns.
							dataTable.Rows[index]["SubTotal"] = Math.Round(this.total, 2);
						}
						// getserialno is written unchanged by this method. It is separate from
						// S_No, which is renumbered at the end.
						dataTable.Rows[index]["SerialNo"] = this.getserialno;
						// subvalue was already rounded to two decimals, so this format only fixes
						// the trailing zeros. Example: 1090 is stored as "1090.00".
						dataTable.Rows[index]["NetAmount"] = this.subvalue.ToString("0.00");
						if (this.idisctype == "A - Amount")
						{
							if (this.discount3 == 0.0)
							{
								// In amount mode the computed percentage is shown, not the typed
								// amount. Example: a discount1 of 5 with dir 2 is stored as
								// "5.00".
								dataTable.Rows[index]["Discount_Percentage"] = this.discount1.ToString("N" + this.dir);
							}
							else
							{
								// The two percentages are joined with no separator between them.
								dataTable.Rows[index]["Discount_Percentage"] = this.discount1.ToString("N" + this.dir) + this.discount3.ToString("N" + this.dir);
							}
						}
						else
						{
							// Percentage mode stores the typed text itself, so "10+5" stays
							// readable as two stages.
							dataTable.Rows[index]["Discount_Percentage"] = this.txtDisc.Text.Trim();
						}
						// Discount holds the money value of both stages combined, formatted to two
						// decimals.
						dataTable.Rows[index]["Discount"] = this.caldiscount.ToString("0.00");
						dataTable.Rows[index]["VAT_Percentage"] = this.vat.ToString();
						// VAT, Taxable_Amt and NonTax_Amt are rounded to two decimals with
						// midpoints going to even. For split tax, VAT already equals the sum of
						// the two rounded parts.
						dataTable.Rows[index]["VAT"] = Math.Round(this.calVAT, 2, MidpointRounding.ToEven);
						dataTable.Rows[index]["Taxable_Amt"] = Math.Round(this.calTaxAmt, 2, MidpointRounding.ToEven);
						dataTable.Rows[index]["Tax_Code"] = this.taxcode;
						dataTable.Rows[index]["NonTax_Amt"] = Math.Round(this.nontax, 2, MidpointRounding.ToEven);
						// Item_Rate takes itemrateget as it is. It is kept apart from the Rate
						// column, which for inclusive pricing holds the backed-out whole-number
						// rate.
						dataTable.Rows[index]["Item_Rate"] = this.itemrateget;
						// Only "On Tax" lines carry the split percentages. Other lines store "NT"
						// and zero values for both parts.
						if (this.taxon == "On Tax")
						{
							dataTable.Rows[index]["ST"] = this.vat1;
							dataTable.Rows[index]["ST_Value"] = Math.Round(this.calVAT1, 2, MidpointRounding.ToEven);
							dataTable.Rows[index]["VT"] = this.vat2;
							dataTable.Rows[index]["VT_Value"] = Math.Round(this.calVAT2, 2, MidpointRounding.ToEven);
						}
						else
						{
							dataTable.Rows[index]["ST"] = "NT";
							dataTable.Rows[index]["ST_Value"] = "0.00";
							dataTable.Rows[index]["VT"] = "NT";
							dataTable.Rows[index]["VT_Value"] = "0.00";
						}
						// ITYPE is copied from intype for paid lines, while every free row written
						// by this method stores "I".
						dataTable.Rows[index]["ITYPE"] = this.intype;
						// CessPer and CessAmt are written for every paid line. A line whose tax
						// block was skipped gets a CessAmt of 0.
						dataTable.Rows[index]["CessPer"] = this.cessper;
						dataTable.Rows[index]["CessAmt"] = Math.Round(this.cessamt, 2, MidpointRounding.ToEven);
						// The sales person is read from txtSP on each write. A blank box stores an
						// empty name, while the commission is still computed from spcomm.
						dataTable.Rows[index]["SalePerson"] = this.txtSP.Text.Trim();
						dataTable.Rows[index]["SPCommPer"] = this.spcomm;
						dataTable.Rows[index]["SPCommAmt"] = this.spcommamt.ToString("0.00");
						// Purchase cost, supplier code and purchase tax are copied from the labels
						// as their shown text, with no conversion.
						dataTable.Rows[index]["Pur_Cost"] = this.lblLPurCost.Text;
						dataTable.Rows[index]["APur_Cost"] = this.lblPurCost.Text;
						dataTable.Rows[index]["IBSuppCode"] = this.lblsuppcode.Text;
						dataTable.Rows[index]["Pur_GST"] = this.lblPurGST.Text;
						// SUOM takes the unit chosen in the combo, MUOM takes the item's main unit
						// in uom, and UC takes the conversion factor used for the AU scaling
						// above.
						dataTable.Rows[index]["SUOM"] = this.cmbUOM.Text;
						dataTable.Rows[index]["MUOM"] = this.uom;
						dataTable.Rows[index]["UC"] = this.conversionunit;
						dataTable.Rows[index]["UnitType"] = this.lblUNITTYPE.Text;
					}
					else if (this.getbilltype.Equals("Hold"))
					{
						DataTable dataTable = this.dgvBILL.DataSource as DataTable;
						dataTable.AcceptChanges();
						dataTable.NewRow();
						dataTable.Rows[index]["Item_Code"] = this.txtCode.Text.Trim();
						dataTable.Rows[index]["Item_Description"] = this.txtDescription.Text.Trim();
						dataTable.Rows[index]["MRP"] = this.txtMRP.Text.Trim();
						if (this.stax == "Inclusive")
						{
							dataTable.Rows[index]["Rate"] = Math.Round((this.calTaxAmt + this.nontax) / this.newquan);
						}
						else
						{
							dataTable.Rows[index]["Rate"] = this.rate.ToString("N" + this.dirbrate);
						}
						dataTable.Rows[index]["Quantity"] = this.newquan;
						if (this.stax == "Inclusive")
						{
							dataTable.Rows[index]["SubTotal"] = Math.Round(this.calTaxAmt + this.nontax, 2, MidpointRounding.ToEven);
						}
						else
						{
							dataTable.Rows[index]["SubTotal"] = Math.Round(this.total, 2);
						}
						dataTable.Rows[index]["SerialNo"] = this.getserialno;
						dataTable.Rows[index]["NetAmount"] = this.subvalue.ToString("0.00");
						if (this.idisctype == "A - Amount")
						{
							if (this.discount3 == 0.0)
							{
								dataTable.Rows[index]["Discount_Percentage"] = this.discount1.ToString("N" + this.dir);
							}
							else
							{
								dataTable.Rows[index]["Discount_Percentage"] = this.discount1.ToString("N" + this.dir) + this.discount3.ToString("N" + this.dir);
							}
						}
						else
						{
							dataTable.Rows[index]["Discount_Percentage"] = this.txtDisc.Text.Trim();
						}
						dataTable.Rows[index]["Discount"] = this.caldiscount.ToString("0.00");
						dataTable.Rows[index]["VAT_Percentage"] = this.vat.ToString();
						dataTable.Rows[index]["VAT"] = Math.Round(this.calVAT, 2, MidpointRounding.ToEven);
						dataTable.Rows[index]["Taxable_Amt"] = Math.Round(this.calTaxAmt, 2, MidpointRounding.ToEven);
						dataTable.Rows[index]["Tax_Code"] = this.taxcode;
						dataTable.Rows[index]["NonTax_Amt"] = Math.Round(this.nontax, 2, MidpointRounding.ToEven);
						dataTable.Rows[index]["Item_Rate"] = this.itemrateget;
						if (this.taxon == "On Tax")
						{
							dataTable.Rows[index]["ST"] = this.vat1;
							dataTable.Rows[index]["ST_Value"] = Math.Round(this.calVAT1, 2, MidpointRounding.ToEven);
							dataTable.Rows[index]["VT"] = this.vat2;
							dataTable.Rows[index]["VT_Value"] = Math.Round(this.calVAT2, 2, MidpointRounding.ToEven);
						}
						else
						{
							dataTable.Rows[index]["ST"] = "NT";
							dataTable.Rows[index]["ST_Value"] = "0.00";
							dataTable.Rows[index]["VT"] = "NT";
							dataTable.Rows[index]["VT_Value"] = "0.00";
						}
						dataTable.Rows[index]["ITYPE"] = this.intype;
						dataTable.Rows[index]["CessPer"] = this.cessper;
						dataTable.Rows[index]["CessAmt"] = Math.Round(this.cessamt, 2, MidpointRounding.ToEven);
						dataTable.Rows[index]["SalePerson"] = this.txtSP.Text.Trim();
						dataTable.Rows[index]["SPCommPer"] = this.spcomm;
						dataTable.Rows[index]["SPCommAmt"] = this.spcommamt.ToString("0.00");
						dataTable.Rows[index]["Pur_Cost"] = this.lblLPurCost.Text;
						dataTable.Rows[index]["APur_Cost"] = this.lblPurCost.Text;
						dataTable.Rows[index]["IBSuppCode"] = this.lblsuppcode.Text;
						dataTable.Rows[index]["Pur_GST"] = this.lblPurGST.Text;
						dataTable.Rows[index]["SUOM"] = this.cmbUOM.Text;
						dataTable.Rows[index]["MUOM"] = this.uom;
						dataTable.Rows[index]["UC"] = this.conversionunit;
						dataTable.Rows[index]["UnitType"] = this.lblUNITTYPE.Text;
					}
					else
					{
						// Unbound grid. Cells are written directly by grid column name.
						lastRow = this.dgvBILL.Rows.Count - 1;
						this.dgvBILL["Item_Code", this.index].Value = this.txtCode.Text.Trim();
						this.dgvBILL["Item_Description", this.index].Value = this.txtDescription.Text.Trim();
						this.dgvBILL["Item_MRP", this.index].Value = this.txtMRP.Text.Trim();
						if (this.stax == "Inclusive")
						{
							// Example: an inclusive taxable amount of 84.74 for a quantity of 2
							// gives 42.37, which Math.Round without a digit count turns into 42.
							this.dgvBILL["Sub_Rate", this.index].Value = Math.Round((this.calTaxAmt + this.nontax) / this.newquan);
						}
						else
						{
							this.dgvBILL["Sub_Rate", this.index].Value = this.rate.ToString("N" + this.dirbrate);
						}
						this.dgvBILL["Item_Qty", this.index].Value = this.newquan;
						if (this.stax == "Inclusive")
						{
							this.dgvBILL["Sub_Total", this.index].Value = Math.Round(this.calTaxAmt + this.nontax, 2, MidpointRounding.ToEven);
						}
						else
						{
							this.dgvBILL["Sub_Total", this.index].Value = Math.Round(this.total, 2);
						}
						this.dgvBILL["Serial_No", this.index].Value = this.getserialno;
						this.dgvBILL["NetAmount", this.index].Value = this.subvalue.ToString("0.00");
						if (this.idisctype == "A - Amount")
						{
							if (this.discount3 == 0.0)
							{
								this.dgvBILL["Discount_Percentage", this.index].Value = this.discount1.ToString("N" + this.dir);
							}
							else
							{
								this.dgvBILL["Discount_Percentage", this.index].Value = this.discount1.ToString("N" + this.dir) + this.discount3.ToString("N" + this.dir);
							}
						}
						else
						{
							this.dgvBILL["Discount_Percentage", this.index].Value = this.txtDisc.Text.Trim();
						}
						this.dgvBILL["Discount", this.index].Value = this.caldiscount.ToString("0.00");
						this.dgvBILL["Tax_Percentage", this.index].Value = this.vat.ToString();
						this.dgvBILL["Tax", this.index].Value = Math.Round(this.calVAT, 2, MidpointRounding.ToEven);
						this.dgvBILL["Taxable_Amt", this.index].Value = Math.Round(this.calTaxAmt, 2, MidpointRounding.ToEven);
						this.dgvBILL["Tax_Code", this.index].Value = this.taxcode;
						this.dgvBILL["NonTax_Amt", this.index].Value = Math.Round(this.nontax, 2, MidpointRounding.ToEven);
						// round1 was set to 0 at the top, so this always stores 0.
						this.dgvBILL["Round_Value", this.index].Value = this.round1;
						this.dgvBILL["Item_Rate", this.index].Value = this.itemrateget;
						if (this.taxon == "On Tax")
						{
							// Where the table uses ST and VT, the grid names the two parts SGST
							// and CGST. vat1 goes to SGST and vat2 goes to CGST.
							this.dgvBILL["SGST_Per", this.index].Value = this.vat1;
							this.dgvBILL["SGST_Value", this.index].Value = Math.Round(this.calVAT1, 2, MidpointRounding.ToEven);
							this.dgvBILL["CGST_Per", this.index].Value = this.vat2;
							this.dgvBILL["CGST_Value", this.index].Value = Math.Round(this.calVAT2, 2, MidpointRounding.ToEven);
						}
						else
						{
							this.dgvBILL["SGST_Per", this.index].Value = "NT";
							this.dgvBILL["SGST_Value", this.index].Value = "0.00";
							this.dgvBILL["CGST_Per", this.index].Value = "NT";
							this.dgvBILL["CGST_Value", this.index].Value = "0.00";
						}
						this.dgvBILL["ITYPE", this.index].Value = this.intype;
						this.dgvBILL["CESS_Per", this.index].Value = this.cessper;
						this.dgvBILL["CESS_Value", this.index].Value = Math.Round(this.cessamt, 2, MidpointRounding.ToEven);
						// The sales person and commission are written from the current entry, so
						// editing a line replaces any commission it held before.
						this.dgvBILL["Sale_Person", this.index].Value = this.txtSP.Text.Trim();
						this.dgvBILL["COMM_Per", this.index].Value = this.spcomm;
						this.dgvBILL["COMM_Value", this.index].Value = this.spcommamt.ToString("0.00");
						this.dgvBILL["PurCost_L", this.index].Value = this.lblLPurCost.Text;
						this.dgvBILL["PurCost_A", this.index].Value = this.lblPurCost.Text;
						this.dgvBILL["Supplier_Code", this.index].Value = this.lblsuppcode.Text;
						this.dgvBILL["Pur_Tax", this.index].Value = this.lblPurGST.Text;
						this.dgvBILL["S_UOM", this.index].Value = this.cmbUOM.Text;
						this.dgvBILL["M_UOM", this.index].Value = this.uom;
						this.dgvBILL["U_C", this.index].Value = this.conversionunit;
						this.dgvBILL["UNIT_TYPE", this.index].Value = this.lblUNITTYPE.Text;
					}

					// Finds a free row for the promoted free item. If several match, the last one
					// wins, and its quantity goes into quan and its position into rowIndex.
					foreach (DataGridViewRow billRow in ((IEnumerable)this.dgvBILL.Rows))
					{
						// Every row needs non-null Item_Code and Item_Type values, because calling
						// ToString on a null cell value throws and ends the call through the
						// catch. code, quan and billtype are fields, so when no row matches they
						// keep what an earlier call left in them.
						if (billRow.Cells["Item_Code"].Value.ToString().Equals(this.freeitem) && billRow.Cells["Item_Type"].Value.ToString().Equals("Free"))
						{
							// rowIndex is a field. After this loop it points at the matched free
							// row, and that value is still there on the next call.
							rowIndex = billRow.Index;
							code = dgvBILL["Item_Code", rowIndex].Value.ToString();
							this.quan = Convert.ToDouble(this.dgvBILL["Item_Qty", rowIndex].Value.ToString());
							this.billtype = this.dgvBILL["Item_Type", rowIndex].Value.ToString();
						}
					}
					// The free-item logic runs only when this item has a promotion (ifqty set and
					// nonzero). billed is the paid quantity per free set, and fqty is the free
					// quantity per set.
					if (!string.IsNullOrEmpty(this.ifqty) && !(this.ifqty == "0"))
					{
						// A free row for the item already exists, so it is updated or removed
						// instead of a new one being added.
						if (code == this.freeitem && this.billtype == "Free")
						{
							// billed and fqty must both be non-empty and not "0" before any set is
							// counted. Excluding "0" keeps billed from being a zero divisor in the
							// set count below.
							if (!(this.billed == "0") && !string.IsNullOrEmpty(this.billed) && !(this.fqty == "0") && !string.IsNullOrEmpty(this.fqty))
							{
								// The free item's master record supplies the expiry rule. With no
								// matching row, the free line is left untouched.
								string query = "select Item_Code,Description,Rate,Expiry_Date,Expire from APOS_Item_Master where Item_Code=@Item_Code and Firm=@Firm and POS_Code=@POS_Code";
								// A new adapter and DataSet are created for every check and stored
								// in the shared da and ds fields. If the connection is closed,
								// Fill opens it and closes it again afterwards.
								this.da = new SqlDataAdapter(query, this.con);
								this.da.SelectCommand.Parameters.AddWithValue("@Item_Code", this.freeitem ?? string.Empty);
								this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
								this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.getposcode);
								this.ds = new DataSet();
								// Fill stores the result under the same table name that is read
								// back below, and only the first returned row is used.
								this.da.Fill(this.ds, "APOS_Item_Master");
								if (this.ds.Tables["APOS_Item_Master"].Rows.Count > 0)
								{
									// Expire is compared with "Y" exactly, so "y" or a value with
									// spaces counts as non-expiring.
									this.expire = this.ds.Tables["APOS_Item_Master"].Rows[0]["Expire"].ToString();
									// With Expire other than "Y" the expiry is set to tomorrow, so
									// the date test below always passes for a non-expiring item.
									if (this.expire == "Y")
									{
										// A DBNull Expiry_Date becomes an empty string.
										// DateTime.Parse of that text throws below, and the call
										// ends through the catch.
										this.fexpiry = this.ds.Tables["APOS_Item_Master"].Rows[0]["Expiry_Date"].ToString();
									}
									else
									{
										// These three steps build tomorrow's date at midnight as
										// text in the current culture. DateTime.Parse reads it
										// back in the same culture below.
										this.fexpiry = DateTime.Now.ToShortDateString();
										this.fexpiry = Convert.ToDateTime(this.fexpiry).ToString();
										this.fexpiry = Convert.ToDateTime(this.fexpiry).Date.AddDays(1.0).ToString();
									}
									// Integer division counts the completed sets. Example: billed
									// 3, qty 7 gives 2 sets, so the free quantity is 2*fqty.
									// A fractional quantity is cut down to whole units first, so
									// 2.5 becomes 2.
									int freeSets = Convert.ToInt32(Math.Floor(this.newquan)) / Convert.ToInt32(this.billed);
									// The comparison is by date only. The offer still applies on
									// its expiry day.
									if (!(DateTime.Parse(DateTime.Now.ToShortDateString()) > DateTime.Parse(this.fexpiry)))
									{
										// The quantity no longer reaches one set, so the free row
										// attached to this item is removed.
										if (freeSets == 0)
										{
											// This second search is narrower than the first,
											// because it also needs Free_With to equal the item
											// being entered. Since && stops early, Free_With is
											// read only from free rows of the promoted item.
											foreach (DataGridViewRow freeRow in ((IEnumerable)this.dgvBILL.Rows))
											{
												// The match is on code, type "Free" and Free_With
												// equal to this item, so free rows earned by other
												// items stay.
												if (freeRow.Cells["Item_Type"].Value.ToString().Equals("Free") && freeRow.Cells["Item_Code"].Value.ToString().Equals(this.freeitem) && freeRow.Cells["Free_With"].Value.ToString().Equals(this.txtCode.Text.Trim()))
												{
													rowIndex = freeRow.Index;
													freewith = dgvBILL["Free_With", rowIndex].Value.ToString();
												}
											}
											// freewith keeps its value from earlier calls when no
											// row matched. Removal depends on that value equalling
											// the current code.
											if (this.txtCode.Text.Trim() == this.freewith)
											{
												// RemoveAt uses the rowIndex left by the search, so
												// when several rows match, the last one is removed.
												// Example: a quantity lowered from 3 to 2 with
												// billed 3 gives freeSets 0 and removes the free
												// row.
												this.dgvBILL.Rows.RemoveAt(rowIndex);
											}
										}
										else
										{
											// freeSets*billed cannot exceed the quantity once it
											// is cut to whole units. Returning here would skip
											// the renumbering at the end.
											if (Convert.ToDouble(this.billed) * freeSets > this.newquan)
											{
												return;
											}
											// The free row is overwritten in full, with every
											// money column set to zero. The type "Free" keeps it
											// findable by the free-row searches.
											if (this.cmbOType.Text.Trim().Equals("O-Order", StringComparison.InvariantCultureIgnoreCase) || this.cmbOType.Text.Trim().Equals("E-Estimate", StringComparison.InvariantCultureIgnoreCase))
											{
												DataTable dataTable = this.dgvBILL.DataSource as DataTable;
												// Order and estimate tables use the column name
												// FreeWith, while held bills use Free_With. Each
												// branch must keep its own spelling.
												dataTable.Rows[rowIndex]["Item_Code"] = this.freeitem;
												dataTable.Rows[rowIndex]["Item_Description"] = this.fdescription;
												dataTable.Rows[rowIndex]["MRP"] = "0.00";
												// frate is stored as the shown rate, while SubTotal,
												// NetAmount and every tax column are zero.
												dataTable.Rows[rowIndex]["Rate"] = this.frate;
												// The free quantity is stored as text. Example: fqty
												// 1 with 2 sets gives "2".
												dataTable.Rows[rowIndex]["Quantity"] = (Convert.ToDouble(this.fqty) * freeSets).ToString();
												dataTable.Rows[rowIndex]["SubTotal"] = "0";
												dataTable.Rows[rowIndex]["SerialNo"] = "";
												dataTable.Rows[rowIndex]["NetAmount"] = "0";
												dataTable.Rows[rowIndex]["Discount_Percentage"] = "0";
												dataTable.Rows[rowIndex]["Discount"] = "0";
												dataTable.Rows[rowIndex]["VAT_Percentage"] = "0";
												dataTable.Rows[rowIndex]["VAT"] = "0";
												dataTable.Rows[rowIndex]["Taxable_Amt"] = "0";
												dataTable.Rows[rowIndex]["Tax_Code"] = "NT";
												dataTable.Rows[rowIndex]["Type"] = "Free";
												dataTable.Rows[rowIndex]["FreeWith"] = this.txtCode.Text.Trim();
												dataTable.Rows[rowIndex]["Item_Rate"] = "0";
												dataTable.Rows[rowIndex]["ST"] = "NT";
												dataTable.Rows[rowIndex]["ST_Value"] = "0.00";
												dataTable.Rows[rowIndex]["VT"] = "NT";
												dataTable.Rows[rowIndex]["VT_Value"] = "0.00";
												dataTable.Rows[rowIndex]["ITYPE"] = "I";
												dataTable.Rows[rowIndex]["CessPer"] = "0";
												dataTable.Rows[rowIndex]["CessAmt"] = "0";
												dataTable.Rows[rowIndex]["SalePerson"] = "";
												dataTable.Rows[rowIndex]["SPCommPer"] = "";
												dataTable.Rows[rowIndex]["SPCommAmt"] = "";
												dataTable.Rows[rowIndex]["Pur_Cost"] = "0.00";
												dataTable.Rows[rowIndex]["APur_Cost"] = "0.00";
												dataTable.Rows[rowIndex]["IBSuppCode"] = "";
												dataTable.Rows[rowIndex]["Pur_GST"] = "NT";
												dataTable.Rows[rowIndex]["SUOM"] = this.fuom;
												dataTable.Rows[rowIndex]["MUOM"] = this.fuom;
												// UnitType "MU" with UC "0" differs from paid lines,
												// which copy lblUNITTYPE and conversionunit.
												dataTable.Rows[rowIndex]["UC"] = "0";
												dataTable.Rows[rowIndex]["UnitType"] = "MU";
											}
											else if (this.getbilltype.Equals("Hold"))
											{
												// The held-bill branch writes the same values as the
												// order branch, except for the spelling of the
												// free-with column.
												DataTable dataTable = this.dgvBILL.DataSource as DataTable;
												dataTable.Rows[rowIndex]["Item_Code"] = this.freeitem;
												dataTable.Rows[rowIndex]["Item_Description"] = this.fdescription;
												dataTable.Rows[rowIndex]["MRP"] = "0.00";
												dataTable.Rows[rowIndex]["Rate"] = this.frate;
												dataTable.Rows[rowIndex]["Quantity"] = (Convert.ToDouble(this.fqty) * freeSets).ToString();
												dataTable.Rows[rowIndex]["SubTotal"] = "0";
												dataTable.Rows[rowIndex]["SerialNo"] = "";
												dataTable.Rows[rowIndex]["NetAmount"] = "0";
												dataTable.Rows[rowIndex]["Discount_Percentage"] = "0";
												dataTable.Rows[rowIndex]["Discount"] = "0";
												dataTable.Rows[rowIndex]["VAT_Percentage"] = "0";
												dataTable.Rows[rowIndex]["VAT"] = "0";
												dataTable.Rows[rowIndex]["Taxable_Amt"] = "0";
												dataTable.Rows[rowIndex]["Tax_Code"] = "NT";
												dataTable.Rows[rowIndex]["Type"] = "Free";
												dataTable.Rows[rowIndex]["Free_With"] = this.txtCode.Text.Trim();
												dataTable.Rows[rowIndex]["Item_Rate"] = "0";
												dataTable.Rows[rowIndex]["ST"] = "NT";
												dataTable.Rows[rowIndex]["ST_Value"] = "0.00";
												dataTable.Rows[rowIndex]["VT"] = "NT";
												dataTable.Rows[rowIndex]["VT_Value"] = "0.00";
												dataTable.Rows[rowIndex]["ITYPE"] = "I";
												dataTable.Rows[rowIndex]["CessPer"] = "0";
												dataTable.Rows[rowIndex]["CessAmt"] = "0";
												dataTable.Rows[rowIndex]["SalePerson"] = "";
												dataTable.Rows[rowIndex]["SPCommPer"] = "";
												dataTable.Rows[rowIndex]["SPCommAmt"] = "";
												dataTable.Rows[rowIndex]["Pur_Cost"] = "0.00";
												dataTable.Rows[rowIndex]["APur_Cost"] = "0.00";
												dataTable.Rows[rowIndex]["IBSuppCode"] = "";
												dataTable.Rows[rowIndex]["Pur_GST"] = "NT";
												dataTable.Rows[rowIndex]["SUOM"] = this.fuom;
												dataTable.Rows[rowIndex]["MUOM"] = this.fuom;
												dataTable.Rows[rowIndex]["UC"] = "0";
												dataTable.Rows[rowIndex]["UnitType"] = "MU";
											}
											else
											{
												// The unbound grid names the type column Item_Type,
												// which is the column the free-row searches read,
												// while the bound tables write Type.
												dgvBILL["Item_Code", rowIndex].Value = this.freeitem;
												this.dgvBILL["Item_Description", rowIndex].Value = this.fdescription;
												this.dgvBILL["Item_MRP", rowIndex].Value = "0.00";
												this.dgvBILL["Sub_Rate", rowIndex].Value = this.frate;
												// Example: fqty 1 and newquan 7 with billed 3 give 2
												// sets and a free quantity of "2".
												this.dgvBILL["Item_Qty", rowIndex].Value = (Convert.ToDouble(this.fqty) * freeSets).ToString();
												this.dgvBILL["Sub_Total", rowIndex].Value = "0";
												this.dgvBILL["Serial_No", rowIndex].Value = "";
												this.dgvBILL["NetAmount", rowIndex].Value = "0";
												this.dgvBILL["Discount_Percentage", rowIndex].Value = "0";
												this.dgvBILL["Tax_Percentage", rowIndex].Value = "0";
												this.dgvBILL["Discount", rowIndex].Value = "0";
												this.dgvBILL["Tax", rowIndex].Value = "0";
												this.dgvBILL["Taxable_Amt", rowIndex].Value = "0";
												this.dgvBILL["Tax_Code", rowIndex].Value = "NT";
												this.dgvBILL["Item_Type", rowIndex].Value = "Free";
												this.dgvBILL["Free_With", rowIndex].Value = this.txtCode.Text.Trim();
												this.dgvBILL["Item_Rate", rowIndex].Value = "0";
												this.dgvBILL["SGST_Per", rowIndex].Value = "NT";
												this.dgvBILL["SGST_Value", rowIndex].Value = "0.00";
												this.dgvBILL["CGST_Per", rowIndex].Value = "NT";
												this.dgvBILL["CGST_Value", rowIndex].Value = "0.00";
												this.dgvBILL["ITYPE", rowIndex].Value = "I";
												this.dgvBILL["CESS_Per", rowIndex].Value = "0";
												this.dgvBILL["CESS_Value", rowIndex].Value = "0";
												this.dgvBILL["Sale_Person", rowIndex].Value = "";
												this.dgvBILL["COMM_Per", rowIndex].Value = "";
												this.dgvBILL["COMM_Value", rowIndex].Value = "";
												this.dgvBILL["PurCost_L", rowIndex].Value = "0.00";
												this.dgvBILL["PurCost_A", rowIndex].Value = "0.00";
												this.dgvBILL["Supplier_Code", rowIndex].Value = "";
												this.dgvBILL["Pur_Tax", rowIndex].Value = "NT";
												this.dgvBILL["S_UOM", rowIndex].Value = this.fuom;
												this.dgvBILL["M_UOM", rowIndex].Value = this.fuom;
												this.dgvBILL["U_C", rowIndex].Value = "0";
												this.dgvBILL["UNIT_TYPE", rowIndex].Value = "MU";
											}
										}
									}
								}
							}
						}
						else if (!(this.billed == "0") && !string.IsNullOrEmpty(this.billed) && !string.IsNullOrEmpty(this.fqty) && !(this.fqty == "0"))
						{
							// No free row for this item exists yet, so after the same expiry and
							// set checks a new one is appended instead of updated.
							string query = "select Item_Code,Description,Rate,Expiry_Date,Expire from APOS_Item_Master where Item_Code=@Item_Code and Firm=@Firm and POS_Code=@POS_Code";
							this.da = new SqlDataAdapter(query, this.con);
							this.da.SelectCommand.Parameters.AddWithValue("@Item_Code", this.freeitem ?? string.Empty);
							this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
							this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.getposcode);
							this.ds = new DataSet();
							this.da.Fill(this.ds, "APOS_Item_Master");
							if (this.ds.Tables["APOS_Item_Master"].Rows.Count > 0)
							{
								this.expire = this.ds.Tables["APOS_Item_Master"].Rows[0]["Expire"].ToString();
								if (this.expire == "Y")
								{
									this.fexpiry = this.ds.Tables["APOS_Item_Master"].Rows[0]["Expiry_Date"].ToString();
								}
								else
								{
									this.fexpiry = DateTime.Now.ToShortDateString();
									this.fexpiry = Convert.ToDateTime(this.fexpiry).ToString();
									this.fexpiry = Convert.ToDateTime(this.fexpiry).Date.AddDays(1.0).ToString();
								}
								// The set count uses whole units, as above. Example: newquan 4.8
								// with billed 2 is cut to 4 and gives 2 sets.
								int freeSets = Convert.ToInt32(Math.Floor(this.newquan)) / Convert.ToInt32(this.billed);
								// Adds nothing before the first full set or after expiry.
								if (!(DateTime.Parse(DateTime.Now.ToShortDateString()) > DateTime.Parse(this.fexpiry)) && freeSets != 0)
								{
									if (Convert.ToDouble(this.billed) * freeSets > this.newquan)
									{
										return;
									}
									if (this.cmbOType.Text.Trim().Equals("O-Order", StringComparison.InvariantCultureIgnoreCase) || this.cmbOType.Text.Trim().Equals("E-Estimate", StringComparison.InvariantCultureIgnoreCase))
									{
										DataTable dataTable = this.dgvBILL.DataSource as DataTable;
										DataRow dataRow = dataTable.NewRow();
										// S_No is taken from txtSNo for now. The renumbering at
										// the end of this path replaces it with the row's
										// position.
										dataRow["S_No"] = this.txtSNo.Text.Trim();
										dataRow["Item_Code"] = this.freeitem;
										dataRow["Item_Description"] = this.fdescription;
										dataRow["MRP"] = "0.00";
										dataRow["Rate"] = this.frate;
										dataRow["Quantity"] = (Convert.ToDouble(this.fqty) * freeSets).ToString();
										dataRow["SubTotal"] = "0";
										dataRow["SerialNo"] = "";
										dataRow["NetAmount"] = "0";
										dataRow["Discount_Percentage"] = "0";
										dataRow["Discount"] = "0";
										dataRow["VAT_Percentage"] = "0";
										dataRow["VAT"] = "0";
										dataRow["Taxable_Amt"] = "0";
										dataRow["Tax_Code"] = "NT";
										dataRow["Type"] = "Free";
										dataRow["FreeWith"] = this.txtCode.Text.Trim();
										dataRow["NonTax_Amt"] = "0.00";
										dataRow["Item_Rate"] = "0.00";
										dataRow["ST"] = "NT";
										dataRow["ST_Value"] = "0.00";
										dataRow["VT"] = "NT";
										dataRow["VT_Value"] = "0.00";
										dataRow["ITYPE"] = "I";
										dataRow["CessPer"] = "0";
										dataRow["CessAmt"] = "0";
										dataRow["SalePerson"] = "";
										dataRow["SPCommPer"] = "";
										dataRow["SPCommAmt"] = "";
										dataRow["Pur_Cost"] = "0.00";
										dataRow["APur_Cost"] = "0.00";
										dataRow["IBSuppCode"] = "";
										dataRow["Pur_GST"] = "NT";
										dataRow["SUOM"] = this.fuom;
										dataRow["MUOM"] = this.fuom;
										dataRow["UC"] = "0";
										dataRow["UnitType"] = "MU";
										// Adding the row to the bound table is what makes it
										// appear in the grid for the renumbering loop to reach.
										dataTable.Rows.Add(dataRow);
									}
									else if (this.getbilltype == "Hold")
									{
										DataTable dataTable = this.dgvBILL.DataSource as DataTable;
										DataRow dataRow = dataTable.NewRow();
										dataRow["S_No"] = this.txtSNo.Text.Trim();
										dataRow["Item_Code"] = this.freeitem;
										dataRow["Item_Description"] = this.fdescription;
										dataRow["MRP"] = "0.00";
										dataRow["Rate"] = this.frate;
										dataRow["Quantity"] = (Convert.ToDouble(this.fqty) * freeSets).ToString();
										dataRow["SubTotal"] = "0";
										dataRow["SerialNo"] = "";
										dataRow["NetAmount"] = "0";
										dataRow["Discount_Percentage"] = "0";
										dataRow["Discount"] = "0";
										dataRow["VAT_Percentage"] = "0";
										dataRow["VAT"] = "0";
										dataRow["Taxable_Amt"] = "0";
										dataRow["Tax_Code"] = "NT";
										dataRow["Type"] = "Free";
										dataRow["Free_With"] = this.txtCode.Text.Trim();
										dataRow["NonTax_Amt"] = "0.00";
										dataRow["Round_Value"] = "0.00";
										dataRow["Item_Rate"] = "0.00";
										dataRow["ST"] = "NT";
										dataRow["ST_Value"] = "0.00";
										dataRow["VT"] = "NT";
										dataRow["VT_Value"] = "0.00";
										dataRow["ITYPE"] = "I";
										dataRow["CessPer"] = "0";
										dataRow["CessAmt"] = "0";
										dataRow["SalePerson"] = "";
										dataRow["SPCommPer"] = "";
										dataRow["SPCommAmt"] = "";
										dataRow["Pur_Cost"] = "0.00";
										dataRow["APur_Cost"] = "0.00";
										dataRow["IBSuppCode"] = "";
										dataRow["Pur_GST"] = "NT";
										dataRow["SUOM"] = this.fuom;
										dataRow["MUOM"] = this.fuom;
										dataRow["UC"] = "0";
										dataRow["UnitType"] = "MU";
										dataTable.Rows.Add(dataRow);
									}
									else
									{
										// Rows.Add appends an empty row, and Count - 1 then
										// addresses it. This holds only when the grid shows no
										// blank new-row line at the bottom.
										this.dgvBILL.Rows.Add();
										lastRow = this.dgvBILL.Rows.Count - 1;
										this.dgvBILL["S_No", lastRow].Value = this.txtSNo.Text.Trim();
										this.dgvBILL["Item_Code", lastRow].Value = this.freeitem;
										this.dgvBILL["Item_Description", lastRow].Value = this.fdescription;
										this.dgvBILL["Item_MRP", lastRow].Value = "0.00";
										this.dgvBILL["Sub_Rate", lastRow].Value = this.frate;
										this.dgvBILL["Item_Qty", lastRow].Value = (Convert.ToDouble(this.fqty) * freeSets).ToString();
										this.dgvBILL["Sub_Total", lastRow].Value = "0";
										this.dgvBILL["Serial_No", lastRow].Value = "";
										this.dgvBILL["NetAmount", lastRow].Value = "0";
										// Column index 11 is written by position and depends on
										// the grid's column order.
										this.dgvBILL[11, lastRow].Value = "0";
										this.dgvBILL["Discount_Percentage", lastRow].Value = "0";
										this.dgvBILL["Tax_Percentage", lastRow].Value = "0";
										this.dgvBILL["Discount", lastRow].Value = "0";
										this.dgvBILL["Tax", lastRow].Value = "0";
										this.dgvBILL["Taxable_Amt", lastRow].Value = "0";
										this.dgvBILL["Tax_Code", lastRow].Value = "NT";
										this.dgvBILL["Item_Type", lastRow].Value = "Free";
										this.dgvBILL["Free_With", lastRow].Value = this.txtCode.Text.Trim();
										this.dgvBILL["NonTax_Amt", lastRow].Value = "0.00";
										this.dgvBILL["Round_Value", lastRow].Value = "0.00";
										this.dgvBILL["Item_Rate", lastRow].Value = "0.00";
										this.dgvBILL["SGST_Per", lastRow].Value = "NT";
										this.dgvBILL["SGST_Value", lastRow].Value = "0.00";
										this.dgvBILL["CGST_Per", lastRow].Value = "NT";
										this.dgvBILL["CGST_Value", lastRow].Value = "0.00";
										this.dgvBILL["ITYPE", lastRow].Value = "I";
										this.dgvBILL["CESS_Per", lastRow].Value = "0";
										this.dgvBILL["CESS_Value", lastRow].Value = "0";
										this.dgvBILL["Sale_Person", lastRow].Value = "";
										this.dgvBILL["COMM_Per", lastRow].Value = "";
										this.dgvBILL["COMM_Value", lastRow].Value = "";
										this.dgvBILL["PurCost_L", lastRow].Value = "0.00";
										this.dgvBILL["PurCost_A", lastRow].Value = "0.00";
										this.dgvBILL["Supplier_Code", lastRow].Value = "";
										this.dgvBILL["Pur_Tax", lastRow].Value = "NT";
										this.dgvBILL["S_UOM", lastRow].Value = this.fuom;
										this.dgvBILL["M_UOM", lastRow].Value = this.fuom;
										this.dgvBILL["U_C", lastRow].Value = "0";
										this.dgvBILL["UNIT_TYPE", lastRow].Value = "MU";
									}
								}
							}
						}
					}
					// Renumbers S_No as 1..n in grid order after any insert or removal. txtSNo
					// ends as n+1, ready for the next line.
					this.count = 1;
					for (int i = 0; i < this.dgvBILL.Rows.Count; i++)
					{
						this.dgvBILL.Rows[i].Cells["S_No"].Value = this.count.ToString();
						this.count++;
						this.txtSNo.Text = this.count.ToString();
					}
				}
				else if (this.rowIndex == -1)
				{
					// The add path reads the spin box straight into a double and keeps it in
					// quantity. newquan and quan are left as they were.
					this.quantity = Convert.ToDouble(this.numericUpDown1.Value);
					// As on the edit path, an unreadable rate throws here before anything is
					// added, so no partial line appears.
					this.rate = Convert.ToDouble(this.txtRate.Text.Trim());
					if (this.lblUNITTYPE.Text.Equals("AU"))
					{
						this.rate /= this.conversionunit;
					}
					this.total = Convert.ToDouble(this.rate * this.quantity);
					// From here to the tax block the discount rules match the edit path, with
					// quantity used in place of newquan for per-unit amounts.
					this.GETQUANTDISC(this.quantity);
					if (this.idisctype == "A - Amount")
					{
						if (string.IsNullOrEmpty(this.txtDisc.Text.Trim()))
						{
							this.discount1 = 0.0;
							this.discount3 = 0.0;
						}
						else if (this.lid == "True")
						{
							if (this.txtDisc.Text.Contains("+"))
							{
								// Example with lid "True": quantity 2, total 50 and text "5+10"
								// give 10 off. discount1 is then 20% and discount3 is 10%, for a
								// caldiscount of 10 + 40*10% = 14.
								this.discount4 = 100.0 - (this.total - this.quantity * Convert.ToDouble(this.txtDisc.Text.Trim().Substring(0, this.txtDisc.Text.Trim().IndexOf("+")))) / this.total * 100.0;
								this.discount1 = this.discount4;
								this.discount3 = Convert.ToDouble(this.txtDisc.Text.Trim().Substring(this.txtDisc.Text.Trim().IndexOf("+") + 1));
								if (string.IsNullOrEmpty(this.discount3.ToString()))
								{
									this.discount3 = 0.0;
								}
								else
								{
									this.discount3 = Convert.ToDouble(this.txtDisc.Text.Trim().Substring(this.txtDisc.Text.Trim().IndexOf("+") + 1));
								}
							}
							else
							{
								if (this.total == 0.0 || this.total == 0.0)
								{
									this.discount4 = 0.0;
								}
								else
								{
									// Example: quantity 5, total 250 and an amount of 2 per unit
									// give 10 off, which is 4%.
									this.discount4 = 100.0 - (this.total - this.quantity * Convert.ToDouble(this.txtDisc.Text.Trim())) / this.total * 100.0;
								}
								this.discount1 = Convert.ToDouble(this.discount4.ToString("N" + this.dir));
								this.discount3 = 0.0;
							}
						}
						else if (this.txtDisc.Text.Contains("+"))
						{
							this.discount4 = 100.0 - (this.total - Convert.ToDouble(this.txtDisc.Text.Trim().Substring(0, this.txtDisc.Text.Trim().IndexOf("+")))) / this.total * 100.0;
							this.discount1 = this.discount4;
							this.discount3 = Convert.ToDouble(this.txtDisc.Text.Trim().Substring(this.txtDisc.Text.Trim().IndexOf("+") + 1));
							if (string.IsNullOrEmpty(this.discount3.ToString()))
							{
								this.discount3 = 0.0;
							}
							else
							{
								this.discount3 = Convert.ToDouble(this.txtDisc.Text.Trim().Substring(this.txtDisc.Text.Trim().IndexOf("+") + 1));
							}
						}
						else
						{
							if (this.total == 0.0 || this.total == 0.0)
							{
								this.discount4 = 0.0;
							}
							else
							{
								// Example: a total of 80 with an amount of 8 on the whole line
								// gives 10%.
								this.discount4 = 100.0 - (this.total - Convert.ToDouble(this.txtDisc.Text.Trim())) / this.total * 100.0;
							}
							this.discount1 = Convert.ToDouble(this.discount4.ToString("N" + this.dir));
							this.discount3 = 0.0;
						}
					}
					else if (string.IsNullOrEmpty(this.txtDisc.Text.Trim()))
					{
						this.discount1 = 0.0;
						this.discount3 = 0.0;
					}
					else if (this.txtDisc.Text.Contains("+"))
					{
						this.discount1 = Convert.ToDouble(this.txtDisc.Text.Trim().Substring(0, this.txtDisc.Text.Trim().IndexOf("+")));
						this.discount3 = Convert.ToDouble(this.txtDisc.Text.Trim().Substring(this.txtDisc.Text.Trim().IndexOf("+") + 1));
						if (string.IsNullOrEmpty(this.discount3.ToString()))
						{
							this.discount3 = 0.0;
						}
						else
						{
							this.discount3 = Convert.ToDouble(this.txtDisc.Text.Trim().Substring(this.txtDisc.Text.Trim().IndexOf("+") + 1));
						}
					}
					else
					{
						this.discount1 = Convert.ToDouble(this.txtDisc.Text.Trim());
						this.discount3 = 0.0;
					}
					this.caldiscount = 0.0;
					// Example: total 250 with discount1 4 and discount3 0 gives caldiscount1 10,
					// caldiscount2 240 and caldiscount 10.
					this.caldiscount1 = Convert.ToDouble(this.total * this.discount1 / 100.0);
					this.caldiscount2 = Convert.ToDouble(this.total - this.caldiscount1);
					this.caldiscount = Convert.ToDouble(this.caldiscount2 * this.discount3 / 100.0) + this.caldiscount1;
					this.calTaxAmt = 0.0;
					this.fcaltaxamt = 0.0;
					this.calVAT = 0.0;
					this.calVAT1 = 0.0;
					this.calVAT2 = 0.0;
					this.nontax = 0.0;
					this.gettt = 0.0;
					this.cessamt = 0.0;
					// The tax block repeats the edit path's rules and reads only total,
					// caldiscount and the form's tax fields. A new line and an edited line with
					// the same inputs therefore get the same figures.
					if (this.cumtype == "Percentage")
					{
						if (this.taxon == "On Value")
						{
							if (this.stax == "Extra")
							{
								this.calTaxAmt = this.total;
								this.calVAT = this.total * this.vat / 100.0;
								cessamt = this.total * cessper / 100.0;
							}
							if (this.stax == "Inclusive")
							{
								// Example: total 236, vat 18 and cessper 0 give calTaxAmt 200 and
								// calVAT 36.
								this.calTaxAmt = this.total / (100.0 + this.vat + this.cessper) * 100.0;
								this.calVAT = this.calTaxAmt * this.vat / 100.0;
								cessamt = this.calTaxAmt * cessper / 100.0;
							}
						}
						if (this.taxon == "On Discounted Value")
						{
							if (this.stax == "Extra")
							{
								// Example: total 250, caldiscount 10 and vat 5 give calTaxAmt 240
								// and calVAT 12.
								this.calTaxAmt = this.total - this.caldiscount;
								this.calVAT = this.calTaxAmt * this.vat / 100.0;
								cessamt = this.calTaxAmt * cessper / 100.0;
							}
							if (this.stax == "Inclusive")
							{
								this.gettt = this.total - this.caldiscount;
								this.calTaxAmt = this.gettt / (100.0 + this.vat + this.cessper) * 100.0;
								this.calVAT = this.calTaxAmt * this.vat / 100.0;
								cessamt = this.calTaxAmt * cessper / 100.0;
							}
						}
						if (this.taxon == "On Tax")
						{
							if (this.taxon1 == "On Value")
							{
								if (this.stax == "Extra")
								{
									this.calTaxAmt = this.total;
									this.calVAT1 = this.calTaxAmt * this.vat1 / 100.0;
									this.calVAT2 = this.calTaxAmt * this.vat2 / 100.0;
									cessamt = this.calTaxAmt * cessper / 100.0;
									// Example: a base of 250 with vat1 and vat2 at 2.5 gives 6.25
									// for each part, so calVAT is 12.50.
									calVAT = Math.Round(this.calVAT1, 2, MidpointRounding.ToEven) + Math.Round(this.calVAT2, 2, MidpointRounding.ToEven);
								}
								if (this.stax == "Inclusive")
								{
									this.calTaxAmt = this.total / (100.0 + this.vat + this.cessper) * 100.0;
									this.calVAT1 = this.calTaxAmt * this.vat1 / 100.0;
									this.calVAT2 = this.calTaxAmt * this.vat2 / 100.0;
									cessamt = this.calTaxAmt * cessper / 100.0;
									calVAT = Math.Round(this.calVAT1, 2, MidpointRounding.ToEven) + Math.Round(this.calVAT2, 2, MidpointRounding.ToEven);
								}
							}
							if (this.taxon1 == "On Discounted Value")
							{
								if (this.stax == "Extra")
								{
									this.calTaxAmt = this.total - this.caldiscount;
									this.calVAT1 = this.calTaxAmt * this.vat1 / 100.0;
									this.calVAT2 = this.calTaxAmt * this.vat2 / 100.0;
									cessamt = this.calTaxAmt * cessper / 100.0;
									this.calVAT = Math.Round(this.calVAT1, 2, MidpointRounding.ToEven) + Math.Round(this.calVAT2, 2, MidpointRounding.ToEven);
								}
								if (this.stax == "Inclusive")
								{
									this.gettt = this.total - this.caldiscount;
									this.calTaxAmt = this.gettt / (100.0 + this.vat + this.cessper) * 100.0;
									this.calVAT1 = this.calTaxAmt * this.vat1 / 100.0;
									this.calVAT2 = this.calTaxAmt * this.vat2 / 100.0;
									cessamt = this.calTaxAmt * cessper / 100.0;
									// Example: gettt 236 with vat 18 and vat1 and vat2 at 9 gives
									// a base of 200 and parts of 18.00 each. calTaxAmt stays 236 -
									// 36 = 200 when nothing needs rounding.
									this.calTaxAmt = Math.Round(this.gettt, 2, MidpointRounding.ToEven) - (Math.Round(this.calVAT1, 2, MidpointRounding.ToEven) + Math.Round(this.calVAT2, 2, MidpointRounding.ToEven) + Math.Round(cessamt, 2, MidpointRounding.ToEven));
									calVAT = Math.Round(this.calVAT1, 2, MidpointRounding.ToEven) + Math.Round(this.calVAT2, 2, MidpointRounding.ToEven);
								}
							}
						}
					}
					if (this.stax == "Inclusive")
					{
						// Example: 200 + 36 + 0 gives a net of 236.00, the same as the discounted
						// gross when no rounding is involved.
						this.value = this.calTaxAmt + this.calVAT + cessamt;
						this.subvalue1 = this.value.ToString("0.00");
					}
					else
					{
						this.value = this.total - this.caldiscount + this.calVAT + cessamt;
						this.subvalue1 = this.value.ToString("0.00");
					}
					this.subvalue = Convert.ToDouble(this.subvalue1);
					if (this.Structaxtype.Equals("T-Taxable"))
					{
						this.nontax = 0.0;
					}
					if (this.Structaxtype.Equals("N-NonTaxable"))
					{
						this.nontax = this.calTaxAmt;
						this.calTaxAmt = 0.0;
					}
					if (this.commpercal == "A")
					{
						this.spcommamt = this.subvalue * this.spcomm / 100.0;
					}
					else
					{
						spcommamt = (this.calTaxAmt + nontax) * this.spcomm / 100.0;
					}
					if (this.cmbOType.Text.Trim().Equals("O-Order", StringComparison.InvariantCultureIgnoreCase) || this.cmbOType.Text.Trim().Equals("E-Estimate", StringComparison.InvariantCultureIgnoreCase))
					{
						// For a new order or estimate line, a fresh DataRow is filled and then
						// appended. NewRow only creates the row with the table's columns and
						// defaults.
						DataTable dataTable = this.dgvBILL.DataSource as DataTable;
						DataRow dataRow = dataTable.NewRow();
						// txtSNo holds the next serial set by the previous call. The new row's
						// S_No is that number until the step below recomputes it.
						dataRow["S_No"] = this.txtSNo.Text.Trim();
						dataRow["Item_Code"] = this.txtCode.Text.Trim();
						dataRow["Item_Description"] = this.txtDescription.Text.Trim();
						dataRow["MRP"] = this.txtMRP.Text.Trim();
						if (this.stax == "Inclusive")
						{
							// Uses quantity from the spin box. A zero quantity would divide by
							// zero here.
							dataRow["Rate"] = Math.Round((this.calTaxAmt + this.nontax) / this.quantity);
						}
						else
						{
							dataRow["Rate"] = this.rate.ToString("N" + this.dirbrate);
						}
						// The quantity is stored as the control's decimal text, not as the double
						// used for pricing.
						dataRow["Quantity"] = this.numericUpDown1.Value.ToString();
						if (this.stax == "Inclusive")
						{
							dataRow["SubTotal"] = Math.Round(this.calTaxAmt + this.nontax, 2, MidpointRounding.ToEven);
						}
						else
						{
							dataRow["SubTotal"] = Math.Round(this.total, 2);
						}
						dataRow["SerialNo"] = this.getserialno;
						dataRow["NetAmount"] = this.subvalue.ToString("0.00");
						if (this.idisctype == "A - Amount")
						{
							if (this.discount3 == 0.0)
							{
								dataRow["Discount_Percentage"] = this.discount1.ToString("N" + this.dir);
							}
							else
							{
								dataRow["Discount_Percentage"] = this.discount1.ToString("N" + this.dir) + this.discount3.ToString("N" + this.dir);
							}
						}
						else
						{
							dataRow["Discount_Percentage"] = this.txtDisc.Text.Trim();
						}
						dataRow["Discount"] = this.caldiscount.ToString("0.00");
						dataRow["VAT_Percentage"] = this.vat.ToString();
						dataRow["VAT"] = Math.Round(this.calVAT, 2, MidpointRounding.ToEven);
						dataRow["Taxable_Amt"] = Math.Round(this.calTaxAmt, 2, MidpointRounding.ToEven);
						dataRow["Tax_Code"] = this.taxcode;
						// New paid rows are typed "Billed", which keeps them out of the free-row
						// search above.
						dataRow["Type"] = "Billed";
						dataRow["NonTax_Amt"] = Math.Round(this.nontax, 2, MidpointRounding.ToEven);
						// Paid lines copy itemrateget, while the free rows written by this method
						// store "0.00".
						dataRow["Item_Rate"] = this.itemrateget;
						if (this.taxon == "On Tax")
						{
							dataRow["ST"] = this.vat1;
							dataRow["ST_Value"] = Math.Round(this.calVAT1, 2, MidpointRounding.ToEven);
							dataRow["VT"] = this.vat2;
							dataRow["VT_Value"] = Math.Round(this.calVAT2, 2, MidpointRounding.ToEven);
						}
						else
						{
							dataRow["ST"] = "NT";
							dataRow["ST_Value"] = "0.00";
							dataRow["VT"] = "NT";
							dataRow["VT_Value"] = "0.00";
						}
						dataRow["ITYPE"] = this.intype;
						dataRow["CessPer"] = this.cessper;
						dataRow["CessAmt"] = Math.Round(this.cessamt, 2, MidpointRounding.ToEven);
						dataRow["SalePerson"] = this.txtSP.Text.Trim();
						dataRow["SPCommPer"] = this.spcomm;
						dataRow["SPCommAmt"] = this.spcommamt.ToString("0.00");
						dataRow["Pur_Cost"] = this.lblLPurCost.Text;
						dataRow["APur_Cost"] = this.lblPurCost.Text;
						dataRow["IBSuppCode"] = this.lblsuppcode.Text;
						dataRow["Pur_GST"] = this.lblPurGST.Text;
						dataRow["SUOM"] = this.cmbUOM.Text;
						dataRow["MUOM"] = this.uom;
						dataRow["UC"] = this.conversionunit;
						dataRow["UnitType"] = this.lblUNITTYPE.Text;
						// Once the row is added to the table, the binding shows it in the grid,
						// where the S_No search below reads it.
						dataTable.Rows.Add(dataRow);
					}
					else if (this.getbilltype.Equals("Hold"))
					{
						// The held-bill add mirrors the order add: it fills a new DataRow and
						// appends it to the table the grid is bound to.
						DataTable dataTable = this.dgvBILL.DataSource as DataTable;
						DataRow dataRow = dataTable.NewRow();
						dataRow["S_No"] = this.txtSNo.Text.Trim();
						dataRow["Item_Code"] = this.txtCode.Text.Trim();
						dataRow["Item_Description"] = this.txtDescription.Text.Trim();
						dataRow["MRP"] = this.txtMRP.Text.Trim();
						if (this.stax == "Inclusive")
						{
							dataRow["Rate"] = Math.Round((this.calTaxAmt + this.nontax) / this.quantity);
						}
						else
						{
							dataRow["Rate"] = this.rate.ToString("N" + this.dirbrate);
						}
						dataRow["Quantity"] = this.numericUpDown1.Value.ToString();
						if (this.stax == "Inclusive")
						{
							dataRow["SubTotal"] = Math.Round(this.calTaxAmt + this.nontax, 2, MidpointRounding.ToEven);
						}
						else
						{
							dataRow["SubTotal"] = Math.Round(this.total, 2);
						}
						dataRow["SerialNo"] = this.getserialno;
						dataRow["NetAmount"] = this.subvalue.ToString("0.00");
						if (this.idisctype == "A - Amount")
						{
							if (this.discount3 == 0.0)
							{
								dataRow["Discount_Percentage"] = this.discount1.ToString("N" + this.dir);
							}
							else
							{
								dataRow["Discount_Percentage"] = this.discount1.ToString("N" + this.dir) + this.discount3.ToString("N" + this.dir);
							}
						}
						else
						{
							dataRow["Discount_Percentage"] = this.txtDisc.Text.Trim();
						}
						dataRow["Discount"] = this.caldiscount.ToString("0.00");
						dataRow["VAT_Percentage"] = this.vat.ToString();
						dataRow["VAT"] = Math.Round(this.calVAT, 2, MidpointRounding.ToEven);
						dataRow["Taxable_Amt"] = Math.Round(this.calTaxAmt, 2, MidpointRounding.ToEven);
						dataRow["Tax_Code"] = this.taxcode;
						dataRow["Type"] = "Billed";
						dataRow["NonTax_Amt"] = Math.Round(this.nontax, 2, MidpointRounding.ToEven);
						// Held new lines take Round_Value from getroundValue. Order and estimate
						// rows are not given this column here.
						dataRow["Round_Value"] = this.getroundValue;
						dataRow["Item_Rate"] = this.itemrateget;
						if (this.taxon == "On Tax")
						{
							dataRow["ST"] = this.vat1;
							dataRow["ST_Value"] = Math.Round(this.calVAT1, 2, MidpointRounding.ToEven);
							dataRow["VT"] = this.vat2;
							dataRow["VT_Value"] = Math.Round(this.calVAT2, 2, MidpointRounding.ToEven);
						}
						else
						{
							dataRow["ST"] = "NT";
							dataRow["ST_Value"] = "0.00";
							dataRow["VT"] = "NT";
							dataRow["VT_Value"] = "0.00";
						}
						dataRow["ITYPE"] = this.intype;
						dataRow["CessPer"] = this.cessper;
						dataRow["CessAmt"] = Math.Round(this.cessamt, 2, MidpointRounding.ToEven);
						dataRow["SalePerson"] = this.txtSP.Text.Trim();
						dataRow["SPCommPer"] = this.spcomm;
						dataRow["SPCommAmt"] = this.spcommamt.ToString("0.00");
						dataRow["Pur_Cost"] = this.lblLPurCost.Text;
						dataRow["APur_Cost"] = this.lblPurCost.Text;
						dataRow["IBSuppCode"] = this.lblsuppcode.Text;
						dataRow["Pur_GST"] = this.lblPurGST.Text;
						dataRow["SUOM"] = this.cmbUOM.Text;
						dataRow["MUOM"] = this.uom;
						dataRow["UC"] = this.conversionunit;
						dataRow["UnitType"] = this.lblUNITTYPE.Text;
						dataTable.Rows.Add(dataRow);
					}
					else
					{
						// For the unbound grid a blank row is appended first, and its cells are
						// then filled one by one by column name.
						this.dgvBILL.Rows.Add();
						lastRow = this.dgvBILL.Rows.Count - 1;
						this.dgvBILL["S_No", lastRow].Value = this.txtSNo.Text.Trim();
						this.dgvBILL["Item_Code", lastRow].Value = this.txtCode.Text.Trim();
						this.dgvBILL["Item_Description", lastRow].Value = this.txtDescription.Text.Trim();
						this.dgvBILL["Item_MRP", lastRow].Value = this.txtMRP.Text.Trim();
						if (this.stax == "Inclusive")
						{
							// Example: an inclusive base of 200 for a quantity of 3 gives 66.67,
							// which Math.Round turns into 67.
							this.dgvBILL["Sub_Rate", lastRow].Value = Math.Round((this.calTaxAmt + this.nontax) / this.quantity);
						}
						else
						{
							this.dgvBILL["Sub_Rate", lastRow].Value = this.rate.ToString("N" + this.dirbrate);
						}
						// Item_Qty gets the spin box's text, so its format can differ from the
						// double that priced the line.
						this.dgvBILL["Item_Qty", lastRow].Value = this.numericUpDown1.Value.ToString();
						if (this.stax == "Inclusive")
						{
							this.dgvBILL["Sub_Total", lastRow].Value = Math.Round(this.calTaxAmt + this.nontax, 2, MidpointRounding.ToEven);
						}
						else
						{
							this.dgvBILL["Sub_Total", lastRow].Value = Math.Round(this.total, 2);
						}
						this.dgvBILL["Serial_No", lastRow].Value = this.getserialno;
						this.dgvBILL["NetAmount", lastRow].Value = this.subvalue.ToString("0.00");
						if (this.idisctype == "A - Amount")
						{
							if (this.discount3 == 0.0)
							{
								this.dgvBILL["Discount_Percentage", lastRow].Value = this.discount1.ToString("N" + this.dir);
							}
							else
							{
								this.dgvBILL["Discount_Percentage", lastRow].Value = this.discount1.ToString("N" + this.dir) + this.discount3.ToString("N" + this.dir);
							}
						}
						else
						{
							this.dgvBILL["Discount_Percentage", lastRow].Value = this.txtDisc.Text.Trim();
						}
						this.dgvBILL["Tax_Percentage", lastRow].Value = this.vat.ToString();
						this.dgvBILL["Discount", lastRow].Value = this.caldiscount.ToString("0.00");
						this.dgvBILL["Tax", lastRow].Value = Math.Round(this.calVAT, 2, MidpointRounding.ToEven);
						this.dgvBILL["Taxable_Amt", lastRow].Value = Math.Round(this.calTaxAmt, 2, MidpointRounding.ToEven);
						this.dgvBILL["Tax_Code", lastRow].Value = this.taxcode;
						this.dgvBILL["Item_Type", lastRow].Value = "Billed";
						this.dgvBILL["NonTax_Amt", lastRow].Value = Math.Round(this.nontax, 2, MidpointRounding.ToEven);
						// New grid rows take getroundValue, while edited rows take round1.
						this.dgvBILL["Round_Value", lastRow].Value = this.getroundValue;
						this.dgvBILL["Item_Rate", lastRow].Value = this.itemrateget;
						if (this.taxon == "On Tax")
						{
							// New grid lines store vat1 and vat2 as text here, while the edit and
							// merge paths store the numbers themselves.
							this.dgvBILL["SGST_Per", lastRow].Value = this.vat1.ToString();
							this.dgvBILL["SGST_Value", lastRow].Value = Math.Round(this.calVAT1, 2, MidpointRounding.ToEven);
							this.dgvBILL["CGST_Per", lastRow].Value = this.vat2.ToString();
							this.dgvBILL["CGST_Value", lastRow].Value = Math.Round(this.calVAT2, 2, MidpointRounding.ToEven);
						}
						else
						{
							this.dgvBILL["SGST_Per", lastRow].Value = "NT";
							this.dgvBILL["SGST_Value", lastRow].Value = "0.00";
							this.dgvBILL["CGST_Per", lastRow].Value = "NT";
							this.dgvBILL["CGST_Value", lastRow].Value = "0.00";
						}
						this.dgvBILL["ITYPE", lastRow].Value = this.intype;
						this.dgvBILL["CESS_Per", lastRow].Value = this.cessper;
						this.dgvBILL["CESS_Value", lastRow].Value = Math.Round(this.cessamt, 2, MidpointRounding.ToEven);
						this.dgvBILL["Sale_Person", lastRow].Value = this.txtSP.Text.Trim();
						this.dgvBILL["COMM_Per", lastRow].Value = this.spcomm;
						this.dgvBILL["COMM_Value", lastRow].Value = this.spcommamt.ToString("0.00");
						this.dgvBILL["PurCost_L", lastRow].Value = this.lblLPurCost.Text;
						this.dgvBILL["PurCost_A", lastRow].Value = this.lblPurCost.Text;
						this.dgvBILL["Supplier_Code", lastRow].Value = this.lblsuppcode.Text;
						this.dgvBILL["Pur_Tax", lastRow].Value = this.lblPurGST.Text;
						this.dgvBILL["S_UOM", lastRow].Value = this.cmbUOM.Text;
						this.dgvBILL["M_UOM", lastRow].Value = this.uom;
						this.dgvBILL["U_C", lastRow].Value = this.conversionunit;
						this.dgvBILL["UNIT_TYPE", lastRow].Value = this.lblUNITTYPE.Text;
					}
					// The next serial is the highest S_No plus one, which assumes every row's S_No
					// parses as an integer. It is computed now so that a free row added below gets
					// the next number.
					nextSerialNo = Enumerable.Cast<DataGridViewRow>(this.dgvBILL.Rows).Max((DataGridViewRow r) => Convert.ToInt32(r.Cells["S_No"].Value));
					nextSerialNo++;
					this.txtSNo.Text = nextSerialNo.ToString();
					// Same offer check as the edit path, with the emptiness tests written as
					// comparisons with "".
					if (!(this.ifqty == "") && !(this.ifqty == "0") && !(this.billed == "0") && !(this.billed == "") && !(this.fqty == "0") && !(this.fqty == ""))
					{
						// The add path has no free-row search. When the promotion applies, it
						// always appends a new free row rather than updating one already on the
						// bill.
						string query = "select Item_Code,Description,Rate,Expiry_Date,Expire from APOS_Item_Master where Item_Code=@Item_Code and Firm=@Firm and POS_Code=@POS_Code";
						this.da = new SqlDataAdapter(query, this.con);
						this.da.SelectCommand.Parameters.AddWithValue("@Item_Code", this.freeitem ?? string.Empty);
						this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
						this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.getposcode);
						this.ds = new DataSet();
						this.da.Fill(this.ds, "APOS_Item_Master");
						if (this.ds.Tables["APOS_Item_Master"].Rows.Count > 0)
						{
							this.expire = this.ds.Tables["APOS_Item_Master"].Rows[0]["Expire"].ToString();
							if (this.expire == "Y")
							{
								this.fexpiry = this.ds.Tables["APOS_Item_Master"].Rows[0]["Expiry_Date"].ToString();
							}
							else
							{
								this.fexpiry = DateTime.Now.ToShortDateString();
								this.fexpiry = Convert.ToDateTime(this.fexpiry).ToString();
								this.fexpiry = Convert.ToDateTime(this.fexpiry).Date.AddDays(1.0).ToString();
							}
							// Sets are counted from the spin box value. Example: qty 6, billed 3
							// gives 2 sets.
							int freeSets = Convert.ToInt32(Math.Floor(this.numericUpDown1.Value)) / Convert.ToInt32(this.billed);
							if (!(DateTime.Parse(DateTime.Now.ToShortDateString()) > DateTime.Parse(this.fexpiry)) && freeSets != 0)
							{
								if (Convert.ToDouble(this.billed) * freeSets > Convert.ToDouble(this.numericUpDown1.Value))
								{
									return;
								}
								// The three branches below add the same free row as the edit
								// path's append branch, with S_No taken from the txtSNo value just
								// computed.
								if (this.cmbOType.Text.Trim().Equals("O-Order", StringComparison.InvariantCultureIgnoreCase) || this.cmbOType.Text.Trim().Equals("E-Estimate", StringComparison.InvariantCultureIgnoreCase))
								{
									DataTable dataTable = this.dgvBILL.DataSource as DataTable;
									DataRow dataRow = dataTable.NewRow();
									dataRow["S_No"] = this.txtSNo.Text.Trim();
									dataRow["Item_Code"] = this.freeitem;
									dataRow["Item_Description"] = this.fdescription;
									dataRow["MRP"] = "0.00";
									dataRow["Rate"] = this.frate;
									dataRow["Quantity"] = (Convert.ToDouble(this.fqty) * freeSets).ToString();
									dataRow["SubTotal"] = "0";
									dataRow["SerialNo"] = "";
									dataRow["NetAmount"] = "0";
									dataRow["Discount_Percentage"] = "0";
									dataRow["Discount"] = "0";
									dataRow["VAT_Percentage"] = "0";
									dataRow["VAT"] = "0";
									dataRow["Taxable_Amt"] = "0";
									dataRow["Tax_Code"] = "NT";
									dataRow["Type"] = "Free";
									dataRow["FreeWith"] = this.txtCode.Text.Trim();
									dataRow["NonTax_Amt"] = "0.00";
									dataRow["Item_Rate"] = "0.00";
									dataRow["ST"] = "NT";
									dataRow["ST_Value"] = "0.00";
									dataRow["VT"] = "NT";
									dataRow["VT_Value"] = "0.00";
									dataRow["ITYPE"] = "I";
									dataRow["CessPer"] = "0";
									dataRow["CessAmt"] = "0";
									dataRow["SalePerson"] = "";
									dataRow["SPCommPer"] = "";
									dataRow["SPCommAmt"] = "";
									dataRow["Pur_Cost"] = "0.00";
									dataRow["APur_Cost"] = "0.00";
									dataRow["IBSuppCode"] = "";
									dataRow["Pur_GST"] = "NT";
									dataRow["SUOM"] = this.fuom;
									dataRow["MUOM"] = this.fuom;
									dataRow["UC"] = "0";
									dataRow["UnitType"] = "MU";
									dataTable.Rows.Add(dataRow);
								}
								else if (this.getbilltype == "Hold")
								{
									DataTable dataTable = this.dgvBILL.DataSource as DataTable;
									DataRow dataRow = dataTable.NewRow();
									dataRow["S_No"] = this.txtSNo.Text.Trim();
									dataRow["Item_Code"] = this.freeitem;
									dataRow["Item_Description"] = this.fdescription;
									dataRow["MRP"] = "0.00";
									dataRow["Rate"] = this.frate;
									dataRow["Quantity"] = (Convert.ToDouble(this.fqty) * freeSets).ToString();
									dataRow["SubTotal"] = "0";
									dataRow["SerialNo"] = "";
									dataRow["NetAmount"] = "0";
									dataRow["Discount_Percentage"] = "0";
									dataRow["Discount"] = "0";
									dataRow["VAT_Percentage"] = "0";
									dataRow["VAT"] = "0";
									dataRow["Taxable_Amt"] = "0";
									dataRow["Tax_Code"] = "NT";
									dataRow["Type"] = "Free";
									dataRow["Free_With"] = this.txtCode.Text.Trim();
									dataRow["NonTax_Amt"] = "0.00";
									dataRow["Round_Value"] = "0.00";
									dataRow["Item_Rate"] = "0.00";
									dataRow["ST"] = "NT";
									dataRow["ST_Value"] = "0.00";
									dataRow["VT"] = "NT";
									dataRow["VT_Value"] = "0.00";
									dataRow["ITYPE"] = "I";
									dataRow["CessPer"] = "0";
									dataRow["CessAmt"] = "0";
									dataRow["SalePerson"] = "";
									dataRow["SPCommPer"] = "";
									dataRow["SPCommAmt"] = "";
									dataRow["Pur_Cost"] = "0.00";
									dataRow["APur_Cost"] = "0.00";
									dataRow["IBSuppCode"] = "";
									dataRow["Pur_GST"] = "NT";
									dataRow["SUOM"] = this.fuom;
									dataRow["MUOM"] = this.fuom;
									dataRow["UC"] = "0";
									dataRow["UnitType"] = "MU";
									dataTable.Rows.Add(dataRow);
								}
								else
								{
									// Unlike the edit path's unbound append, this one writes no
									// column by position index.
									this.dgvBILL.Rows.Add();
									lastRow = this.dgvBILL.Rows.Count - 1;
									this.dgvBILL["S_No", lastRow].Value = this.txtSNo.Text.Trim();
									this.dgvBILL["Item_Code", lastRow].Value = this.freeitem;
									this.dgvBILL["Item_Description", lastRow].Value = this.fdescription;
									this.dgvBILL["Item_MRP", lastRow].Value = "0.00";
									this.dgvBILL["Sub_Rate", lastRow].Value = this.frate;
									this.dgvBILL["Item_Qty", lastRow].Value = (Convert.ToDouble(this.fqty) * freeSets).ToString();
									this.dgvBILL["Sub_Total", lastRow].Value = "0";
									this.dgvBILL["Serial_No", lastRow].Value = "";
									this.dgvBILL["NetAmount", lastRow].Value = "0";
									this.dgvBILL["Discount_Percentage", lastRow].Value = "0";
									this.dgvBILL["Tax_Percentage", lastRow].Value = "0";
									this.dgvBILL["Discount", lastRow].Value = "0";
									this.dgvBILL["Tax", lastRow].Value = "0";
									this.dgvBILL["Taxable_Amt", lastRow].Value = "0";
									this.dgvBILL["Tax_Code", lastRow].Value = "NT";
									this.dgvBILL["Item_Type", lastRow].Value = "Free";
									this.dgvBILL["Free_With", lastRow].Value = this.txtCode.Text.Trim();
									this.dgvBILL["NonTax_Amt", lastRow].Value = "0.00";
									this.dgvBILL["Round_Value", lastRow].Value = "0.00";
									this.dgvBILL["Item_Rate", lastRow].Value = "0.00";
									this.dgvBILL["SGST_Per", lastRow].Value = "NT";
									this.dgvBILL["SGST_Value", lastRow].Value = "0.00";
									this.dgvBILL["CGST_Per", lastRow].Value = "NT";
									this.dgvBILL["CGST_Value", lastRow].Value = "0.00";
									this.dgvBILL["ITYPE", lastRow].Value = "I";
									this.dgvBILL["CESS_Per", lastRow].Value = "0";
									this.dgvBILL["CESS_Value", lastRow].Value = "0";
									this.dgvBILL["Sale_Person", lastRow].Value = "";
									this.dgvBILL["COMM_Per", lastRow].Value = "";
									this.dgvBILL["COMM_Value", lastRow].Value = "";
									this.dgvBILL["PurCost_L", lastRow].Value = "0.00";
									this.dgvBILL["PurCost_A", lastRow].Value = "0.00";
									this.dgvBILL["Supplier_Code", lastRow].Value = "";
									this.dgvBILL["Pur_Tax", lastRow].Value = "NT";
									this.dgvBILL["S_UOM", lastRow].Value = this.fuom;
									this.dgvBILL["M_UOM", lastRow].Value = this.fuom;
									this.dgvBILL["U_C", lastRow].Value = "0";
									this.dgvBILL["UNIT_TYPE", lastRow].Value = "MU";
								}
							}
						}
					}
					// Recomputed so that txtSNo moves past a free row that was just added.
					nextSerialNo = Enumerable.Cast<DataGridViewRow>(this.dgvBILL.Rows).Max((DataGridViewRow r) => Convert.ToInt32(r.Cells["S_No"].Value));
					nextSerialNo++;
					this.txtSNo.Text = nextSerialNo.ToString();
				}
				else
				{
					// Example: 2 already on the bill plus 3 entered gives newquan 5, and the
					// total, discount and free sets all use 5.
					this.newquan = Convert.ToDouble(this.numericUpDown1.Value.ToString()) + this.quan;
					// The merge path's rate and discount rules match the edit path. The one
					// difference is that newquan adds the typed quantity to quan, which must
					// already hold the quantity of the row at rowIndex.
					this.rate = Convert.ToDouble(this.txtRate.Text.Trim());
					if (this.lblUNITTYPE.Text.Equals("AU"))
					{
						this.rate /= this.conversionunit;
					}
					this.total = this.rate * this.newquan;
					// GETQUANTDISC is called with the merged quantity, not with the typed amount
					// alone.
					this.GETQUANTDISC(this.newquan);
					if (this.idisctype == "A - Amount")
					{
						if (string.IsNullOrEmpty(this.txtDisc.Text.Trim()))
						{
							this.discount1 = 0.0;
							this.discount3 = 0.0;
						}
						else if (this.lid == "True")
						{
							if (this.txtDisc.Text.Contains("+"))
							{
								// Per-unit amounts scale with the merged quantity. Example: quan 2
								// plus 3 typed gives newquan 5. With a total of 500, lid "True"
								// and the text "4+0", that is 20 off, so discount1 is 4%.
								this.discount4 = 100.0 - (this.total - this.newquan * Convert.ToDouble(this.txtDisc.Text.Trim().Substring(0, this.txtDisc.Text.Trim().IndexOf("+")))) / this.total * 100.0;
								this.discount1 = this.discount4;
								this.discount3 = Convert.ToDouble(this.txtDisc.Text.Trim().Substring(this.txtDisc.Text.Trim().IndexOf("+") + 1));
								if (string.IsNullOrEmpty(this.discount3.ToString()))
								{
									this.discount3 = 0.0;
								}
								else
								{
									this.discount3 = Convert.ToDouble(this.txtDisc.Text.Trim().Substring(this.txtDisc.Text.Trim().IndexOf("+") + 1));
								}
							}
							else
							{
								if (this.total == 0.0 || this.total == 0.0)
								{
									this.discount4 = 0.0;
								}
								else
								{
									this.discount4 = 100.0 - (this.total - this.newquan * Convert.ToDouble(this.txtDisc.Text.Trim())) / this.total * 100.0;
								}
								this.discount1 = Convert.ToDouble(this.discount4.ToString("N" + this.dir));
								this.discount3 = 0.0;
							}
						}
						else if (this.txtDisc.Text.Contains("+"))
						{
							this.discount4 = 100.0 - (this.total - Convert.ToDouble(this.txtDisc.Text.Trim().Substring(0, this.txtDisc.Text.Trim().IndexOf("+")))) / this.total * 100.0;
							this.discount1 = this.discount4;
							this.discount3 = Convert.ToDouble(this.txtDisc.Text.Trim().Substring(this.txtDisc.Text.Trim().IndexOf("+") + 1));
							if (string.IsNullOrEmpty(this.discount3.ToString()))
							{
								this.discount3 = 0.0;
							}
							else
							{
								this.discount3 = Convert.ToDouble(this.txtDisc.Text.Trim().Substring(this.txtDisc.Text.Trim().IndexOf("+") + 1));
							}
						}
						else
						{
							if (this.total == 0.0 || this.total == 0.0)
							{
								this.discount4 = 0.0;
							}
							else
							{
								this.discount4 = 100.0 - (this.total - Convert.ToDouble(this.txtDisc.Text.Trim())) / this.total * 100.0;
							}
							this.discount1 = Convert.ToDouble(this.discount4.ToString("N" + this.dir));
							this.discount3 = 0.0;
						}
					}
					else if (string.IsNullOrEmpty(this.txtDisc.Text.Trim()))
					{
						this.discount1 = 0.0;
						this.discount3 = 0.0;
					}
					else if (this.txtDisc.Text.Contains("+"))
					{
						this.discount1 = Convert.ToDouble(this.txtDisc.Text.Trim().Substring(0, this.txtDisc.Text.Trim().IndexOf("+")));
						this.discount3 = Convert.ToDouble(this.txtDisc.Text.Trim().Substring(this.txtDisc.Text.Trim().IndexOf("+") + 1));
						if (string.IsNullOrEmpty(this.discount3.ToString()))
						{
							this.discount3 = 0.0;
						}
						else
						{
							this.discount3 = Convert.ToDouble(this.txtDisc.Text.Trim().Substring(this.txtDisc.Text.Trim().IndexOf("+") + 1));
						}
					}
					else
					{
						this.discount1 = Convert.ToDouble(this.txtDisc.Text.Trim());
						this.discount3 = 0.0;
					}
					this.caldiscount = 0.0;
					// Example: a merged total of 500 with "10+5" in percentage mode gives
					// caldiscount1 50, caldiscount2 450 and caldiscount 72.50.
					this.caldiscount1 = Convert.ToDouble(this.total * this.discount1 / 100.0);
					this.caldiscount2 = Convert.ToDouble(this.total - this.caldiscount1);
					this.caldiscount = Convert.ToDouble(this.caldiscount2 * this.discount3 / 100.0) + this.caldiscount1;
					this.gettt = 0.0;
					this.cessamt = 0.0;
					this.calTaxAmt = 0.0;
					this.fcaltaxamt = 0.0;
					this.nontax = 0.0;
					this.calVAT = 0.0;
					this.calVAT1 = 0.0;
					this.calVAT2 = 0.0;
					// The merged line is taxed as a whole, so tax is recomputed on the combined
					// total instead of being added to the row's old tax.
					if (this.cumtype == "Percentage")
					{
						if (this.taxon == "On Value")
						{
							if (this.stax == "Extra")
							{
								this.calTaxAmt = this.total;
								this.calVAT = this.total * this.vat / 100.0;
								cessamt = this.total * cessper / 100.0;
							}
							if (this.stax == "Inclusive")
							{
								this.calTaxAmt = this.total / (100.0 + this.vat + this.cessper) * 100.0;
								this.calVAT = this.calTaxAmt * this.vat / 100.0;
								cessamt = this.calTaxAmt * cessper / 100.0;
							}
						}
						if (this.taxon == "On Discounted Value")
						{
							if (this.stax == "Extra")
							{
								this.calTaxAmt = this.total - this.caldiscount;
								this.calVAT = this.calTaxAmt * this.vat / 100.0;
								cessamt = this.calTaxAmt * cessper / 100.0;
							}
							if (this.stax == "Inclusive")
							{
								this.gettt = this.total - this.caldiscount;
								this.calTaxAmt = this.gettt / (100.0 + this.vat + this.cessper) * 100.0;
								this.calVAT = this.calTaxAmt * this.vat / 100.0;
								cessamt = this.calTaxAmt * cessper / 100.0;
							}
						}
						if (this.taxon == "On Tax")
						{
							if (this.taxon1 == "On Value")
							{
								if (this.stax == "Extra")
								{
									this.calTaxAmt = this.total;
									this.calVAT1 = this.calTaxAmt * this.vat1 / 100.0;
									this.calVAT2 = this.calTaxAmt * this.vat2 / 100.0;
									cessamt = this.calTaxAmt * cessper / 100.0;
									calVAT = Math.Round(this.calVAT1, 2, MidpointRounding.ToEven) + Math.Round(this.calVAT2, 2, MidpointRounding.ToEven);
								}
								if (this.stax == "Inclusive")
								{
									this.calTaxAmt = this.total / (100.0 + this.vat + this.cessper) * 100.0;
									this.calVAT1 = this.calTaxAmt * this.vat1 / 100.0;
									this.calVAT2 = this.calTaxAmt * this.vat2 / 100.0;
									cessamt = this.calTaxAmt * cessper / 100.0;
									calVAT = Math.Round(this.calVAT1, 2, MidpointRounding.ToEven) + Math.Round(this.calVAT2, 2, MidpointRounding.ToEven);
								}
							}
							if (this.taxon1 == "On Discounted Value")
							{
								if (this.stax == "Extra")
								{
									this.calTaxAmt = this.total - this.caldiscount;
									this.calVAT1 = this.calTaxAmt * this.vat1 / 100.0;
									this.calVAT2 = this.calTaxAmt * this.vat2 / 100.0;

									cessamt = this.calTaxAmt * cessper / 100.0;
									this.calVAT = Math.Round(this.calVAT1, 2, MidpointRounding.ToEven) + Math.Round(this.calVAT2, 2, MidpointRounding.ToEven);
								}
								if (this.stax == "Inclusive")
								{
									this.gettt = this.total - this.caldiscount;
									this.calTaxAmt = this.gettt / (100.0 + this.vat + this.cessper) * 100.0;
									this.calVAT1 = this.calTaxAmt * this.vat1 / 100.0;
									this.calVAT2 = this.calTaxAmt * this.vat2 / 100.0;
									cessamt = this.calTaxAmt * cessper / 100.0;
									this.calTaxAmt = Math.Round(this.gettt, 2, MidpointRounding.ToEven) - (Math.Round(this.calVAT1, 2, MidpointRounding.ToEven) + Math.Round(this.calVAT2, 2, MidpointRounding.ToEven)+Math.Round(cessamt,2,MidpointRounding.ToEven));
									calVAT = Math.Round(this.calVAT1, 2, MidpointRounding.ToEven) + Math.Round(this.calVAT2, 2, MidpointRounding.ToEven);
								}
							}
						}
					}
					if (this.stax == "Inclusive")
					{
						this.value = this.calTaxAmt + this.calVAT + cessamt;
						this.subvalue1 = this.value.ToString("0.00");
					}
					else
					{
						// Example: total 500, caldiscount 72.50 and vat 12 on the discounted value
						// give calVAT 51.30 and a net of 478.80.
						this.value = this.total - this.caldiscount + this.calVAT + cessamt;
						this.subvalue1 = this.value.ToString("0.00");
					}
					this.subvalue = Convert.ToDouble(this.subvalue1);
					if (this.Structaxtype.Equals("T-Taxable"))
					{
						this.nontax = 0.0;
					}
					if (this.Structaxtype.Equals("N-NonTaxable"))
					{
						this.nontax = this.calTaxAmt;
						this.calTaxAmt = 0.0;
					}
					if (this.commpercal == "A")
					{
						this.spcommamt = this.subvalue * this.spcomm / 100.0;
					}
					else
					{
						spcommamt = (this.calTaxAmt + nontax) * this.spcomm / 100.0;
					}
					if (this.cmbOType.Text.Trim().Equals("O-Order", StringComparison.InvariantCultureIgnoreCase) || this.cmbOType.Text.Trim().Equals("E-Estimate", StringComparison.InvariantCultureIgnoreCase))
					{
						// AcceptChanges commits pending edits before the row at rowIndex is
						// changed. No NewRow call is made on this path.
						DataTable dataTable = this.dgvBILL.DataSource as DataTable;
						dataTable.AcceptChanges();
						// The item code and description are not rewritten, because the row already
						// holds this item.
						dataTable.Rows[rowIndex]["MRP"] = this.txtMRP.Text.Trim();
						if (this.stax == "Inclusive")
						{
							// The inclusive rate is the merged pre-tax amount divided by the
							// merged quantity. Example: 427.50 over 5 gives 85.5, which rounds to
							// the even value 86.
							dataTable.Rows[rowIndex]["Rate"] = Math.Round((this.calTaxAmt + this.nontax) / this.newquan);
						}
						else
						{
							dataTable.Rows[rowIndex]["Rate"] = this.rate.ToString("N" + this.dirbrate);
						}
						// Quantity takes the merged double, which replaces the old quantity with
						// the sum.
						dataTable.Rows[rowIndex]["Quantity"] = this.newquan;
						if (this.stax == "Inclusive")
						{
							dataTable.Rows[rowIndex]["SubTotal"] = Math.Round(this.calTaxAmt + this.nontax, 2, MidpointRounding.ToEven);
						}
						else
						{
							dataTable.Rows[rowIndex]["SubTotal"] = Math.Round(this.total, 2);
						}
						dataTable.Rows[rowIndex]["SerialNo"] = this.getserialno;
						dataTable.Rows[rowIndex]["NetAmount"] = this.subvalue.ToString("0.00");
						if (this.idisctype == "A - Amount")
						{
							if (this.discount3 == 0.0)
							{
								dataTable.Rows[rowIndex]["Discount_Percentage"] = this.discount1.ToString("N" + this.dir);
							}
							else
							{
								dataTable.Rows[rowIndex]["Discount_Percentage"] = this.discount1.ToString("N" + this.dir) + this.discount3.ToString("N" + this.dir);
							}
						}
						else
						{
							dataTable.Rows[rowIndex]["Discount_Percentage"] = this.txtDisc.Text.Trim();
						}
						dataTable.Rows[rowIndex]["Discount"] = this.caldiscount.ToString("0.00");
						dataTable.Rows[rowIndex]["VAT_Percentage"] = this.vat.ToString();
						dataTable.Rows[rowIndex]["VAT"] = Math.Round(this.calVAT, 2, MidpointRounding.ToEven);
						dataTable.Rows[rowIndex]["Taxable_Amt"] = Math.Round(this.calTaxAmt, 2, MidpointRounding.ToEven);
						dataTable.Rows[rowIndex]["Tax_Code"] = this.taxcode;
						dataTable.Rows[rowIndex]["NonTax_Amt"] = Math.Round(this.nontax, 2, MidpointRounding.ToEven);
						dataTable.Rows[rowIndex]["Item_Rate"] = this.itemrateget;
						if (this.taxon == "On Tax")
						{
							dataTable.Rows[rowIndex]["ST"] = this.vat1;
							dataTable.Rows[rowIndex]["ST_Value"] = Math.Round(this.calVAT1, 2, MidpointRounding.ToEven);
							dataTable.Rows[rowIndex]["VT"] = this.vat2;
							dataTable.Rows[rowIndex]["VT_Value"] = Math.Round(this.calVAT2, 2, MidpointRounding.ToEven);
						}
						else
						{
							dataTable.Rows[rowIndex]["ST"] = "NT";
							dataTable.Rows[rowIndex]["ST_Value"] = "0.00";
							dataTable.Rows[rowIndex]["VT"] = "NT";
							dataTable.Rows[rowIndex]["VT_Value"] = "0.00";
						}
						dataTable.Rows[rowIndex]["ITYPE"] = this.intype;
						dataTable.Rows[rowIndex]["CessPer"] = this.cessper;
						dataTable.Rows[rowIndex]["CessAmt"] = Math.Round(this.cessamt, 2, MidpointRounding.ToEven);
						dataTable.Rows[rowIndex]["SalePerson"] = this.txtSP.Text.Trim();
						dataTable.Rows[rowIndex]["SPCommPer"] = this.spcomm;
						dataTable.Rows[rowIndex]["SPCommAmt"] = this.spcommamt.ToString("0.00");
						dataTable.Rows[rowIndex]["Pur_Cost"] = this.lblLPurCost.Text;
						dataTable.Rows[rowIndex]["APur_Cost"] = this.lblPurCost.Text;
						dataTable.Rows[rowIndex]["IBSuppCode"] = this.lblsuppcode.Text;
						dataTable.Rows[rowIndex]["Pur_GST"] = this.lblPurGST.Text;
						dataTable.Rows[rowIndex]["SUOM"] = this.cmbUOM.Text;
						dataTable.Rows[rowIndex]["MUOM"] = this.uom;
						dataTable.Rows[rowIndex]["UC"] = this.conversionunit;
						dataTable.Rows[rowIndex]["UnitType"] = this.lblUNITTYPE.Text;
					}
					else if (this.getbilltype.Equals("Hold"))
					{
						// Held bills are merged with the same writes as orders and estimates, and
						// here too the item code and description are left as they are.
						DataTable dataTable = this.dgvBILL.DataSource as DataTable;
						dataTable.AcceptChanges();
						dataTable.Rows[rowIndex]["MRP"] = this.txtMRP.Text.Trim();
						if (this.stax == "Inclusive")
						{
							dataTable.Rows[rowIndex]["Rate"] = Math.Round((this.calTaxAmt + this.nontax) / this.newquan);
						}
						else
						{
							dataTable.Rows[rowIndex]["Rate"] = this.rate.ToString("N" + this.dirbrate);
						}
						dataTable.Rows[rowIndex]["Quantity"] = this.newquan;
						if (this.stax == "Inclusive")
						{
							dataTable.Rows[rowIndex]["SubTotal"] = Math.Round(this.calTaxAmt + this.nontax, 2, MidpointRounding.ToEven);
						}
						else
						{
							dataTable.Rows[rowIndex]["SubTotal"] = Math.Round(this.total, 2);
						}
						dataTable.Rows[rowIndex]["SerialNo"] = this.getserialno;
						dataTable.Rows[rowIndex]["NetAmount"] = this.subvalue.ToString("0.00");
						if (this.idisctype == "A - Amount")
						{
							if (this.discount3 == 0.0)
							{
								dataTable.Rows[rowIndex]["Discount_Percentage"] = this.discount1.ToString("N" + this.dir);
							}
							else
							{
								dataTable.Rows[rowIndex]["Discount_Percentage"] = this.discount1.ToString("N" + this.dir) + this.discount3.ToString("N" + this.dir);
							}
						}
						else
						{
							dataTable.Rows[rowIndex]["Discount_Percentage"] = this.txtDisc.Text.Trim();
						}
						dataTable.Rows[rowIndex]["Discount"] = this.caldiscount.ToString("0.00");
						dataTable.Rows[rowIndex]["VAT_Percentage"] = this.vat.ToString();
						dataTable.Rows[rowIndex]["VAT"] = Math.Round(this.calVAT, 2, MidpointRounding.ToEven);
						dataTable.Rows[rowIndex]["Taxable_Amt"] = Math.Round(this.calTaxAmt, 2, MidpointRounding.ToEven);
						dataTable.Rows[rowIndex]["Tax_Code"] = this.taxcode;
						dataTable.Rows[rowIndex]["NonTax_Amt"] = Math.Round(this.nontax, 2, MidpointRounding.ToEven);
						dataTable.Rows[rowIndex]["Item_Rate"] = this.itemrateget;
						if (this.taxon == "On Tax")
						{
							dataTable.Rows[rowIndex]["ST"] = this.vat1;
							dataTable.Rows[rowIndex]["ST_Value"] = Math.Round(this.calVAT1, 2, MidpointRounding.ToEven);
							dataTable.Rows[rowIndex]["VT"] = this.vat2;
							dataTable.Rows[rowIndex]["VT_Value"] = Math.Round(this.calVAT2, 2, MidpointRounding.ToEven);
						}
						else
						{
							dataTable.Rows[rowIndex]["ST"] = "NT";
							dataTable.Rows[rowIndex]["ST_Value"] = "0.00";
							dataTable.Rows[rowIndex]["VT"] = "NT";
							dataTable.Rows[rowIndex]["VT_Value"] = "0.00";
						}
						dataTable.Rows[rowIndex]["ITYPE"] = this.intype;
						dataTable.Rows[rowIndex]["CessPer"] = this.cessper;
						dataTable.Rows[rowIndex]["CessAmt"] = Math.Round(this.cessamt, 2, MidpointRounding.ToEven);
						dataTable.Rows[rowIndex]["SalePerson"] = this.txtSP.Text.Trim();
						dataTable.Rows[rowIndex]["SPCommPer"] = this.spcomm;
						dataTable.Rows[rowIndex]["SPCommAmt"] = this.spcommamt.ToString("0.00");
						dataTable.Rows[rowIndex]["Pur_Cost"] = this.lblLPurCost.Text;
						dataTable.Rows[rowIndex]["APur_Cost"] = this.lblPurCost.Text;
						dataTable.Rows[rowIndex]["IBSuppCode"] = this.lblsuppcode.Text;
						dataTable.Rows[rowIndex]["Pur_GST"] = this.lblPurGST.Text;
						dataTable.Rows[rowIndex]["SUOM"] = this.cmbUOM.Text;
						dataTable.Rows[rowIndex]["MUOM"] = this.uom;
						dataTable.Rows[rowIndex]["UC"] = this.conversionunit;
						dataTable.Rows[rowIndex]["UnitType"] = this.lblUNITTYPE.Text;
					}
					else
					{
						// Unlike the bound branches, the unbound merge rewrites Item_Code and
						// Item_Description from the entry boxes.
						lastRow = this.dgvBILL.Rows.Count - 1;
						this.dgvBILL["Item_Code", rowIndex].Value = this.txtCode.Text.Trim();
						this.dgvBILL["Item_Description", rowIndex].Value = this.txtDescription.Text.Trim();
						this.dgvBILL["Item_MRP", rowIndex].Value = this.txtMRP.Text.Trim();
						if (this.stax == "Inclusive")
						{
							this.dgvBILL["Sub_Rate", rowIndex].Value = Math.Round((this.calTaxAmt + this.nontax) / this.newquan);
						}
						else
						{
							this.dgvBILL["Sub_Rate", rowIndex].Value = this.rate.ToString("N" + this.dirbrate);
						}
						// Item_Qty receives the merged double. Example: 2 already on the bill and
						// 3 typed give 5.
						this.dgvBILL["Item_Qty", rowIndex].Value = this.newquan;
						if (this.stax == "Inclusive")
						{
							this.dgvBILL["Sub_Total", rowIndex].Value = Math.Round(this.calTaxAmt + this.nontax, 2, MidpointRounding.ToEven);
						}
						else
						{
							this.dgvBILL["Sub_Total", rowIndex].Value = Math.Round(this.total, 2);
						}
						this.dgvBILL["Serial_No", rowIndex].Value = this.getserialno;
						this.dgvBILL["NetAmount", rowIndex].Value = this.subvalue.ToString("0.00");
						if (this.idisctype == "A - Amount")
						{
							if (this.discount3 == 0.0)
							{
								this.dgvBILL["Discount_Percentage", rowIndex].Value = this.discount1.ToString("N" + this.dir);
							}
							else
							{
								this.dgvBILL["Discount_Percentage", rowIndex].Value = this.discount1.ToString("N" + this.dir) + this.discount3.ToString("N" + this.dir);
							}
						}
						else
						{
							this.dgvBILL["Discount_Percentage", rowIndex].Value = this.txtDisc.Text.Trim();
						}
						this.dgvBILL["Discount", rowIndex].Value = this.caldiscount.ToString("0.00");
						this.dgvBILL["Tax_Percentage", rowIndex].Value = this.vat.ToString();
						this.dgvBILL["Tax", rowIndex].Value = Math.Round(this.calVAT, 2, MidpointRounding.ToEven);
						this.dgvBILL["Taxable_Amt", rowIndex].Value = Math.Round(this.calTaxAmt, 2, MidpointRounding.ToEven);
						this.dgvBILL["Tax_Code", rowIndex].Value = this.taxcode;
						this.dgvBILL["NonTax_Amt", rowIndex].Value = Math.Round(this.nontax, 2, MidpointRounding.ToEven);
						this.dgvBILL["Round_Value", rowIndex].Value = this.round1;
						this.dgvBILL["Item_Rate", rowIndex].Value = this.itemrateget;
						if (this.taxon == "On Tax")
						{
							this.dgvBILL["SGST_Per", rowIndex].Value = this.vat1;
							this.dgvBILL["SGST_Value", rowIndex].Value = Math.Round(this.calVAT1, 2, MidpointRounding.ToEven);
							this.dgvBILL["CGST_Per", rowIndex].Value = this.vat2;
							this.dgvBILL["CGST_Value", rowIndex].Value = Math.Round(this.calVAT2, 2, MidpointRounding.ToEven);
						}
						else
						{
							this.dgvBILL["SGST_Per", rowIndex].Value = "NT";
							this.dgvBILL["SGST_Value", rowIndex].Value = "0.00";
							this.dgvBILL["CGST_Per", rowIndex].Value = "NT";
							this.dgvBILL["CGST_Value", rowIndex].Value = "0.00";
						}
						this.dgvBILL["ITYPE", rowIndex].Value = this.intype;
						this.dgvBILL["CESS_Per", rowIndex].Value = this.cessper;
						this.dgvBILL["CESS_Value", rowIndex].Value = Math.Round(this.cessamt, 2, MidpointRounding.ToEven);
						this.dgvBILL["Sale_Person", rowIndex].Value = this.txtSP.Text.Trim();
						this.dgvBILL["COMM_Per", rowIndex].Value = this.spcomm;
						this.dgvBILL["COMM_Value", rowIndex].Value = this.spcommamt.ToString("0.00");
						this.dgvBILL["PurCost_L", rowIndex].Value = this.lblLPurCost.Text;
						this.dgvBILL["PurCost_A", rowIndex].Value = this.lblPurCost.Text;
						this.dgvBILL["Supplier_Code", rowIndex].Value = this.lblsuppcode.Text;
						this.dgvBILL["Pur_Tax", rowIndex].Value = this.lblPurGST.Text;
						this.dgvBILL["S_UOM", rowIndex].Value = this.cmbUOM.Text;
						this.dgvBILL["M_UOM", rowIndex].Value = this.uom;
						this.dgvBILL["U_C", rowIndex].Value = this.conversionunit;
						this.dgvBILL["UNIT_TYPE", rowIndex].Value = this.lblUNITTYPE.Text;
					}

					// After a merge this search moves rowIndex onto the free row, so the free-row
					// updates below address that row and not the paid one.
					foreach (DataGridViewRow billRow in ((IEnumerable)this.dgvBILL.Rows))
					{
						// The same non-null rule applies here. Every row needs Item_Code and
						// Item_Type values, or the call ends in the catch.
						if (billRow.Cells["Item_Code"].Value.ToString().Equals(this.freeitem) && billRow.Cells["Item_Type"].Value.ToString().Equals("Free"))
						{
							rowIndex = billRow.Index;
							code = this.dgvBILL["Item_Code", rowIndex].Value.ToString();
							this.quan = Convert.ToDouble(this.dgvBILL["Item_Qty", rowIndex].Value.ToString());
							this.billtype = this.dgvBILL["Item_Type", rowIndex].Value.ToString();
						}
					}
					// The promotion test compares ifqty with "" instead of calling IsNullOrEmpty,
					// so a null ifqty passes it here, unlike on the edit path.
					if (!(this.ifqty == "") && !(this.ifqty == "0"))
					{
						// A free row found by the search is updated or removed. Otherwise, the
						// else branch below may append a new one.
						if (code == this.freeitem && this.billtype == "Free")
						{
							if (!(this.billed == "0") && !(this.billed == "") && !(this.fqty == "0") && !(this.fqty == ""))
							{
								string query = "select Item_Code,Description,Rate,Expiry_Date,Expire from APOS_Item_Master where Item_Code=@Item_Code and Firm=@Firm and POS_Code=@POS_Code";
								this.da = new SqlDataAdapter(query, this.con);
								this.da.SelectCommand.Parameters.AddWithValue("@Item_Code", this.freeitem ?? string.Empty);
								this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
								this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.getposcode);
								this.ds = new DataSet();
								this.da.Fill(this.ds, "APOS_Item_Master");
								if (this.ds.Tables["APOS_Item_Master"].Rows.Count > 0)
								{
									this.expire = this.ds.Tables["APOS_Item_Master"].Rows[0]["Expire"].ToString();
									if (this.expire == "Y")
									{
										this.fexpiry = this.ds.Tables["APOS_Item_Master"].Rows[0]["Expiry_Date"].ToString();
									}
									else
									{
										this.fexpiry = DateTime.Now.ToShortDateString();
										this.fexpiry = Convert.ToDateTime(this.fexpiry).ToString();
										this.fexpiry = Convert.ToDateTime(this.fexpiry).Date.AddDays(1.0).ToString();
									}
									// Sets come from the merged quantity. Example: 2 + 2 with
									// billed 3 gives 1 set.
									int freeSets = Convert.ToInt32(Math.Floor(this.newquan)) / Convert.ToInt32(this.billed);
									if (!(DateTime.Parse(DateTime.Now.ToShortDateString()) > DateTime.Parse(this.fexpiry)))
									{
										// Example: merging 1 into a row of 1 with billed 3 gives
										// newquan 2 and freeSets 0, so the free row tied to this
										// item is removed.
										if (freeSets == 0)
										{
											foreach (DataGridViewRow freeRow in ((IEnumerable)this.dgvBILL.Rows))
											{
												if (freeRow.Cells["Item_Type"].Value.ToString().Equals("Free") && freeRow.Cells["Item_Code"].Value.ToString().Equals(this.freeitem) && freeRow.Cells["Free_With"].Value.ToString().Equals(this.txtCode.Text.Trim()))
												{
													rowIndex = freeRow.Index;
													this.freewith = this.dgvBILL["Free_With", rowIndex].Value.ToString();
												}
											}
											if (this.txtCode.Text.Trim() == this.freewith)
											{
												this.dgvBILL.Rows.RemoveAt(rowIndex);
											}
										}
										else
										{
											if (Convert.ToDouble(this.billed) * freeSets > Convert.ToDouble(this.newquan))
											{
												return;
											}
											// The free row is rewritten from the current
											// promotion, so the new free quantity replaces the old
											// one instead of being added to it. Example: fqty 1
											// with newquan 6 and billed 3 sets Quantity to "2".
											if (this.cmbOType.Text.Trim().Equals("O-Order", StringComparison.InvariantCultureIgnoreCase) || this.cmbOType.Text.Trim().Equals("E-Estimate", StringComparison.InvariantCultureIgnoreCase))
											{
												DataTable dataTable = this.dgvBILL.DataSource as DataTable;
												dataTable.Rows[rowIndex]["Item_Code"] = this.freeitem;
												dataTable.Rows[rowIndex]["Item_Description"] = this.fdescription;
												dataTable.Rows[rowIndex]["MRP"] = "0.00";
												dataTable.Rows[rowIndex]["Rate"] = this.frate;
												dataTable.Rows[rowIndex]["Quantity"] = (Convert.ToDouble(this.fqty) * freeSets).ToString();
												dataTable.Rows[rowIndex]["SubTotal"] = "0";
												dataTable.Rows[rowIndex]["SerialNo"] = "";
												dataTable.Rows[rowIndex]["NetAmount"] = "0";
												dataTable.Rows[rowIndex]["Discount_Percentage"] = "0";
												dataTable.Rows[rowIndex]["Discount"] = "0";
												dataTable.Rows[rowIndex]["VAT_Percentage"] = "0";
												dataTable.Rows[rowIndex]["VAT"] = "0";
												dataTable.Rows[rowIndex]["Taxable_Amt"] = "0";
												dataTable.Rows[rowIndex]["Tax_Code"] = "NT";
												dataTable.Rows[rowIndex]["Type"] = "Free";
												dataTable.Rows[rowIndex]["FreeWith"] = this.txtCode.Text.Trim();
												dataTable.Rows[rowIndex]["Item_Rate"] = "0.00";
												dataTable.Rows[rowIndex]["ST"] = "NT";
												dataTable.Rows[rowIndex]["ST_Value"] = "0.00";
												dataTable.Rows[rowIndex]["VT"] = "NT";
												dataTable.Rows[rowIndex]["VT_Value"] = "0.00";
												dataTable.Rows[rowIndex]["ITYPE"] = "I";
												dataTable.Rows[rowIndex]["CessPer"] = "0";
												dataTable.Rows[rowIndex]["CessAmt"] = "0";
												dataTable.Rows[rowIndex]["SalePerson"] = "";
												dataTable.Rows[rowIndex]["SPCommPer"] = "";
												dataTable.Rows[rowIndex]["SPCommAmt"] = "";
												dataTable.Rows[rowIndex]["Pur_Cost"] = "0.00";
												dataTable.Rows[rowIndex]["APur_Cost"] = "0.00";
												dataTable.Rows[rowIndex]["IBSuppCode"] = "";
												dataTable.Rows[rowIndex]["Pur_GST"] = "NT";
												dataTable.Rows[rowIndex]["SUOM"] = this.fuom;
												dataTable.Rows[rowIndex]["MUOM"] = this.fuom;
												dataTable.Rows[rowIndex]["UC"] = "0";
												dataTable.Rows[rowIndex]["UnitType"] = "MU";
											}
											else if (this.getbilltype == "Hold")
											{
												DataTable dataTable = this.dgvBILL.DataSource as DataTable;
												dataTable.Rows[rowIndex]["Item_Code"] = this.freeitem;
												dataTable.Rows[rowIndex]["Item_Description"] = this.fdescription;
												dataTable.Rows[rowIndex]["MRP"] = "0.00";
												dataTable.Rows[rowIndex]["Rate"] = this.frate;
												dataTable.Rows[rowIndex]["Quantity"] = (Convert.ToDouble(this.fqty) * freeSets).ToString();
												dataTable.Rows[rowIndex]["SubTotal"] = "0";
												dataTable.Rows[rowIndex]["SerialNo"] = "";
												dataTable.Rows[rowIndex]["NetAmount"] = "0";
												dataTable.Rows[rowIndex]["Discount_Percentage"] = "0";
												dataTable.Rows[rowIndex]["Discount"] = "0";
												dataTable.Rows[rowIndex]["VAT_Percentage"] = "0";
												dataTable.Rows[rowIndex]["VAT"] = "0";
												dataTable.Rows[rowIndex]["Taxable_Amt"] = "0";
												dataTable.Rows[rowIndex]["Tax_Code"] = "NT";
												dataTable.Rows[rowIndex]["Type"] = "Free";
												dataTable.Rows[rowIndex]["Free_With"] = this.txtCode.Text.Trim();
												dataTable.Rows[rowIndex]["Item_Rate"] = "0.00";
												dataTable.Rows[rowIndex]["ST"] = "NT";
												dataTable.Rows[rowIndex]["ST_Value"] = "0.00";
												dataTable.Rows[rowIndex]["VT"] = "NT";
												dataTable.Rows[rowIndex]["VT_Value"] = "0.00";
												dataTable.Rows[rowIndex]["ITYPE"] = "I";
												dataTable.Rows[rowIndex]["CessPer"] = "0";
												dataTable.Rows[rowIndex]["CessAmt"] = "0";
												dataTable.Rows[rowIndex]["SalePerson"] = "";
												dataTable.Rows[rowIndex]["SPCommPer"] = "";
												dataTable.Rows[rowIndex]["SPCommAmt"] = "";
												dataTable.Rows[rowIndex]["Pur_Cost"] = "0.00";
												dataTable.Rows[rowIndex]["APur_Cost"] = "0.00";
												dataTable.Rows[rowIndex]["IBSuppCode"] = "";
												dataTable.Rows[rowIndex]["Pur_GST"] = "NT";
												dataTable.Rows[rowIndex]["SUOM"] = this.fuom;
												dataTable.Rows[rowIndex]["MUOM"] = this.fuom;
												dataTable.Rows[rowIndex]["UC"] = "0";
												dataTable.Rows[rowIndex]["UnitType"] = "MU";
											}
											else
											{
												// The unbound branch uses Item_Type and Free_With,
												// the same names as the edit path's unbound update.
												this.dgvBILL["Item_Code", rowIndex].Value = this.freeitem;
												this.dgvBILL["Item_Description", rowIndex].Value = this.fdescription;
												this.dgvBILL["Item_MRP", rowIndex].Value = "0.00";
												this.dgvBILL["Sub_Rate", rowIndex].Value = this.frate;
												this.dgvBILL["Item_Qty", rowIndex].Value = (Convert.ToDouble(this.fqty) * freeSets).ToString();
												this.dgvBILL["Sub_Total", rowIndex].Value = "0";
												this.dgvBILL["Serial_No", rowIndex].Value = "";
												this.dgvBILL["NetAmount", rowIndex].Value = "0";
												this.dgvBILL["Discount_Percentage", rowIndex].Value = "0";
												this.dgvBILL["Tax_Percentage", rowIndex].Value = "0";
												this.dgvBILL["Discount", rowIndex].Value = "0";
												this.dgvBILL["Tax", rowIndex].Value = "0";
												this.dgvBILL["Taxable_Amt", rowIndex].Value = "0";
												this.dgvBILL["Tax_Code", rowIndex].Value = "NT";
												this.dgvBILL["Item_Type", rowIndex].Value = "Free";
												this.dgvBILL["Free_With", rowIndex].Value = this.txtCode.Text.Trim();
												this.dgvBILL["Item_Rate", rowIndex].Value = "0.00";
												this.dgvBILL["SGST_Per", rowIndex].Value = "NT";
												this.dgvBILL["SGST_Value", rowIndex].Value = "0.00";
												this.dgvBILL["CGST_Per", rowIndex].Value = "NT";
												this.dgvBILL["CGST_Value", rowIndex].Value = "0.00";
												this.dgvBILL["ITYPE", rowIndex].Value = "I";
												this.dgvBILL["CESS_Per", rowIndex].Value = "0";
												this.dgvBILL["CESS_Value", rowIndex].Value = "0";
												this.dgvBILL["Sale_Person", rowIndex].Value = "";
												this.dgvBILL["COMM_Per", rowIndex].Value = "";
												this.dgvBILL["COMM_Value", rowIndex].Value = "";
												this.dgvBILL["PurCost_L", rowIndex].Value = "0.00";
												this.dgvBILL["PurCost_A", rowIndex].Value = "0.00";
												this.dgvBILL["Supplier_Code", rowIndex].Value = "";
												this.dgvBILL["Pur_Tax", rowIndex].Value = "NT";
												this.dgvBILL["S_UOM", rowIndex].Value = this.fuom;
												this.dgvBILL["M_UOM", rowIndex].Value = this.fuom;
												this.dgvBILL["U_C", rowIndex].Value = "0";
												this.dgvBILL["UNIT_TYPE", rowIndex].Value = "MU";
											}
										}
									}
								}
							}
						}
						else if (!(this.billed == "0") && !(this.billed == "") && !(this.fqty == "") && !(this.fqty == "0"))
						{
							// With no free row yet, a merge that brings the quantity up to a full
							// set appends the free row here. Example: 2 on the bill plus 1 typed,
							// with billed 3, gives one set.
							string query = "select Item_Code,Description,Rate,Expiry_Date,Expire from APOS_Item_Master where Item_Code=@Item_Code and Firm=@Firm and POS_Code=@POS_Code";
							this.da = new SqlDataAdapter(query, this.con);
							this.da.SelectCommand.Parameters.AddWithValue("@Item_Code", this.freeitem ?? string.Empty);
							this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
							this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.getposcode);
							this.ds = new DataSet();
							this.da.Fill(this.ds, "APOS_Item_Master");
							if (this.ds.Tables["APOS_Item_Master"].Rows.Count > 0)
							{
								this.expire = this.ds.Tables["APOS_Item_Master"].Rows[0]["Expire"].ToString();
								if (this.expire == "Y")
								{
									this.fexpiry = this.ds.Tables["APOS_Item_Master"].Rows[0]["Expiry_Date"].ToString();
								}
								else
								{
									this.fexpiry = DateTime.Now.ToShortDateString();
									this.fexpiry = Convert.ToDateTime(this.fexpiry).ToString();
									this.fexpiry = Convert.ToDateTime(this.fexpiry).Date.AddDays(1.0).ToString();
								}
								// Example: newquan 3 with billed 3 gives 1 set. With fqty 2, the
								// appended free row gets the quantity "2".
								int freeSets = Convert.ToInt32(Math.Floor(this.newquan)) / Convert.ToInt32(this.billed);
								if (!(DateTime.Parse(DateTime.Now.ToShortDateString()) > DateTime.Parse(this.fexpiry)) && freeSets != 0)
								{
									if (Convert.ToDouble(this.billed) * freeSets > Convert.ToDouble(this.newquan))
									{
										return;
									}
									if (this.cmbOType.Text.Trim().Equals("O-Order", StringComparison.InvariantCultureIgnoreCase) || this.cmbOType.Text.Trim().Equals("E-Estimate", StringComparison.InvariantCultureIgnoreCase))
									{
										DataTable dataTable = this.dgvBILL.DataSource as DataTable;
										DataRow dataRow = dataTable.NewRow();
										dataRow["S_No"] = this.txtSNo.Text.Trim();
										dataRow["Item_Code"] = this.freeitem;
										dataRow["Item_Description"] = this.fdescription;
										dataRow["MRP"] = "0.00";
										dataRow["Rate"] = this.frate;
										dataRow["Quantity"] = (Convert.ToDouble(this.fqty) * freeSets).ToString();
										dataRow["SubTotal"] = "0";
										dataRow["SerialNo"] = "";
										dataRow["NetAmount"] = "0";
										dataRow["Discount_Percentage"] = "0";
										dataRow["Discount"] = "0";
										dataRow["VAT_Percentage"] = "0";
										dataRow["VAT"] = "0";
										dataRow["Taxable_Amt"] = "0";
										dataRow["Tax_Code"] = "NT";
										dataRow["Type"] = "Free";
										dataRow["FreeWith"] = this.txtCode.Text.Trim();
										dataRow["NonTax_Amt"] = "0.00";
										dataRow["Item_Rate"] = "0.00";
										dataRow["ST"] = "NT";
										dataRow["ST_Value"] = "0.00";
										dataRow["VT"] = "NT";
										dataRow["VT_Value"] = "0.00";
										dataRow["ITYPE"] = "I";
										dataRow["CessPer"] = "0";
										dataRow["CessAmt"] = "0";
										dataRow["SalePerson"] = "";
										dataRow["SPCommPer"] = "";
										dataRow["SPCommAmt"] = "";
										dataRow["Pur_Cost"] = "0.00";
										dataRow["APur_Cost"] = "0.00";
										dataRow["IBSuppCode"] = "";
										dataRow["Pur_GST"] = "NT";
										dataRow["SUOM"] = this.fuom;
										dataRow["MUOM"] = this.fuom;
										dataRow["UC"] = "0";
										dataRow["UnitType"] = "MU";
										dataTable.Rows.Add(dataRow);
									}
									else if (this.getbilltype == "Hold")
									{
										DataTable dataTable = this.dgvBILL.DataSource as DataTable;
										DataRow dataRow = dataTable.NewRow();
										dataRow["S_No"] = this.txtSNo.Text.Trim();
										dataRow["Item_Code"] = this.freeitem;
										dataRow["Item_Description"] = this.fdescription;
										dataRow["MRP"] = "0.00";
										dataRow["Rate"] = this.frate;
										dataRow["Quantity"] = (Convert.ToDouble(this.fqty) * freeSets).ToString();
										dataRow["SubTotal"] = "0";
										dataRow["SerialNo"] = "";
										dataRow["NetAmount"] = "0";
										dataRow["Discount_Percentage"] = "0";
										dataRow["Discount"] = "0";
										dataRow["VAT_Percentage"] = "0";
										dataRow["VAT"] = "0";
										dataRow["Taxable_Amt"] = "0";
										dataRow["Tax_Code"] = "NT";
										dataRow["Type"] = "Free";
										dataRow["Free_With"] = this.txtCode.Text.Trim();
										dataRow["NonTax_Amt"] = "0.00";
										dataRow["Round_Value"] = "0.00";
										dataRow["Item_Rate"] = "0.00";
										dataRow["ST"] = "NT";
										dataRow["ST_Value"] = "0.00";
										dataRow["VT"] = "NT";
										dataRow["VT_Value"] = "0.00";
										dataRow["ITYPE"] = "I";
										dataRow["CessPer"] = "0";
										dataRow["CessAmt"] = "0";
										dataRow["SalePerson"] = "";
										dataRow["SPCommPer"] = "";
										dataRow["SPCommAmt"] = "";
										dataRow["Pur_Cost"] = "0.00";
										dataRow["APur_Cost"] = "0.00";
										dataRow["IBSuppCode"] = "";
										dataRow["Pur_GST"] = "NT";
										dataRow["SUOM"] = this.fuom;
										dataRow["MUOM"] = this.fuom;
										dataRow["UC"] = "0";
										dataRow["UnitType"] = "MU";
										dataTable.Rows.Add(dataRow);
									}
									else
									{
										// This unbound append does not set Round_Value, while the
										// unbound appends on the edit and add paths write "0.00"
										// to it.
										this.dgvBILL.Rows.Add();
										lastRow = this.dgvBILL.Rows.Count - 1;
										this.dgvBILL["S_No", lastRow].Value = this.txtSNo.Text.Trim();
										this.dgvBILL["Item_Code", lastRow].Value = this.freeitem;
										this.dgvBILL["Item_Description", lastRow].Value = this.fdescription;
										this.dgvBILL["Item_MRP", lastRow].Value = "0.00";
										this.dgvBILL["Sub_Rate", lastRow].Value = this.frate;
										this.dgvBILL["Item_Qty", lastRow].Value = (Convert.ToDouble(this.fqty) * freeSets).ToString();
										this.dgvBILL["Sub_Total", lastRow].Value = "0";
										this.dgvBILL["Serial_No", lastRow].Value = "";
										this.dgvBILL["NetAmount", lastRow].Value = "0";
										this.dgvBILL["Discount_Percentage", lastRow].Value = "0";
										this.dgvBILL["Tax_Percentage", lastRow].Value = "0";
										this.dgvBILL["Discount", lastRow].Value = "0";
										this.dgvBILL["Tax", lastRow].Value = "0";
										this.dgvBILL["Taxable_Amt", lastRow].Value = "0";
										this.dgvBILL["Tax_Code", lastRow].Value = "NT";
										this.dgvBILL["Item_Type", lastRow].Value = "Free";
										this.dgvBILL["Free_With", lastRow].Value = this.txtCode.Text.Trim();
										this.dgvBILL["NonTax_Amt", lastRow].Value = "0.00";
										this.dgvBILL["Item_Rate", lastRow].Value = "0.00";
										this.dgvBILL["SGST_Per", lastRow].Value = "NT";
										this.dgvBILL["SGST_Value", lastRow].Value = "0.00";
										this.dgvBILL["CGST_Per", lastRow].Value = "NT";
										this.dgvBILL["CGST_Value", lastRow].Value = "0.00";
										this.dgvBILL["ITYPE", lastRow].Value = "I";
										this.dgvBILL["CESS_Per", lastRow].Value = "0";
										this.dgvBILL["CESS_Value", lastRow].Value = "0";
										this.dgvBILL["Sale_Person", lastRow].Value = "";
										this.dgvBILL["COMM_Per", lastRow].Value = "";
										this.dgvBILL["COMM_Value", lastRow].Value = "";
										this.dgvBILL["PurCost_L", lastRow].Value = "0.00";
										this.dgvBILL["PurCost_A", lastRow].Value = "0.00";
										this.dgvBILL["Supplier_Code", lastRow].Value = "";
										this.dgvBILL["Pur_Tax", lastRow].Value = "NT";
										this.dgvBILL["S_UOM", lastRow].Value = this.fuom;
										this.dgvBILL["M_UOM", lastRow].Value = this.fuom;
										this.dgvBILL["U_C", lastRow].Value = "0";
										this.dgvBILL["UNIT_TYPE", lastRow].Value = "MU";
									}
								}
							}
						}
					}
					// Final renumbering, the same as on the edit path.
					this.count = 1;
					for (int i = 0; i < this.dgvBILL.Rows.Count; i++)
					{
						this.dgvBILL.Rows[i].Cells["S_No"].Value = this.count.ToString();
						this.count++;
						this.txtSNo.Text = this.count.ToString();
					}
				}
			}
			catch (Exception ex)
			{
				// Shows only the message text. Grid changes made before the failure stay in place.
				MessageBox.Show(ex.Message);
			}
		}
	}
}
