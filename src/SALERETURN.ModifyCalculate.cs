/*
 * Recalculates one credit-note line on the SALERETURN form from the entered quantity, rate and
 * discount text, writes it into the dgvCREDIT grid and keeps a linked free-item row in step.
 * ModifyCalculate takes one of three paths: when index is not -1 it rewrites the row at index;
 * when index and rowIndex are both -1 it appends a row to the DataTable behind the grid; otherwise
 * it adds the entered quantity to the row at rowIndex. Each path runs a discount step, then a tax
 * step, then a free-item step that reads expiry data from APOS_Item_Master. Steps share results
 * through form fields such as total, caldiscount, calVAT, rowIndex and quan.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Data.SqlClient;
using CrystalDecisions.Windows.Forms;
using ZXing;
using System.Drawing.Imaging;

namespace POS
{
    public partial class SALERETURN : Form
    {
        /// <summary>
        /// Reads many form fields it never assigns, among them obquantity, invunittype, invuc,
        /// idisctype, dir, cumtype, taxon, taxon1, stax, vat, vat1, vat2, cessper, Structaxtype,
        /// freeitem, billed, fqty, ifqty and iqoh, so these must hold the current item's settings
        /// before the call. Nothing is returned. The outcome is the grid contents, txtSNo, and the
        /// fields it assigns, such as rate, total, caldiscount, calTaxAmt, calVAT, nontax, cessamt,
        /// rowIndex and quan.
        /// </summary>
        public void ModifyCalculate()
        {
            // Every path sits inside this try. Text that Convert cannot parse (txtRate, txtDisc,
            // billed, fqty or a grid cell) or a database failure ends the call with a message box
            // rather than an unhandled exception, and the finally block then closes con.
            try
            {
                // sno is only used by the append path, where it holds the highest serial found in
                // column 0 of the grid.
                int sno = 0;
                int count4 = 0;
                // round and round1 are reset to 0 on every call. round1 is what the edit and merge
                // paths write into column 25, so that column receives 0 there.
                round = 0;
                round1 = 0;

                // This path edits the row at index in place. The entered quantity becomes the
                // line's full quantity rather than being added to what the row held.
                if (index.ToString() != " " && index != -1)
                {
                    // qty is the quantity as entered and may be fractional. txtRate must parse as
                    // a number, or the catch below reports a format error.
                    double qty = Convert.ToDouble(numericUpDown1.Value);
                    rate = Convert.ToDouble(txtRate.Text.Trim());
                    // For unit type "AU" the rate is divided by invuc to give a per-unit rate; for
                    // example, a rate of 120 with invuc 12 gives 10. Any other unit type keeps the
                    // rate as typed.
                    if (invunittype.Equals("AU"))
                    {
                        rate = rate / invuc;
                    }

                    // total is the gross line value before discount and tax, for example rate 10 ×
                    // qty 4 = 40. Both the discount and the tax bases are taken from it.
                    total = rate * qty;

                    // A return quantity above obquantity is refused. A message is shown, focus
                    // moves to txtCode and the grid is left as it was, and control then runs
                    // straight to the finally block.
                    if (qty > obquantity)
                    {
                        MessageBox.Show("CREDIT NOTE ITEM QUANTITY SHOULDN'T NOT BE GREATER THAN BILLED QUANTITY");
                        txtCode.Focus();
                    }
                    else
                    {
                       
                            // In "A - Amount" mode txtDisc holds money, not a percentage, so the
                            // amount is turned into a percentage of total here. The shared
                            // discount formula below then works only with percentages in discount1
                            // and discount3.
                            if (idisctype == "A - Amount")
                            {
                                if (string.IsNullOrEmpty(txtDisc.Text.Trim()))
                                {
                                    discount1 = 0;
                                    discount3 = 0;
                                }
                                else if (txtDisc.Text.Contains("+"))
                                {
                                    // With "X+Y", X is an amount converted to a percentage: 100 -
                                    // ((total - X) / total) × 100, which equals X / total × 100.
                                    // For total 500 and "50+2", discount1 becomes 10. This value
                                    // is kept unrounded, unlike in the single-amount case below.
                                    discount4 = 100 - (((total - Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf("+")))) / total) * 100);
                                    discount1 = discount4;
                                    // The part after the first "+" is taken as a percentage as it
                                    // stands. In the example "50+2", discount3 is 2, and it
                                    // applies to what remains after the first discount.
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
                                // A zero total gives a 0% discount, so the percentage formula
                                // below never divides by zero.
                                if (total == 0 || total == 0.00)
                                {
                                    discount4 = 0;
                                }
                                else
                                {
                                    // For total 200 and an amount of 30, the result is 100 - (170
                                    // / 200) × 100 = 15, so discount4 is 15%.
                                    discount4 = 100 - ((total - Convert.ToDouble(txtDisc.Text.Trim())) / total) * 100;
                                }                                
                                // The percentage is rounded to dir decimals by formatting with "N"
                                // and parsing back. With dir 2, total 300 and an amount of 100,
                                // discount4 33.333… becomes 33.33, and the discount applied later
                                // is 99.99, not the 100 typed.
                                discount1 = Convert.ToDouble(discount4.ToString("N" + dir));
                                    discount3 = 0;
                                }

                            }
                            else
                            {
                                // In any other discount mode txtDisc holds percentages directly.
                                // Empty text gives 0 and 0, "10" gives 10 and 0, and "10+5" gives
                                // 10 then 5.
                                if (string.IsNullOrEmpty(txtDisc.Text.Trim()))
                                {
                                    discount1 = 0;
                                    discount3 = 0;
                                }
                                else if (txtDisc.Text.Contains("+"))
                                {
                                    discount1 = Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf("+")));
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
                                    discount1 = Convert.ToDouble(txtDisc.Text.Trim());
                                    discount3 = 0;
                                }
                            }



                            // The two percentages apply one after the other; they are not added
                            // together. For total 1000 with 10 and 5: caldiscount1 = 100,
                            // caldiscount2 = 900, and caldiscount = 900 × 5 / 100 + 100 = 145, not
                            // 150. With discount3 at 0 the result is just caldiscount1.
                            caldiscount = 0;

                            //change these code on 19/03/2022

                            caldiscount1 = Convert.ToDouble((total * discount1) / 100);
                            // caldiscount2 is the amount left after the first percentage, and it
                            // is the base for the second.
                            caldiscount2 = Convert.ToDouble(total - caldiscount1);
                            caldiscount = Convert.ToDouble((caldiscount2 * discount3) / 100) + caldiscount1;



                            // These outputs are form fields that keep their values between calls,
                            // so they are cleared here. Without this, a tax setting matched by
                            // none of the branches below would carry over the figures of the
                            // previous line.
                            gettt = 0;
                            calTaxAmt = 0;
                            nontax = 0;
                            calVAT = 0;
                            calVAT1 = 0;
                            calVAT2 = 0;
                            cessamt = 0;


                            // Only the "Percentage" cumulative type computes tax. Any other value
                            // leaves calVAT, calTaxAmt, calVAT1/2 and cessamt at 0.
                            if (cumtype == "Percentage")
                            {
                                // "On Value" taxes the gross total and ignores any discount. With
                                // "Extra" the tax sits on top of the total; with "Inclusive" it is
                                // already inside it. A stax value other than these two leaves
                                // every tax figure at 0.
                                if (taxon == "On Value")
                                {
                                    if (stax == "Extra")
                                    {
                                        // Extra on value: total 1000 with vat 18 and cessper 1
                                        // gives taxable 1000, VAT 180 and cess 10.
                                        calTaxAmt = total;
                                        calVAT = ((total * vat) / 100);

                                        cessamt = Convert.ToDouble((calTaxAmt * cessper) / 100);
                                    }
                                    if (stax == "Inclusive")
                                    {
                                        // For Inclusive, the total already holds VAT and cess, so
                                        // it is divided by (100 + vat + cessper) / 100. Total 1190
                                        // with vat 18 and cessper 1 gives taxable 1000, VAT 180
                                        // and cess 10.
                                        calTaxAmt = total / (100 + vat + cessper) * 100;
                                        calVAT = ((calTaxAmt * vat) / 100);

                                        cessamt = Convert.ToDouble((calTaxAmt * cessper) / 100);
                                    }
                                }
                                // "On Discounted Value" uses total minus caldiscount as the base,
                                // so the discount also lowers the tax.
                                if (taxon == "On Discounted Value")
                                {
                                    //TAX=((OLD-DIS%)*TAX%)/100

                                    if (stax == "Extra")
                                    {
                                        // Extra on the discounted value: total 1000, caldiscount
                                        // 145 and vat 18 give taxable 855 and VAT 153.9.
                                        calTaxAmt = total - (caldiscount);
                                        calVAT = ((calTaxAmt * vat) / 100);

                                        cessamt = Convert.ToDouble((calTaxAmt * cessper) / 100);
                                    }
                                    if (stax == "Inclusive")
                                    {


                                        // gettt holds the discounted amount, which already
                                        // includes tax. Total 1180, caldiscount 118, vat 18 and
                                        // cessper 0 give gettt 1062, taxable 900 and VAT 162.
                                        gettt = total - caldiscount;
                                        calTaxAmt = gettt / (100 + vat + cessper) * 100;
                                        calVAT = ((calTaxAmt * vat) / 100);

                                        cessamt = Convert.ToDouble((calTaxAmt * cessper) / 100);

                                    }

                                }
                                // "On Tax" splits the tax into two parts, calVAT1 at vat1 and
                                // calVAT2 at vat2, and taxon1 picks the base the same way taxon
                                // does above. The Inclusive back-out still divides by vat, so
                                // taxable plus both parts adds back to the gross only when vat1 +
                                // vat2 equals vat.
                                if (taxon == "On Tax")
                                {
                                  

                                    if (taxon1 == "On Value")
                                    {
                                        if (stax == "Extra")
                                        {
                                           

                                            calTaxAmt = total;

                                            calVAT1 = ((calTaxAmt * vat1) / 100);
                                            calVAT2 = ((calTaxAmt * vat2) / 100);

                                            cessamt = Convert.ToDouble((calTaxAmt * cessper) / 100);

                                            // calVAT is the sum of the two parts after each is
                                            // rounded half-to-even to 2 places, so it matches the
                                            // two rounded parts written to columns 28 and 30.
                                            // Parts of 7.627 each give 7.63 + 7.63 = 15.26, where
                                            // rounding the raw sum 15.254 would give 15.25.
                                            calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                        }
                                        if (stax == "Inclusive")
                                        {
                                           

                                            // Unlike the discounted Inclusive case below, this
                                            // case keeps the unrounded back-out as the taxable
                                            // amount and does not re-derive it from the rounded
                                            // tax parts.
                                            calTaxAmt = total / (100 + vat + cessper) * 100;

                                            calVAT1 = ((calTaxAmt * vat1) / 100);
                                            calVAT2 = ((calTaxAmt * vat2) / 100);

                                            cessamt = Convert.ToDouble((calTaxAmt * cessper) / 100);
                                            calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                        }
                                    }
                                    if (taxon1 == "On Discounted Value")
                                    {
                                        if (stax == "Extra")
                                        {

                                            // Extra on the discounted value with split tax: both
                                            // parts are taken on total - caldiscount.
                                            calTaxAmt = total - caldiscount;

                                            calVAT1 = ((calTaxAmt * vat1) / 100);
                                            calVAT2 = ((calTaxAmt * vat2) / 100);

                                            cessamt = Convert.ToDouble((calTaxAmt * cessper) / 100);

                                            calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                        }
                                        if (stax == "Inclusive")
                                        {

                                            // gettt is the discounted gross. It is kept so the
                                            // taxable amount can be re-derived from it after the
                                            // tax parts are rounded.
                                            gettt = total - caldiscount;
                                            calTaxAmt = gettt / (100 + vat + cessper) * 100;

                                            calVAT1 = ((calTaxAmt * vat1) / 100);
                                            calVAT2 = ((calTaxAmt * vat2) / 100);

                                            cessamt = Convert.ToDouble((calTaxAmt * cessper) / 100);

                                            // The taxable amount is replaced by the rounded gross
                                            // minus the rounded parts and cess, so taxable + tax
                                            // adds back to gettt to the cent. For gettt 1, vat 18,
                                            // vat1 9 and vat2 9, the back-out gives 0.8475 and
                                            // each part of 0.0763 rounds to 0.08. Taxable becomes
                                            // 1 - 0.16 = 0.84, where rounding 0.8475 would give
                                            // 0.85 and a sum of 1.01.
                                            calTaxAmt = Math.Round(gettt, 2) - (Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven) + Math.Round(cessamt, 2));

                                            calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                        }

                                    }
                                }

                            }

                            // This is the net amount for column 9. Inclusive lines add the tax
                            // back onto the taxable amount; other lines take total less discount,
                            // plus tax. Extra with total 1000, caldiscount 145, VAT 153.9 and cess
                            // 0 gives 1008.90.
                            if (stax == "Inclusive")
                            {
                                value = calTaxAmt + calVAT + cessamt;
                                // Formatting with "0.00" and parsing back in the next step leaves
                                // subvalue rounded to 2 decimals. Both conversions use the current
                                // culture, so the round trip parses.
                                subvalue1 = value.ToString("0.00");
                            }
                            else
                            {
                                value = total - caldiscount + calVAT + cessamt;
                                subvalue1 = value.ToString("0.00");
                            }
                            subvalue = Convert.ToDouble(subvalue1);


                            // "T-Taxable" keeps the whole taxable amount in calTaxAmt; nontax is
                            // already 0 from the reset above.
                            if (Structaxtype.Equals("T-Taxable"))
                            {
                                nontax = 0;
                            }

                            // For non-taxable items the taxable amount moves to nontax and
                            // calTaxAmt becomes 0. This runs after the net amount is fixed, so the
                            // net is unchanged and only the taxable and non-taxable columns
                            // differ. Any other Structaxtype leaves both as computed.
                            if (Structaxtype.Equals("N-NonTaxable"))
                            {
                                nontax = calTaxAmt;
                                calTaxAmt = 0;
                            }

                        #region Same Item selected option

                        count4 = dgvCREDIT.Rows.Count - 1;


                        // Cells are addressed by column position, so the grid needs columns 0 to
                        // 41, or the indexer throws and the catch reports it. This path leaves
                        // column 0 to the renumbering at the end.
                        dgvCREDIT[1, index].Value = txtCode.Text.Trim();
                        dgvCREDIT[2, index].Value = txtDescription.Text.Trim();
                        if (stax == "Inclusive")
                        {
                            // For Inclusive lines the rate column shows the taxable amount per
                            // unit, rounded to a whole number half-to-even. calTaxAmt + nontax is
                            // the taxable amount before the non-taxable move, whatever the tax
                            // type; for example, 84.74 over qty 2 gives 42.37, shown as 42.
                            dgvCREDIT[3, index].Value = Math.Round((calTaxAmt + nontax) / Convert.ToDouble(numericUpDown1.Value));

                        }
                        else
                        {
                            // Extra lines show the rate text as typed, before any division by
                            // invuc.
                            dgvCREDIT[3, index].Value = txtRate.Text.Trim();
                        }
                        dgvCREDIT[4, index].Value = numericUpDown1.Value;
                        if (stax == "Inclusive")
                        {
                            // SubTotal is the taxable amount for Inclusive lines. For other lines
                            // it is the gross total, rounded to 2 places.
                            dgvCREDIT[5, index].Value = Math.Round((calTaxAmt + nontax), 2, MidpointRounding.ToEven);
                        }
                        else
                        {
                            dgvCREDIT[5, index].Value = Math.Round(total, 2);
                        }
                        dgvCREDIT[6, index].Value = getserilano;
                        // Column 9 takes the net amount as text with 2 decimals.
                        dgvCREDIT[9, index].Value = subvalue.ToString("0.00");

                        // In amount mode the column shows the derived percentage with dir
                        // decimals; when discount3 is non-zero, its formatted value is appended
                        // directly after. Other modes store txtDisc exactly as typed, for example
                        // "10+5".
                        if (idisctype == "A - Amount")
                        {
                        
                        if (discount3 == 0)
                            {
                                dgvCREDIT[12, index].Value = discount1.ToString("N" + dir);
                            }
                            else
                            {
                            dgvCREDIT[12, index].Value = discount1.ToString("N" + dir) + discount3.ToString("N" + dir);
                            }
                        }
                        else
                        {
                            dgvCREDIT[12, index].Value = txtDisc.Text.Trim();
                        }

                        // Column 14 is the combined discount amount and column 16 the taxable
                        // amount after the non-taxable move, so a non-taxable line shows 0 in
                        // column 16 and its amount in column 24.
                        dgvCREDIT[14, index].Value = caldiscount.ToString("0.00");
                        dgvCREDIT[13, index].Value = vat.ToString();
                        dgvCREDIT[15, index].Value = Math.Round(calVAT, 2, MidpointRounding.ToEven);
                        dgvCREDIT[16, index].Value = Math.Round(calTaxAmt, 2, MidpointRounding.ToEven);
                        dgvCREDIT[17, index].Value = taxcode;
                        dgvCREDIT[24, index].Value = Math.Round(nontax, 2, MidpointRounding.ToEven);
                        // round1 was set to 0 at the top of this call and is not changed
                        // afterwards, so column 25 gets 0.
                        dgvCREDIT[25, index].Value = round1;//round off
                        dgvCREDIT[26, index].Value = itemrateget;
                        // Only "On Tax" lines carry the two tax rates and their rounded parts.
                        // Other lines get the marker "NT" and "0.00" as text.
                        if (taxon == "On Tax")
                        {
                            dgvCREDIT[27, index].Value = vat1;
                            dgvCREDIT[28, index].Value = Math.Round(calVAT1, 2, MidpointRounding.ToEven);
                            dgvCREDIT[29, index].Value = vat2;
                            dgvCREDIT[30, index].Value = Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                        }
                        else
                        {
                            dgvCREDIT[27, index].Value = "NT";
                            dgvCREDIT[28, index].Value = "0.00";
                            dgvCREDIT[29, index].Value = "NT";
                            dgvCREDIT[30, index].Value = "0.00";

                        }

                        // The remaining cells copy the item's MRP text, type, cess and
                        // purchase-cost fields and its unit settings unchanged, with cmbUOM.Text
                        // as the chosen unit.
                        dgvCREDIT[31, index].Value = txtMRP.Text.Trim();
                        dgvCREDIT[32, index].Value = intype;
                        dgvCREDIT[33, index].Value = cessper;
                        dgvCREDIT[34, index].Value = Math.Round(cessamt, 2, MidpointRounding.ToEven);

                        dgvCREDIT[35, index].Value = lpurcost;
                        dgvCREDIT[36, index].Value = apurcost;
                        dgvCREDIT[37, index].Value = purgst;
                        dgvCREDIT[38, index].Value = cmbUOM.Text;
                        dgvCREDIT[39, index].Value = invmuom;
                        dgvCREDIT[40, index].Value = invuc;
                        dgvCREDIT[41, index].Value = invunittype;

                        #endregion


                        #region Next Row and if any free item

                        // This scans the whole grid for a free row of freeitem. The last match
                        // wins, and rowIndex, code, quan and billtype are set from it. If nothing
                        // matches, code and billtype stay empty.
                        code = "";
                        billtype = "";
                        foreach (DataGridViewRow dr2 in dgvCREDIT.Rows)
                        {
                            // Every grid row needs non-null values in columns 1 and 22; a null
                            // cell throws on ToString and the catch shows the error.
                            if (dr2.Cells[1].Value.ToString().Equals(freeitem) && dr2.Cells[22].Value.ToString().Equals("Free"))
                            {
                                // rowIndex and quan are form fields, so after a match they refer
                                // to the free row and keep those values after the call.
                                rowIndex = dr2.Index;
                                code = dgvCREDIT[1, rowIndex].Value.ToString();
                                quan = Convert.ToDouble(dgvCREDIT[4, rowIndex].Value.ToString());
                                billtype = dgvCREDIT[22, rowIndex].Value.ToString();

                            }
                        }

                        // The free-item step runs only when ifqty and iqoh are neither empty nor
                        // "0". These are text comparisons, so a value such as "0.00" counts as
                        // non-zero.
                        if (!string.IsNullOrEmpty(ifqty) && ifqty != "0" && !string.IsNullOrEmpty(iqoh) && iqoh != "0")
                        {
                            // A free row for freeitem that is already in the grid is updated or
                            // removed here; otherwise the else branch may add one.
                            if (code == freeitem && billtype == "Free")
                            {
                                // billed and fqty must be present and not "0". billed is used
                                // below as an integer divisor, so text such as "2.5" fails
                                // Convert.ToInt32 and is reported by the catch.
                                if (billed != "0" && !string.IsNullOrEmpty(billed) && fqty != "0" && !string.IsNullOrEmpty(fqty))
                                {
                                    // The item is looked up by code, firm and POS code through
                                    // parameters, and a null freeitem is sent as an empty string.
                                    // Only the Expire and Expiry_Date columns of the result are
                                    // read.
                                    string freequery = "select Item_Code,Description,Rate,Expiry_Date,Expire from APOS_Item_Master where Item_Code=@Item_Code and Firm=@Firm and POS_Code=@POS_Code";
                                    // da and ds are form fields and are replaced on each lookup.
                                    // Fill opens and closes con itself when con starts closed.
                                    da = new SqlDataAdapter(freequery, con);
                                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem ?? "");
                                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);

                                    ds = new DataSet();
                                    da.Fill(ds, "APOS_Item_Master");
                                    // If the item is not found, the free row is left as it is and
                                    // the call goes on to renumbering.
                                    if (ds.Tables["APOS_Item_Master"].Rows.Count > 0)
                                    {
                                        expire = ds.Tables["APOS_Item_Master"].Rows[0]["Expire"].ToString();

                                        // Only an Expire value of exactly "Y" makes the stored
                                        // expiry date apply.
                                        if (expire == "Y")
                                        {
                                            fexpiry = ds.Tables["APOS_Item_Master"].Rows[0]["Expiry_Date"].ToString();
                                        }
                                        else
                                        {
                                            // Items without expiry get tomorrow's date at
                                            // midnight, so the check below never treats them as
                                            // expired. The date text is produced and parsed with
                                            // the current culture.
                                            fexpiry = Convert.ToDateTime(DateTime.Now.ToShortDateString()).AddDays(1).ToString();
                                        }
                                        // This is integer division, giving how many whole scheme
                                        // multiples the quantity covers. For example, qty 7 with
                                        // billed 3 gives 2. A fractional quantity is cut down to
                                        // whole units first. A non-numeric billed throws, and the
                                        // error is reported.
                                        int multiply = Convert.ToInt32(Math.Floor(numericUpDown1.Value)) / Convert.ToInt32(billed);

                                        // Today at midnight is compared with the expiry, and only
                                        // a date earlier than today counts as expired, so an item
                                        // expiring today still qualifies. An expired item changes
                                        // nothing. Expiry_Date text that DateTime.Parse rejects,
                                        // such as an empty value, throws and is reported.
                                        if (DateTime.Parse((DateTime.Now).ToShortDateString()) > DateTime.Parse(fexpiry))
                                        {

                                        }
                                        else
                                        {

                                            // A multiple of 0 means the quantity no longer reaches
                                            // one scheme step, for example qty 2 with billed 3, so
                                            // the free row tied to this item is removed.
                                            if (multiply == 0)
                                            {

                                                freewith = "";
                                                // Unlike the first scan, this one also requires
                                                // column 23 to match the current item code, so a
                                                // free row tied to another item is never removed
                                                // here.
                                                foreach (DataGridViewRow dr8 in dgvCREDIT.Rows)
                                                {
                                                    if (dr8.Cells[22].Value.ToString().Equals("Free") && dr8.Cells[1].Value.ToString().Equals(freeitem) && dr8.Cells[23].Value.ToString().Equals(txtCode.Text.Trim()))
                                                    {

                                                        rowIndex = dr8.Index;
                                                        freewith = dgvCREDIT[23, rowIndex].Value.ToString();

                                                    }
                                                }


                                                // freewith is cleared before the scan, so removal
                                                // happens only when a row linked to the current
                                                // item code was found.
                                                if (txtCode.Text.Trim() == freewith)
                                                {
                                                    // Removing a row shifts the rows after it up by one.
                                                    // The renumbering below rewrites column 0, so the
                                                    // serial numbers stay in sequence.
                                                    dgvCREDIT.Rows.RemoveAt(rowIndex);
                                                }

                                            }
                                            else if ((Convert.ToDouble(billed) * multiply) <= Convert.ToDouble(numericUpDown1.Value))
                                            {
                                                // The free row is rewritten with fqty × multiply units
                                                // and every money and tax column zeroed. For
                                                // example, fqty 1 with multiply 2 gives quantity "2".
                                                dgvCREDIT[1, rowIndex].Value = freeitem;
                                                dgvCREDIT[2, rowIndex].Value = fdescription;
                                                dgvCREDIT[3, rowIndex].Value = frate;
                                                dgvCREDIT[4, rowIndex].Value = (Convert.ToDouble(fqty) * multiply).ToString();
                                                dgvCREDIT[5, rowIndex].Value = "0";
                                                dgvCREDIT[6, rowIndex].Value = "";
                                                dgvCREDIT[9, rowIndex].Value = "0"; //subval
                                                dgvCREDIT[12, rowIndex].Value = "0";
                                                dgvCREDIT[13, rowIndex].Value = "0";
                                                dgvCREDIT[14, rowIndex].Value = "0";
                                                dgvCREDIT[15, rowIndex].Value = "0";
                                                dgvCREDIT[16, rowIndex].Value = "0";
                                                dgvCREDIT[17, rowIndex].Value = "NT";
                                                dgvCREDIT[22, rowIndex].Value = "Free";
                                                // Column 23 ties the free row to the current item
                                                // code, and the removal scan above matches on it.
                                                dgvCREDIT[23, rowIndex].Value = txtCode.Text.Trim();
                                                dgvCREDIT[26, rowIndex].Value = "0";
                                                dgvCREDIT[27, rowIndex].Value = "NT";
                                                dgvCREDIT[28, rowIndex].Value = "0.00";
                                                dgvCREDIT[29, rowIndex].Value = "NT";
                                                dgvCREDIT[30, rowIndex].Value = "0.00";
                                                dgvCREDIT[31, rowIndex].Value = "0.00";
                                                dgvCREDIT[32, rowIndex].Value = "I";
                                                dgvCREDIT[33, rowIndex].Value = "0";
                                                dgvCREDIT[34, rowIndex].Value = "0";
                                                dgvCREDIT[35, rowIndex].Value = "0.00";
                                                dgvCREDIT[36, rowIndex].Value = "0.00";
                                                dgvCREDIT[37, rowIndex].Value = "NT";
                                                dgvCREDIT[38, rowIndex].Value = "PCS";
                                                dgvCREDIT[39, rowIndex].Value = "PCS";
                                                dgvCREDIT[40, rowIndex].Value = "0";
                                                dgvCREDIT[41, rowIndex].Value = "MU";
                                            }

                                            else
                                                {
                                                    // Returning here skips the renumbering at the end;
                                                    // the finally block still closes con.
                                                    return;
                                                }


                                            }
                                    }
                                }
                            }
                            else
                            {
                                // No free row exists yet, so one is added when the quantity
                                // reaches at least one multiple; a multiple of 0 adds nothing.
                                if (billed != "0" && !string.IsNullOrEmpty(billed) && !string.IsNullOrEmpty(fqty) && fqty != "0")
                                {
                                    string freequery = "select Item_Code,Description,Rate,Expiry_Date,Expire from APOS_Item_Master where Item_Code=@Item_Code and Firm=@Firm and POS_Code=@POS_Code";
                                    da = new SqlDataAdapter(freequery, con);
                                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem ?? "");
                                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);



                                    ds = new DataSet();
                                    da.Fill(ds, "APOS_Item_Master");
                                    if (ds.Tables["APOS_Item_Master"].Rows.Count > 0)
                                    {
                                        expire = ds.Tables["APOS_Item_Master"].Rows[0]["Expire"].ToString();

                                        if (expire == "Y")
                                        {
                                            fexpiry = ds.Tables["APOS_Item_Master"].Rows[0]["Expiry_Date"].ToString();
                                        }
                                        else
                                        {
                                            fexpiry = Convert.ToDateTime(DateTime.Now.ToShortDateString()).AddDays(1).ToString();
                                        }
                                        // The same floor-then-divide as above: qty 9.6 with billed
                                        // 4 gives floor 9, and 9 / 4 gives 2.
                                        int multiply = Convert.ToInt32(Math.Floor(numericUpDown1.Value)) / Convert.ToInt32(billed);

                                        if (DateTime.Parse((DateTime.Now).ToShortDateString()) > DateTime.Parse(fexpiry))
                                        {

                                        }
                                        else
                                        {
                                            if (multiply != 0)
                                            {
                                                if ((Convert.ToDouble(billed) * multiply) <= Convert.ToDouble(numericUpDown1.Value))
                                                {
                                                    // The new grid row is the last one, and count4 is
                                                    // its index; every cell is written by position.
                                                    // Column 0 gets txtSNo for now, and the renumbering
                                                    // below replaces it.
                                                    dgvCREDIT.Rows.Add();
                                                    count4 = dgvCREDIT.Rows.Count - 1;
                                                    dgvCREDIT[0, count4].Value = txtSNo.Text.Trim();
                                                    dgvCREDIT[1, count4].Value = freeitem;
                                                    dgvCREDIT[2, count4].Value = fdescription;
                                                    dgvCREDIT[3, count4].Value = frate;
                                                    dgvCREDIT[4, count4].Value = (Convert.ToDouble(fqty) * multiply).ToString();
                                                    dgvCREDIT[5, count4].Value = "0";
                                                    dgvCREDIT[6, count4].Value = "";
                                                    dgvCREDIT[9, count4].Value = "0"; //subval
                                                    dgvCREDIT[12, count4].Value = "0";
                                                    dgvCREDIT[13, count4].Value = "0";
                                                    dgvCREDIT[14, count4].Value = "0";
                                                    dgvCREDIT[15, count4].Value = "0";
                                                    dgvCREDIT[16, count4].Value = "0"; //taxable
                                                    dgvCREDIT[17, count4].Value = "NT";
                                                    dgvCREDIT[22, count4].Value = "Free";
                                                    dgvCREDIT[23, count4].Value = txtCode.Text.Trim();
                                                    dgvCREDIT[24, count4].Value = "0.00";
                                                    dgvCREDIT[25, count4].Value = "0.00";
                                                    dgvCREDIT[26, count4].Value = "0.00";
                                                    dgvCREDIT[27, count4].Value = "NT";
                                                    dgvCREDIT[28, count4].Value = "0.00";
                                                    dgvCREDIT[29, count4].Value = "NT";
                                                    dgvCREDIT[30, count4].Value = "0.00";
                                                    dgvCREDIT[31, count4].Value = "0.00";
                                                    dgvCREDIT[32, count4].Value = "I";
                                                    dgvCREDIT[33, count4].Value = "0";
                                                    dgvCREDIT[34, count4].Value = "0";
                                                    dgvCREDIT[35, count4].Value = "0.00";
                                                    dgvCREDIT[36, count4].Value = "0.00";
                                                    dgvCREDIT[37, count4].Value = "NT";
                                                    dgvCREDIT[38, count4].Value = "PCS";
                                                    dgvCREDIT[39, count4].Value = "PCS";
                                                    dgvCREDIT[40, count4].Value = "0";
                                                    dgvCREDIT[41, count4].Value = "MU";
                                                }

                                                else
                                                {
                                                    // Returning skips the renumbering, but con is still
                                                    // closed by the finally block.
                                                    return;
                                                }

                                            }

                                        }
                                    }
                                }
                            }

                        }
                        // Every row, billed and free, is numbered 1 to n in column 0, and txtSNo
                        // is left at n + 1 for the next entry. Three rows give 1, 2, 3 and txtSNo
                        // "4".
                        count = 1;
                        for (int i = 0; i < dgvCREDIT.Rows.Count; i++)
                        {
                            dgvCREDIT.Rows[i].Cells[0].Value = count.ToString();
                            count++;
                            txtSNo.Text = count.ToString();

                        }

                        #endregion

                    }

                }
                else if (rowIndex == -1)
                {
                    // This path runs when index and rowIndex are both -1, and the line is appended
                    // as a new DataRow of the table behind the grid. If DataSource is not a
                    // DataTable, dt is null, NewRow throws and the catch reports it. The row is
                    // only added once the quantity check passes.
                    System.Data.DataTable dt = dgvCREDIT.DataSource as System.Data.DataTable;
                    DataRow dr = dt.NewRow();

                    // quantity is a form field here, not a local, so it keeps the last entered
                    // value after the call.
                    quantity = Convert.ToDouble(numericUpDown1.Value);
                    rate = Convert.ToDouble(txtRate.Text.Trim());

                    // The same "AU" per-unit division as in the edit path.
                    if (invunittype.Equals("AU"))
                    {
                        rate = rate / invuc;
                    }

                    // For example, rate 25 × quantity 3 gives total 75.
                    total = Convert.ToDouble(rate * quantity);

                    // Over-quantity is refused the same way. dr has been created but is never
                    // added, so the table is unchanged.
                    if (quantity > obquantity)
                    {
                        MessageBox.Show("CREDIT NOTE ITEM QUANTITY SHOULDN'T NOT BE GREATER THAN BILLED QUANTITY");
                        txtCode.Focus();
                    }
                    else
                    {                        
                            #region Discount

                            // The discount text is read with the same rules as in the edit path:
                            // amounts become a percentage of total, and percentages are taken as
                            // typed.
                            if (idisctype == "A - Amount")
                            {
                                if (string.IsNullOrEmpty(txtDisc.Text.Trim()))
                                {
                                    discount1 = 0;
                                    discount3 = 0;
                                }
                                else if (txtDisc.Text.Contains("+"))
                                {
                                    // For total 400 and "40+5": 100 - (360 / 400) × 100 = 10, so
                                    // discount1 is 10 and discount3 is 5.
                                    discount4 = 100 - (((total - Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf("+")))) / total) * 100);
                                    discount1 = discount4;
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
                                if (total == 0 || total == 0.00)
                                {
                                    discount4 = 0;
                                }
                                else
                                {
                                    discount4 = 100 - ((total - Convert.ToDouble(txtDisc.Text.Trim())) / total) * 100;
                                }  
                                
                                // With dir 2, a derived percentage of 12.3456 is stored as 12.35
                                // after the "N" format round trip.
                                discount1 = Convert.ToDouble(discount4.ToString("N" + dir));
                                    discount3 = 0;
                                }

                            }
                            else
                            {
                                // In percent mode "7.5" gives discount1 7.5 and discount3 0, and
                                // "7.5+2" gives 7.5 then 2.
                                if (string.IsNullOrEmpty(txtDisc.Text.Trim()))
                                {
                                    discount1 = 0;
                                    discount3 = 0;
                                }
                                else if (txtDisc.Text.Contains("+"))
                                {
                                    discount1 = Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf("+")));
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
                                    discount1 = Convert.ToDouble(txtDisc.Text.Trim());
                                    discount3 = 0;
                                }
                            }



                            caldiscount = 0;

                            // change these code on 19/03/2022

                            caldiscount1 = Convert.ToDouble((total * discount1) / 100);
                            // Total 250 with 4 and 2 gives caldiscount1 10 and caldiscount2 240,
                            // so caldiscount = 240 × 2 / 100 + 10 = 14.8.
                            caldiscount2 = Convert.ToDouble(total - caldiscount1);
                            caldiscount = Convert.ToDouble((caldiscount2 * discount3) / 100) + caldiscount1;
                            #endregion

                            #region VAT, GST Calculation

                            // These are the same shared fields the other paths use, so they are
                            // cleared before each calculation.
                            gettt = 0;
                            calTaxAmt = 0;
                            nontax = 0;
                            calVAT = 0;
                            calVAT1 = 0;
                            calVAT2 = 0;
                            cessamt = 0;


                            if (cumtype == "Percentage")
                            {
                                // Extra on value: total 200 with vat 5 and cessper 0 gives taxable
                                // 200 and VAT 10.
                                if (taxon == "On Value")
                                {
                                    if (stax == "Extra")
                                    {
                                        calTaxAmt = total;
                                        calVAT = ((total * vat) / 100);
                                       
                                        cessamt = Convert.ToDouble((calTaxAmt * cessper) / 100);
                                    }
                                    if (stax == "Inclusive")
                                    {
                                        // Inclusive on value: total 210 with vat 5 and cessper 0
                                        // gives taxable 200 and VAT 10.
                                        calTaxAmt = total / (100 + vat + cessper) * 100;
                                        calVAT = ((calTaxAmt * vat) / 100);

                                        cessamt = Convert.ToDouble((calTaxAmt * cessper) / 100);
                                    }
                                }

                                if (taxon == "On Discounted Value")
                                {
                                    //TAX=((OLD-DIS%)*TAX%)/100

                                    if (stax == "Extra")
                                    {
                                        // Total 250, caldiscount 14.8 and vat 12 give taxable
                                        // 235.2 and VAT 28.224, which is stored as 28.22.
                                        calTaxAmt = total - (caldiscount);
                                        calVAT = ((calTaxAmt * vat) / 100);

                                        cessamt = Convert.ToDouble((calTaxAmt * cessper) / 100);

                                    }
                                    if (stax == "Inclusive")
                                    {
                                        gettt = total - caldiscount;
                                        // Total 560, caldiscount 0, vat 12 and cessper 0 give
                                        // gettt 560, taxable 500 and VAT 60.
                                        calTaxAmt = gettt / (100 + vat + cessper) * 100;
                                        calVAT = ((calTaxAmt * vat) / 100);

                                        cessamt = Convert.ToDouble((calTaxAmt * cessper) / 100);
                                    }

                                }
                                if (taxon == "On Tax")
                                {
                                    if (taxon1 == "On Value")
                                    {


                                        if (stax == "Extra")
                                        {
                                           

                                            calTaxAmt = total;

                                            // Total 200 with vat1 2.5 and vat2 2.5 gives parts of
                                            // 5 and 5 and calVAT 10.
                                            calVAT1 = ((calTaxAmt * vat1) / 100);
                                            calVAT2 = ((calTaxAmt * vat2) / 100);
                                            cessamt = Convert.ToDouble((calTaxAmt * cessper) / 100);
                                            calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                        }
                                        if (stax == "Inclusive")
                                        {
                                           

                                            // The back-out divides by vat plus cess, as in the
                                            // single-tax case; the split rates then act on that
                                            // taxable amount.
                                            calTaxAmt = total / (100 + vat + cessper) * 100;

                                            calVAT1 = ((calTaxAmt * vat1) / 100);
                                            calVAT2 = ((calTaxAmt * vat2) / 100);

                                            cessamt = Convert.ToDouble((calTaxAmt * cessper) / 100);

                                            calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                        }
                                    }
                                    if (taxon1 == "On Discounted Value")
                                    {
                                        if (stax == "Extra")
                                        {

                                            calTaxAmt = total - caldiscount;
                                            calVAT1 = ((calTaxAmt * vat1) / 100);
                                            calVAT2 = ((calTaxAmt * vat2) / 100);

                                            cessamt = Convert.ToDouble((calTaxAmt * cessper) / 100);

                                            calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                        }
                                        if (stax == "Inclusive")
                                        {

                                            gettt = total - caldiscount;
                                            calTaxAmt = gettt / (100 + vat + cessper) * 100;

                                            calVAT1 = ((calTaxAmt * vat1) / 100);
                                            calVAT2 = ((calTaxAmt * vat2) / 100);

                                            cessamt = Convert.ToDouble((calTaxAmt * cessper) / 100);

                                            // As in the edit path, the taxable amount is
                                            // re-derived so that taxable plus the rounded parts
                                            // and cess equals the rounded gettt.
                                            calTaxAmt = Math.Round(gettt, 2) - (Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven) + Math.Round(cessamt, 2));

                                            calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                        }

                                    }
                                }

                            }

                            // For the Inclusive example above, the net is 500 + 60 + 0 = 560.00.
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
                                // The taxable amount moves to NonTax_Amt only after the net is
                                // fixed, so NetAmount stays the same.
                                nontax = calTaxAmt;
                                calTaxAmt = 0;
                            }

                            #endregion

                            #region Grid fields populate

                            // S_No is provisional; the next serial is recomputed after the row is
                            // added.
                            dr["S_No"] = txtSNo.Text.Trim();
                            dr["Item_Code"] = txtCode.Text.Trim();
                            dr["Item_Description"] = txtDescription.Text.Trim();
                            if (stax == "Inclusive")
                            {
                                // The per-unit taxable amount is rounded to a whole number: 500
                                // over quantity 3 gives 166.67, stored as 167.
                                dr["Rate"] = Math.Round((calTaxAmt + nontax) / Convert.ToDouble(numericUpDown1.Value));
                            }
                            else
                            {
                                dr["Rate"] = txtRate.Text.Trim();
                            }
                            // Quantity receives the entered value itself, not a merged quantity.
                            dr["Quantity"] = numericUpDown1.Value;
                            if (stax == "Inclusive")
                            {
                                // SubTotal follows the same rule as column 5 in the edit path.
                                dr["SubTotal"] = Math.Round((calTaxAmt + nontax), 2, MidpointRounding.ToEven);

                            }
                            else
                            {
                                dr["SubTotal"] = Math.Round(total, 2);

                            }

                            dr["SerialNo"] = getserilano;
                            // NetAmount is the 2-decimal text of subvalue.
                            dr["NetAmount"] = subvalue.ToString("0.00");


                            // Discount_Percentage follows the same amount-mode and percent-mode
                            // rule as column 12 in the edit path.
                            if (idisctype == "A - Amount")
                            {
                            if(discount3==0)
                            {
                                dr["Discount_Percentage"] = discount1.ToString("N" + dir);
                            }else
                            {
                            dr["Discount_Percentage"] = discount1.ToString("N" + dir) + discount3.ToString("N" + dir);
                            }
                            }
                            else
                            {
                                dr["Discount_Percentage"] = txtDisc.Text.Trim();   
                            }

                            dr["VAT_Percentage"] = vat.ToString();

                            // Discount is text with 2 decimals. VAT and Taxable_Amt are numbers
                            // rounded half-to-even to 2 places.
                            dr["Discount"] = caldiscount.ToString("0.00");
                            dr["VAT"] = Math.Round(calVAT,2,MidpointRounding.ToEven);
                            dr["Taxable_Amt"] = Math.Round(calTaxAmt, 2, MidpointRounding.ToEven);
                            dr["Tax_Code"] = taxcode;
                            // "Billed" marks a sold line. Free rows get "Free" in this column
                            // instead, and the free-row scans look for that value.
                            dr["Type"] = "Billed";
                            //change non tax to 2 decimal on 17/03/2022
                            dr["NonTax_Amt"] = Math.Round(nontax, 2, MidpointRounding.ToEven);
                            // This path stores getroundValue as the round-off, where the edit and
                            // merge paths store round1.
                            dr["RoundOff"] = getroundValue;
                            dr["Item_Rate"] = itemrateget;
                            // VT and ST carry the two split rates and their amounts only for "On
                            // Tax" lines.
                            if (taxon == "On Tax")
                            {
                                dr["VT"] = vat1.ToString();
                                dr["VT_Value"] = Math.Round(calVAT1, 2, MidpointRounding.ToEven);

                                dr["ST"] = vat2.ToString();
                                dr["ST_Value"] = Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                            }
                            else
                            {
                                dr["VT"] = "NT";
                                dr["VT_Value"] = "0.00";
                                dr["ST"] = "NT";
                                dr["ST_Value"] = "0.00";
                            }

                            dr["MRP"] = txtMRP.Text.Trim();
                            dr["ITYPE"] = intype;
                            dr["CessPer"] = cessper;

                            dr["CessAmt"] = Math.Round(cessamt, 2, MidpointRounding.ToEven);

                            // Purchase-cost and unit fields are copied unchanged from the current
                            // item settings.
                            dr["Pur_Cost"] = lpurcost;
                            dr["APur_Cost"] = apurcost;
                            dr["Pur_GST"] = purgst;
                            dr["SUOM"] = cmbUOM.Text;
                            dr["MUOM"] = invmuom;
                            dr["UC"] = invuc;
                            dr["UnitType"] = invunittype;



                            // Adding the row to the table behind the grid is what makes it appear
                            // in dgvCREDIT.
                            dt.Rows.Add(dr);

                         

                            // The next serial is the highest value in column 0 plus one; serials
                            // 1, 2 and 5 give 6. This path does not renumber existing rows. A null
                            // cell counts as 0, and text that is not a whole number throws.
                            sno = dgvCREDIT.Rows.OfType<DataGridViewRow>().Max(r => Convert.ToInt32(r.Cells[0].Value));

                            sno = sno + 1;
                            txtSNo.Text = sno.ToString();

                            #endregion


                            #region Free Item

                            // The free-item step on this path only ever adds a row. It does not
                            // look for or change an existing free row for freeitem.
                            if (!string.IsNullOrEmpty(ifqty) && ifqty != "0" && !string.IsNullOrEmpty(iqoh) && iqoh != "0")
                            {
                                if (billed != "0" && !string.IsNullOrEmpty(billed) && fqty != "0" && !string.IsNullOrEmpty(fqty))
                                {
                                    string freequery = "select Item_Code,Description,Rate,Expiry_Date,Expire from APOS_Item_Master where Item_Code=@Item_Code and Firm=@Firm and POS_Code=@POS_Code";
                                    da = new SqlDataAdapter(freequery, con);
                                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem ?? "");
                                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);

                                    ds = new DataSet();
                                    da.Fill(ds, "APOS_Item_Master");
                                    if (ds.Tables["APOS_Item_Master"].Rows.Count > 0)
                                    {
                                        expire = ds.Tables["APOS_Item_Master"].Rows[0]["Expire"].ToString();

                                        if (expire == "Y")
                                        {
                                            fexpiry = ds.Tables["APOS_Item_Master"].Rows[0]["Expiry_Date"].ToString();
                                        }
                                        else
                                        {
                                            fexpiry = Convert.ToDateTime(DateTime.Now.ToShortDateString()).AddDays(1).ToString();
                                        }
                                        // Quantity 10 with billed 4 gives floor 10 and 10 / 4 = 2
                                        // multiples.
                                        int multiply = Convert.ToInt32(Math.Floor(numericUpDown1.Value)) / Convert.ToInt32(billed);

                                        // An expired free item adds no row.
                                        if (DateTime.Parse((DateTime.Now).ToShortDateString()) > DateTime.Parse(fexpiry))
                                        {

                                        }
                                        else
                                        {
                                            // A multiple of 0 adds no free row.
                                            if (multiply != 0)
                                            {
                                                if ((Convert.ToDouble(billed) * multiply) <= Convert.ToDouble(numericUpDown1.Value))
                                                {

                                                    #region new row with free item

                                                    // dt9 is the same table as dt.
                                                    System.Data.DataTable dt9 = dgvCREDIT.DataSource as System.Data.DataTable;
                                                    DataRow dr9 = dt9.NewRow();

                                                    // txtSNo was just set one past the highest serial,
                                                    // so the free row takes the next number; a billed
                                                    // row numbered 4 gives a free row numbered 5.
                                                    dr9["S_No"] = txtSNo.Text.Trim();
                                                    dr9["Item_Code"] = freeitem;
                                                    dr9["Item_Description"] = fdescription;
                                                    dr9["Rate"] = frate;
                                                    // The free quantity is fqty per multiple. For
                                                    // example, fqty 1 with multiply 3 gives "3".
                                                    dr9["Quantity"] = (Convert.ToDouble(fqty) * multiply).ToString();
                                                    // Every money and tax value is zero and the tax
                                                    // codes are "NT", so the free row carries no value
                                                    // or tax.
                                                    dr9["SubTotal"] = "0";
                                                    dr9["SerialNo"] = "";
                                                    dr9["NetAmount"] = "0";
                                                    dr9["Discount_Percentage"] = "0";
                                                    dr9["VAT_Percentage"] = "0";
                                                    dr9["Discount"] = "0";
                                                    dr9["VAT"] = "0";
                                                    dr9["Taxable_Amt"] = "0";
                                                    dr9["Tax_Code"] = "NT";
                                                    // "Free" in Type and the billed item code in
                                                    // FreeWith let the edit and merge paths find this
                                                    // row again.
                                                    dr9["Type"] = "Free";
                                                    dr9["FreeWith"] = txtCode.Text.Trim();


                                                    dr9["NonTax_Amt"] = "0.00";
                                                    dr9["RoundOff"] = "0.00";
                                                    dr9["Item_Rate"] = "0.00";

                                                    dr9["VT"] = "NT";
                                                    dr9["VT_Value"] = "0.00";

                                                    dr9["ST"] = "NT";
                                                    dr9["ST_Value"] = "0.00";

                                                    dr9["MRP"] = "0.00";
                                                    dr9["ITYPE"] = "I";

                                                    dr9["CessPer"] = "0";
                                                    dr9["CessAmt"] = "0";
                                                    dr9["Pur_Cost"] = "0.00";
                                                    dr9["APur_Cost"] = "0.00";
                                                    dr9["Pur_GST"] = "NT";
                                                    // The free row gets fixed units "PCS" and unit type
                                                    // "MU", whatever units the billed item uses.
                                                    dr9["SUOM"] = "PCS";
                                                    dr9["MUOM"] = "PCS";
                                                    dr9["UC"] = "0";
                                                    dr9["UnitType"] = "MU";
                                                    dt9.Rows.Add(dr9);
                                                    #endregion

                                                }
                                                else
                                                {
                                                    // Returning skips the serial update below; the
                                                    // finally block still closes con.
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                }
                            }



                            // The serial is recomputed so txtSNo also passes a free row just
                            // added; billed row 4 and free row 5 leave txtSNo at 6.
                            sno = dgvCREDIT.Rows.OfType<DataGridViewRow>().Max(r => Convert.ToInt32(r.Cells[0].Value));

                            sno = sno + 1;
                            txtSNo.Text = sno.ToString();

                            #endregion
                    }
                }
                else
                {
                    // This path runs when index is -1 but rowIndex points at a row, and the
                    // entered quantity is added to that row. qoh is the limit for the entered
                    // quantity.
                    double qoh = 0;
                    // cqoh is compared with the text "True". When it matches, the entered quantity
                    // must not exceed txtQOH. Otherwise qoh is set to entered quantity + quan + 1,
                    // for example 3 + 2 + 1 = 6, so the check below passes for any quan of 0 or
                    // more.
                    if (cqoh == "True")
                    {
                        qoh = Convert.ToDouble(txtQOH.Text.Trim());
                    }
                    else
                    {
                        qoh = Convert.ToDouble(numericUpDown1.Value) + quan + 1;
                    }
                    if (Convert.ToDouble(numericUpDown1.Value) > Convert.ToDouble(qoh))
                    {
                        // The call stops here with the grid unchanged, and the finally block
                        // closes con.
                        MessageBox.Show("Quantity should be less than or equal to QOH");
                        return;
                    }
                    //change on 05/04/2022
                    double totalqty = Convert.ToDouble(numericUpDown1.Value) + quan;

                    // totalqty, built above from the entered quantity plus quan as it stands on
                    // entry, for example 2 + 3 = 5, drives the rate, total and every later figure
                    // on this path.
                    rate = Convert.ToDouble(txtRate.Text.Trim());

                    if (invunittype.Equals("AU"))
                    {
                        rate = rate / invuc;
                    }

                    // Rate 10 over a merged quantity of 5 gives total 50.
                    total = rate * totalqty;

                    // The combined quantity, not just the entered one, is checked against
                    // obquantity.
                    if (totalqty > obquantity)
                    {
                        MessageBox.Show("CREDIT NOTE ITEM QUANTITY SHOULDN'T NOT BE GREATER THAN BILLED QUANTITY");
                        txtCode.Focus();
                    }
                    else
                    {                        
                            #region Index

                            // The discount rules are the same as in the other paths, applied to
                            // the total of the merged quantity.
                            if (idisctype == "A - Amount")
                            {
                                if (string.IsNullOrEmpty(txtDisc.Text.Trim()))
                                {
                                    discount1 = 0;
                                    discount3 = 0;
                                }
                                else if (txtDisc.Text.Contains("+"))
                                {
                                    // Total 50 with "5+10" gives 100 - (45 / 50) × 100 = 10, so
                                    // discount1 is 10 and discount3 is 10.
                                    discount4 = 100 - (((total - Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf("+")))) / total) * 100);
                                    discount1 = discount4;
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
                                if (total == 0 || total == 0.00)
                                {
                                    discount4 = 0;
                                }
                                else
                                {
                                    // Total 50 with an amount of 5 gives 10%.
                                    discount4 = 100 - ((total - Convert.ToDouble(txtDisc.Text.Trim())) / total) * 100;
                                }
                                discount1 = Convert.ToDouble(discount4.ToString("N" + dir));
                                    discount3 = 0;

                                }

                            }
                            else
                            {
                                // In percent mode the typed values are used directly: "10" gives
                                // 10 and 0.
                                if (string.IsNullOrEmpty(txtDisc.Text.Trim()))
                                {
                                    discount1 = 0;
                                    discount3 = 0;
                                }
                                else if (txtDisc.Text.Contains("+"))
                                {
                                    discount1 = Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf("+")));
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
                                    discount1 = Convert.ToDouble(txtDisc.Text.Trim());
                                    discount3 = 0;
                                }
                            }


                            caldiscount = 0;

                             // change these code on 19/03/2022

                            caldiscount1 = Convert.ToDouble((total * discount1) / 100);
                            // Total 50 with 10 and 10 gives caldiscount1 5 and caldiscount2 45, so
                            // caldiscount = 45 × 10 / 100 + 5 = 9.5.
                            caldiscount2 = Convert.ToDouble(total - caldiscount1);
                            caldiscount = Convert.ToDouble((caldiscount2 * discount3) / 100) + caldiscount1;
                            #endregion

                            #region VAT, GST Calculation


                            // The shared tax fields are cleared again, so nothing carries over
                            // from an earlier line.
                            gettt = 0;
                            calTaxAmt = 0;
                            nontax = 0;
                            calVAT = 0;
                            calVAT1 = 0;
                            calVAT2 = 0;
                            cessamt = 0;


                            if (cumtype == "Percentage")
                            {
                                // The tax branches match those of the other two paths and use the
                                // merged total.
                                if (taxon == "On Value")
                                {
                                    if (stax == "Extra")
                                    {
                                        calTaxAmt = total;
                                        calVAT = ((total * vat) / 100);

                                        cessamt = Convert.ToDouble((calTaxAmt * cessper) / 100);
                                    }
                                    // Inclusive on value backs the taxable amount out of the
                                    // merged total.
                                    if (stax == "Inclusive" && stax == "Inclusive")
                                    {
                                        calTaxAmt = total / (100 + vat + cessper) * 100;
                                        calVAT = ((calTaxAmt * vat) / 100);

                                        cessamt = Convert.ToDouble((calTaxAmt * cessper) / 100);
                                    }
                                }

                                if (taxon == "On Discounted Value")
                                {
                                    //TAX=((OLD-DIS%)*TAX%)/100

                                    if (stax == "Extra")
                                    {
                                        // For Extra, the taxable base is the merged total less the
                                        // combined discount.
                                        calTaxAmt = total -( caldiscount);
                                        calVAT = ((calTaxAmt * vat) / 100);

                                        cessamt = Convert.ToDouble((calTaxAmt * cessper) / 100);

                                    }
                                    if (stax == "Inclusive")
                                    {
                                       
                                        // gettt is the discounted gross of the merged quantity.
                                        gettt = total - caldiscount;
                                        calTaxAmt = gettt / (100 + vat + cessper) * 100;
                                        calVAT = ((calTaxAmt * vat) / 100);

                                        cessamt = Convert.ToDouble((calTaxAmt * cessper) / 100);

                                    }

                                }
                                if (taxon == "On Tax")
                                {
                                    // Split tax on the merged total, with each part rounded before
                                    // summing into calVAT.
                                    if (taxon1 == "On Value")
                                    {
                                        if (stax == "Extra")
                                        {
                                            calTaxAmt = total;

                                            calVAT1 = ((calTaxAmt * vat1) / 100);
                                            calVAT2 = ((calTaxAmt * vat2) / 100);

                                            cessamt = Convert.ToDouble((calTaxAmt * cessper) / 100);


                                            calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                        }
                                        if (stax == "Inclusive")
                                        {
                                            

                                            calTaxAmt = total / (100 + vat + cessper) * 100;

                                            calVAT1 = ((calTaxAmt * vat1) / 100);
                                            calVAT2 = ((calTaxAmt * vat2) / 100);

                                            cessamt = Convert.ToDouble((calTaxAmt * cessper) / 100);

                                            calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                        }
                                    }
                                    if (taxon1 == "On Discounted Value")
                                    {
                                        if (stax == "Extra")
                                        {

                                            calTaxAmt = total - caldiscount;

                                            calVAT1 = ((calTaxAmt * vat1) / 100);
                                            calVAT2 = ((calTaxAmt * vat2) / 100);

                                            cessamt = Convert.ToDouble((calTaxAmt * cessper) / 100);

                                            calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                        }
                                        if (stax == "Inclusive")
                                        {

                                            gettt = total - caldiscount;
                                            calTaxAmt = gettt / (100 + vat + cessper) * 100;

                                            calVAT1 = ((calTaxAmt * vat1) / 100);
                                            calVAT2 = ((calTaxAmt * vat2) / 100);

                                            cessamt = Convert.ToDouble((calTaxAmt * cessper) / 100);

                                            // For gettt 2, vat 18, vat1 9 and vat2 9, the back-out
                                            // gives 1.6949 and each part of 0.1525 rounds to 0.15.
                                            // Taxable becomes 2 - 0.30 = 1.70, where rounding
                                            // 1.6949 would give 1.69 and a sum of 1.99.
                                            calTaxAmt = Math.Round(gettt, 2) - (Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven) + Math.Round(cessamt, 2));

                                            calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                        }

                                    }
                                }

                            }

                            // The net amount uses the same two formulas as the other paths.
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

                            // The non-taxable move happens after the net is fixed, as in the other
                            // paths.
                            if (Structaxtype.Equals("N-NonTaxable"))
                            {
                                nontax = calTaxAmt;
                                calTaxAmt = 0;
                            }

                            #endregion

                            #region Datagridorder row update

                            count4 = dgvCREDIT.Rows.Count - 1;


                            // The merged values go into the row at rowIndex. This has to happen
                            // before the free-item scan below, because that scan points rowIndex
                            // at the free row.
                            dgvCREDIT[1, rowIndex].Value = txtCode.Text.Trim();
                            dgvCREDIT[2, rowIndex].Value = txtDescription.Text.Trim();
                            if (stax == "Inclusive")
                            {
                                // The per-unit figure divides by the merged quantity and is
                                // rounded to a whole number.
                                dgvCREDIT[3, rowIndex].Value = Math.Round((calTaxAmt + nontax) / Convert.ToDouble(totalqty));

                            }
                            else
                            {
                                dgvCREDIT[3, rowIndex].Value = txtRate.Text.Trim();
                            }
                            // The quantity column receives the merged quantity, replacing the
                            // value it held.
                            dgvCREDIT[4, rowIndex].Value = totalqty;

                            if (stax == "Inclusive")
                            {
                                dgvCREDIT[5, rowIndex].Value = Math.Round((calTaxAmt + nontax), 2, MidpointRounding.ToEven);
                            }
                            else
                            {
                                dgvCREDIT[5, rowIndex].Value = Math.Round(total, 2);
                            }
                            dgvCREDIT[6, rowIndex].Value = getserilano;
                            dgvCREDIT[9, rowIndex].Value = subvalue.ToString("0.00");

                            // The discount column follows the same rule as in the edit path.
                            if (idisctype == "A - Amount")
                            {
                            if(discount3==0)
                            {
                                dgvCREDIT[12, rowIndex].Value = discount1.ToString("N" + dir);
                            }
                            else
                            {
                                dgvCREDIT[12, rowIndex].Value = discount1.ToString("N" + dir) + discount3.ToString("N" + dir);
                            }
                            }
                            else
                            {
                                dgvCREDIT[12, rowIndex].Value = txtDisc.Text.Trim();
                            }

                            dgvCREDIT[14, rowIndex].Value = caldiscount.ToString("0.00");
                            dgvCREDIT[13, rowIndex].Value = vat.ToString();
                            // VAT and taxable amounts are rounded half-to-even to 2 places.
                            dgvCREDIT[15, rowIndex].Value = Math.Round(calVAT, 2, MidpointRounding.ToEven);
                            dgvCREDIT[16, rowIndex].Value = Math.Round(calTaxAmt, 2, MidpointRounding.ToEven);
                            dgvCREDIT[17, rowIndex].Value = taxcode;

                         

                            dgvCREDIT[24, rowIndex].Value = Math.Round(nontax, 2, MidpointRounding.ToEven);
                            // round1 is still the 0 set at the top of the call.
                            dgvCREDIT[25, rowIndex].Value = round1;//round off
                            dgvCREDIT[26, rowIndex].Value = itemrateget;
                            // Split rates and their parts are written only for "On Tax" lines.
                            if (taxon == "On Tax")
                            {
                                dgvCREDIT[27, rowIndex].Value = vat1;
                                dgvCREDIT[28, rowIndex].Value = Math.Round(calVAT1, 2, MidpointRounding.ToEven);
                                dgvCREDIT[29, rowIndex].Value = vat2;
                                dgvCREDIT[30, rowIndex].Value = Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                            }
                            else
                            {
                                dgvCREDIT[27, rowIndex].Value = "NT";
                                dgvCREDIT[28, rowIndex].Value = "0.00";
                                dgvCREDIT[29, rowIndex].Value = "NT";
                                dgvCREDIT[30, rowIndex].Value = "0.00";

                            }

                            // The remaining cells copy item settings, as in the edit path.
                            dgvCREDIT[31, rowIndex].Value = txtMRP.Text.Trim();
                            dgvCREDIT[32, rowIndex].Value = intype;
                            dgvCREDIT[33, rowIndex].Value = cessper;

                            dgvCREDIT[34, rowIndex].Value = Math.Round(cessamt, 2, MidpointRounding.ToEven);
                            dgvCREDIT[35, rowIndex].Value = lpurcost;
                            dgvCREDIT[36, rowIndex].Value = apurcost;
                            dgvCREDIT[37, rowIndex].Value = purgst;
                            dgvCREDIT[38, rowIndex].Value = cmbUOM.Text;
                            dgvCREDIT[39, rowIndex].Value = invmuom;
                            dgvCREDIT[40, rowIndex].Value = invuc;
                            dgvCREDIT[41, rowIndex].Value = invunittype;



                            #endregion


                            #region Free


                            // The scan points rowIndex and quan at the last free row for freeitem.
                            // Both stay that way after the call unless they are set again, so the
                            // next call's path choice and quantity merge see the free row's
                            // values.
                            code = "";
                            billtype = "";
                            foreach (DataGridViewRow dr2 in dgvCREDIT.Rows)
                            {
                                if (dr2.Cells[1].Value.ToString().Equals(freeitem) && dr2.Cells[22].Value.ToString().Equals("Free"))
                                {
                                    rowIndex = dr2.Index;
                                    code = dgvCREDIT[1, rowIndex].Value.ToString();
                                    quan = Convert.ToDouble(dgvCREDIT[4, rowIndex].Value.ToString());
                                    billtype = dgvCREDIT[22, rowIndex].Value.ToString();

                                }
                            }

                            // The free-item step is gated on ifqty and iqoh as text, as in the
                            // edit path.
                            if (!string.IsNullOrEmpty(ifqty) && ifqty != "0" && !string.IsNullOrEmpty(iqoh) && iqoh != "0")
                            {
                                // An existing free row for freeitem is updated or removed;
                                // otherwise one may be added.
                                if (code == freeitem && billtype == "Free")
                                {
                                    if (billed != "0" && !string.IsNullOrEmpty(billed) && fqty != "0" && !string.IsNullOrEmpty(fqty))
                                    {
                                        string freequery = "select Item_Code,Description,Rate,Expiry_Date,Expire from APOS_Item_Master where Item_Code=@Item_Code and Firm=@Firm and POS_Code=@POS_Code";
                                        da = new SqlDataAdapter(freequery, con);
                                        da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem ?? "");
                                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);


                                        ds = new DataSet();
                                        da.Fill(ds, "APOS_Item_Master");
                                        // A missing item leaves the free row as it is.
                                        if (ds.Tables["APOS_Item_Master"].Rows.Count > 0)
                                        {
                                            expire = ds.Tables["APOS_Item_Master"].Rows[0]["Expire"].ToString();

                                            if (expire == "Y")
                                            {
                                                // Tables[0] is the APOS_Item_Master table, the only
                                                // one filled into this new DataSet.
                                                fexpiry = ds.Tables[0].Rows[0]["Expiry_Date"].ToString();
                                            }
                                            else
                                            {
                                                fexpiry = Convert.ToDateTime(DateTime.Now.ToShortDateString()).AddDays(1).ToString();
                                            }
                                            // Multiples come from the merged quantity: totalqty
                                            // 7.5 with billed 3 gives floor 7, then 7 / 3 = 2.
                                            int multiply = Convert.ToInt32(Math.Floor(totalqty)) / Convert.ToInt32(billed);

                                            if (DateTime.Parse((DateTime.Now).ToShortDateString()) > DateTime.Parse(fexpiry))
                                            {

                                            }
                                            else
                                            {
                                                // A multiple of 0 removes the free row tied to the
                                                // current item code.
                                                if (multiply == 0)
                                                {
                                                    freewith = "";
                                                    foreach (DataGridViewRow dr8 in dgvCREDIT.Rows)
                                                    {
                                                        // Column 23 must match the current item code, so
                                                        // only this item's free row can be removed.
                                                        if (dr8.Cells[22].Value.ToString().Equals("Free") && dr8.Cells[1].Value.ToString().Equals(freeitem) && dr8.Cells[23].Value.ToString().Equals(txtCode.Text.Trim()))
                                                        {

                                                            rowIndex = dr8.Index;
                                                            freewith = dgvCREDIT[23, rowIndex].Value.ToString();

                                                        }
                                                    }


                                                    if (txtCode.Text.Trim() == freewith)
                                                    {
                                                        // Later rows shift up, and the renumbering at the
                                                        // end restores the sequence.
                                                        dgvCREDIT.Rows.RemoveAt(rowIndex);
                                                    }


                                                }
                                                else if ((Convert.ToDouble(billed) * multiply) <= Convert.ToDouble(totalqty))
                                                {
                                                    // The free row is rewritten with fqty × multiply
                                                    // units and zero value, tied to the current item
                                                    // through column 23.
                                                    dgvCREDIT[1, rowIndex].Value = freeitem;
                                                    dgvCREDIT[2, rowIndex].Value = fdescription;
                                                    dgvCREDIT[3, rowIndex].Value = frate;
                                                    dgvCREDIT[4, rowIndex].Value = (Convert.ToDouble(fqty) * multiply).ToString();
                                                    dgvCREDIT[5, rowIndex].Value = "0";
                                                    dgvCREDIT[5, rowIndex].Value = "";
                                                    dgvCREDIT[9, rowIndex].Value = "0"; //subval
                                                    dgvCREDIT[12, rowIndex].Value = "0";
                                                    dgvCREDIT[13, rowIndex].Value = "0";
                                                    dgvCREDIT[14, rowIndex].Value = "0";
                                                    dgvCREDIT[15, rowIndex].Value = "0";
                                                    dgvCREDIT[16, rowIndex].Value = "0";
                                                    dgvCREDIT[17, rowIndex].Value = "NT";
                                                    dgvCREDIT[22, rowIndex].Value = "Free";
                                                    dgvCREDIT[23, rowIndex].Value = txtCode.Text.Trim();

                                                    dgvCREDIT[26, rowIndex].Value = "0.00";
                                                    dgvCREDIT[27, rowIndex].Value = "NT";
                                                    dgvCREDIT[28, rowIndex].Value = "0.00";
                                                    dgvCREDIT[29, rowIndex].Value = "NT";
                                                    dgvCREDIT[30, rowIndex].Value = "0.00";
                                                    dgvCREDIT[31, rowIndex].Value = "0.00";
                                                    dgvCREDIT[32, rowIndex].Value = "I";
                                                    dgvCREDIT[33, rowIndex].Value = "0";
                                                    dgvCREDIT[34, rowIndex].Value = "0";
                                                    dgvCREDIT[35, rowIndex].Value = "0.00";
                                                    dgvCREDIT[36, rowIndex].Value = "0.00";
                                                    dgvCREDIT[37, rowIndex].Value = "NT";
                                                    dgvCREDIT[38, rowIndex].Value = "PCS";
                                                    dgvCREDIT[39, rowIndex].Value = "PCS";
                                                    dgvCREDIT[40, rowIndex].Value = "0";
                                                    dgvCREDIT[41, rowIndex].Value = "MU";

                                                }
                                                else
                                                {
                                                    // Returning skips the renumbering; con is still
                                                    // closed.
                                                    return;
                                                }


                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // With no free row present, one is added when at least one
                                    // multiple is reached.
                                    if (billed != "0" && !string.IsNullOrEmpty(billed) && !string.IsNullOrEmpty(fqty) && fqty != "0")
                                    {
                                        string freequery = "select Item_Code,Description,Rate,Expiry_Date,Expire from APOS_Item_Master where Item_Code=@Item_Code and Firm=@Firm and POS_Code=@POS_Code";
                                        da = new SqlDataAdapter(freequery, con);
                                        da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem ?? "");
                                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);


                                        ds = new DataSet();
                                        da.Fill(ds, "APOS_Item_Master");
                                        if (ds.Tables["APOS_Item_Master"].Rows.Count > 0)
                                        {
                                            expire = ds.Tables["APOS_Item_Master"].Rows[0]["Expire"].ToString();

                                            if (expire == "Y")
                                            {
                                                fexpiry = ds.Tables["APOS_Item_Master"].Rows[0]["Expiry_Date"].ToString();
                                            }
                                            else
                                            {
                                                fexpiry = Convert.ToDateTime(DateTime.Now.ToShortDateString()).AddDays(1).ToString();
                                            }
                                            int multiply = Convert.ToInt32(Math.Floor(totalqty)) / Convert.ToInt32(billed);

                                            if (DateTime.Parse((DateTime.Now).ToShortDateString()) > DateTime.Parse(fexpiry))
                                            {

                                            }
                                            else
                                            {
                                                if (multiply != 0)
                                                {
                                                    if ((Convert.ToDouble(billed) * multiply) <= Convert.ToDouble(totalqty))
                                                    {
                                                        // The added row is the last one and is filled by
                                                        // position; column 0 is replaced by the renumbering
                                                        // below.
                                                        dgvCREDIT.Rows.Add();
                                                        count4 = dgvCREDIT.Rows.Count - 1;
                                                        dgvCREDIT[0, count4].Value = txtSNo.Text.Trim();
                                                        dgvCREDIT[1, count4].Value = freeitem;
                                                        dgvCREDIT[2, count4].Value = fdescription;
                                                        dgvCREDIT[3, count4].Value = frate;
                                                        dgvCREDIT[4, count4].Value = (Convert.ToDouble(fqty) * multiply).ToString();
                                                        dgvCREDIT[5, count4].Value = "0";
                                                        dgvCREDIT[6, count4].Value = "";
                                                        dgvCREDIT[9, count4].Value = "0"; //subval
                                                        dgvCREDIT[12, count4].Value = "0";
                                                        dgvCREDIT[13, count4].Value = "0";
                                                        dgvCREDIT[14, count4].Value = "0";
                                                        dgvCREDIT[15, count4].Value = "0";
                                                        dgvCREDIT[16, count4].Value = "0"; //taxable
                                                        dgvCREDIT[17, count4].Value = "NT";
                                                        dgvCREDIT[22, count4].Value = "Free";
                                                        dgvCREDIT[23, count4].Value = txtCode.Text.Trim();
                                                        dgvCREDIT[24, count4].Value = "0.00";

                                                        dgvCREDIT[26, count4].Value = "0.00";
                                                        dgvCREDIT[27, count4].Value = "NT";
                                                        dgvCREDIT[28, count4].Value = "0.00";
                                                        dgvCREDIT[29, count4].Value = "NT";
                                                        dgvCREDIT[30, count4].Value = "0.00";
                                                        dgvCREDIT[31, count4].Value = "0.00";
                                                        dgvCREDIT[32, count4].Value = "I";
                                                        dgvCREDIT[33, count4].Value = "0";
                                                        dgvCREDIT[34, count4].Value = "0";
                                                        dgvCREDIT[35, count4].Value = "0.00";
                                                        dgvCREDIT[36, count4].Value = "0.00";
                                                        dgvCREDIT[37, count4].Value = "NT";
                                                        dgvCREDIT[38, count4].Value = "PCS";
                                                        dgvCREDIT[39, count4].Value = "PCS";
                                                        dgvCREDIT[40, count4].Value = "0";
                                                        dgvCREDIT[41, count4].Value = "MU";
                                                    }
                                                    else
                                                    {
                                                        // Returning skips the renumbering; con is still
                                                        // closed.
                                                        return;
                                                    }


                                                }

                                            }
                                        }
                                    }
                                }

                            }

                            #endregion

                            #region Count

                            // All rows are renumbered 1 to n, and txtSNo is left at n + 1.
                            count = 1;
                            for (int i = 0; i < dgvCREDIT.Rows.Count; i++)
                            {
                                dgvCREDIT.Rows[i].Cells[0].Value = count.ToString();
                                count++;
                                txtSNo.Text = count.ToString();
                            }
                        #endregion

                    }

                }

            }
            catch (SqlException errormes)
            {
                // Database errors, such as those raised by Fill, are shown with their message, and
                // the call ends.
                MessageBox.Show(errormes.Message.ToString(), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
            catch (Exception errormes)
            {
                // Any other error is shown the same way, including format errors from Convert,
                // null grid cells and out-of-range cell indexes.
                MessageBox.Show(errormes.Message.ToString(), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
            finally
            {
                // This runs on every exit, including the early returns and the refused-quantity
                // paths; closing a SqlConnection that is already closed does not throw.
                con.Close();
            }
        }
       
    }
}
