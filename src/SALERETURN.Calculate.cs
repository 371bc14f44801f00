/*
 * Builds or updates one credit-note line in the dgvCREDIT grid from the values on the form, and
 * keeps a linked free-item line in step with it. Each path parses the rate and quantity, turns the
 * discount text into one or two cascading percentages, and splits the result into taxable amount,
 * tax, two component taxes and cess according to cumtype, taxon, taxon1 and stax. It then writes
 * these figures into fixed numbered columns. The free line is found by scanning the grid for the
 * code in freeitem with the marker "Free". Before any free line is added, rewritten or removed,
 * APOS_Item_Master is queried through con for that item's expiry. Working values such as total,
 * caldiscount, calVAT, rowIndex and quan are members of the form rather than locals, so they keep
 * their values between calls. On the edit and merge paths the free-line scan also overwrites
 * rowIndex and quan whenever a free line exists.
 */
#region Using Directives

using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Drawing2D;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Management;
using CrystalDecisions.ReportSource;

#endregion

namespace POS
{
    public partial class SALERETURN : Form
    {

        /// <summary>
        /// Recalculates the entered item and writes it to dgvCREDIT. There are three paths. When
        /// index is not -1, the line at index is edited. When rowIndex is -1, a new line is added.
        /// Otherwise the item already has a line at rowIndex, and the new quantity is added to the
        /// quantity already there (quan). Each path also adds, updates or removes the linked
        /// free-item line.
        /// </summary>
        public void Calculate()
        {
            // One try covers all three paths. A FormatException from parsing txtRate, txtDisc,
            // txtQOH or a grid cell, or a row index outside the grid, is caught below and shown
            // instead of ending the program. Whatever was written to the grid before the failure
            // stays there.
            try
            {
                // Max is used only on the add path, to find the largest serial in column 0. count1
                // is set to the index of the last grid row, which the code treats as the row just
                // added.
                int Max = 0, count1 = 0;
                // round and round1 are cleared on every call, so edited lines store 0 in column
                // 25, while new lines store getroundValue.
                round = 0; round1 = 0;
                // index takes precedence over rowIndex. Whenever index is not -1, the line at
                // index is edited whatever rowIndex holds. On this path rowIndex is only used
                // after the free-line scans below have set it.
                if (index.ToString() != " " && index != -1)
                {
                    // This path edits the line at index. Its quantity replaces the old one and is
                    // not added to it.
                    double qty = Convert.ToDouble(numericUpDown1.Value);
                    // txtRate must hold a number. An empty or non-numeric box throws here, before
                    // any cell is written, and the general catch shows the error.
                    rate = Convert.ToDouble(txtRate.Text.Trim());

                    // For "AU" items invuc is the divisor. With double arithmetic a zero invuc
                    // gives infinity rather than an exception, and that value would flow into
                    // every amount below.
                    if (invunittype.Equals("AU"))
                    {
                        // For unit type "AU" the entered rate is divided by invuc to get the
                        // per-unit rate. For example, rate 120 with invuc 12 gives 10.
                        rate = rate / invuc;

                    }

                    // total is the gross for the edited quantity before discount and tax. For
                    // example, a per-unit rate of 10 and quantity 4 give 40, and every discount
                    // and tax figure below is taken from it.
                    total = rate * qty;
                    // The limit check runs after total is computed but before any cell is written,
                    // so a rejected quantity leaves the grid unchanged.
                    if (qty > obquantity)
                    {
                        // obquantity is compared with the new quantity alone, because an edit
                        // replaces the line's quantity instead of adding to it. For example, with
                        // 5 billed, entering 6 stops here.
                        MessageBox.Show("CREDIT NOTE ITEM QUANTITY SHOULDN'T NOT BE GREATER THAN BILLED QUANTITY");
                        // Focus goes back to the code box, and the grid row keeps the figures it
                        // had before this call.
                        txtCode.Focus();
                        return;
                    }
                    // idisctype decides how txtDisc is read. "A - Amount" treats the first number
                    // as money taken off the gross and converts it to a percentage. Any other
                    // value treats the numbers as percentages directly.
                    if (idisctype == "A - Amount")
                    {
                        // An empty discount box means no discount on either part, so caldiscount
                        // below comes out as 0 and the line value is the gross plus any extra tax.
                        if (string.IsNullOrEmpty(txtDisc.Text.Trim()))
                        {
                            discount1 = 0;
                            discount3 = 0;
                        }
                        else
                        {
                            // The '+' test uses the untrimmed text, while the parts are cut from
                            // the trimmed text. The first number is everything before the first
                            // '+'. A second '+', as in "10+5+2", leaves "5+2" as the second part,
                            // which does not parse and throws.
                            if (txtDisc.Text.Contains('+'))
                            {
                                // An amount discount with a second part ("amount+percent") is
                                // turned into a percentage of total. For example, total 500 and
                                // "50+5" give discount4 = 100 - (450 / 500) * 100 = 10, so
                                // discount1 is 10% and discount3 is 5%.
                                discount4 = 100 - ((total - Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf('+')))) / total) * 100;
                                // This percentage is used as computed. It is not rounded to dir
                                // places as in the single-amount branch.
                                discount1 = discount4;
                                // The text after '+' is read as a percentage of what remains, not
                                // as an amount. A box such as "50+" with nothing after the sign
                                // throws a FormatException, which the general catch reports.
                                discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf('+') + 1));
                                if (string.IsNullOrEmpty(discount3.ToString()))
                                {
                                    discount3 = 0;
                                }
                                else
                                    discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf('+') + 1));
                            }
                            else
                            {
                                if (total == 0 || total == 0)
                                {
                                    // A zero gross, for example from a rate of 0, gives a 0
                                    // percent discount instead of dividing by zero. With doubles
                                    // that division would give NaN or infinity rather than an
                                    // exception.
                                    discount4 = 0;
                                }
                                else
                                {
                                    // A single amount discount becomes a percentage. For example,
                                    // total 200 and discount 30 give 100 - (170 / 200) * 100 = 15.
                                    discount4 = 100 - ((total - Convert.ToDouble(txtDisc.Text.Trim())) / total) * 100;
                                }

                                // The percentage is rounded to dir decimal places through the "N"
                                // format before use. The discount actually applied can therefore
                                // differ slightly from the amount typed.
                                discount1 = Convert.ToDouble(discount4.ToString("N" + dir));

                                // A single amount has no second part, so discount3 is 0 and the
                                // cascade below reduces to the first percentage alone.
                                discount3 = 0;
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
                            if (txtDisc.Text.Contains('+'))
                            {
                                // In percentage mode both parts are taken as typed. For example,
                                // "10+5" gives discount1 10 and discount3 5, with no conversion
                                // against total.
                                discount1 = Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf('+')));
                                discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf('+') + 1));
                                if (string.IsNullOrEmpty(discount3.ToString()))
                                {
                                    discount3 = 0;
                                }
                                else
                                    discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf('+') + 1));
                            }
                            else
                            {
                                // A single percentage such as "12.5" gives discount1 12.5 and no
                                // second part. Text that is not a number throws, and the error
                                // ends in the general catch.
                                discount1 = Convert.ToDouble(txtDisc.Text.Trim());
                                discount3 = 0;
                            }
                        }
                    }

                    caldiscount = 0;
                    // Discounts cascade: the second percentage applies to what remains after the
                    // first. For example, total 1000 with 10 and 5 gives 100, then 900 * 5% = 45,
                    // so caldiscount is 145, not 150.
                    caldiscount1 = Convert.ToDouble((total * discount1) / 100);
                    // caldiscount2 is what is left after the first percentage. The second
                    // percentage is taken from this remainder, not from the gross.
                    caldiscount2 = Convert.ToDouble(total - caldiscount1);

                    caldiscount =
                        Convert.ToDouble((caldiscount2 * discount3) / 100) +
                        caldiscount1;

                    // gettt is only filled on the two inclusive discounted-value branches, where
                    // it holds the discounted gross that the tax is taken out of.
                    gettt = 0;
                    // Tax values are reset here, so when cumtype is not "Percentage" the line
                    // carries no tax.
                    calTaxAmt = 0; nontax = 0; calVAT = 0; cessamt = 0;
                    // If taxon is "On Tax" but taxon1 or stax matches none of the branches below,
                    // these zeros are what calVAT and columns 28 and 30 receive. Values from the
                    // previous line are never left in them.
                    calVAT1 = 0; calVAT2 = 0;
                    // Only the "Percentage" type computes tax. The tests below are separate ifs on
                    // exact strings, so a taxon, taxon1 or stax value outside the listed ones
                    // leaves every tax figure at the 0 set above.
                    if (cumtype == "Percentage")
                    {
                        if (taxon == "On Value")
                        {
                            // Extra tax is added on top of the undiscounted gross. For example,
                            // total 1000 with vat 12 and cess 1 gives calVAT 120 and cess 10, so
                            // with a discount of 100 the line value is 1000 - 100 + 130 = 1030.
                            if (stax == "Extra")
                            {
                                calTaxAmt = total;
                                calVAT = total * vat / 100;
                                // Cess is a separate rate on the same base as the tax. For
                                // example, 1 percent of 1000 is 10, and it is kept apart from
                                // calVAT in column 34.
                                cessamt = calTaxAmt * cessper / 100;
                            }
                            if (stax == "Inclusive")
                            {
                                // An inclusive price is split back into its taxable part. For
                                // example, total 1180 with vat 18 and cess 0 gives 1180 / 118 *
                                // 100 = 1000 taxable and 180 VAT.
                                calTaxAmt = total / (100 + vat + cessper) * 100;
                                // Tax and cess are both taken from the taxable part, so before any
                                // rounding, taxable amount + tax + cess adds back up to total.
                                calVAT = calTaxAmt * vat / 100;
                                cessamt = calTaxAmt * cessper / 100;
                            }
                        }
                        // "On Discounted Value" takes the tax only after the whole cascaded
                        // discount has come off the gross.
                        if (taxon == "On Discounted Value")
                        {
                            if (stax == "Extra")
                            {
                                // For example, total 1000, caldiscount 145 and vat 5 give a
                                // taxable amount of 855 and a tax of 42.75.
                                calTaxAmt = total - caldiscount;
                                calVAT = calTaxAmt * vat / 100;
                                cessamt = calTaxAmt * cessper / 100;
                            }
                            if (stax == "Inclusive")
                            {
                                // For example, total 1000 less caldiscount 100 gives gettt 900.
                                // With vat 12 and cess 0, the taxable part is 900 / 112 * 100 =
                                // 803.57 and the tax is 96.43.
                                gettt = total - caldiscount;
                                calTaxAmt = gettt / (100 + vat + cessper) * 100;
                                calVAT = calTaxAmt * vat / 100;
                                cessamt = calTaxAmt * cessper / 100;
                            }
                        }
                        // "On Tax" splits the tax into two component rates, vat1 and vat2, and
                        // taxon1 then picks the base the same way taxon does above. Cess is still
                        // taken on the whole taxable amount.
                        if (taxon == "On Tax")
                        {
                            if (taxon1 == "On Value")
                            {
                                if (stax == "Extra")
                                {
                                    // For example, total 500 with vat1 6 and vat2 6 gives
                                    // components of 30 and 30, so calVAT is 60.
                                    calTaxAmt = total;
                                    // Each component is computed on the same base at its own rate.
                                    // The combined rate vat is not used in this branch at all.
                                    calVAT1 = calTaxAmt * vat1 / 100;
                                    calVAT2 = calTaxAmt * vat2 / 100;
                                    cessamt = calTaxAmt * cessper / 100;
                                    // The total tax is the sum of the two rounded component taxes,
                                    // so column 15 always equals columns 28 + 30 as displayed.
                                    // Rounding the sum instead could differ by 0.01.
                                    calVAT =
                                        Math.Round(calVAT1, 2, MidpointRounding.ToEven) +
                                        Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                }
                                if (stax == "Inclusive")
                                {
                                    // The divisor uses vat (the combined rate), while the split
                                    // uses vat1 and vat2. The two halves only add up to the full
                                    // tax when vat equals vat1 + vat2.
                                    calTaxAmt = total / (100 + vat + cessper) * 100;
                                    // Each half is taken from the taxable part that was extracted
                                    // from the inclusive total, not from the inclusive total
                                    // itself.
                                    calVAT1 = calTaxAmt * vat1 / 100;
                                    calVAT2 = calTaxAmt * vat2 / 100;
                                    cessamt = calTaxAmt * cessper / 100;
                                    calVAT =
                                        Math.Round(calVAT1, 2, MidpointRounding.ToEven) +
                                        Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                }
                            }
                            if (taxon1 == "On Discounted Value")
                            {
                                if (stax == "Extra")
                                {
                                    // For example, total 800 less caldiscount 80 gives 720
                                    // taxable. At 2.5 and 2.5 percent the components are 18 and
                                    // 18.
                                    calTaxAmt = total - caldiscount;
                                    calVAT1 = calTaxAmt * vat1 / 100;
                                    calVAT2 = calTaxAmt * vat2 / 100;
                                    cessamt = calTaxAmt * cessper / 100;
                                    calVAT =
                                        Math.Round(calVAT1, 2, MidpointRounding.ToEven) +
                                        Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                }
                                if (stax == "Inclusive")
                                {
                                    gettt = total - caldiscount;
                                    calTaxAmt = gettt / (100 + vat + cessper) * 100;
                                    calVAT1 = calTaxAmt * vat1 / 100;
                                    calVAT2 = calTaxAmt * vat2 / 100;
                                    cessamt = calTaxAmt * cessper / 100;
                                    // Here the taxable amount is gross minus the rounded taxes and
                                    // cess, so taxable + tax + cess equals the discounted gross to
                                    // the paisa. For example, gettt 1000 with vat 18, vat1 9, vat2
                                    // 9 and cess 0 gives 847.4576 at first. Each half tax rounds
                                    // to 76.27, so the taxable amount becomes 1000 - 152.54 =
                                    // 847.46.
                                    calTaxAmt =
                                        Math.Round(gettt, 2, MidpointRounding.ToEven) -
                                        (Math.Round(calVAT1, 2, MidpointRounding.ToEven) +
                                        Math.Round(calVAT2, 2, MidpointRounding.ToEven) +
                                        Math.Round(cessamt, 2, MidpointRounding.ToEven));
                                    calVAT =
                                        Math.Round(calVAT1, 2, MidpointRounding.ToEven) +
                                        Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                }
                            }
                        }
                    }


                    // For inclusive tax under "On Value", calTaxAmt came from the undiscounted
                    // total, so the rebuilt value equals the gross and the discount shows only in
                    // column 14. Under "On Discounted Value", the rebuilt value comes back, within
                    // rounding, to the gross less caldiscount.
                    if (stax == "Inclusive")
                    {
                        // For inclusive tax the line value is rebuilt from its parts. For extra
                        // tax the discount is subtracted and tax and cess are added on top.
                        value = calTaxAmt + calVAT + cessamt;
                        subvalue1 = value.ToString("0.00");

                    }
                    else
                    {
                        // For example, gross 1000, discount 100, tax 108 and cess 0 give a line
                        // value of 1008.
                        value = total - caldiscount + calVAT + cessamt;
                        subvalue1 = value.ToString("0.00");

                    }
                    // Formatting with "0.00" and parsing back rounds the line value to two
                    // decimals, and this is the value stored in column 9.
                    subvalue = Convert.ToDouble(subvalue1);

                    // Any Structaxtype other than "N-NonTaxable" keeps the taxable amount where it
                    // is, and nontax stays at the 0 it was reset to above.
                    if (Structaxtype.Equals("T-Taxable"))
                    {
                        nontax = 0;
                    }
                    // This must follow the value calculation, because value uses calTaxAmt before
                    // it is moved into nontax. For a non-taxable item the taxable column ends up 0
                    // and column 24 holds the amount.
                    if (Structaxtype.Equals("N-NonTaxable"))
                    {
                        // Columns 3 and 5 are written from calTaxAmt + nontax, so this move
                        // changes neither the rate nor the gross shown for an inclusive line. It
                        // only changes which of columns 16 and 24 holds the amount.
                        nontax = calTaxAmt;
                        calTaxAmt = 0;
                    }

                    count1 = dgvCREDIT.Rows.Count - 1;
                    // index must name an existing row, or the grid indexer throws and the general
                    // catch reports it. Column 0 is not written here, because every serial is
                    // rebuilt at the end.
                    dgvCREDIT[1, index].Value = txtCode.Text.Trim();
                    // Code and description are rewritten from the text boxes, so an edit can also
                    // change which item the line holds.
                    dgvCREDIT[2, index].Value = txtDescription.Text.Trim();

                    if (stax == "Inclusive")
                    {
                        // For inclusive tax the rate shown is the taxable amount per unit, and
                        // Math.Round with no digits gives a whole number. For example, 1000
                        // taxable over 3 units shows 333.
                        dgvCREDIT[3, index].Value = Math.Round((calTaxAmt + nontax) / Convert.ToDouble(numericUpDown1.Value));
                    }
                    else
                    {
                        // An extra-tax line shows the rate exactly as typed. For an "AU" item this
                        // column holds the entered rate, such as 120, even though total was built
                        // from the per-unit 10.
                        dgvCREDIT[3, index].Value = txtRate.Text.Trim();
                    }

                    // The quantity is stored as the control's decimal value and replaces the
                    // line's old quantity.
                    dgvCREDIT[4, index].Value = numericUpDown1.Value;
                    if (stax == "Inclusive")
                    {
                        // For an inclusive line the gross is the taxable part, not the price paid.
                        // Within rounding, columns 5, 15 and 34 together give the value in column
                        // 9.
                        dgvCREDIT[5, index].Value = Math.Round(calTaxAmt + nontax,2,MidpointRounding.ToEven);
                    }
                    else
                    {
                        // For extra tax the gross is the undiscounted total. Math.Round without a
                        // mode also rounds half to even, like the calls that pass ToEven.
                        dgvCREDIT[5, index].Value = Math.Round(total, 2);
                    }
                    // The batch number is taken from getserilano as it stands when Calculate is
                    // called. Nothing in this method looks it up.
                    dgvCREDIT[6, index].Value = getserilano;

                    // Column 9 holds the line value including tax and cess, less discount.
                    dgvCREDIT[9, index].Value = (subvalue.ToString("0.00"));


                    if (idisctype == "A - Amount")
                    {
                        if (discount3 == 0)
                        {
                            // With dir 2, a converted 15 percent is stored as "15.00". The "N"
                            // format also inserts the current culture's group separators when the
                            // number is large enough.
                            dgvCREDIT[12, index].Value = discount1.ToString("N" + dir);
                        }
                        else
                        {
                            // Both parts are written next to each other without a separator, so
                            // column 12 shows the two numbers joined together.
                            dgvCREDIT[12, index].Value = (discount1.ToString("N" + dir) + discount3.ToString("N" + dir));
                        }
                    }
                    else
                    {
                        // For a percentage discount the text is stored exactly as typed, including
                        // any "+".
                        dgvCREDIT[12, index].Value = txtDisc.Text.Trim();
                    }
                    
                    // Column 22 is not written on edit, so the line keeps the "Billed" or "Free"
                    // marker it already had, and the free-line scans still classify it the same
                    // way.
                    dgvCREDIT[14, index].Value = (caldiscount.ToString("0.00"));
                    // Column 13 holds the combined rate vat as text, even for "On Tax" items whose
                    // tax was computed from vat1 and vat2.
                    dgvCREDIT[13, index].Value = (vat.ToString());
                    dgvCREDIT[15, index].Value = Math.Round(calVAT, 2, MidpointRounding.ToEven);
                    dgvCREDIT[16, index].Value = Math.Round(calTaxAmt, 2, MidpointRounding.ToEven); //taxable amt
                    dgvCREDIT[17, index].Value = (taxcode);
                    // A taxable item gets 0 here. A non-taxable one gets the amount that would
                    // otherwise have gone into column 16.
                    dgvCREDIT[24, index].Value = Math.Round(nontax, 2, MidpointRounding.ToEven); //nontax
                    dgvCREDIT[25, index].Value = round1;

                    dgvCREDIT[26, index].Value = itemrateget;

                    // Only "On Tax" items store the component rates and amounts. All other items
                    // mark columns 27 and 29 as "NT" with zero amounts.
                    if (taxon == "On Tax")
                    {
                        // On this path the component rates are stored as numbers, while the add
                        // path stores them as strings.
                        dgvCREDIT[27, index].Value = vat1;
                        dgvCREDIT[28, index].Value = Math.Round(calVAT1, 2, MidpointRounding.ToEven);
                        dgvCREDIT[29, index].Value = vat2;
                        dgvCREDIT[30, index].Value = Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                    }
                    else
                    {
                        dgvCREDIT[27, index].Value = "NT";
                        dgvCREDIT[28, index].Value = ("0.00");
                        dgvCREDIT[29, index].Value = "NT";
                        dgvCREDIT[30, index].Value = ("0.00");
                    }
                    // The MRP is copied as typed. This method does not compare it with the rate.
                    dgvCREDIT[31, index].Value = txtMRP.Text.Trim();
                    dgvCREDIT[32, index].Value = intype;
                    dgvCREDIT[33, index].Value = cessper;
                    dgvCREDIT[34, index].Value = Math.Round(cessamt, 2, MidpointRounding.ToEven);
                    // The purchase cost values lpurcost, apurcost and purgst are copied unchanged.
                    // None of the credit calculations above uses them.
                    dgvCREDIT[35, index].Value = lpurcost;
                    dgvCREDIT[36, index].Value = apurcost;
                    dgvCREDIT[37, index].Value = purgst;
                    // Columns 38 to 41 record the selected unit and the item's unit settings,
                    // including invuc. The row therefore keeps the divisor that the "AU" rate
                    // used.
                    dgvCREDIT[38, index].Value = cmbUOM.Text;
                    dgvCREDIT[39, index].Value = invmuom;
                    dgvCREDIT[40, index].Value = invuc;
                    dgvCREDIT[41, index].Value = invunittype;

                    // The grid is scanned for the free-item line. If there are several, the last
                    // match wins, and rowIndex, code, quan and billtype are overwritten for the
                    // steps below. A row whose cell 1 or 22 is empty throws, and the error ends in
                    // the general catch.
                    code = ""; billtype = "";
                    foreach (DataGridViewRow dgvr in dgvCREDIT.Rows)
                    {
                        if (dgvr.Cells[1].Value.ToString().Equals(freeitem))
                        {
                            if (dgvr.Cells[22].Value.ToString().Equals("Free"))
                            {
                                rowIndex = dgvr.Index;
                                code = dgvCREDIT[1, rowIndex].Value.ToString();
                                quan = Convert.ToDouble(dgvCREDIT[4, rowIndex].Value.ToString());
                                billtype = dgvCREDIT[22, rowIndex].Value.ToString();
                            }
                        }
                    }

                    // The free-item scheme applies only when ifqty and iqoh are both present and
                    // not "0".
                    if (!string.IsNullOrEmpty(ifqty) && ifqty != "0" && !string.IsNullOrEmpty(iqoh) && iqoh != "0")
                    {
                        // If a free line was found, it is updated or removed. Otherwise a new free
                        // line is added.
                        if (code == freeitem && billtype == "Free")
                        {
                            // billed is the quantity that earns fqty free units. Both must be
                            // non-empty and non-zero, because billed is used as a divisor below.
                            if ((billed != "0" && !string.IsNullOrEmpty(billed)) && (fqty != "0" && !string.IsNullOrEmpty(fqty)))
                            {
                                // The free item's master row is looked up by code, firm and
                                // POS_Code. Only Expire and Expiry_Date are used from it, while
                                // the free line's description and rate come from fdescription and
                                // frate.
                                string selectqry = "select Item_Code,Description,Rate,Expiry_Date,Expire from APOS_Item_Master where Item_Code=@Item_Code and Firm=@Firm and POS_Code=@POS_Code";

                                // Fill opens con if it is closed and returns it to the state it
                                // found it in, so no explicit Open is needed. The finally block
                                // closes con in any case.
                                da = new SqlDataAdapter(selectqry, con);
                                // A null freeitem is replaced by an empty string, so the
                                // @Item_Code parameter always carries a value when the command
                                // runs.
                                da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem ?? "");
                                // SQL Server parameters are matched by name, so adding them in a
                                // different order from the query text has no effect.
                                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                ds = new DataSet();
                                // The table name given to Fill is the key used to read the result
                                // back below.
                                da.Fill(ds, "APOS_Item_Master");

                                // If the free item has no master row for this firm and POS code,
                                // the free line is left as it is and the method goes straight on
                                // to renumbering.
                                if (ds.Tables["APOS_Item_Master"].Rows.Count > 0)
                                {
                                    expire = ds.Tables["APOS_Item_Master"].Rows[0]["Expire"].ToString();
                                    // Only items flagged "Y" use their stored expiry date. Any
                                    // other item gets tomorrow's date, so it always passes the
                                    // expiry check.
                                    if (expire == "Y")
                                    {
                                        // The date is kept as text and parsed later with
                                        // DateTime.Parse in the current culture. It must be in a
                                        // form that culture can read, or the parse throws.
                                        fexpiry = ds.Tables["APOS_Item_Master"].Rows[0]["Expiry_Date"].ToString();
                                    }
                                    else
                                    {
                                        fexpiry = Convert.ToDateTime(DateTime.Now.ToShortDateString()).AddDays(1).ToString();
                                    }
                                    int multiply = 0;

                                    // The number of times the free offer is earned uses
                                    // whole-number division. For example, quantity 7 with billed 3
                                    // gives 2, so the free quantity is fqty * 2. A fractional
                                    // quantity is cut down to whole units first.
                                    multiply = Convert.ToInt32(Math.Floor(numericUpDown1.Value)) / Convert.ToInt32(billed);
                                    freewith = "";
                                    // Only the date part is compared. When the free item has
                                    // expired, the free line is left as it was.
                                    if (!(DateTime.Parse(DateTime.Now.ToShortDateString()) > DateTime.Parse(fexpiry)))
                                    {
                                        // If the quantity no longer earns the offer, the free line
                                        // linked to this item through column 23 is removed.
                                        if (multiply == 0)
                                        {
                                            // This second scan also requires column 23 to equal
                                            // the current code, so only the free line earned by
                                            // this item can be removed. The conditions are tested
                                            // left to right and stop at the first false one, so
                                            // column 23 is read only on rows that are already free
                                            // lines of freeitem.
                                            foreach (DataGridViewRow dgvr in dgvCREDIT.Rows)
                                            {
                                                if (dgvr.Cells[22].Value.ToString().Equals("Free") && dgvr.Cells[1].Value.ToString().Equals(freeitem) && dgvr.Cells[23].Value.ToString().Equals(txtCode.Text.Trim()))
                                                {
                                                    rowIndex = dgvr.Index;
                                                    freewith = dgvCREDIT[23, rowIndex].Value.ToString();
                                                }
                                            }

                                            // freewith is cleared before the scan, so the removal
                                            // happens only when a free line linked to the
                                            // current code was found.
                                            if (txtCode.Text.Trim() == freewith)
                                            {
                                                // Removing the row moves every later row up by one.
                                                // The renumbering after this block closes the gap in
                                                // column 0.
                                                dgvCREDIT.Rows.RemoveAt(rowIndex);
                                            }
                                        }
                                        else
                                        {
                                            // When this test fails the method returns early and
                                            // the renumbering at the end is skipped.
                                            if (Convert.ToDouble(billed) * multiply <= Convert.ToDouble(numericUpDown1.Value))
                                            {

                                                // A free line carries no value or tax. Its codes
                                                // ("NT", "I", "PCS", "MU") mark it as untaxed, and
                                                // column 22 "Free" is what the scan above looks for.
                                                dgvCREDIT[1, rowIndex].Value = freeitem;
                                                // The free line shows the description and rate held
                                                // in fdescription and frate before the call, while
                                                // its gross in column 5 stays 0.
                                                dgvCREDIT[2, rowIndex].Value = fdescription;
                                                dgvCREDIT[3, rowIndex].Value = frate;
                                                // The free quantity is fqty times the number of
                                                // times the offer is earned. For example, fqty 1 and
                                                // multiply 2 give "2", which is stored as text.
                                                dgvCREDIT[4, rowIndex].Value = (Convert.ToDouble(fqty) * multiply).ToString();
                                                dgvCREDIT[5, rowIndex].Value = "0"; //gross value
                                                dgvCREDIT[6, rowIndex].Value = ""; //batch number

                                                // Columns 24 and 25 are not rewritten in this
                                                // update, so the free line keeps whatever those
                                                // cells held before.
                                                dgvCREDIT[9, rowIndex].Value = "0";
                                                dgvCREDIT[12, rowIndex].Value = "0";
                                                dgvCREDIT[13, rowIndex].Value = "0";
                                                dgvCREDIT[14, rowIndex].Value = "0";
                                                dgvCREDIT[15, rowIndex].Value = "0";
                                                dgvCREDIT[16, rowIndex].Value = "0";
                                                dgvCREDIT[17, rowIndex].Value = "NT";
                                                // The first scan matched on item code and marker
                                                // only. The row rewritten here can therefore be a
                                                // free line linked to another code, and the next
                                                // line relinks it to the current one.
                                                dgvCREDIT[22, rowIndex].Value = "Free";
                                                // Column 23 links the free line to the item code
                                                // that earned it. This link is used for removal.
                                                dgvCREDIT[23, rowIndex].Value = txtCode.Text.Trim();
                                                dgvCREDIT[26, rowIndex].Value = "0";
                                                dgvCREDIT[27, rowIndex].Value = ("NT");
                                                dgvCREDIT[28, rowIndex].Value = ("0.00");
                                                dgvCREDIT[29, rowIndex].Value = ("NT");
                                                dgvCREDIT[30, rowIndex].Value = ("0.00");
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
                                            { return; }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With no free line of freeitem in the grid, the same billed and fqty
                            // checks as above decide whether a new one may be added.
                            if (billed != "0" && !string.IsNullOrEmpty(billed) && !string.IsNullOrEmpty(fqty) && fqty != "0")
                            {
                                string selectqry = "select Item_Code,Description,Rate,Expiry_Date,Expire from APOS_Item_Master where Item_Code=@Item_Code and Firm=@Firm and POS_Code=@POS_Code";

                                da = new SqlDataAdapter(selectqry, con);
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
                                    int multiply = 0;

                                    // On edit the multiple comes from the entered quantity alone,
                                    // because that quantity replaces the line's old one. For
                                    // example, 9 with billed 4 gives 2.
                                    multiply = Convert.ToInt32(Math.Floor(numericUpDown1.Value)) / Convert.ToInt32(billed);
                                    // A new free line needs both an unexpired free item and at
                                    // least one whole multiple. Otherwise nothing is added and the
                                    // renumbering follows.
                                    if ((!(DateTime.Parse(DateTime.Now.ToShortDateString()) > DateTime.Parse(fexpiry))) && multiply != 0)
                                    {
                                        if (Convert.ToDouble(billed) * multiply <= Convert.ToDouble(numericUpDown1.Value))
                                        {
                                            // The new free line is appended after all existing
                                            // lines and takes its serial number from txtSNo until
                                            // the renumbering below.
                                            dgvCREDIT.Rows.Add();

                                            // The row just added is taken to be the last row of
                                            // the grid, and all the cells below are written to it.
                                            count1 = dgvCREDIT.Rows.Count - 1;
                                            dgvCREDIT[0, count1].Value = txtSNo.Text.Trim().ToString();
                                            dgvCREDIT[1, count1].Value = freeitem;
                                            dgvCREDIT[2, count1].Value = fdescription;
                                            dgvCREDIT[3, count1].Value = frate;
                                            // For example, fqty 2 and multiply 3 give a free
                                            // quantity of "6".
                                            dgvCREDIT[4, count1].Value = (Convert.ToDouble(fqty) * multiply).ToString();
                                            dgvCREDIT[5, count1].Value = "0"; //gross value
                                            dgvCREDIT[6, count1].Value = ""; //batch number

                                            dgvCREDIT[9, count1].Value = "0";
                                            dgvCREDIT[12, count1].Value = "0";
                                            dgvCREDIT[13, count1].Value = "0";
                                            dgvCREDIT[14, count1].Value = "0";
                                            dgvCREDIT[15, count1].Value = "0";
                                            dgvCREDIT[16, count1].Value = "0";
                                            dgvCREDIT[17, count1].Value = "NT";
                                            dgvCREDIT[22, count1].Value = "Free";
                                            dgvCREDIT[23, count1].Value = txtCode.Text.Trim();
                                            // Unlike the rewrite above, a newly added free line
                                            // also fills columns 24 and 25.
                                            dgvCREDIT[24, count1].Value = "0.00";
                                            dgvCREDIT[25, count1].Value = "0.00";
                                            dgvCREDIT[26, count1].Value = "0.00";
                                            dgvCREDIT[27, count1].Value = ("NT");
                                            dgvCREDIT[28, count1].Value = ("0.00");
                                            dgvCREDIT[29, count1].Value = ("NT");
                                            dgvCREDIT[30, count1].Value = ("0.00");
                                            dgvCREDIT[31, count1].Value = "0.00";
                                            dgvCREDIT[32, count1].Value = "I";
                                            dgvCREDIT[33, count1].Value = "0";
                                            dgvCREDIT[34, count1].Value = "0";
                                            dgvCREDIT[35, count1].Value = "0.00";
                                            dgvCREDIT[36, count1].Value = "0.00";
                                            dgvCREDIT[37, count1].Value = "NT";
                                            dgvCREDIT[38, count1].Value = "PCS";
                                            dgvCREDIT[39, count1].Value = "PCS";
                                            dgvCREDIT[40, count1].Value = "0";
                                            dgvCREDIT[41, count1].Value = "MU";
                                        }
                                        else
                                        { return; }
                                    }
                                }
                            }
                        }
                    }

                    // Every line is renumbered from 1 in grid order. txtSNo is left at the row
                    // count + 1, ready for the next line.
                    count = 1;
                    // The loop runs over every row, item lines and free lines alike, so after any
                    // removal or append the serials follow grid order.
                    for (int i = 0; i < dgvCREDIT.Rows.Count; i++)
                    {
                        dgvCREDIT.Rows[i].Cells[0].Value = (count.ToString());
                        count++;
                        txtSNo.Text = count.ToString();

                    }

                }

                //ADD NEW ROW

                else if (rowIndex == -1)
                {
                    // This path adds a new line, and the quantity comes only from the control.
                    quantity = Convert.ToDouble(numericUpDown1.Value);
                    // A non-numeric rate box throws here, before Rows.Add, so no row is created.
                    rate = Convert.ToDouble(txtRate.Text.Trim());

                    // For example, a pack rate of 60 with invuc 6 gives 10 per unit.
                    if (invunittype.Equals("AU"))
                    {
                        rate = rate / invuc;
                    }

                    // For example, 10 per unit and quantity 3 give a gross of 30.
                    total = rate * quantity;

                    // Same limit as on edit. It is checked before anything is added, so a rejected
                    // entry adds no row.
                    if (quantity > obquantity)
                    {
                        // Here quantity is the whole new line. With 4 billed, entering 5 is
                        // refused.
                        MessageBox.Show("CREDIT NOTE ITEM QUANTITY SHOULDN'T NOT BE GREATER THAN BILLED QUANTITY");
                        txtCode.Focus();
                        // Returning here leaves both the grid and txtSNo unchanged.
                        return;
                    }

                    if (idisctype == "A - Amount")
                    {
                        if (string.IsNullOrEmpty(txtDisc.Text.Trim()))
                        {
                            discount1 = 0;
                            discount3 = 0;
                        }
                        else
                        {
                            if (txtDisc.Text.Contains('+'))
                            {
                                // For example, total 250 and "25+4" give discount1 10 and
                                // discount3 4, so caldiscount is 25 + 225 * 4 / 100 = 34.
                                discount4 = 100 - ((total - Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf('+')))) / total) * 100;
                                discount1 = discount4;
                                discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf('+') + 1));
                                if (string.IsNullOrEmpty(discount3.ToString()))
                                {
                                    discount3 = 0;
                                }
                                else
                                    discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf('+') + 1));
                            }
                            else
                            {
                                if (total == 0 || total == 0)
                                {
                                    discount4 = 0;
                                }
                                else
                                {
                                    // For example, total 80 and an amount of 8 give 10 percent.
                                    discount4 = 100 - ((total - Convert.ToDouble(txtDisc.Text.Trim())) / total) * 100;
                                }

                                // For example, total 300 and an amount of 10 give 3.3333 percent,
                                // which becomes 3.33 with dir 2. caldiscount is then 9.99 rather
                                // than 10.
                                discount1 = Convert.ToDouble(discount4.ToString("N" + dir));

                                discount3 = 0;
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
                            if (txtDisc.Text.Contains('+'))
                            {
                                // For example, "8+2" on a gross of 500 gives 40 off, then 2
                                // percent of 460, which is 9.2, so caldiscount is 49.2.
                                discount1 = Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf('+')));
                                discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf('+') + 1));
                                if (string.IsNullOrEmpty(discount3.ToString()))
                                {
                                    discount3 = 0;
                                }
                                else
                                    discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf('+') + 1));
                            }
                            else
                            {
                                // For example, a plain "5" on a gross of 500 leads to a
                                // caldiscount of 25 below.
                                discount1 = Convert.ToDouble(txtDisc.Text.Trim());
                                discount3 = 0;
                            }
                        }
                    }

                    caldiscount = 0;
                    // For example, a gross of 30 with discount1 10 gives 3 off and leaves
                    // caldiscount2 at 27 for the second percentage.
                    caldiscount1 = Convert.ToDouble((total * discount1) / 100);
                    caldiscount2 = Convert.ToDouble(total - caldiscount1);

                    caldiscount =
                        Convert.ToDouble((caldiscount2 * discount3) / 100) +
                        caldiscount1;
                    gettt = 0;
                    calTaxAmt = 0; nontax = 0; calVAT = 0; cessamt = 0;
                    calVAT1 = 0; calVAT2 = 0;
                    if (cumtype == "Percentage")
                    {
                        if (taxon == "On Value")
                        {
                            if (stax == "Extra")
                            {
                                // For example, a gross of 30 at vat 5 and cess 0 gives a tax of
                                // 1.5 on the full 30, whatever the discount.
                                calTaxAmt = total;
                                calVAT = total * vat / 100;
                                cessamt = calTaxAmt * cessper / 100;
                            }
                            if (stax == "Inclusive")
                            {
                                // For example, a gross of 224 with vat 12 and cess 0 gives 200
                                // taxable and 24 tax.
                                calTaxAmt = total / (100 + vat + cessper) * 100;
                                calVAT = calTaxAmt * vat / 100;
                                cessamt = calTaxAmt * cessper / 100;
                            }
                        }
                        if (taxon == "On Discounted Value")
                        {
                            if (stax == "Extra")
                            {
                                // For example, a gross of 30 less a discount of 3 gives 27
                                // taxable, and at vat 5 a tax of 1.35.
                                calTaxAmt = total - caldiscount;
                                calVAT = calTaxAmt * vat / 100;
                                cessamt = calTaxAmt * cessper / 100;
                            }
                            if (stax == "Inclusive")
                            {
                                gettt = total - caldiscount;
                                // For example, gettt 560 with vat 12 and cess 0 gives 500 taxable
                                // and 60 tax.
                                calTaxAmt = gettt / (100 + vat + cessper) * 100;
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
                                    // Each half is taken on the full gross. For example, 200 at 9
                                    // and 9 percent gives 18 and 18.
                                    calVAT1 = calTaxAmt * vat1 / 100;
                                    calVAT2 = calTaxAmt * vat2 / 100;
                                    cessamt = calTaxAmt * cessper / 100;
                                    calVAT =
                                        Math.Round(calVAT1, 2, MidpointRounding.ToEven) +
                                        Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                }
                                if (stax == "Inclusive")
                                {
                                    // The inclusive split uses the combined vat as divisor. For
                                    // example, 236 with vat 18 gives 200 taxable, and vat1 9 and
                                    // vat2 9 then give 18 each.
                                    calTaxAmt = total / (100 + vat + cessper) * 100;
                                    calVAT1 = calTaxAmt * vat1 / 100;
                                    calVAT2 = calTaxAmt * vat2 / 100;
                                    cessamt = calTaxAmt * cessper / 100;
                                    calVAT =
                                        Math.Round(calVAT1, 2, MidpointRounding.ToEven) +
                                        Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                }
                            }
                            if (taxon1 == "On Discounted Value")
                            {
                                if (stax == "Extra")
                                {
                                    // For example, 1000 less a discount of 200 gives 800 taxable,
                                    // and at 6 and 6 percent components of 48 and 48.
                                    calTaxAmt = total - caldiscount;
                                    calVAT1 = calTaxAmt * vat1 / 100;
                                    calVAT2 = calTaxAmt * vat2 / 100;
                                    cessamt = calTaxAmt * cessper / 100;
                                    calVAT =
                                        Math.Round(calVAT1, 2, MidpointRounding.ToEven) +
                                        Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                }
                                if (stax == "Inclusive")
                                {
                                    // For example, 590 with no discount, vat 18, halves of 9 and
                                    // cess 0 gives 500 at first, components of 45 and 45, and
                                    // after the rounding step a taxable amount of 590 - 90 = 500.
                                    gettt = total - caldiscount;
                                    calTaxAmt = gettt / (100 + vat + cessper) * 100;
                                    calVAT1 = calTaxAmt * vat1 / 100;
                                    calVAT2 = calTaxAmt * vat2 / 100;
                                    cessamt = calTaxAmt * cessper / 100;
                                    calTaxAmt =
                                        Math.Round(gettt, 2, MidpointRounding.ToEven) -
                                        (Math.Round(calVAT1, 2, MidpointRounding.ToEven) +
                                        Math.Round(calVAT2, 2, MidpointRounding.ToEven) +
                                        Math.Round(cessamt, 2, MidpointRounding.ToEven));
                                    calVAT =
                                        Math.Round(calVAT1, 2, MidpointRounding.ToEven) +
                                        Math.Round(calVAT2, 2, MidpointRounding.ToEven);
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
                        // For example, gross 30, discount 3, tax 1.35 and cess 0 give a line value
                        // of 28.35.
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

                    // The row is added only after all figures are computed, so an exception above
                    // leaves no half-filled row.
                    dgvCREDIT.Rows.Add();

                    count1 = dgvCREDIT.Rows.Count - 1;
                    // The serial comes from txtSNo as it stood before the call. It is not checked
                    // against the serials already in the grid, and the Max step below sets the
                    // next one.
                    dgvCREDIT[0, count1].Value = txtSNo.Text.Trim();
                    dgvCREDIT[1, count1].Value = txtCode.Text.Trim();
                    dgvCREDIT[2, count1].Value = txtDescription.Text.Trim();

                    if (stax == "Inclusive")
                    {
                        // For example, a taxable part of 200 over quantity 3 shows 67. A quantity
                        // of 0 is not stopped here, and the double division then gives NaN or
                        // infinity rather than an exception.
                        dgvCREDIT[3, count1].Value = Math.Round((calTaxAmt + nontax) / Convert.ToDouble(numericUpDown1.Value));
                    }
                    else
                    {
                        // As on edit, the rate shown is the text typed, not the per-unit rate
                        // derived for "AU" items.
                        dgvCREDIT[3, count1].Value = txtRate.Text.Trim();
                    }

                    dgvCREDIT[4, count1].Value = numericUpDown1.Value;

                    if (stax == "Inclusive")
                    {
                        // Math.Round without a mode rounds half to even, the same as the explicit
                        // ToEven on the edit path.
                        dgvCREDIT[5, count1].Value = Math.Round(calTaxAmt + nontax,2);
                    }
                    else
                    {
                        dgvCREDIT[5, count1].Value = Math.Round(total, 2);
                    }
                    dgvCREDIT[6, count1].Value = getserilano;//batch number
                    dgvCREDIT[9, count1].Value = subvalue.ToString("0.00");

                    if (idisctype == "A - Amount")
                    {
                        if (discount3 == 0)
                        {
                            dgvCREDIT[12, count1].Value = (discount1.ToString("N" + dir));
                        }
                        else
                        {
                            // For example, 10 and 5 with dir 2 are stored as "10.005.00".
                            dgvCREDIT[12, count1].Value = (discount1.ToString("N" + dir) + discount3.ToString("N" + dir));
                        }
                    }
                    else
                    {
                        // Percentage text is kept exactly as typed, for example "8+2".
                        dgvCREDIT[12, count1].Value = (txtDisc.Text.Trim());
                    }

                    dgvCREDIT[13, count1].Value = (vat.ToString());
                    dgvCREDIT[14, count1].Value = (caldiscount.ToString("0.00"));
                    dgvCREDIT[15, count1].Value = Math.Round(calVAT, 2, MidpointRounding.ToEven);
                    dgvCREDIT[16, count1].Value = Math.Round(calTaxAmt,2,MidpointRounding.ToEven);
                    dgvCREDIT[17, count1].Value = taxcode;
                    // New item lines are marked "Billed" so the free-line scan never mistakes them
                    // for free lines.
                    dgvCREDIT[22, count1].Value = "Billed";
                    // Column 24 holds the amount moved out of the taxable column for
                    // "N-NonTaxable" items, and 0 for all others.
                    dgvCREDIT[24, count1].Value = Math.Round(nontax, 2, MidpointRounding.ToEven);
                    // New lines store getroundValue. Edited lines store round1, which is reset to
                    // 0.
                    dgvCREDIT[25, count1].Value = (getroundValue);

                    dgvCREDIT[26, count1].Value = itemrateget;

                    if (taxon == "On Tax")
                    {
                        // On this path the component rates are stored as strings, for example "9".
                        dgvCREDIT[27, count1].Value = vat1.ToString();
                        dgvCREDIT[28, count1].Value = Math.Round(calVAT1, 2, MidpointRounding.ToEven);
                        dgvCREDIT[29, count1].Value = vat2.ToString();
                        dgvCREDIT[30, count1].Value = Math.Round(calVAT2, 2, MidpointRounding.ToEven);

                    }
                    else
                    {
                        dgvCREDIT[27, count1].Value = "NT";
                        dgvCREDIT[28, count1].Value = ("0.00");
                        dgvCREDIT[29, count1].Value = "NT";
                        dgvCREDIT[30, count1].Value = ("0.00");
                    }
                    // The remaining columns are filled as on edit, from the same form members, so
                    // both kinds of line carry the same unit and cost details.
                    dgvCREDIT[31, count1].Value = txtMRP.Text.Trim();
                    dgvCREDIT[32, count1].Value = intype;
                    dgvCREDIT[33, count1].Value = cessper;
                    dgvCREDIT[34, count1].Value = Math.Round(cessamt, 2, MidpointRounding.ToEven);
                    dgvCREDIT[35, count1].Value = lpurcost;
                    dgvCREDIT[36, count1].Value = apurcost;
                    dgvCREDIT[37, count1].Value = purgst;
                    dgvCREDIT[38, count1].Value = cmbUOM.Text;
                    dgvCREDIT[39, count1].Value = invmuom;
                    dgvCREDIT[40, count1].Value = invuc;
                    dgvCREDIT[41, count1].Value = invunittype;

                    // The next serial is the largest value in column 0 plus 1. Every row must hold
                    // a whole number there, or Convert.ToInt32 throws. An empty cell counts as 0.
                    Max = dgvCREDIT.Rows.Cast<DataGridViewRow>().Max(r => Convert.ToInt32(r.Cells[0].Value));
                    Max = Max + 1;
                    // txtSNo now holds the serial that a free line added below will take.
                    txtSNo.Text = Max.ToString();

                    // On a new line there is no free line yet, so all the scheme conditions are
                    // tested together and only an add is possible.
                    if (!string.IsNullOrEmpty(ifqty) && ifqty != "0" && !string.IsNullOrEmpty(iqoh) && iqoh != "0" && (billed != "0" && !string.IsNullOrEmpty(billed)) && (fqty != "0" && !string.IsNullOrEmpty(fqty)))
                    {
                        // On this path the lookup runs only when every scheme value is present and
                        // not "0", so an item without a scheme causes no database call.
                        string selectqry = "select Item_Code,Description,Rate,Expiry_Date,Expire from APOS_Item_Master where Item_Code=@Item_Code and Firm=@Firm and POS_Code=@POS_Code";

                        da = new SqlDataAdapter(selectqry, con);
                        da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem ?? "");
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        ds = new DataSet();
                        da.Fill(ds, "APOS_Item_Master");

                        // If no master row matches, no free line is added, and only the serial
                        // step below runs.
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
                            int multiply = 0;

                            // Same whole-number multiple as on edit. For example, quantity 10 with
                            // billed 4 gives 2.
                            multiply = Convert.ToInt32(Math.Floor(numericUpDown1.Value)) / Convert.ToInt32(billed);
                            // A zero multiple or an expired free item adds no free line.
                            if ((!(DateTime.Parse(DateTime.Now.ToShortDateString()) > DateTime.Parse(fexpiry))) && multiply != 0)
                            {
                                if (Convert.ToDouble(billed) * multiply <= Convert.ToDouble(numericUpDown1.Value))
                                {
                                    // The free line is appended directly after the new item line
                                    // it belongs to.
                                    dgvCREDIT.Rows.Add();

                                    count1 = dgvCREDIT.Rows.Count - 1;
                                    // The free line takes the serial that the Max step just put
                                    // into txtSNo, which is one above the largest serial now in
                                    // the grid.
                                    dgvCREDIT[0, count1].Value = txtSNo.Text.Trim().ToString();
                                    dgvCREDIT[1, count1].Value = freeitem;
                                    dgvCREDIT[2, count1].Value = fdescription;
                                    dgvCREDIT[3, count1].Value = frate;
                                    // For example, fqty 1 with multiply 2 gives a free quantity of
                                    // "2".
                                    dgvCREDIT[4, count1].Value = (Convert.ToDouble(fqty) * multiply).ToString();
                                    dgvCREDIT[5, count1].Value = "0"; //gross value
                                    dgvCREDIT[6, count1].Value = ""; //batch number

                                    dgvCREDIT[9, count1].Value = "0";
                                    dgvCREDIT[12, count1].Value = "0";
                                    dgvCREDIT[13, count1].Value = "0";
                                    dgvCREDIT[14, count1].Value = "0";
                                    dgvCREDIT[15, count1].Value = "0";
                                    dgvCREDIT[16, count1].Value = "0";
                                    dgvCREDIT[17, count1].Value = "NT";
                                    dgvCREDIT[22, count1].Value = "Free";
                                    // Column 23 gets the new item's code. The removal scan on the
                                    // edit and merge paths matches this value when the quantity no
                                    // longer earns the offer.
                                    dgvCREDIT[23, count1].Value = txtCode.Text.Trim();
                                    dgvCREDIT[24, count1].Value = "0.00";
                                    dgvCREDIT[25, count1].Value = "0.00";
                                    dgvCREDIT[26, count1].Value = "0.00";
                                    dgvCREDIT[27, count1].Value = ("NT");
                                    dgvCREDIT[28, count1].Value = ("0.00");
                                    dgvCREDIT[29, count1].Value = ("NT");
                                    dgvCREDIT[30, count1].Value = ("0.00");
                                    dgvCREDIT[31, count1].Value = "0.00";
                                    dgvCREDIT[32, count1].Value = "I";
                                    dgvCREDIT[33, count1].Value = "0";
                                    dgvCREDIT[34, count1].Value = "0";
                                    dgvCREDIT[35, count1].Value = "0.00";
                                    dgvCREDIT[36, count1].Value = "0.00";
                                    dgvCREDIT[37, count1].Value = "NT";
                                    dgvCREDIT[38, count1].Value = "PCS";
                                    dgvCREDIT[39, count1].Value = "PCS";
                                    dgvCREDIT[40, count1].Value = "0";
                                    dgvCREDIT[41, count1].Value = "MU";
                                }
                                else
                                { return; }
                            }
                        }
                    }

                    // The next serial is recomputed because a free line may have been added with
                    // the previous one.
                    Max = dgvCREDIT.Rows.Cast<DataGridViewRow>().Max(r => Convert.ToInt32(r.Cells[0].Value));
                    Max = Max + 1;
                    // The serial is recomputed so that txtSNo also moves past the free line. For
                    // example, an item at 4 with no higher serial in the grid puts its free line
                    // at 5 and leaves txtSNo at 6.
                    txtSNo.Text = Max.ToString();
                }
                //if the item exist 
                else
                {
                    // This path is for an item that already has a line at rowIndex. quan holds
                    // that line's current quantity.
                    double quanti = 0;
                    // When cqoh is "True" the entered quantity is limited by the quantity on hand.
                    // Otherwise the bound is quantity + quan + 1, which the entered quantity never
                    // exceeds.
                    if (cqoh == "True")
                    {
                        // When cqoh is "True", txtQOH must hold a number. An empty box throws
                        // here, and the general catch reports it.
                        quanti = Convert.ToDouble((txtQOH.Text.Trim()));
                    }
                    else
                    {
                        quanti = Convert.ToDouble(numericUpDown1.Value) + quan + 1;
                    }
                    // For example, with cqoh "True" and a QOH of 4, entering 5 stops here. The
                    // test is on the entered amount, not on the combined line quantity.
                    if (Convert.ToDouble(numericUpDown1.Value) > Convert.ToDouble(quanti))
                    {
                        // Unlike the billed-quantity message, this one does not move focus back to
                        // the code box.
                        MessageBox.Show("Quantity should be less than or equal to QOH");
                        return;
                    }
                    // The line's new quantity is the existing quantity plus the entered one. For
                    // example, 2 already on the line plus 3 entered gives 5, and the
                    // billed-quantity limit is tested on the 5.
                    double quan1 = Convert.ToDouble(numericUpDown1.Value) + quan;

                    // The rate box is read again as typed, so every unit of the merged line is
                    // priced at the current rate, including the units that were already on the
                    // line.
                    rate = Convert.ToDouble(txtRate.Text.Trim());

                    if (invunittype.Equals("AU"))
                    {
                        rate = rate / invuc;
                    }

                    // The total is for the combined quantity, so discount and tax are recomputed
                    // for the whole line, not just the added units.
                    total = rate * quan1;

                    // For example, 3 already on the line plus 3 entered, with 5 billed, gives 6
                    // and is refused, even though each entry alone is within the limit.
                    if (quan1 > obquantity)
                    {
                        MessageBox.Show("CREDIT NOTE ITEM QUANTITY SHOULDN'T NOT BE GREATER THAN BILLED QUANTITY");
                        txtCode.Focus();
                        // No cell has been written yet, so the line keeps its old quantity and
                        // figures.
                        return;
                    }
                    if (idisctype == "A - Amount")
                    {
                        if (string.IsNullOrEmpty(txtDisc.Text.Trim()))
                        {
                            discount1 = 0;
                            discount3 = 0;
                        }
                        else
                        {
                            if (txtDisc.Text.Contains('+'))
                            {
                                // The amount typed applies to the combined line, not only to the
                                // units just added. For example, a combined gross of 600 and
                                // "60+5" give discount1 10 and discount3 5, so caldiscount is 60 +
                                // 27 = 87.
                                discount4 = 100 - ((total - Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf('+')))) / total) * 100;
                                discount1 = discount4;
                                discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf('+') + 1));
                                if (string.IsNullOrEmpty(discount3.ToString()))
                                {
                                    discount3 = 0;
                                }
                                else
                                    discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf('+') + 1));
                            }
                            else
                            {
                                if (total == 0 || total == 0)
                                {
                                    discount4 = 0;
                                }
                                else
                                {
                                    // For example, an amount of 20 on a combined gross of 400
                                    // gives 5 percent.
                                    discount4 = 100 - ((total - Convert.ToDouble(txtDisc.Text.Trim())) / total) * 100;
                                }

                                discount1 = Convert.ToDouble(discount4.ToString("N" + dir));

                                discount3 = 0;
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
                            if (txtDisc.Text.Contains('+'))
                            {
                                discount1 = Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf('+')));
                                discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf('+') + 1));
                                if (string.IsNullOrEmpty(discount3.ToString()))
                                {
                                    discount3 = 0;
                                }
                                else
                                    discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf('+') + 1));
                            }
                            else
                            {
                                discount1 = Convert.ToDouble(txtDisc.Text.Trim());
                                discount3 = 0;
                            }
                        }
                    }

                    caldiscount = 0;
                    // For example, a combined gross of 400 at 5 percent gives 20 off, leaving 380
                    // for the second percentage.
                    caldiscount1 = Convert.ToDouble((total * discount1) / 100);
                    caldiscount2 = Convert.ToDouble(total - caldiscount1);

                    caldiscount =
                        Convert.ToDouble((caldiscount2 * discount3) / 100) +
                        caldiscount1;

                    gettt = 0;
                    calTaxAmt = 0; nontax = 0; calVAT = 0; cessamt = 0;
                    calVAT1 = 0; calVAT2 = 0;
                    if (cumtype == "Percentage")
                    {
                        if (taxon == "On Value")
                        {
                            if (stax == "Extra")
                            {
                                calTaxAmt = total;
                                // The tax is taken on the combined gross. For example, 400 at vat
                                // 5 gives 20.
                                calVAT = total * vat / 100;
                                cessamt = calTaxAmt * cessper / 100;
                            }
                            if (stax == "Inclusive")
                            {
                                // For example, a combined inclusive gross of 330 with vat 10 and
                                // cess 0 gives 300 taxable and 30 tax.
                                calTaxAmt = total / (100 + vat + cessper) * 100;
                                calVAT = calTaxAmt * vat / 100;
                                cessamt = calTaxAmt * cessper / 100;
                            }
                        }
                        if (taxon == "On Discounted Value")
                        {
                            if (stax == "Extra")
                            {
                                calTaxAmt = total - caldiscount;
                                calVAT = calTaxAmt * vat / 100;
                                cessamt = calTaxAmt * cessper / 100;
                            }
                            if (stax == "Inclusive")
                            {
                                gettt = total - caldiscount;
                                calTaxAmt = gettt / (100 + vat + cessper) * 100;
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
                                    // For example, a combined gross of 400 at 2.5 and 2.5 percent
                                    // gives components of 10 and 10.
                                    calVAT1 = calTaxAmt * vat1 / 100;
                                    calVAT2 = calTaxAmt * vat2 / 100;
                                    cessamt = calTaxAmt * cessper / 100;
                                    calVAT =
                                        Math.Round(calVAT1, 2, MidpointRounding.ToEven) +
                                        Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                }
                                if (stax == "Inclusive")
                                {
                                    calTaxAmt = total / (100 + vat + cessper) * 100;
                                    calVAT1 = calTaxAmt * vat1 / 100;
                                    calVAT2 = calTaxAmt * vat2 / 100;
                                    cessamt = calTaxAmt * cessper / 100;
                                    calVAT =
                                        Math.Round(calVAT1, 2, MidpointRounding.ToEven) +
                                        Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                }
                            }
                            if (taxon1 == "On Discounted Value")
                            {
                                if (stax == "Extra")
                                {
                                    calTaxAmt = total - caldiscount;
                                    calVAT1 = calTaxAmt * vat1 / 100;
                                    calVAT2 = calTaxAmt * vat2 / 100;
                                    cessamt = calTaxAmt * cessper / 100;
                                    calVAT =
                                        Math.Round(calVAT1, 2, MidpointRounding.ToEven) +
                                        Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                }
                                if (stax == "Inclusive")
                                {
                                    gettt = total - caldiscount;
                                    calTaxAmt = gettt / (100 + vat + cessper) * 100;
                                    calVAT1 = calTaxAmt * vat1 / 100;
                                    calVAT2 = calTaxAmt * vat2 / 100;
                                    cessamt = calTaxAmt * cessper / 100;
                                    // As on edit, the taxable amount is the rounded gross less the
                                    // rounded parts. For example, gettt 118 with vat 18, halves of
                                    // 9 and cess 0 gives components of 9 and 9 and a taxable
                                    // amount of 100.
                                    calTaxAmt =
                                        Math.Round(gettt, 2, MidpointRounding.ToEven) -
                                        (Math.Round(calVAT1, 2, MidpointRounding.ToEven) +
                                        Math.Round(calVAT2, 2, MidpointRounding.ToEven) +
                                        Math.Round(cessamt, 2, MidpointRounding.ToEven));
                                    calVAT =
                                        Math.Round(calVAT1, 2, MidpointRounding.ToEven) +
                                        Math.Round(calVAT2, 2, MidpointRounding.ToEven);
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
                    // The two-decimal value of the combined line replaces the line's old value in
                    // column 9. It is not added to it.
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


                    count1 = dgvCREDIT.Rows.Count - 1;
                    // rowIndex must point at the item's existing line. The merge writes the whole
                    // line again from the combined figures.
                    dgvCREDIT[1, rowIndex].Value = txtCode.Text.Trim();
                    dgvCREDIT[2, rowIndex].Value = txtDescription.Text.Trim();
                    if (stax == "Inclusive")
                    {
                        // The per-unit rate divides by the combined quantity quan1.
                        dgvCREDIT[3, rowIndex].Value = Math.Round((calTaxAmt + nontax) / Convert.ToDouble(quan1));
                    }
                    else
                    {
                        dgvCREDIT[3, rowIndex].Value = txtRate.Text.Trim();
                    }
                    // Column 4 gets the combined quantity, replacing the old value.
                    dgvCREDIT[4, rowIndex].Value = quan1;
                    if (stax == "Inclusive")
                    {
                        dgvCREDIT[5, rowIndex].Value = Math.Round(calTaxAmt + nontax,2,MidpointRounding.ToEven);
                    }
                    else
                    {
                        // For example, a per-unit rate of 10 with 2 on the line and 3 entered
                        // shows a gross of 50.
                        dgvCREDIT[5, rowIndex].Value = Math.Round(total, 2);
                    }
                    dgvCREDIT[6, rowIndex].Value = getserilano;//batch number
                    dgvCREDIT[9, rowIndex].Value = (subvalue.ToString("0.00"));

                    if (idisctype == "A - Amount")
                    {
                        if (discount3 == 0)
                        {
                            dgvCREDIT[12, rowIndex].Value = (discount1.ToString("N" + dir));
                        }
                        else
                        {
                            dgvCREDIT[12, rowIndex].Value = (discount1.ToString("N" + dir) + discount3.ToString("N" + dir));
                        }
                    }
                    else
                    {
                        dgvCREDIT[12, rowIndex].Value = (txtDisc.Text.Trim());
                    }

                    // The discount amount is for the combined quantity, so it replaces the line's
                    // old discount rather than being added to it.
                    dgvCREDIT[14, rowIndex].Value = (caldiscount.ToString("0.00"));
                    dgvCREDIT[13, rowIndex].Value = (vat.ToString());
                    dgvCREDIT[15, rowIndex].Value = Math.Round(calVAT, 2, MidpointRounding.ToEven);
                    dgvCREDIT[16, rowIndex].Value = Math.Round(calTaxAmt, 2, MidpointRounding.ToEven);//taxable amt
                    dgvCREDIT[17, rowIndex].Value = (taxcode);
                    dgvCREDIT[24, rowIndex].Value = Math.Round(nontax, 2, MidpointRounding.ToEven);//nontax
                    // round1 was reset to 0 at the start, so a merged line stores 0 here, just as
                    // an edited one does.
                    dgvCREDIT[25, rowIndex].Value = round1;
                    dgvCREDIT[26, rowIndex].Value = itemrateget;
                    if (taxon == "On Tax")
                    {
                        // As on edit, the component rates are stored here as numbers.
                        dgvCREDIT[27, rowIndex].Value = vat1;
                        dgvCREDIT[28, rowIndex].Value = Math.Round(calVAT1, 2, MidpointRounding.ToEven);
                        dgvCREDIT[29, rowIndex].Value = vat2;
                        dgvCREDIT[30, rowIndex].Value = Math.Round(calVAT2, 2, MidpointRounding.ToEven);

                    }
                    else
                    {
                        dgvCREDIT[27, rowIndex].Value = "NT";
                        dgvCREDIT[28, rowIndex].Value = ("0.00");
                        dgvCREDIT[29, rowIndex].Value = "NT";
                        dgvCREDIT[30, rowIndex].Value = ("0.00");
                    }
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

                    // This scan overwrites quan and rowIndex with the free line's values. The item
                    // line has already been written above, so this does not affect it.
                    code = ""; billtype = "";
                    // Column 22 is read on every row, so each row needs a value there. Item lines
                    // added by this method carry "Billed" and free lines carry "Free".
                    foreach (DataGridViewRow dgvr in dgvCREDIT.Rows)
                    {
                        if (dgvr.Cells[1].Value.ToString().Equals(freeitem))
                        {
                            if (dgvr.Cells[22].Value.ToString().Equals("Free"))
                            {
                                rowIndex = dgvr.Index;
                                code = dgvCREDIT[1, rowIndex].Value.ToString();
                                quan = Convert.ToDouble(dgvCREDIT[4, rowIndex].Value.ToString());
                                billtype = dgvCREDIT[22, rowIndex].Value.ToString();
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(ifqty) && ifqty != "0" && !string.IsNullOrEmpty(iqoh) && iqoh != "0")
                    {
                        // If the scan found no free line of freeitem, billtype is not "Free", and
                        // the else branch below may add one.
                        if (code == freeitem && billtype == "Free")
                        {
                            if ((billed != "0" && !string.IsNullOrEmpty(billed)) && (fqty != "0" && !string.IsNullOrEmpty(fqty)))
                            {
                                string selectqry = "select Item_Code,Description,Rate,Expiry_Date,Expire from APOS_Item_Master where Item_Code=@Item_Code and Firm=@Firm and POS_Code=@POS_Code";

                                da = new SqlDataAdapter(selectqry, con);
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
                                    int multiply = 0;

                                    // The free multiple is based on the combined quantity quan1.
                                    // For example, 5 with billed 2 gives 2.
                                    multiply = Convert.ToInt32(Math.Floor(quan1)) / Convert.ToInt32(billed);
                                    freewith = "";
                                    // A free item whose expiry date is today still qualifies,
                                    // because today's midnight is not later than any time on that
                                    // day.
                                    if (!(DateTime.Parse(DateTime.Now.ToShortDateString()) > DateTime.Parse(fexpiry)))
                                    {
                                        // multiply is 0 when the combined quantity is below
                                        // billed. For example, a combined quantity of 1 against
                                        // billed 2 gives 0.
                                        if (multiply == 0)
                                        {
                                            foreach (DataGridViewRow dgvr in dgvCREDIT.Rows)
                                            {
                                                if (dgvr.Cells[22].Value.ToString().Equals("Free") && dgvr.Cells[1].Value.ToString().Equals(freeitem) && dgvr.Cells[23].Value.ToString().Equals(txtCode.Text.Trim()))
                                                {
                                                    rowIndex = dgvr.Index;
                                                    freewith = dgvCREDIT[23, rowIndex].Value.ToString();
                                                }
                                            }

                                            if (txtCode.Text.Trim() == freewith)
                                            {
                                                dgvCREDIT.Rows.RemoveAt(rowIndex);
                                            }
                                        }
                                        else
                                        {
                                            // On failure the method returns before the
                                            // renumbering.
                                            if (Convert.ToDouble(billed) * multiply <= Convert.ToDouble(quan1))
                                            {

                                                // As on edit, the line found here may be a free line
                                                // of freeitem linked to another code, and column 23
                                                // below relinks it to the current one.
                                                dgvCREDIT[1, rowIndex].Value = freeitem;
                                                dgvCREDIT[2, rowIndex].Value = fdescription;
                                                dgvCREDIT[3, rowIndex].Value = frate;
                                                // For example, fqty 1 with a combined quantity of 5
                                                // and billed 2 gives multiply 2 and a free quantity
                                                // of "2".
                                                dgvCREDIT[4, rowIndex].Value = (Convert.ToDouble(fqty) * multiply).ToString();
                                                dgvCREDIT[5, rowIndex].Value = "0"; //gross value
                                                dgvCREDIT[6, rowIndex].Value = ""; //batch number

                                                dgvCREDIT[9, rowIndex].Value = "0";
                                                dgvCREDIT[12, rowIndex].Value = "0";
                                                dgvCREDIT[13, rowIndex].Value = "0";
                                                dgvCREDIT[14, rowIndex].Value = "0";
                                                dgvCREDIT[15, rowIndex].Value = "0";
                                                dgvCREDIT[16, rowIndex].Value = "0";
                                                dgvCREDIT[17, rowIndex].Value = "NT";
                                                dgvCREDIT[22, rowIndex].Value = "Free";
                                                dgvCREDIT[23, rowIndex].Value = txtCode.Text.Trim();
                                                dgvCREDIT[26, rowIndex].Value = "0.00";
                                                dgvCREDIT[27, rowIndex].Value = ("NT");
                                                dgvCREDIT[28, rowIndex].Value = ("0.00");
                                                dgvCREDIT[29, rowIndex].Value = ("NT");
                                                dgvCREDIT[30, rowIndex].Value = ("0.00");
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
                                            { return; }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (billed != "0" && !string.IsNullOrEmpty(billed) && !string.IsNullOrEmpty(fqty) && fqty != "0")
                            {
                                string selectqry = "select Item_Code,Description,Rate,Expiry_Date,Expire from APOS_Item_Master where Item_Code=@Item_Code and Firm=@Firm and POS_Code=@POS_Code";

                                da = new SqlDataAdapter(selectqry, con);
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
                                    int multiply = 0;

                                    // Here the multiple uses the combined quantity. For example, 2
                                    // on the line plus 2 entered, against billed 4, gives 1.
                                    multiply = Convert.ToInt32(Math.Floor(quan1)) / Convert.ToInt32(billed);
                                    if ((!(DateTime.Parse(DateTime.Now.ToShortDateString()) > DateTime.Parse(fexpiry))) && multiply != 0)
                                    {
                                        if (Convert.ToDouble(billed) * multiply <= Convert.ToDouble(quan1))
                                        {
                                            dgvCREDIT.Rows.Add();

                                            count1 = dgvCREDIT.Rows.Count - 1;
                                            dgvCREDIT[0, count1].Value = txtSNo.Text.Trim().ToString();
                                            dgvCREDIT[1, count1].Value = freeitem;
                                            dgvCREDIT[2, count1].Value = fdescription;
                                            dgvCREDIT[3, count1].Value = frate;
                                            dgvCREDIT[4, count1].Value = (Convert.ToDouble(fqty) * multiply).ToString();
                                            dgvCREDIT[5, count1].Value = "0"; //gross value
                                            dgvCREDIT[6, count1].Value = ""; //batch number

                                            dgvCREDIT[9, count1].Value = "0";
                                            dgvCREDIT[12, count1].Value = "0";
                                            dgvCREDIT[13, count1].Value = "0";
                                            dgvCREDIT[14, count1].Value = "0";
                                            dgvCREDIT[15, count1].Value = "0";
                                            dgvCREDIT[16, count1].Value = "0";
                                            dgvCREDIT[17, count1].Value = "NT";
                                            dgvCREDIT[22, count1].Value = "Free";
                                            dgvCREDIT[23, count1].Value = txtCode.Text.Trim();
                                            // Column 25 is not filled on this path, so that cell
                                            // of the new free line stays empty.
                                            dgvCREDIT[24, count1].Value = "0.00";
                                            dgvCREDIT[26, count1].Value = "0.00";
                                            dgvCREDIT[27, count1].Value = ("NT");
                                            dgvCREDIT[28, count1].Value = ("0.00");
                                            dgvCREDIT[29, count1].Value = ("NT");
                                            dgvCREDIT[30, count1].Value = ("0.00");
                                            dgvCREDIT[31, count1].Value = "0.00";
                                            dgvCREDIT[32, count1].Value = "I";
                                            dgvCREDIT[33, count1].Value = "0";
                                            dgvCREDIT[34, count1].Value = "0";
                                            dgvCREDIT[35, count1].Value = "0.00";
                                            dgvCREDIT[36, count1].Value = "0.00";
                                            dgvCREDIT[37, count1].Value = "NT";
                                            dgvCREDIT[38, count1].Value = "PCS";
                                            dgvCREDIT[39, count1].Value = "PCS";
                                            dgvCREDIT[40, count1].Value = "0";
                                            dgvCREDIT[41, count1].Value = "MU";
                                        }
                                        else
                                        { return; }
                                    }
                                }
                            }
                        }
                    }

                    // Serial numbers are rebuilt after any free line is removed or added, so
                    // column 0 stays 1..n with no gaps.
                    count = 1;
                    for (int i = 0; i < dgvCREDIT.Rows.Count; i++)
                    {
                        dgvCREDIT.Rows[i].Cells[0].Value = (count.ToString());
                        count++;
                        txtSNo.Text = count.ToString();

                    }

                }

            }
            catch (SqlException ex)
            {
                // SQL errors from the item-master lookups are shown, and any rows already written
                // stay in the grid.
                MessageBox.Show(ex.Message.ToString(), "ERROR", MessageBoxButtons.OK,
                   MessageBoxIcon.Error);

            }
            catch (Exception ex)
            {
                // Parse failures from the rate, discount or QOH boxes or from grid cells, and row
                // indexes outside the grid, are shown here. The exception is not rethrown, so the
                // caller sees a normal return.
                MessageBox.Show(ex.Message.ToString(), "ERROR", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

            }
            finally
            {
                // con is closed on every exit, including the early returns, because they are
                // inside the try.
                con.Close();
            }
        }

    }
}
