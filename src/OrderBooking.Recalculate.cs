/*
 * Recomputes the order totals from every row of the dgvOE grid and shows them in the summary text
 * boxes. Each call resets the shared total fields to zero and then sums the per-row amounts; a
 * row's Tax counts toward IGST only when its Tax_Code is one of the listed IGST codes. The net
 * amount is then rounded to a whole number according to valuetype and roundvalue, and the
 * adjustment is kept in getroundvalue.
 */
using System;
using System.Drawing.Imaging;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using ZXing;

namespace POS
{
    public partial class OrderBooking : Form
    {
        private void RECALCULATE()
		{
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
				totalquan += Convert.ToDouble(dgvOE.Rows[i].Cells["Item_Qty"].FormattedValue);
				subtotal += Convert.ToDouble(dgvOE.Rows[i].Cells["Sub_Total"].Value);
				netamount += Convert.ToDouble(dgvOE.Rows[i].Cells["Net_Amount"].Value);
				caldiscount += Convert.ToDouble(dgvOE.Rows[i].Cells["Discount"].Value);
				calVAT += Convert.ToDouble(dgvOE.Rows[i].Cells["Tax"].Value);
				totalTax += Convert.ToDouble(dgvOE.Rows[i].Cells["Taxable_Amt"].Value);
				totalNonTax += Convert.ToDouble(dgvOE.Rows[i].Cells["NonTax_Amt"].Value);
				totalCess += Convert.ToDouble(dgvOE.Rows[i].Cells["CESS_Value"].FormattedValue);
				sgst += Convert.ToDouble(dgvOE.Rows[i].Cells["SGST_Value"].FormattedValue);
				cgst += Convert.ToDouble(dgvOE.Rows[i].Cells["CGST_Value"].FormattedValue);
				if (dgvOE.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST5") || dgvOE.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST12") || dgvOE.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST18") || dgvOE.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST28") || dgvOE.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST40"))
				{
					igst += Convert.ToDouble(dgvOE.Rows[i].Cells["Tax"].FormattedValue);
				}
			}
			txtSTotal.Text = subtotal.ToString("0.00");
			// Invariant culture fixes '.' as the separator, so getval[1] is the two-digit
			// fraction; 123.45 splits into "123" and "45", giving values 45.
			string[] getval = netamount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
			values = Convert.ToDouble(getval[1]);
			// A zero fraction means the net amount is already whole, so no rounding is applied.
			if (values == 0.0)
			{
				subtotal2 = Convert.ToDouble(getval[0]);
				getroundvalue = 0.0;
			}
			else if (valuetype == "Low")
			{
				// With roundvalue 50, 123.45 drops to 123 and getroundvalue becomes -0.45.
				if (values < roundvalue)
				{
					subtotal2 = Math.Floor(netamount);
					getroundvalue = (0.0 - values) / 100.0;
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
					subtotal2 = Math.Floor(netamount);
					getroundvalue = (0.0 - values) / 100.0;
				}
				else
				{
					// At or above the threshold, 123.60 rises to 124 and getroundvalue becomes
					// 0.40.
					subtotal2 = Math.Ceiling(netamount);
					getroundvalue = (100.0 - values) / 100.0;
				}
			}
			else if (valuetype == "High")
			{
				// "High" only rounds up; below the threshold the net amount stays unrounded.
				if (values >= roundvalue)
				{
					subtotal2 = Math.Ceiling(netamount);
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
			// The discount is always shown negative; the "-0.00" format prefixes a literal minus,
			// so 12.5 displays as "-12.50".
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
			// The non-taxable total is kept as a string field rather than shown in a text box.
			nonTaxAmt = totalNonTax.ToString("0.00");
			txtCess.Text = totalCess.ToString("0.00");
			txtSGST.Text = sgst.ToString("0.00");
			txtCGST.Text = cgst.ToString("0.00");
			txtIGST.Text = igst.ToString("0.00");
		}
    }
}
