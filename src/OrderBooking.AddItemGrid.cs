/*
 * Builds or updates one line of the dgvOE order grid from the item entry controls, and any free
 * line tied to it. It first resolves the tax structure named by taxcode into form fields (taxon,
 * stax, cumtype, vat and others) that the tax arithmetic reads, so that lookup must run first. A
 * scan of the grid then picks a path: overwrite the row at index, append a new row, or add the
 * quantity onto an identical Billed row. Each path computes discount, tax, cess, net and
 * commission, writes the row, maintains the free row and fixes S_No; then RECALCULATE runs and the
 * entry controls are reset.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Net.NetworkInformation;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using System.Web.UI.WebControls;

using System.Linq;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using System.Windows.Forms.DataVisualization.Charting;


namespace POS
{
    public partial class OrderBooking : Form
    {
        /// <summary>
        /// Reads the entry controls (txtCode, txtDescription, txtRate, txtMRP, txtSP, txtDisc,
        /// cmbUOM, numericUpDown3) and many form fields set elsewhere. It writes its results into
        /// form fields as well as the grid, so values such as rowIndex, code, quan and billtype
        /// carry over from one call to the next. Nothing is returned, and every error is reported
        /// in a message box.
        /// </summary>
        public void addItemGrid()
        {
            try
            {

                // slno holds the next serial number, taken as the highest S_No in the grid plus
                // one. Only the new-row path uses it.
                int slno = 0;
                // A line is written only when the order has a number. GETORDERSERIES is called
                // when the box is blank. If txtOrderNo is still blank afterwards, the outer check
                // below skips all three paths, so no row is written, but the entry controls are
                // still cleared at the end.
                if (string.IsNullOrEmpty(txtOrderNo.Text.Trim()))
                {
                    GETORDERSERIES();
                }

                // The TaxOn column of the structure row for taxcode decides which tax model
                // applies. When no row matches, the outer else sets vat, vat1 and vat2 to 0 and
                // marks the line N-NonTaxable.
                string txncode = "select TaxOn from APOS_Tax_Structure where Tax_Structure_Code=@Tax_Structure_Code";
                da = new SqlDataAdapter(txncode, con);
                // taxcode ?? "" keeps a null code from becoming a parameter with a null value,
                // which SqlClient does not send and the server then reports as not supplied.
                da.SelectCommand.Parameters.AddWithValue("@Tax_Structure_Code", taxcode ?? "");
                dsTXN = new DataSet();
                da.Fill(dsTXN, "APOS_Tax_Structure");
                if (dsTXN.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                {
                    // taxon is a form field. The tax branches and the SGST and CGST writes further
                    // down compare it, so it must be set before any line is calculated.
                    taxon = dsTXN.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                    // "On Tax" marks a split structure. Its own Factor becomes vat2, and its
                    // Tax_Serial_No points to a second row, found by S_No, whose Factor becomes
                    // vat1. The line tax is vat1 plus vat2, and only this path fills the SGST and
                    // CGST percentage cells with numbers.
                    if (taxon == "On Tax")
                    {
                        // This reads the same row checked above, so Rows[0] exists without a count
                        // check unless the row is removed between the two queries.
                        string taxcodeget = "select Tax_Serial_No from APOS_Tax_Structure where Tax_Structure_Code=@Tax_Structure_Code";
                        da = new SqlDataAdapter(taxcodeget, con);
                        da.SelectCommand.Parameters.AddWithValue("@Tax_Structure_Code", taxcode ?? "");
                        dsTSN = new DataSet();
                        da.Fill(dsTSN, "APOS_Tax_Structure");
                        tsn = dsTSN.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Serial_No"].ToString();
                        // A serial of "0" or a blank serial means there is no linked row. The else
                        // branch then sets all three rates to zero.
                        if (tsn != "0" && !string.IsNullOrEmpty(tsn))
                        {
                            // The linked row supplies taxon1, stax, cumtype and Structaxtype. On
                            // this path the calculations read stax and cumtype from the linked
                            // row, while the structure's own row puts its values into stax1 and
                            // cumtype1.
                            string get = "select Status,Factor,STax,TaxOn,Cummulative_Type,Tax_Type from APOS_Tax_Structure where S_No=@S_No";
                            da = new SqlDataAdapter(get, con);
                            da.SelectCommand.Parameters.AddWithValue("@S_No", tsn);
                            dsETAX = new DataSet();
                            da.Fill(dsETAX, "APOS_Tax_Structure");
                            // The linked row is looked up by its S_No, so Tax_Serial_No must hold
                            // an existing S_No for the split rates to apply.
                            if (dsETAX.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                            {
                                taxon1 = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                                stax = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["STax"].ToString();
                                cumtype = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Cummulative_Type"].ToString();
                                Structaxtype = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Type"].ToString();
                                var status = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();
                                // When taxenbl is "True" the rate is forced to 0. When it is
                                // "False" the stored Factor is used, with 0 for a blank Factor.
                                // Example: Factor "9" with taxenbl "False" gives vat1 = 9.
                                if (taxenbl == "True")
                                {
                                    vat1 = 0;
                                }
                                if (taxenbl == "False")
                                {
                                    if (string.IsNullOrEmpty(status))
                                    {
                                        vat1 = 0;
                                    }
                                    else
                                    {
                                        vat1 = Convert.ToDouble(status);
                                    }
                                }
                            }
                            else
                            {
                                // The linked row is absent: vat1 is 0 and the line is marked
                                // N-NonTaxable, so its taxable value is later moved to NonTax_Amt.
                                // vat2 is still read from the structure row below.
                                vat1 = 0;
                                Structaxtype = "N-NonTaxable";
                            }
                            // The structure's own row supplies vat2 and TaxOnDiscount, which goes
                            // into taxod. taxon is read again from the same row, so it stays "On
                            // Tax", and the calculation then branches on taxon1.
                            string get1 = "select Factor,TaxOn,STax,Cummulative_Type,Tax_Type,Tax_Code,TaxOnDiscount from APOS_Tax_Structure where Tax_Structure_Code=@Tax_Structure_Code";
                            da = new SqlDataAdapter(get1, con);
                            da.SelectCommand.Parameters.AddWithValue("@Tax_Structure_Code", taxcode ?? "");
                            dsFACTOR1 = new DataSet();
                            da.Fill(dsFACTOR1, "APOS_Tax_Structure");
                            if (dsFACTOR1.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                            {
                                taxon = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                                stax1 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["STax"].ToString();
                                cumtype1 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["Cummulative_Type"].ToString();
                                Structaxtype1 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Type"].ToString();
                                taxod = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["TaxOnDiscount"].ToString();
                                var factor = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();
                                // This follows the same taxenbl rule as vat1. "True" gives 0, and
                                // "False" uses Factor, with 0 when Factor is blank.
                                if (taxenbl == "True")
                                {
                                    vat2 = 0;
                                }
                                if (taxenbl == "False")
                                {
                                    if (string.IsNullOrEmpty(factor))
                                    {
                                        vat2 = 0;
                                    }
                                    else
                                    {
                                        vat2 = Convert.ToDouble(factor);
                                    }
                                }
                            }
                            // vat is the combined rate used to back tax out of inclusive prices.
                            // Example: vat1 9 and vat2 9 give vat 18.
                            vat = vat1 + vat2;
                        }
                        else
                        {
                            // With no linked serial there is no split rate, so all three rates are
                            // zero.
                            vat = 0;
                            vat1 = 0;
                            vat2 = 0;
                        }
                    }
                    else
                    {
                        // A single-rate structure. The row's own Factor is the whole rate in vat,
                        // and vat1 and vat2 are zeroed, so the SGST and CGST cells are later
                        // written as NT.
                        string get = "select Factor,TaxOn,STax,Cummulative_Type,Tax_Type from APOS_Tax_Structure where Tax_Structure_Code=@Tax_Structure_Code";
                        da = new SqlDataAdapter(get, con);
                        da.SelectCommand.Parameters.AddWithValue("@Tax_Structure_Code", taxcode ?? "");
                        dsFACTOR2 = new DataSet();
                        da.Fill(dsFACTOR2, "APOS_Tax_Structure");
                        if (dsFACTOR2.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                        {
                            taxon = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                            stax = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["STax"].ToString();
                            cumtype = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Cummulative_Type"].ToString();
                            Structaxtype = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Type"].ToString();
                            var factor = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();
                            // taxenbl "True" zeroes the tax even though the row exists. stax,
                            // cumtype and Structaxtype are still taken from the row, so an
                            // Inclusive structure backs out a rate of 0 plus cess.
                            if (taxenbl == "True")
                            {
                                vat = 0;
                                vat1 = 0;
                                vat2 = 0;
                            }
                            if (taxenbl == "False")
                            {
                                if (string.IsNullOrEmpty(factor))
                                {
                                    vat = 0;
                                    vat1 = 0;
                                    vat2 = 0;
                                }
                                else
                                {
                                    // Example: Factor "5" gives vat 5, so an Extra, On Value line
                                    // with a total of 200 carries a tax of 10.
                                    vat = Convert.ToDouble(factor);
                                    vat1 = 0;
                                    vat2 = 0;
                                }
                            }
                        }
                        else
                        {
                            // This is the same zeroing as when taxcode has no row at all.
                            vat = 0;
                            vat1 = 0;
                            vat2 = 0;
                            Structaxtype = "N-NonTaxable";
                        }
                    }
                }
                else
                {
                    // There is no structure row for taxcode, so the line carries no tax and is
                    // non-taxable.
                    vat = 0;
                    vat1 = 0;
                    vat2 = 0;
                    Structaxtype = "N-NonTaxable";
                }

                // The scan looks for a Billed row the entry can merge into. The row must have the
                // same code, description, rate, MRP, salesperson, UOM and discount. Free rows
                // never match. When several rows match the last one wins, because the loop does
                // not stop at the first. When none match, rowIndex stays -1 and the entry takes
                // the new-row path.
                var txtco = txtCode.Text.Trim();
                // rowIndex is a form field that the free-item code below also uses, and it is
                // reset again at the end. It must start at -1 here for the path choice to work.
                rowIndex = -1;
                foreach (DataGridViewRow row in dgvOE.Rows)
                {
                    // A typed discount of "0" or "0.00" is compared with the row's formatted
                    // display value. Any other discount is compared with the raw cell value. This
                    // way a zero typed either way still matches a row whose cell shows 0.00.
                    if (txtDisc.Text.Trim().Equals("0") || txtDisc.Text.Trim().Equals("0.00"))
                    {
                        // In amount mode the row's Discount cell is compared with the typed figure
                        // formatted to dir decimals. Example: dir 2 and txtDisc "0" give "0.00".
                        if (idisctype == "A - Amount")
                        {
                            // Every compared cell is read through Value.ToString(), so a row with
                            // a null cell in any compared column throws, and the call ends in the
                            // general catch.
                            if (row.Cells["Item_Code"].Value.ToString().Equals(txtco) && row.Cells["Item_Description"].Value.ToString().Equals(txtDescription.Text.Trim()))
                            {
                                var disc = row.Cells["Discount"].FormattedValue.ToString();
                                var disctx = Convert.ToDouble(txtDisc.Text.Trim());
                                // All remaining fields must match exactly as text: Item_Rate
                                // against txtRate, Item_MRP against txtMRP, Sale_Person against
                                // txtSP, and the formatted S_UOM against cmbUOM. Example: a row
                                // rate "10" does not match a typed "10.00".
                                if (disc.Equals(disctx.ToString("N" + dir)) && row.Cells["Item_Type"].Value.ToString().Equals("Billed") && row.Cells["Item_Rate"].Value.ToString().Equals(txtRate.Text.Trim()) && row.Cells["Item_MRP"].Value.ToString().Equals(txtMRP.Text.Trim()) && row.Cells["Sale_Person"].Value.ToString().Equals(txtSP.Text.Trim()) && row.Cells["S_UOM"].FormattedValue.ToString().Equals(cmbUOM.Text))
                                {
                                    // On a match the row's code, description, quantity and type
                                    // are kept in form fields. quan is the figure the merge path
                                    // adds the new quantity to.
                                    rowIndex = row.Index;
                                    code = dgvOE["Item_Code", rowIndex].FormattedValue.ToString();
                                    itemdesc = dgvOE["Item_Description", rowIndex].FormattedValue.ToString();
                                    quan = Convert.ToDouble(dgvOE["Item_Qty", rowIndex].FormattedValue.ToString());
                                    billtype = dgvOE["Item_Type", rowIndex].FormattedValue.ToString();
                                }
                            }
                        }
                        else
                        {
                            // In percent mode with a zero typed discount, the row's
                            // Discount_Percentage must display "0" or "0.00". Rows carrying any
                            // other percentage stay separate lines.
                            if (row.Cells["Item_Code"].Value.ToString().Equals(txtco) && row.Cells["Item_Description"].Value.ToString().Equals(txtDescription.Text.Trim()) && (row.Cells["Discount_Percentage"].FormattedValue.ToString().Equals("0") || row.Cells["Discount_Percentage"].FormattedValue.ToString().Equals("0.00")) && (row.Cells["Item_Type"].Value.ToString().Equals("Billed") && row.Cells["Item_Rate"].Value.ToString().Equals(txtRate.Text.Trim()) && row.Cells["Item_MRP"].Value.ToString().Equals(txtMRP.Text.Trim()) && row.Cells["Sale_Person"].Value.ToString().Equals(txtSP.Text.Trim()) && row.Cells["S_UOM"].FormattedValue.ToString().Equals(cmbUOM.Text)))
                            {
                                rowIndex = row.Index;
                                code = dgvOE["Item_Code", rowIndex].FormattedValue.ToString();
                                itemdesc = dgvOE["Item_Description", rowIndex].FormattedValue.ToString();
                                quan = Convert.ToDouble(dgvOE["Item_Qty", rowIndex].FormattedValue.ToString());
                                billtype = dgvOE["Item_Type", rowIndex].FormattedValue.ToString();
                            }
                        }
                    }
                    else
                    {
                        if (idisctype == "A - Amount")
                        {
                            if (row.Cells["Item_Code"].Value.ToString().Equals(txtco) && row.Cells["Item_Description"].Value.ToString().Equals(txtDescription.Text.Trim()))
                            {
                                // Here the raw Discount value is compared. The write below stores
                                // it as caldiscount.ToString("0.00"), so it matches only when the
                                // typed figure formatted with dir gives the same text. Example:
                                // with dir 2, a stored "15.00" matches a typed 15.
                                var disc = row.Cells["Discount"].Value.ToString();
                                var disctx = Convert.ToDouble(txtDisc.Text.Trim());
                                if (disc.Equals(disctx.ToString("N" + dir)) && row.Cells["Item_Type"].Value.ToString().Equals("Billed") && row.Cells["Item_Rate"].Value.ToString().Equals(txtRate.Text.Trim()) && row.Cells["Item_MRP"].Value.ToString().Equals(txtMRP.Text.Trim()) && row.Cells["Sale_Person"].Value.ToString().Equals(txtSP.Text.Trim()) && row.Cells["S_UOM"].FormattedValue.ToString().Equals(cmbUOM.Text))
                                {
                                    rowIndex = row.Index;
                                    code = dgvOE["Item_Code", rowIndex].FormattedValue.ToString();
                                    itemdesc = dgvOE["Item_Description", rowIndex].FormattedValue.ToString();
                                    quan = Convert.ToDouble(dgvOE["Item_Qty", rowIndex].FormattedValue.ToString());
                                    billtype = dgvOE["Item_Type", rowIndex].FormattedValue.ToString();
                                }
                            }
                        }
                        else
                        {
                            // In percent mode Discount_Percentage holds the typed text as written
                            // (see the write below), so "10" and "10.0" count as different lines.
                            if (row.Cells["Item_Code"].Value.ToString().Equals(txtco) && row.Cells["Item_Description"].Value.ToString().Equals(txtDescription.Text.Trim()) && row.Cells["Discount_Percentage"].Value.ToString().Equals(txtDisc.Text.Trim()) && row.Cells["Item_Type"].Value.ToString().Equals("Billed") && row.Cells["Item_Rate"].Value.ToString().Equals(txtRate.Text.Trim()) && row.Cells["Item_MRP"].Value.ToString().Equals(txtMRP.Text.Trim()) && row.Cells["Sale_Person"].Value.ToString().Equals(txtSP.Text.Trim()) && row.Cells["S_UOM"].FormattedValue.ToString().Equals(cmbUOM.Text))
                            {
                                rowIndex = row.Index;
                                code = dgvOE["Item_Code", rowIndex].FormattedValue.ToString();
                                itemdesc = dgvOE["Item_Description", rowIndex].FormattedValue.ToString();
                                quan = Convert.ToDouble(dgvOE["Item_Qty", rowIndex].FormattedValue.ToString());
                                billtype = dgvOE["Item_Type", rowIndex].FormattedValue.ToString();
                            }
                        }
                    }

                }
                // i1 is the index of a row being added. It is set again before each use.
                int i1 = 0;
                // Three cases follow. index is a form field set elsewhere; when it is not -1, the
                // row at that position is overwritten using the typed quantity. Otherwise,
                // rowIndex -1 means there is no identical Billed row, so a new row is appended.
                // Otherwise the typed quantity is added to the matched row.
                if (!string.IsNullOrEmpty(txtOrderNo.Text.Trim()))
                {
                    // On this path the row found by the scan is not used for the billed line. The
                    // row at index is the one rewritten.
                    if (index != -1)
                    {
                        // The typed quantity replaces the row's quantity instead of adding to it.
                        var quantity1 = Convert.ToDouble(numericUpDown3.Value);
                        rate = Convert.ToDouble(txtRate.Text.Trim());
                        // For an "AU" unit type the typed rate is divided by conversionunit.
                        // Example: rate 120 with conversionunit 12 gives 10 per unit, so 5 units
                        // make a total of 50.
                        if (lblUNITTYPE.Text.Equals("AU"))
                        {
                            rate = rate / conversionunit;
                        }
                        // total is the gross line value before discount and tax, and every
                        // discount and tax branch below starts from it.
                        total = rate * quantity1;
                        // GETQUANTDISC receives the quantity the row will hold and runs before
                        // txtDisc is read below.
                        GETQUANTDISC(quantity1);
                        // txtDisc holds either one discount or two joined by "+", and the second
                        // applies to what remains after the first. In amount mode the first part
                        // is an amount, which is turned into a percentage of total in discount1.
                        // The second part is always used as a percentage, in discount3.
                        if (idisctype == "A - Amount")
                        {
                            if (string.IsNullOrEmpty(txtDisc.Text.Trim()))
                            {
                                discount1 = 0;
                                discount3 = 0;
                            }
                            else
                            {
                                // When lid is "True" the typed amount is per unit, so it is
                                // multiplied by the quantity. Example: total 200, quantity 4 and
                                // txtDisc "5" give 100 - (200 - 20) / 200 * 100 = 10, so discount1
                                // is 10 percent.
                                if (lid == "True")
                                {
                                    if (txtDisc.Text.Contains("+"))
                                    {
                                        // In "a+b", a is the text before the "+" and b the text
                                        // after it. The percentage derived from a is kept
                                        // unrounded here, while the single-amount case below
                                        // rounds it to dir decimals.
                                        discount4 = 100 - ((total - ((quantity1) * (Convert.ToDouble((txtDisc.Text.Trim()).Substring(0, (txtDisc.Text.Trim()).IndexOf("+")))))) / (total) * 100);
                                        discount1 = discount4;
                                        discount3 = Convert.ToDouble((txtDisc.Text.Trim()).Substring((txtDisc.Text.Trim()).IndexOf("+") + 1));
                                        if (string.IsNullOrEmpty(discount3.ToString()))
                                        {
                                            discount3 = 0;
                                        }
                                        else
                                        {
                                            discount3 = Convert.ToDouble((txtDisc.Text.Trim()).Substring((txtDisc.Text.Trim()).IndexOf("+") + 1));
                                        }
                                    }
                                    else
                                    {
                                        discount4 = 100 - ((total - ((quantity1) * (Convert.ToDouble(txtDisc.Text.Trim())))) / (total) * 100);
                                        // Formatting with "N" + dir and parsing back rounds the
                                        // derived percentage to dir decimals. Example: total 300
                                        // with an amount of 100 gives 33.333..., stored as 33.33
                                        // when dir is 2, so the discount applied below is 99.99.
                                        discount1 = Convert.ToDouble(discount4.ToString("N" + dir));
                                        discount3 = 0;
                                    }
                                }
                                else
                                {
                                    // When lid is not "True" the typed amount covers the whole
                                    // line. Example: total 200 and txtDisc "20" give discount1 =
                                    // 10 percent.
                                    if (txtDisc.Text.Contains("+"))
                                    {

                                        discount4 = 100 - ((total - (Convert.ToDouble((txtDisc.Text.Trim()).Substring(0, (txtDisc.Text.Trim()).IndexOf("+"))))) / (total) * 100);
                                        discount1 = discount4;
                                        discount3 = Convert.ToDouble((txtDisc.Text.Trim()).Substring((txtDisc.Text.Trim()).IndexOf("+") + 1));
                                        if (string.IsNullOrEmpty(discount3.ToString()))
                                        {
                                            discount3 = 0;
                                        }
                                        else
                                        {
                                            discount3 = Convert.ToDouble((txtDisc.Text.Trim()).Substring((txtDisc.Text.Trim()).IndexOf("+") + 1));
                                        }
                                    }
                                    else
                                    {
                                        discount4 = 100 - ((total - Convert.ToDouble(txtDisc.Text.Trim())) / (total) * 100);
                                        discount1 = Convert.ToDouble(discount4.ToString("N" + dir));
                                        discount3 = 0;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Percent mode takes the typed numbers directly. Example: "10+5" gives
                            // discount1 = 10 and discount3 = 5.
                            if (string.IsNullOrEmpty(txtDisc.Text.Trim()))
                            {
                                discount1 = 0;
                                discount3 = 0;
                            }
                            else
                            {
                                if (txtDisc.Text.Contains("+"))
                                {
                                    discount1 = Convert.ToDouble((txtDisc.Text.Trim()).Substring(0, (txtDisc.Text.Trim()).IndexOf("+")));
                                    discount3 = Convert.ToDouble((txtDisc.Text.Trim()).Substring((txtDisc.Text.Trim()).IndexOf("+") + 1));
                                    if (string.IsNullOrEmpty(discount3.ToString()))
                                    {
                                        discount3 = 0;
                                    }
                                    else
                                    {
                                        discount3 = Convert.ToDouble((txtDisc.Text.Trim()).Substring((txtDisc.Text.Trim()).IndexOf("+") + 1));
                                    }
                                }
                                else
                                {
                                    discount1 = Convert.ToDouble(txtDisc.Text.Trim());
                                    discount3 = 0;
                                }
                            }
                        }
                        caldiscount = 0;
                        // The two discounts compound. Example: total 200 with 10 and 5 percent
                        // gives caldiscount1 = 20 and caldiscount2 = 180, the second discount is
                        // 9, so caldiscount is 29.
                        caldiscount1 = Convert.ToDouble((((total) * discount1) / 100));
                        caldiscount2 = Convert.ToDouble((total - caldiscount1));
                        caldiscount = Convert.ToDouble(((caldiscount2) * (discount3)) / 100) + caldiscount1;
                        // Every tax result is cleared before the branches, because only the branch
                        // matching taxon and stax assigns them. An unmatched combination leaves
                        // the line with zero taxable value, zero tax and zero cess.
                        gettt = 0;
                        calTaxAmt = 0;
                        nontax = 0;
                        calVAT = 0;
                        calVAT1 = 0;
                        calVAT2 = 0;
                        cessamt = 0;
                        // Only "Percentage" structures are calculated. Any other cumtype leaves
                        // taxable value, tax and cess at zero, and the net then equals total
                        // minus discount.
                        if (cumtype == "Percentage")
                        {
                            if (taxon == "On Value")
                            {
                                // Extra, On Value: tax and cess are charged on the gross total
                                // before discount and are added on top in the net below. Example:
                                // total 200, vat 18 and cessper 1 give a tax of 36 and a cess of
                                // 2.
                                if (stax == "Extra")
                                {
                                    calTaxAmt = total;
                                    cessamt = calTaxAmt * cessper / 100;
                                    calVAT = (total) * (vat) / 100;
                                }
                                // Inclusive, On Value: total already contains tax and cess, so the
                                // taxable part is backed out. Example: total 119, vat 18 and
                                // cessper 1 give a taxable value of 100, a tax of 18 and a cess of
                                // 1.
                                if (stax == "Inclusive")
                                {
                                    calTaxAmt = total / ((100 + vat + cessper)) * 100;
                                    calVAT = calTaxAmt * vat / 100;
                                    cessamt = calTaxAmt * cessper / 100;
                                }
                            }
                            // The base here is total less the compounded discount. Example: total
                            // 200, discount 29 and vat 18, Extra, give a taxable value of 171 and
                            // a tax of 30.78.
                            if (taxon == "On Discounted Value")
                            {
                                if (stax == "Extra")
                                {
                                    calTaxAmt = (total) - caldiscount;
                                    calVAT = calTaxAmt * vat / 100;
                                    cessamt = calTaxAmt * cessper / 100;
                                }
                                // gettt holds the discounted gross, which already includes tax,
                                // and the taxable value is backed out of it as in the On Value
                                // case.
                                if (stax == "Inclusive")
                                {
                                    gettt = (total) - caldiscount;
                                    calTaxAmt = gettt / ((100 + vat + cessper)) * 100;
                                    calVAT = calTaxAmt * vat / 100;
                                    cessamt = calTaxAmt * cessper / 100;
                                }
                            }
                            // Split tax: taxon1 from the linked row decides the base, and vat1 and
                            // vat2 are applied separately. Each part is rounded to two decimals,
                            // half to even, before the two are added into calVAT.
                            if (taxon == "On Tax")
                            {
                                if (taxon1 == "On Value")
                                {
                                    if (stax == "Extra")
                                    {
                                        // Example: total 100 with vat1 and vat2 of 9 and cessper 0
                                        // gives 9 for each part, so calVAT is 18 and the cess is
                                        // 0.
                                        calTaxAmt = total;
                                        calVAT1 = (calTaxAmt) * (vat1) / 100;
                                        calVAT2 = (calTaxAmt) * (vat2) / 100;
                                        cessamt = calTaxAmt * cessper / 100;

                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);

                                    }
                                    if (stax == "Inclusive")
                                    {
                                        // Inclusive split: the combined vat (vat1 + vat2) and
                                        // cessper back out the taxable value, and each part is
                                        // then taken from it. Example: total 118 with 9 and 9 and
                                        // no cess gives a taxable value of 100, SGST 9 and CGST 9.
                                        calTaxAmt = (total) / ((100 + vat + cessper)) * 100;
                                        calVAT1 = calTaxAmt * vat1 / 100;
                                        calVAT2 = calTaxAmt * vat2 / 100;
                                        cessamt = calTaxAmt * cessper / 100;

                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                    }
                                }
                                if (taxon1 == "On Discounted Value")
                                {
                                    if (stax == "Extra")
                                    {
                                        calTaxAmt = (total) - caldiscount;
                                        calVAT1 = calTaxAmt * vat1 / 100;
                                        calVAT2 = calTaxAmt * vat2 / 100;
                                        cessamt = calTaxAmt * cessper / 100;

                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                    }
                                    if (stax == "Inclusive")
                                    {
                                        // After backing out, the taxable value is reset to the
                                        // rounded discounted gross minus the rounded parts and
                                        // cess, so taxable plus the rounded parts equals the gross
                                        // to the cent. Example: gettt 100, 9 and 9, no cess:
                                        // taxable 84.7457..., each part 7.6271... rounds to 7.63,
                                        // and taxable becomes 100 - 15.26 = 84.74.
                                        gettt = (total) - caldiscount;
                                        calTaxAmt = gettt / ((100 + vat + cessper)) * 100;
                                        calVAT1 = calTaxAmt * vat1 / 100;
                                        calVAT2 = calTaxAmt * vat2 / 100;
                                        cessamt = calTaxAmt * cessper / 100;

                                        calTaxAmt = Math.Round(gettt, 2, MidpointRounding.ToEven) - ((Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven)) + Math.Round(cessamt, 2, MidpointRounding.ToEven));
                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                    }
                                }
                            }
                        }
                        // Inclusive lines rebuild the net from taxable value plus tax plus cess,
                        // so the net is the gross the branch above backed the tax out of. If no
                        // branch assigned them, all three are zero and so is the net. Extra lines
                        // add tax and cess to total minus discount.
                        if (stax == "Inclusive")
                        {
                            value = calTaxAmt + calVAT + cessamt;
                            // Formatting to "0.00" rounds the net to two decimals. subvalue parses
                            // the result back for the Net_Amount cell and the commission.
                            subvalue1 = value.ToString("0.00");
                        }
                        else
                        {
                            value = total - caldiscount + calVAT + cessamt;
                            subvalue1 = value.ToString("0.00");
                        }

                        subvalue = Convert.ToDouble(subvalue1);
                        // Non-taxable structures move the whole taxable value into nontax and set
                        // calTaxAmt to 0. Taxable_Amt then shows 0 and NonTax_Amt carries the
                        // value. Tax already computed above is not changed by this step.
                        if (Structaxtype.Equals("T-Taxable"))
                        {
                            nontax = 0;
                        }
                        if (Structaxtype.Equals("N-NonTaxable"))
                        {
                            nontax = calTaxAmt;
                            calTaxAmt = 0;
                        }
                        // When commpercal is "A", the salesperson commission is based on the net
                        // including tax. Any other value bases it on the pre-tax value, taxable
                        // plus non-taxable. Example: net 118, base 100 and spcomm 2 give 2.36
                        // against 2.00.
                        if (commpercal == "A")
                        {
                            spcommamt = subvalue * spcomm / 100;
                        }
                        else
                        {
                            spcommamt = (calTaxAmt + nontax) * spcomm / 100;
                        }
                        i1 = dgvOE.Rows.Count - 1;                  
                        // The edit path writes into the row at index and leaves its S_No and
                        // Item_Type as they are. S_No is renumbered at the end.
                        dgvOE["Item_Code", index].Value = txtCode.Text.Trim();
                        dgvOE["Item_Description", index].Value = txtDescription.Text.Trim();
                        // For Inclusive lines Sub_Rate is the pre-tax value per unit. Math.Round
                        // with no digit count rounds it to a whole number, half to even: a base of
                        // 84.74 for one unit shows 85. Extra lines show the rate formatted to
                        // dirbrate decimals.
                        if (stax == "Inclusive")
                        {
                            dgvOE["Sub_Rate", index].Value = Math.Round((calTaxAmt + nontax) / quantity1);
                        }
                        else
                        {
                            dgvOE["Sub_Rate", index].Value = (rate.ToString("N" + dirbrate));
                        }

                        dgvOE["Item_Qty", index].Value = quantity1;
                        // Sub_Total is the pre-tax amount for Inclusive lines and the gross total,
                        // before discount, for all other lines.
                        if (stax == "Inclusive")
                        {
                            dgvOE["Sub_Total", index].Value = Math.Round((calTaxAmt + nontax), 2, MidpointRounding.ToEven);
                        }
                        else
                        {
                            dgvOE["Sub_Total", index].Value = Math.Round(total, 2);
                        }

                        dgvOE["Net_Amount", index].Value = subvalue.ToString("0.00");
                        // Amount mode stores the derived percentage, not the typed amount. Percent
                        // mode stores the typed text unchanged, "+" included, and this is the text
                        // the scan above compares a later entry with.
                        if (idisctype == "A - Amount")
                        {
                            if (discount3 == 0)
                            {
                                dgvOE["Discount_Percentage", index].Value = discount1.ToString("N" + dir);
                            }
                            else
                            {
                                dgvOE["Discount_Percentage", index].Value = discount1.ToString("N" + dir) + discount3.ToString("N" + dir);
                            }
                        }
                        else
                        {
                            dgvOE["Discount_Percentage", index].Value = txtDisc.Text.Trim();
                        }
                        // Discount holds the compounded discount amount as text with two decimals.
                        // The amount-mode scan compares later entries with this text.
                        dgvOE["Discount", index].Value = caldiscount.ToString("0.00");
                        dgvOE["Tax", index].Value = Math.Round(calVAT, 2, MidpointRounding.ToEven);

                        dgvOE["Taxable_Amt", index].Value = Math.Round(calTaxAmt, 2, MidpointRounding.ToEven);
                        dgvOE["Tax_Code", index].Value = taxcode;
                        dgvOE["NonTax_Amt", index].Value = Math.Round(nontax, 2, MidpointRounding.ToEven);
                        dgvOE["Item_Rate", index].Value = itemrateget;
                        // The SGST and CGST columns get the two parts only for split structures.
                        // Single-rate lines get "NT" and 0.00 there, even when they carry tax in
                        // the Tax column.
                        if (taxon == "On Tax")
                        {
                            dgvOE["SGST_Per", index].Value = vat1;
                            dgvOE["SGST_Value", index].Value = Math.Round(calVAT1, 2, MidpointRounding.ToEven);
                            dgvOE["CGST_Per", index].Value = vat2;
                            dgvOE["CGST_Value", index].Value = Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                        }
                        else
                        {
                            dgvOE["SGST_Per", index].Value = "NT";
                            dgvOE["SGST_Value", index].Value = "0.00";
                            dgvOE["CGST_Per", index].Value = "NT";
                            dgvOE["CGST_Value", index].Value = "0.00";
                        }

                        dgvOE["Item_MRP", index].Value = txtMRP.Text.Trim();
                        dgvOE["INTYPE", index].Value = itype;
                        dgvOE["CESS_Per", index].Value = cessper;
                        dgvOE["CESS_Value", index].Value = Math.Round(cessamt, 2, MidpointRounding.ToEven);
                        dgvOE["Sale_Person", index].Value = txtSP.Text.Trim();
                        dgvOE["COMM_Per", index].Value = spcomm;
                        dgvOE["COMM_Value", index].Value = spcommamt.ToString("0.00");
                        // Purchase cost, supplier and purchase tax are copied as text from labels
                        // filled elsewhere.
                        dgvOE["PurCost_L", index].Value = lblLPurCost.Text;
                        dgvOE["PurCost_A", index].Value = lblPurCost.Text;
                        dgvOE["Supplier_Code", index].Value = lblsuppcode.Text;
                        dgvOE["Pur_Tax", index].Value = lblPurGST.Text;

                        // S_UOM is the unit chosen in cmbUOM and is part of the match key above.
                        // M_UOM, U_C and UNIT_TYPE record uom, conversionunit and the unit type
                        // label that the rate was derived with.
                        dgvOE["S_UOM", index].Value = cmbUOM.Text;
                        dgvOE["M_UOM", index].Value = uom;
                        dgvOE["U_C", index].Value = conversionunit;
                        dgvOE["UNIT_TYPE", index].Value = lblUNITTYPE.Text;
                        // This scans every row whose code is freeitem and whose type is Free, not
                        // only the one tied to this entry. The last such row sets rowIndex, code,
                        // quan and billtype. When none is found, those fields keep their earlier
                        // values.
                        foreach (DataGridViewRow row in dgvOE.Rows)
                        {
                            if (row.Cells["Item_Code"].Value.ToString().Equals(freeitem) && row.Cells["Item_Type"].Value.ToString().Equals("Free"))
                            {
                                rowIndex = row.Index;
                                code = dgvOE["Item_Code", rowIndex].Value.ToString();
                                quan = Convert.ToDouble(dgvOE["Item_Qty", rowIndex].Value.ToString());
                                billtype = dgvOE["Item_Type", rowIndex].Value.ToString();
                            }
                        }
                        // Free goods apply only when ifqty is set and is not "0". billed is the
                        // quantity that earns one block of free goods, and fqty is the free
                        // quantity per block; both must be non-blank and non-zero.
                        if (!string.IsNullOrEmpty(ifqty) && !(ifqty == "0"))
                        {
                            // An existing Free row for freeitem is rewritten or removed. Otherwise
                            // a new one may be appended.
                            if (code == freeitem && billtype == "Free")
                            {
                                if (!(billed == "0") && !string.IsNullOrEmpty(billed) && !(fqty == "0") && !string.IsNullOrEmpty(fqty))
                                {
                                    // Only the row count of this lookup is used: the free item
                                    // must exist in the item master for getposcode and firm. The
                                    // description, rate and unit written to the free row come from
                                    // fdescription, frate and fuom.
                                    var insfrmIT = "select Item_Code,Description,Rate from APOS_Item_Master where Item_Code=@Item_Code and POS_Code=@POS_Code and Firm=@Firm";
                                    da = new SqlDataAdapter(insfrmIT, con);
                                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem ?? "");
                                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                    ds = new DataSet();
                                    da.Fill(ds, "APOS_Item_Master");
                                    if (ds.Tables["APOS_Item_Master"].Rows.Count > 0)
                                    {
                                        // Free units come in whole blocks. The quantity is cut
                                        // down to whole units first, and the integer division
                                        // drops the remainder.
                                        // For example, qty 7 with billed 3 gives 2 blocks, so fqty
                                        // 1 gives 2 free.
                                        int freemulti = Convert.ToInt32(Math.Floor(quantity1)) / Convert.ToInt32(billed);
                                        // Fewer units than billed remain, so the Free row tied to
                                        // this item through Free_With is removed. Example: billed
                                        // 3 with the quantity lowered to 2 gives freemulti 0.
                                        if (freemulti == 0)
                                        {
                                            foreach (DataGridViewRow row in dgvOE.Rows)
                                            {
                                                if (row.Cells["Item_Type"].Value.ToString().Equals("Free") && row.Cells["Item_Code"].Value.ToString().Equals(freeitem) && row.Cells["Free_With"].Value.ToString().Equals(txtCode.Text.Trim()))
                                                {
                                                    rowIndex = row.Index;
                                                    freewith = dgvOE["Free_With", rowIndex].Value.ToString();
                                                }
                                            }
                                            // freewith is a form field. The row is removed only
                                            // when the last Free row found names this item code in
                                            // Free_With.
                                            if (txtCode.Text.Trim() == freewith)
                                            {
                                                dgvOE.Rows.RemoveAt(rowIndex);
                                            }
                                        }
                                        else if (Convert.ToDouble(billed) * freemulti <= Convert.ToDouble(quantity1))
                                        {
                                            // The Free row is rewritten in place with fqty times
                                            // freemulti units, and every money, tax and commission
                                            // field is set to zero or blank. Example: fqty 2,
                                            // billed 5 and quantity 12 give freemulti 2, so
                                            // Item_Qty is "4".
                                            dgvOE["Item_Code", rowIndex].Value = freeitem;
                                            dgvOE["Item_Description", rowIndex].Value = fdescription;
                                            dgvOE["Sub_Rate", rowIndex].Value = frate;
                                            dgvOE["Item_Qty", rowIndex].Value = (Convert.ToDouble(fqty) * freemulti).ToString();
                                            dgvOE["Sub_Total", rowIndex].Value = "0";
                                            dgvOE["Net_Amount", rowIndex].Value = "0";
                                            dgvOE["Discount_Percentage", rowIndex].Value = "0";
                                            dgvOE["Tax_Percentage", rowIndex].Value = "0";
                                            dgvOE["Discount", rowIndex].Value = "0";
                                            dgvOE["Tax", rowIndex].Value = "0";
                                            dgvOE["Taxable_Amt", rowIndex].Value = "0";
                                            // Free rows carry "NT" in Tax_Code, the SGST and CGST
                                            // percentages and Pur_Tax, with zero amounts beside
                                            // them.
                                            dgvOE["Tax_Code", rowIndex].Value = "NT";
                                            dgvOE["Item_Type", rowIndex].Value = "Free";
                                            dgvOE["Free_With", rowIndex].Value = txtCode.Text.Trim();
                                            dgvOE["Item_Rate", rowIndex].Value = "0";
                                            dgvOE["SGST_Per", rowIndex].Value = "NT";
                                            dgvOE["SGST_Value", rowIndex].Value = "0.00";
                                            dgvOE["CGST_Per", rowIndex].Value = "NT";
                                            dgvOE["CGST_Value", rowIndex].Value = "0.00";
                                            dgvOE["Item_MRP", rowIndex].Value = "0.00";
                                            dgvOE["INTYPE", rowIndex].Value = "I";
                                            dgvOE["CESS_Per", rowIndex].Value = "0";
                                            dgvOE["CESS_Value", rowIndex].Value = "0";
                                            dgvOE["Sale_Person", rowIndex].Value = "";
                                            dgvOE["COMM_Per", rowIndex].Value = "";
                                            dgvOE["COMM_Value", rowIndex].Value = "";
                                            dgvOE["PurCost_L", rowIndex].Value = "0.00";
                                            dgvOE["PurCost_A", rowIndex].Value = "0.00";
                                            dgvOE["Supplier_Code", rowIndex].Value = "";
                                            dgvOE["Pur_Tax", rowIndex].Value = "NT";

                                            // Free rows use fuom as both units, with U_C "0" and
                                            // UNIT_TYPE "MU".
                                            dgvOE["S_UOM", rowIndex].Value = fuom;
                                            dgvOE["M_UOM", rowIndex].Value = fuom;
                                            dgvOE["U_C", rowIndex].Value = "0";
                                            dgvOE["UNIT_TYPE", rowIndex].Value = "MU";
                                        }
                                        else
                                        {
                                            // Returning here skips the renumbering, RECALCULATE
                                            // and the reset of the entry controls. Only the
                                            // finally block still runs.
                                            return;
                                        }
                                    }
                                }

                            }
                            else
                            {
                                // No Free row for freeitem exists yet, so one is appended once the
                                // quantity reaches at least one block.
                                if (!(billed == "0") && !string.IsNullOrEmpty(billed) && !(fqty == "0") && !string.IsNullOrEmpty(fqty))
                                {
                                    var insfrmIT = "select Item_Code,Description,Rate from APOS_Item_Master where Item_Code=@Item_Code and POS_Code=@POS_Code and Firm=@Firm";
                                    da = new SqlDataAdapter(insfrmIT, con);
                                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem ?? "");
                                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                    ds = new DataSet();
                                    da.Fill(ds, "APOS_Item_Master");
                                    if (ds.Tables["APOS_Item_Master"].Rows.Count > 0)
                                    {
                                        int freemulti = Convert.ToInt32(Math.Floor(quantity1)) / Convert.ToInt32(billed);
                                        if (freemulti != 0)
                                        {
                                            if (Convert.ToDouble(billed) * freemulti <= quantity1)
                                            {
                                                // The new Free row takes the current txtSNo as its
                                                // S_No, and the renumbering below replaces it.
                                                dgvOE.Rows.Add();
                                                i1 = dgvOE.Rows.Count - 1;
                                                dgvOE["S_No", i1].Value = txtSNo.Text.Trim();
                                                dgvOE["Item_Code", i1].Value = freeitem;
                                                dgvOE["Item_Description", i1].Value = fdescription;
                                                dgvOE["Sub_Rate", i1].Value = frate;
                                                dgvOE["Item_Qty", i1].Value = (Convert.ToDouble(fqty) * freemulti).ToString();
                                                dgvOE["Sub_Total", i1].Value = "0";
                                                dgvOE["Net_Amount", i1].Value = "0";
                                                dgvOE["Discount_Percentage", i1].Value = "0";
                                                dgvOE["Tax_Percentage", i1].Value = "0";
                                                dgvOE["Discount", i1].Value = "0";
                                                dgvOE["Tax", i1].Value = "0";
                                                dgvOE["Taxable_Amt", i1].Value = "0";
                                                dgvOE["Tax_Code", i1].Value = "NT";
                                                dgvOE["Item_Type", i1].Value = "Free";
                                                // Free_With ties the free row to the billed item
                                                // code, and the removal step finds the row through
                                                // this column.
                                                dgvOE["Free_With", i1].Value = txtCode.Text.Trim();
                                                dgvOE["NonTax_Amt", i1].Value = "0.00";
                                                dgvOE["Item_Rate", i1].Value = "0.00";
                                                dgvOE["SGST_Per", i1].Value = "NT";
                                                dgvOE["SGST_Value", i1].Value = "0.00";
                                                dgvOE["CGST_Per", i1].Value = "NT";
                                                dgvOE["CGST_Value", i1].Value = "0.00";
                                                dgvOE["Item_MRP", i1].Value = "0.00";
                                                dgvOE["INTYPE", i1].Value = "I";
                                                dgvOE["CESS_Per", i1].Value = "0";
                                                dgvOE["CESS_Value", i1].Value = "0";
                                                dgvOE["Sale_Person", i1].Value = "";
                                                dgvOE["COMM_Per", i1].Value = "";
                                                dgvOE["COMM_Value", i1].Value = "";
                                                dgvOE["PurCost_L", i1].Value = "0.00";
                                                dgvOE["PurCost_A", i1].Value = "0.00";
                                                dgvOE["Supplier_Code", i1].Value = "";
                                                dgvOE["Pur_Tax", i1].Value = "NT";

                                                dgvOE["S_UOM", i1].Value = fuom;
                                                dgvOE["M_UOM", i1].Value = fuom;
                                                dgvOE["U_C", i1].Value = "0";
                                                dgvOE["UNIT_TYPE", i1].Value = "MU";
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
                        // S_No is rewritten as 1, 2, 3 and so on in grid order, and txtSNo ends
                        // one past the last. Example: three rows give S_No 1 to 3 and txtSNo "4".
                        // With no rows, txtSNo is left unchanged.
                        count = 1;
                        for (int q = 0; q < dgvOE.Rows.Count; q++)
                        {
                            dgvOE.Rows[q].Cells["S_No"].Value = count.ToString();
                            count++;
                            txtSNo.Text = count.ToString();
                        }
                    }
                    else if (rowIndex == -1)
                    {
                        // For a new line the rate, discount and tax steps are the same as above,
                        // but the quantity comes from numericUpDown3 alone.
                        rate = Convert.ToDouble(txtRate.Text.Trim());
                        if (lblUNITTYPE.Text.Equals("AU"))
                        {
                            rate = rate / conversionunit;
                        }
                        // quantity is a form field, separate from the local quantity1 used by the
                        // other two paths.
                        quantity = Convert.ToDouble(numericUpDown3.Value);
                        total = rate * quantity;
                        // GETQUANTDISC is called with the typed quantity only, since nothing is
                        // merged on this path.
                        GETQUANTDISC(quantity);
                        if (idisctype == "A - Amount")
                        {
                            if (string.IsNullOrEmpty(txtDisc.Text.Trim()))
                            {
                                discount1 = 0;
                                discount3 = 0;
                            }
                            else
                            {
                                if (lid == "True")
                                {
                                    if (txtDisc.Text.Contains("+"))
                                    {
                                        // The per-unit amount times the quantity is taken as a
                                        // percentage of total. Example: total 90, quantity 3 and
                                        // "2+10" give discount1 = 100 - (90 - 6) / 90 * 100 =
                                        // 6.666..., kept unrounded, and discount3 = 10.
                                        discount4 = 100 - ((total - ((quantity) * (Convert.ToDouble((txtDisc.Text.Trim()).Substring(0, (txtDisc.Text.Trim()).IndexOf("+")))))) / (total) * 100);
                                        discount1 = discount4;
                                        discount3 = Convert.ToDouble((txtDisc.Text.Trim()).Substring((txtDisc.Text.Trim()).IndexOf("+") + 1));
                                        if (string.IsNullOrEmpty(discount3.ToString()))
                                        {
                                            discount3 = 0;
                                        }
                                        else
                                        {
                                            discount3 = Convert.ToDouble((txtDisc.Text.Trim()).Substring((txtDisc.Text.Trim()).IndexOf("+") + 1));
                                        }
                                    }
                                    else
                                    {
                                        discount4 = 100 - ((total - ((quantity) * (Convert.ToDouble(txtDisc.Text.Trim())))) / (total) * 100);
                                        discount1 = Convert.ToDouble(discount4.ToString("N" + dir));
                                        discount3 = 0;
                                    }
                                }
                                else
                                {
                                    if (txtDisc.Text.Contains("+"))
                                    {

                                        discount4 = 100 - ((total - (Convert.ToDouble((txtDisc.Text.Trim()).Substring(0, (txtDisc.Text.Trim()).IndexOf("+"))))) / (total) * 100);
                                        discount1 = discount4;
                                        discount3 = Convert.ToDouble((txtDisc.Text.Trim()).Substring((txtDisc.Text.Trim()).IndexOf("+") + 1));
                                        if (string.IsNullOrEmpty(discount3.ToString()))
                                        {
                                            discount3 = 0;
                                        }
                                        else
                                        {
                                            discount3 = Convert.ToDouble((txtDisc.Text.Trim()).Substring((txtDisc.Text.Trim()).IndexOf("+") + 1));
                                        }
                                    }
                                    else
                                    {
                                        // The amount covers the whole line. Example: total 250 and
                                        // "25" give discount1 = 10.
                                        discount4 = 100 - ((total - Convert.ToDouble(txtDisc.Text.Trim())) / (total) * 100);
                                        discount1 = Convert.ToDouble(discount4.ToString("N" + dir));
                                        discount3 = 0;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(txtDisc.Text.Trim()))
                            {
                                discount1 = 0;
                                discount3 = 0;
                            }
                            else
                            {
                                if (txtDisc.Text.Contains("+"))
                                {
                                    discount1 = Convert.ToDouble((txtDisc.Text.Trim()).Substring(0, (txtDisc.Text.Trim()).IndexOf("+")));
                                    discount3 = Convert.ToDouble((txtDisc.Text.Trim()).Substring((txtDisc.Text.Trim()).IndexOf("+") + 1));
                                    if (string.IsNullOrEmpty(discount3.ToString()))
                                    {
                                        discount3 = 0;
                                    }
                                    else
                                    {
                                        discount3 = Convert.ToDouble((txtDisc.Text.Trim()).Substring((txtDisc.Text.Trim()).IndexOf("+") + 1));
                                    }
                                }
                                else
                                {
                                    discount1 = Convert.ToDouble(txtDisc.Text.Trim());
                                    discount3 = 0;
                                }
                            }
                        }
                        caldiscount = 0;
                        caldiscount1 = Convert.ToDouble((((total) * discount1) / 100));
                        caldiscount2 = Convert.ToDouble((total - caldiscount1));
                        // Example of compounding: total 250 with "10+10" in percent mode takes 25
                        // off, then 10 percent of 225, which is 22.5, for a total discount of
                        // 47.5.
                        caldiscount = Convert.ToDouble(((caldiscount2) * (discount3)) / 100) + caldiscount1;
                        gettt = 0;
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
                                    // Extra, On Value for a new line: the discount does not reduce
                                    // the taxable value here, only the net.
                                    calTaxAmt = total;
                                    calVAT = (total) * (vat) / 100;
                                    cessamt = calTaxAmt * cessper / 100;
                                }
                                if (stax == "Inclusive")
                                {
                                    // Example: total 105 with vat 5 and cessper 0 gives a taxable
                                    // value of 100, a tax of 5 and a net of 105.
                                    calTaxAmt = total / ((100 + vat + cessper)) * 100;
                                    calVAT = calTaxAmt * vat / 100;
                                    cessamt = calTaxAmt * cessper / 100;
                                }
                            }
                            if (taxon == "On Discounted Value")
                            {
                                if (stax == "Extra")
                                {
                                    calTaxAmt = (total) - caldiscount;
                                    calVAT = calTaxAmt * vat / 100;
                                    cessamt = calTaxAmt * cessper / 100;
                                }
                                if (stax == "Inclusive")
                                {
                                    gettt = (total) - caldiscount;
                                    calTaxAmt = gettt / ((100 + vat + cessper)) * 100;
                                    calVAT = calTaxAmt * vat / 100;
                                    cessamt = calTaxAmt * cessper / 100;
                                }
                            }
                            if (taxon == "On Tax")
                            {
                                // For a split Extra line the two parts are rounded separately.
                                // Example: total 50 with vat1 2.5 and vat2 2.5 gives 1.25 for each
                                // part, so calVAT is 2.50.
                                if (taxon1 == "On Value")
                                {
                                    if (stax == "Extra")
                                    {
                                        calTaxAmt = total;
                                        calVAT1 = (calTaxAmt) * (vat1) / 100;
                                        calVAT2 = (calTaxAmt) * (vat2) / 100;
                                        cessamt = calTaxAmt * cessper / 100;

                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);

                                    }
                                    if (stax == "Inclusive")
                                    {
                                        calTaxAmt = (total) / ((100 + vat + cessper)) * 100;
                                        calVAT1 = calTaxAmt * vat1 / 100;
                                        calVAT2 = calTaxAmt * vat2 / 100;
                                        cessamt = calTaxAmt * cessper / 100;

                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                    }
                                }
                                if (taxon1 == "On Discounted Value")
                                {
                                    if (stax == "Extra")
                                    {
                                        calTaxAmt = (total) - caldiscount;
                                        calVAT1 = calTaxAmt * vat1 / 100;
                                        calVAT2 = calTaxAmt * vat2 / 100;
                                        cessamt = calTaxAmt * cessper / 100;

                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                    }
                                    if (stax == "Inclusive")
                                    {
                                        gettt = (total) - caldiscount;
                                        calTaxAmt = gettt / ((100 + vat + cessper)) * 100;
                                        calVAT1 = calTaxAmt * vat1 / 100;
                                        calVAT2 = calTaxAmt * vat2 / 100;
                                        cessamt = calTaxAmt * cessper / 100;

                                        // Example with cess: gettt 113, vat1 6, vat2 6 and cessper
                                        // 1 give a taxable value of 100, parts of 6 and 6 and a
                                        // cess of 1, so taxable stays 113 - 13 = 100.
                                        calTaxAmt = Math.Round(gettt, 2, MidpointRounding.ToEven) - ((Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven)) + Math.Round(cessamt, 2, MidpointRounding.ToEven));
                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                    }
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
                            // Example: total 200, discount 29 and vat 18 on the discounted value
                            // give a net of 171 + 30.78 = 201.78.
                            value = total - caldiscount + calVAT + cessamt;
                            subvalue1 = value.ToString("0.00");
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
                            // Since nontax and calTaxAmt are swapped rather than changed, the base
                            // commission is the same whether the line is taxable or non-taxable.
                            spcommamt = (calTaxAmt + nontax) * spcomm / 100;
                        }
                        
                        i1 = 0;
                        // The row is appended at the bottom of the grid and takes the serial
                        // number currently in txtSNo.
                        dgvOE.Rows.Add();
                        i1 = dgvOE.Rows.Count - 1;                        
                        dgvOE["S_No", i1].Value = txtSNo.Text.Trim();
                        dgvOE["Item_Code", i1].Value = txtCode.Text.Trim();
                        dgvOE["Item_Description", i1].Value = txtDescription.Text.Trim();
                        if (stax == "Inclusive")
                        {
                            // This is the per-unit pre-tax value over the typed quantity, rounded
                            // to a whole number. Example: a base of 100 over quantity 3 gives 33.
                            dgvOE["Sub_Rate", i1].Value = Math.Round((calTaxAmt + nontax) / Convert.ToDouble(numericUpDown3.Value));
                        }
                        else
                        {
                            dgvOE["Sub_Rate", i1].Value = (rate.ToString("N" + dirbrate));
                        }

                        // Item_Qty gets the control's decimal value directly here, while the other
                        // paths store a double.
                        dgvOE["Item_Qty", i1].Value = numericUpDown3.Value;
                        if (stax == "Inclusive")
                        {
                            dgvOE["Sub_Total", i1].Value = Math.Round((calTaxAmt + nontax), 2, MidpointRounding.ToEven);
                        }
                        else
                        {
                            dgvOE["Sub_Total", i1].Value = Math.Round(total, 2);
                        }

                        dgvOE["Net_Amount", i1].Value = subvalue.ToString("0.00");
                        if (idisctype == "A - Amount")
                        {
                            if (discount3 == 0)
                            {
                                dgvOE["Discount_Percentage", i1].Value = discount1.ToString("N" + dir);
                            }
                            else
                            {
                                dgvOE["Discount_Percentage", i1].Value = discount1.ToString("N" + dir) + discount3.ToString("N" + dir);
                            }
                        }
                        else
                        {
                            dgvOE["Discount_Percentage", i1].Value = txtDisc.Text.Trim();
                        }
                        // Only new lines set Tax_Percentage, to the combined rate vat.
                        dgvOE["Tax_Percentage", i1].Value = vat.ToString();
                        dgvOE["Discount", i1].Value = caldiscount.ToString("0.00");
                        dgvOE["Tax", i1].Value = Math.Round(calVAT, 2, MidpointRounding.ToEven);
                        dgvOE["Taxable_Amt", i1].Value = Math.Round(calTaxAmt, 2, MidpointRounding.ToEven);
                        dgvOE["Tax_Code", i1].Value = taxcode;
                        // Item_Type "Billed" lets later scans merge a matching entry into this
                        // row.
                        dgvOE["Item_Type", i1].Value = "Billed";
                        dgvOE["NonTax_Amt", i1].Value = Math.Round(nontax, 2, MidpointRounding.ToEven);
                        dgvOE["Item_Rate", i1].Value = itemrateget;
                        if (taxon == "On Tax")
                        {
                            dgvOE["SGST_Per", i1].Value = vat1;
                            dgvOE["SGST_Value", i1].Value = Math.Round(calVAT1, 2, MidpointRounding.ToEven);
                            dgvOE["CGST_Per", i1].Value = vat2;
                            dgvOE["CGST_Value", i1].Value = Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                        }
                        else
                        {
                            dgvOE["SGST_Per", i1].Value = "NT";
                            dgvOE["SGST_Value", i1].Value = "0.00";
                            dgvOE["CGST_Per", i1].Value = "NT";
                            dgvOE["CGST_Value", i1].Value = "0.00";
                        }

                        dgvOE["Item_MRP", i1].Value = txtMRP.Text.Trim();
                        dgvOE["INTYPE", i1].Value = itype;
                        dgvOE["CESS_Per", i1].Value = cessper;
                        dgvOE["CESS_Value", i1].Value = Math.Round(cessamt, 2, MidpointRounding.ToEven);
                        dgvOE["Sale_Person", i1].Value = txtSP.Text.Trim();
                        dgvOE["COMM_Per", i1].Value = spcomm;
                        dgvOE["COMM_Value", i1].Value = spcommamt.ToString("0.00");
                        dgvOE["PurCost_L", i1].Value = lblLPurCost.Text;
                        dgvOE["PurCost_A", i1].Value = lblPurCost.Text;
                        dgvOE["Supplier_Code", i1].Value = lblsuppcode.Text;
                        dgvOE["Pur_Tax", i1].Value = lblPurGST.Text;

                        dgvOE["S_UOM", i1].Value = cmbUOM.Text;
                        dgvOE["M_UOM", i1].Value = uom;
                        dgvOE["U_C", i1].Value = conversionunit;
                        dgvOE["UNIT_TYPE", i1].Value = lblUNITTYPE.Text;
                        // The next serial is the largest S_No in the grid plus one, not the row
                        // count. Example: S_No 1, 2 and 5 give txtSNo "6". An S_No that is not a
                        // whole number makes Convert.ToInt32 throw.
                        slno = dgvOE.Rows.Cast<DataGridViewRow>().Max(r => Convert.ToInt32(r.Cells["S_No"].Value));
                        slno = slno + 1;
                        txtSNo.Text = slno.ToString();

                        // A new billed line gets a new Free row once at least one block is bought.
                        // This path does not look up an existing Free row.
                        if (!string.IsNullOrEmpty(ifqty) && !(ifqty == "0"))
                        {
                            if (!(billed == "0") && !string.IsNullOrEmpty(billed) && !(fqty == "0") && !string.IsNullOrEmpty(fqty))
                            {
                                var insfrmIT = "select Item_Code,Description,Rate from APOS_Item_Master where Item_Code=@Item_Code and POS_Code=@POS_Code and Firm=@Firm";
                                da = new SqlDataAdapter(insfrmIT, con);
                                da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem ?? "");
                                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                ds = new DataSet();
                                da.Fill(ds, "APOS_Item_Master");
                                if (ds.Tables["APOS_Item_Master"].Rows.Count > 0)
                                {
                                    // Here the block count comes straight from the control's
                                    // decimal value. Example: 9.5 units with billed 4 floor to 9,
                                    // giving freemulti 2.
                                    int freemulti = Convert.ToInt32(Math.Floor(numericUpDown3.Value)) / Convert.ToInt32(billed);
                                    if (freemulti != 0)
                                    {
                                        if (Convert.ToDouble(billed) * freemulti <= Convert.ToDouble(numericUpDown3.Value))
                                        {
                                            dgvOE.Rows.Add();
                                            // This Free row takes the serial just computed, and
                                            // the next serial is recomputed right after.
                                            i1 = dgvOE.Rows.Count - 1;
                                            dgvOE["S_No", i1].Value = txtSNo.Text.Trim();
                                            dgvOE["Item_Code", i1].Value = freeitem;
                                            dgvOE["Item_Description", i1].Value = fdescription;
                                            dgvOE["Sub_Rate", i1].Value = frate;
                                            dgvOE["Item_Qty", i1].Value = (Convert.ToDouble(fqty) * freemulti).ToString();
                                            dgvOE["Sub_Total", i1].Value = "0";
                                            dgvOE["Net_Amount", i1].Value = "0";
                                            dgvOE["Discount_Percentage", i1].Value = "0";
                                            dgvOE["Tax_Percentage", i1].Value = "0";
                                            dgvOE["Discount", i1].Value = "0";
                                            dgvOE["Tax", i1].Value = "0";
                                            dgvOE["Taxable_Amt", i1].Value = "0";
                                            dgvOE["Tax_Code", i1].Value = "NT";
                                            dgvOE["Item_Type", i1].Value = "Free";
                                            dgvOE["Free_With", i1].Value = txtCode.Text.Trim();
                                            dgvOE["NonTax_Amt", i1].Value = "0.00";
                                            dgvOE["Item_Rate", i1].Value = "0.00";
                                            dgvOE["SGST_Per", i1].Value = "NT";
                                            dgvOE["SGST_Value", i1].Value = "0.00";
                                            dgvOE["CGST_Per", i1].Value = "NT";
                                            dgvOE["CGST_Value", i1].Value = "0.00";
                                            dgvOE["Item_MRP", i1].Value = "0.00";
                                            dgvOE["INTYPE", i1].Value = "I";
                                            dgvOE["CESS_Per", i1].Value = "0";
                                            dgvOE["CESS_Value", i1].Value = "0";
                                            dgvOE["Sale_Person", i1].Value = "";
                                            dgvOE["COMM_Per", i1].Value = "";
                                            dgvOE["COMM_Value", i1].Value = "";
                                            dgvOE["PurCost_L", i1].Value = "0.00";
                                            dgvOE["PurCost_A", i1].Value = "0.00";
                                            dgvOE["Supplier_Code", i1].Value = "";
                                            dgvOE["Pur_Tax", i1].Value = "NT";

                                            dgvOE["S_UOM", i1].Value = fuom;
                                            dgvOE["M_UOM", i1].Value = fuom;
                                            dgvOE["U_C", i1].Value = "0";
                                            dgvOE["UNIT_TYPE", i1].Value = "MU";
                                        }
                                        else
                                        {
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                        // Recomputing keeps txtSNo one past the highest S_No after a Free row may
                        // have been added.
                        slno = dgvOE.Rows.Cast<DataGridViewRow>().Max(r => Convert.ToInt32(r.Cells["S_No"].Value));
                        slno = slno + 1;
                        txtSNo.Text = slno.ToString();
                    }
                    else
                    {
                        // Merge: the typed quantity is added to the matched row's quantity, and
                        // the whole line is recomputed from the combined figure. Example: an
                        // existing 3 and a typed 2 give 5, so total is 5 times the rate.
                        var quantity1 = Convert.ToDouble(numericUpDown3.Value) + quan;
                        rate = Convert.ToDouble(txtRate.Text.Trim());
                        if (lblUNITTYPE.Text.Equals("AU"))
                        {
                            rate = rate / conversionunit;
                        }
                        total = rate * quantity1;
                        // GETQUANTDISC sees the combined quantity, not only the typed one.
                        GETQUANTDISC(quantity1);
                        if (idisctype == "A - Amount")
                        {
                            if (string.IsNullOrEmpty(txtDisc.Text.Trim()))
                            {
                                discount1 = 0;
                                discount3 = 0;
                            }
                            else
                            {
                                if (lid == "True")
                                {
                                    if (txtDisc.Text.Contains("+"))
                                    {
                                        discount4 = 100 - ((total - ((quantity1) * (Convert.ToDouble((txtDisc.Text.Trim()).Substring(0, (txtDisc.Text.Trim()).IndexOf("+")))))) / (total) * 100);
                                        discount1 = discount4;
                                        discount3 = Convert.ToDouble((txtDisc.Text.Trim()).Substring((txtDisc.Text.Trim()).IndexOf("+") + 1));
                                        if (string.IsNullOrEmpty(discount3.ToString()))
                                        {
                                            discount3 = 0;
                                        }
                                        else
                                        {
                                            discount3 = Convert.ToDouble((txtDisc.Text.Trim()).Substring((txtDisc.Text.Trim()).IndexOf("+") + 1));
                                        }
                                    }
                                    else
                                    {
                                        // The per-unit amount applies to the combined quantity.
                                        // Example: combined 5 at rate 20 gives total 100, and "1"
                                        // gives discount1 = 5 percent.
                                        discount4 = 100 - ((total - ((quantity1) * (Convert.ToDouble(txtDisc.Text.Trim())))) / (total) * 100);
                                        discount1 = Convert.ToDouble(discount4.ToString("N" + dir));
                                        discount3 = 0;
                                    }
                                }
                                else
                                {
                                    if (txtDisc.Text.Contains("+"))
                                    {

                                        discount4 = 100 - ((total - (Convert.ToDouble((txtDisc.Text.Trim()).Substring(0, (txtDisc.Text.Trim()).IndexOf("+"))))) / (total) * 100);
                                        discount1 = discount4;
                                        discount3 = Convert.ToDouble((txtDisc.Text.Trim()).Substring((txtDisc.Text.Trim()).IndexOf("+") + 1));
                                        if (string.IsNullOrEmpty(discount3.ToString()))
                                        {
                                            discount3 = 0;
                                        }
                                        else
                                        {
                                            discount3 = Convert.ToDouble((txtDisc.Text.Trim()).Substring((txtDisc.Text.Trim()).IndexOf("+") + 1));
                                        }
                                    }
                                    else
                                    {
                                        discount4 = 100 - ((total - Convert.ToDouble(txtDisc.Text.Trim())) / (total) * 100);
                                        discount1 = Convert.ToDouble(discount4.ToString("N" + dir));
                                        discount3 = 0;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(txtDisc.Text.Trim()))
                            {
                                discount1 = 0;
                                discount3 = 0;
                            }
                            else
                            {
                                if (txtDisc.Text.Contains("+"))
                                {
                                    discount1 = Convert.ToDouble((txtDisc.Text.Trim()).Substring(0, (txtDisc.Text.Trim()).IndexOf("+")));
                                    discount3 = Convert.ToDouble((txtDisc.Text.Trim()).Substring((txtDisc.Text.Trim()).IndexOf("+") + 1));
                                    if (string.IsNullOrEmpty(discount3.ToString()))
                                    {
                                        discount3 = 0;
                                    }
                                    else
                                    {
                                        discount3 = Convert.ToDouble((txtDisc.Text.Trim()).Substring((txtDisc.Text.Trim()).IndexOf("+") + 1));
                                    }
                                }
                                else
                                {
                                    discount1 = Convert.ToDouble(txtDisc.Text.Trim());
                                    discount3 = 0;
                                }
                            }
                        }
                        caldiscount = 0;
                        caldiscount1 = Convert.ToDouble((((total) * discount1) / 100));
                        caldiscount2 = Convert.ToDouble((total - caldiscount1));
                        // The discount is recomputed for the whole merged line, not added to the
                        // old row's discount.
                        caldiscount = Convert.ToDouble(((caldiscount2) * (discount3)) / 100) + caldiscount1;
                        gettt = 0;
                        calTaxAmt = 0;
                        nontax = 0;
                        calVAT = 0;
                        calVAT1 = 0;
                        calVAT2 = 0;
                        cessamt = 0;
                        // The tax rules are the same as on the other paths, applied to the merged
                        // total.
                        if (cumtype == "Percentage")
                        {
                            if (taxon == "On Value")
                            {
                                if (stax == "Extra")
                                {
                                    calTaxAmt = total;
                                    cessamt = calTaxAmt * cessper / 100;
                                    calVAT = (total) * (vat) / 100;
                                }
                                if (stax == "Inclusive")
                                {
                                    calTaxAmt = total / ((100 + vat + cessper)) * 100;
                                    calVAT = calTaxAmt * vat / 100;
                                    cessamt = calTaxAmt * cessper / 100;
                                }
                            }
                            if (taxon == "On Discounted Value")
                            {
                                if (stax == "Extra")
                                {
                                    calTaxAmt = (total) - caldiscount;
                                    calVAT = calTaxAmt * vat / 100;
                                    cessamt = calTaxAmt * cessper / 100;
                                }
                                if (stax == "Inclusive")
                                {
                                    gettt = (total) - caldiscount;
                                    calTaxAmt = gettt / ((100 + vat + cessper)) * 100;
                                    calVAT = calTaxAmt * vat / 100;
                                    cessamt = calTaxAmt * cessper / 100;
                                }
                            }
                            if (taxon == "On Tax")
                            {
                                if (taxon1 == "On Value")
                                {
                                    if (stax == "Extra")
                                    {
                                        calTaxAmt = total;
                                        calVAT1 = (calTaxAmt) * (vat1) / 100;
                                        calVAT2 = (calTaxAmt) * (vat2) / 100;
                                        cessamt = calTaxAmt * cessper / 100;

                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);

                                    }
                                    if (stax == "Inclusive")
                                    {
                                        calTaxAmt = (total) / ((100 + vat + cessper)) * 100;
                                        calVAT1 = calTaxAmt * vat1 / 100;
                                        calVAT2 = calTaxAmt * vat2 / 100;
                                        cessamt = calTaxAmt * cessper / 100;

                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                    }
                                }
                                if (taxon1 == "On Discounted Value")
                                {
                                    if (stax == "Extra")
                                    {
                                        calTaxAmt = (total) - caldiscount;
                                        calVAT1 = calTaxAmt * vat1 / 100;
                                        calVAT2 = calTaxAmt * vat2 / 100;
                                        cessamt = calTaxAmt * cessper / 100;

                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                    }
                                    if (stax == "Inclusive")
                                    {
                                        gettt = (total) - caldiscount;
                                        calTaxAmt = gettt / ((100 + vat + cessper)) * 100;
                                        calVAT1 = calTaxAmt * vat1 / 100;
                                        calVAT2 = calTaxAmt * vat2 / 100;
                                        cessamt = calTaxAmt * cessper / 100;

                                        calTaxAmt = Math.Round(gettt, 2, MidpointRounding.ToEven) - ((Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven)) + Math.Round(cessamt, 2, MidpointRounding.ToEven));
                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                    }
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
                            value = total - caldiscount + calVAT + cessamt;
                            subvalue1 = value.ToString("0.00");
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
                        i1 = dgvOE.Rows.Count - 1;
                        // The matched row at rowIndex is overwritten in place and keeps its S_No
                        // and its Item_Type of Billed.
                        dgvOE["Item_Code", rowIndex].Value = txtCode.Text.Trim();
                        dgvOE["Item_Description", rowIndex].Value = txtDescription.Text.Trim();
                        if (stax == "Inclusive")
                        {
                            dgvOE["Sub_Rate", rowIndex].Value = Math.Round((calTaxAmt + nontax) / quantity1);
                        }
                        else
                        {
                            dgvOE["Sub_Rate", rowIndex].Value = (rate.ToString("N" + dirbrate));
                        }

                        // Item_Qty now holds the combined quantity, so the item stays a single
                        // line.
                        dgvOE["Item_Qty", rowIndex].Value = quantity1;
                        if (stax == "Inclusive")
                        {
                            dgvOE["Sub_Total", rowIndex].Value = Math.Round((calTaxAmt + nontax), 2, MidpointRounding.ToEven);
                        }
                        else
                        {
                            dgvOE["Sub_Total", rowIndex].Value = Math.Round(total, 2);
                        }

                        dgvOE["Net_Amount", rowIndex].Value = subvalue.ToString("0.00");
                        if (idisctype == "A - Amount")
                        {
                            if (discount3 == 0)
                            {
                                dgvOE["Discount_Percentage", rowIndex].Value = discount1.ToString("N" + dir);
                            }
                            else
                            {
                                dgvOE["Discount_Percentage", rowIndex].Value = discount1.ToString("N" + dir) + discount3.ToString("N" + dir);
                            }
                        }
                        else
                        {
                            dgvOE["Discount_Percentage", rowIndex].Value = txtDisc.Text.Trim();
                        }
                        dgvOE["Discount", rowIndex].Value = caldiscount.ToString("0.00");
                        dgvOE["Tax", rowIndex].Value = Math.Round(calVAT, 2, MidpointRounding.ToEven);

                        dgvOE["Taxable_Amt", rowIndex].Value = Math.Round(calTaxAmt, 2, MidpointRounding.ToEven);
                        dgvOE["Tax_Code", rowIndex].Value = taxcode;
                        dgvOE["NonTax_Amt", rowIndex].Value = Math.Round(nontax, 2, MidpointRounding.ToEven);
                        dgvOE["Item_Rate", rowIndex].Value = itemrateget;
                        if (taxon == "On Tax")
                        {
                            dgvOE["SGST_Per", rowIndex].Value = vat1;
                            dgvOE["SGST_Value", rowIndex].Value = Math.Round(calVAT1, 2, MidpointRounding.ToEven);
                            dgvOE["CGST_Per", rowIndex].Value = vat2;
                            dgvOE["CGST_Value", rowIndex].Value = Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                        }
                        else
                        {
                            dgvOE["SGST_Per", rowIndex].Value = "NT";
                            dgvOE["SGST_Value", rowIndex].Value = "0.00";
                            dgvOE["CGST_Per", rowIndex].Value = "NT";
                            dgvOE["CGST_Value", rowIndex].Value = "0.00";
                        }

                        dgvOE["Item_MRP", rowIndex].Value = txtMRP.Text.Trim();
                        dgvOE["INTYPE", rowIndex].Value = itype;
                        dgvOE["CESS_Per", rowIndex].Value = cessper;
                        dgvOE["CESS_Value", rowIndex].Value = Math.Round(cessamt, 2, MidpointRounding.ToEven);
                        dgvOE["Sale_Person", rowIndex].Value = txtSP.Text.Trim();
                        dgvOE["COMM_Per", rowIndex].Value = spcomm;
                        dgvOE["COMM_Value", rowIndex].Value = spcommamt.ToString("0.00");
                        dgvOE["PurCost_L", rowIndex].Value = lblLPurCost.Text;
                        dgvOE["PurCost_A", rowIndex].Value = lblPurCost.Text;
                        dgvOE["Supplier_Code", rowIndex].Value = lblsuppcode.Text;
                        dgvOE["Pur_Tax", rowIndex].Value = lblPurGST.Text;

                        dgvOE["S_UOM", rowIndex].Value = cmbUOM.Text;
                        dgvOE["M_UOM", rowIndex].Value = uom;
                        dgvOE["U_C", rowIndex].Value = conversionunit;
                        dgvOE["UNIT_TYPE", rowIndex].Value = lblUNITTYPE.Text;
                        // From here on, rowIndex points at the Free row found, not at the billed
                        // row just written.
                        foreach (DataGridViewRow row in dgvOE.Rows)
                        {
                            if (row.Cells["Item_Code"].Value.ToString().Equals(freeitem) && row.Cells["Item_Type"].Value.ToString().Equals("Free"))
                            {
                                rowIndex = row.Index;
                                code = dgvOE["Item_Code", rowIndex].Value.ToString();
                                quan = Convert.ToDouble(dgvOE["Item_Qty", rowIndex].Value.ToString());
                                billtype = dgvOE["Item_Type", rowIndex].Value.ToString();
                            }
                        }
                        // Free goods are recomputed for the combined quantity. Example: billed 3
                        // and fqty 1, with an earlier 2 units plus 2 more, make 4, so freemulti is
                        // 1 and a Free row of 1 is written.
                        if (!string.IsNullOrEmpty(ifqty) && !(ifqty == "0"))
                        {
                            if (code == freeitem && billtype == "Free")
                            {
                                if (!(billed == "0") && !string.IsNullOrEmpty(billed) && !(fqty == "0") && !string.IsNullOrEmpty(fqty))
                                {
                                    var insfrmIT = "select Item_Code,Description,Rate from APOS_Item_Master where Item_Code=@Item_Code and POS_Code=@POS_Code and Firm=@Firm";
                                    da = new SqlDataAdapter(insfrmIT, con);
                                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem ?? "");
                                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                    ds = new DataSet();
                                    da.Fill(ds, "APOS_Item_Master");
                                    if (ds.Tables["APOS_Item_Master"].Rows.Count > 0)
                                    {
                                        int freemulti = Convert.ToInt32(Math.Floor(quantity1)) / Convert.ToInt32(billed);
                                        // The combined quantity is still short of one block, so
                                        // the tied Free row, if found, is removed.
                                        if (freemulti == 0)
                                        {
                                            foreach (DataGridViewRow row in dgvOE.Rows)
                                            {
                                                if (row.Cells["Item_Type"].Value.ToString().Equals("Free") && row.Cells["Item_Code"].Value.ToString().Equals(freeitem) && row.Cells["Free_With"].Value.ToString().Equals(txtCode.Text.Trim()))
                                                {
                                                    rowIndex = row.Index;
                                                    freewith = dgvOE["Free_With", rowIndex].Value.ToString();
                                                }
                                            }
                                            if (txtCode.Text.Trim() == freewith)
                                            {
                                                dgvOE.Rows.RemoveAt(rowIndex);
                                            }
                                        }
                                        else if (Convert.ToDouble(billed) * freemulti <= quantity1)
                                        {
                                            dgvOE["Item_Code", rowIndex].Value = freeitem;
                                            dgvOE["Item_Description", rowIndex].Value = fdescription;
                                            dgvOE["Sub_Rate", rowIndex].Value = frate;
                                            dgvOE["Item_Qty", rowIndex].Value = (Convert.ToDouble(fqty) * freemulti).ToString();
                                            dgvOE["Sub_Total", rowIndex].Value = "0";
                                            dgvOE["Net_Amount", rowIndex].Value = "0";
                                            dgvOE["Discount_Percentage", rowIndex].Value = "0";
                                            dgvOE["Tax_Percentage", rowIndex].Value = "0";
                                            dgvOE["Discount", rowIndex].Value = "0";
                                            dgvOE["Tax", rowIndex].Value = "0";
                                            dgvOE["Taxable_Amt", rowIndex].Value = "0";
                                            dgvOE["Tax_Code", rowIndex].Value = "NT";
                                            dgvOE["Item_Type", rowIndex].Value = "Free";
                                            dgvOE["Free_With", rowIndex].Value = txtCode.Text.Trim();
                                            dgvOE["Item_Rate", rowIndex].Value = "0";
                                            dgvOE["SGST_Per", rowIndex].Value = "NT";
                                            dgvOE["SGST_Value", rowIndex].Value = "0.00";
                                            dgvOE["CGST_Per", rowIndex].Value = "NT";
                                            dgvOE["CGST_Value", rowIndex].Value = "0.00";
                                            dgvOE["Item_MRP", rowIndex].Value = "0.00";
                                            dgvOE["INTYPE", rowIndex].Value = "I";
                                            dgvOE["CESS_Per", rowIndex].Value = "0";
                                            dgvOE["CESS_Value", rowIndex].Value = "0";
                                            dgvOE["Sale_Person", rowIndex].Value = "";
                                            dgvOE["COMM_Per", rowIndex].Value = "";
                                            dgvOE["COMM_Value", rowIndex].Value = "";
                                            dgvOE["PurCost_L", rowIndex].Value = "0.00";
                                            dgvOE["PurCost_A", rowIndex].Value = "0.00";
                                            dgvOE["Supplier_Code", rowIndex].Value = "";
                                            dgvOE["Pur_Tax", rowIndex].Value = "NT";
                                            dgvOE["S_UOM", rowIndex].Value = fuom;
                                            dgvOE["M_UOM", rowIndex].Value = fuom;
                                            dgvOE["U_C", rowIndex].Value = "0";
                                            dgvOE["UNIT_TYPE", rowIndex].Value = "MU";
                                        }
                                        else
                                        {
                                            // As on the edit path, leaving here skips the
                                            // renumbering and the reset below.
                                            return;
                                        }
                                    }
                                }

                            }
                            else
                            {
                                if (!(billed == "0") && !string.IsNullOrEmpty(billed) && !(fqty == "0") && !string.IsNullOrEmpty(fqty))
                                {
                                    var insfrmIT = "select Item_Code,Description,Rate from APOS_Item_Master where Item_Code=@Item_Code and POS_Code=@POS_Code and Firm=@Firm";
                                    da = new SqlDataAdapter(insfrmIT, con);
                                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem ?? "");
                                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                    ds = new DataSet();
                                    da.Fill(ds, "APOS_Item_Master");
                                    if (ds.Tables["APOS_Item_Master"].Rows.Count > 0)
                                    {
                                        int freemulti = Convert.ToInt32(Math.Floor(quantity1)) / Convert.ToInt32(billed);
                                        if (freemulti != 0)
                                        {
                                            if (Convert.ToDouble(billed) * freemulti <= quantity1)
                                            {
                                                dgvOE.Rows.Add();
                                                i1 = dgvOE.Rows.Count - 1;
                                                dgvOE["S_No", i1].Value = txtSNo.Text.Trim();
                                                dgvOE["Item_Code", i1].Value = freeitem;
                                                dgvOE["Item_Description", i1].Value = fdescription;
                                                dgvOE["Sub_Rate", i1].Value = frate;
                                                dgvOE["Item_Qty", i1].Value = (Convert.ToDouble(fqty) * freemulti).ToString();
                                                dgvOE["Sub_Total", i1].Value = "0";
                                                dgvOE["Net_Amount", i1].Value = "0";
                                                dgvOE["Discount_Percentage", i1].Value = "0";
                                                dgvOE["Tax_Percentage", i1].Value = "0";
                                                dgvOE["Discount", i1].Value = "0";
                                                dgvOE["Tax", i1].Value = "0";
                                                dgvOE["Taxable_Amt", i1].Value = "0";
                                                dgvOE["Tax_Code", i1].Value = "NT";
                                                dgvOE["Item_Type", i1].Value = "Free";
                                                dgvOE["Free_With", i1].Value = txtCode.Text.Trim();
                                                dgvOE["NonTax_Amt", i1].Value = "0.00";
                                                dgvOE["Item_Rate", i1].Value = "0.00";
                                                dgvOE["SGST_Per", i1].Value = "NT";
                                                dgvOE["SGST_Value", i1].Value = "0.00";
                                                dgvOE["CGST_Per", i1].Value = "NT";
                                                dgvOE["CGST_Value", i1].Value = "0.00";
                                                dgvOE["Item_MRP", i1].Value = "0.00";
                                                dgvOE["INTYPE", i1].Value = "I";
                                                dgvOE["CESS_Per", i1].Value = "0";
                                                dgvOE["CESS_Value", i1].Value = "0";
                                                dgvOE["Sale_Person", i1].Value = "";
                                                dgvOE["COMM_Per", i1].Value = "";
                                                dgvOE["COMM_Value", i1].Value = "";
                                                dgvOE["PurCost_L", i1].Value = "0.00";
                                                dgvOE["PurCost_A", i1].Value = "0.00";
                                                dgvOE["Supplier_Code", i1].Value = "";
                                                dgvOE["Pur_Tax", i1].Value = "NT";

                                                dgvOE["S_UOM", i1].Value = fuom;
                                                dgvOE["M_UOM", i1].Value = fuom;
                                                dgvOE["U_C", i1].Value = "0";
                                                dgvOE["UNIT_TYPE", i1].Value = "MU";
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
                        // The rows are renumbered after the merge, since a Free row may have been
                        // added or removed.
                        count = 1;
                        for (int q = 0; q < dgvOE.Rows.Count; q++)
                        {
                            dgvOE.Rows[q].Cells["S_No"].Value = count.ToString();
                            count++;
                            txtSNo.Text = count.ToString();
                        }
                    }
                }

                // RECALCULATE runs only after the grid holds the final rows for this entry.
                RECALCULATE();
                // The entry controls are cleared for the next item: the quantity goes back to 1,
                // the discount to "0", freeitem is emptied, and rowIndex returns to -1 so the next
                // call starts without a match.
                txtCode.Text = "";
                txtDescription.Text = "";
                txtRate.Text = "";
                txtMRP.Text = "";
                txtSP.Text = "";
                freeitem = "";
                numericUpDown3.Value = 1;
                PRODUCTPIC.Image = null;
                rowIndex = -1; 
                txtDisc.Text = "0";
                // The last row is selected and made current. With more than one row the grid is
                // scrolled down one row from its current top.
                if (dgvOE.Rows.Count > 0)
                {                  
                    int lastRowIndex = dgvOE.Rows.Count - 1;
                    dgvOE.Rows[lastRowIndex].Selected = true;
                    dgvOE.CurrentCell = dgvOE.Rows[lastRowIndex].Cells["S_No"];
                    if (dgvOE.Rows.Count>1)
                    {
                        dgvOE.FirstDisplayedScrollingRowIndex = dgvOE.FirstDisplayedScrollingRowIndex + 1;
                    }                    
                }
                // Focus returns to the item code box for the next entry.
                txtCode.Focus();
            }
            catch (SqlException g)
            {
                // Database errors show the server's message. Rows written before the failure stay
                // in the grid, and the entry controls are not cleared.
                MessageBox.Show(g.Message, "Error 3457", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception h)
            {
                // Any other exception ends here: a rate, quantity, discount or serial text that
                // fails to parse, or a null cell read in one of the scans.
                MessageBox.Show(h.Message, "Error 3461", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The connection is closed on every exit from the method, including the early
                // returns in the free-item code and after any exception.
                con.Close();
            }

        }
    }
}
