/*
 * Prices the item currently in the order entry fields and writes it into the order grid dgvOE. It
 * also keeps any linked free-offer line and the next serial number in txtSNo in step. The method
 * reads many form fields that it does not set before using them, such as cessper, spcomm,
 * commpercal, lid, idisctype, dir, dirbrate, conversionunit, itemrateget, uom, itype, freeitem,
 * fdescription, frate, fuom, billed, fqty and ifqty, so these must hold the current item's values
 * when it runs. It also writes shared fields such as taxon, vat, vat1, vat2, rowIndex, quan, code,
 * billtype and the discount and tax results, and these stay set after it returns. Unless a path
 * returns early, each one ends by calling RECALCULATE and clearing the entry fields.
 */
using CrystalDecisions.CrystalReports.Engine;

using CrystalDecisions.Shared;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Management;

using System.Windows.Forms;
using ZXing;

namespace POS
{
    #region DATAGRIDVIEWFUNCTIONS

    public partial class OrderBooking : Form
    {
    /// <summary>
    /// Adds the scanned item from the entry fields to the order grid, or updates a grid line. It
    /// first resolves the item's tax structure into the rates vat, vat1 and vat2. It then looks for
    /// a matching grid line. After that it takes one of three paths: rework the line at rowIndex
    /// when index is not -1, append a new line when no match was found, or add the entered quantity
    /// to the matched line. Free-item offer lines are kept in step after each path. Errors are
    /// shown in a message box, and the connection is closed in every case.
    /// </summary>
    public void addModifyItemGrid()
        {
            try
            {


                // totalserialno is filled only after a line has been written. It takes the largest
                // S_No in the grid and adds one. Example: serial numbers 1, 2 and 3 on the grid
                // give 4 in txtSNo.
                int totalserialno = default(int);
                // stax is local and starts empty on every call. When no tax structure row is found
                // it stays empty, so no Extra or Inclusive tax block runs, and the Total Value
                // step takes its else branch. The line is then priced as total minus discount with
                // no tax. In the two-part branch, stax takes the linked row's STax, not the
                // structure's own.
                string stax = "";
                string gettaxstatus, gettaxstatus1;
                // Every query here uses named parameters. Each builds a fresh SqlDataAdapter on
                // the shared con and replaces the adapter held in da.
                string sqltax = "select Tax from APOS_Item_Master where Item_Code=@Item_Code and POS_Code=@POS_Code and Firm=@Firm";
                // The item's tax structure code is read per POS_Code and Firm. If no row comes
                // back, taxcode keeps whatever value it already held.
                da = new SqlDataAdapter(sqltax, con);
                // The code is trimmed before the lookup, which matches the trimmed code used later
                // by the grid matching and the written line.
                da.SelectCommand.Parameters.AddWithValue("@Item_Code", txtCode.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                // A new DataSet is created for each query, so rows from an earlier fill of the
                // same named table are not appended to this result.
                ds = new DataSet();
                da.Fill(ds, "APOS_Item_Master");
                // Only the first returned row is used. If the item code appears more than once for
                // this POS_Code and Firm, the others are ignored.
                if (ds.Tables["APOS_Item_Master"].Rows.Count > 0)
                    taxcode = ds.Tables["APOS_Item_Master"].Rows[0]["Tax"].ToString();

                // This first lookup reads only TaxOn. That value chooses between the two-part "On
                // Tax" calculation and the single-rate one.
                string SQLTXN = "select TaxOn from APOS_Tax_Structure where Tax_Structure_Code=@Tax_Structure_Code";
                da = new SqlDataAdapter(SQLTXN, con);
                // A null taxcode is sent as an empty string so the parameter always has a value.
                // When the code matches no structure, the final else treats the item as
                // non-taxable with zero rates.
                da.SelectCommand.Parameters.AddWithValue("@Tax_Structure_Code", taxcode ?? "");
                // Each tax lookup fills its own DataSet field (dsTXN, dsTSN, dsETAX, dsFACTOR1 or
                // dsFACTOR2), so after the call these fields still hold the last rows read.
                dsTXN = new DataSet();
                da.Fill(dsTXN, "APOS_Tax_Structure");

                // If the code has no structure row, all three rates become zero and the item is
                // treated as non-taxable, whatever tax code the item master gave.
                if (dsTXN.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                {
                    // taxon is a shared field. Later it decides which tax block runs, and whether
                    // the SGST and CGST columns get real values or "NT".
                    taxon = dsTXN.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();

                    // "On Tax" structures carry two components. The row at Tax_Serial_No supplies
                    // vat1 and its TaxOn (taxon1). The structure's own row supplies vat2. Every
                    // other TaxOn uses a single rate in vat.
                    if (taxon == "On Tax")
                    {
                        // Tax_Serial_No holds the S_No of another structure row, and that row
                        // supplies the first tax component.
                        string SQLTSN = "select Tax_Serial_No from APOS_Tax_Structure where Tax_Structure_Code=@Tax_Structure_Code";
                        da = new SqlDataAdapter(SQLTSN, con);
                        da.SelectCommand.Parameters.AddWithValue("@Tax_Structure_Code", taxcode ?? "");
                        dsTSN = new DataSet();
                        da.Fill(dsTSN, "APOS_Tax_Structure");
                        // This reads row 0 without a count check, so the row found by the TaxOn
                        // query above is assumed to still exist.
                        tsn = dsTSN.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Serial_No"].ToString();
                        // Zero or empty serial number means there is no linked component, so all
                        // three rates are zero.
                        if (tsn != "0" && !string.IsNullOrEmpty(tsn))
                        {
                            // The linked row is fetched by its S_No. Its TaxOn (taxon1) later
                            // decides whether the two halves are charged on the full value or the
                            // discounted value.
                            string SQLETAX = "select Status,Factor,STax,TaxOn,Cummulative_Type,Tax_Type from APOS_Tax_Structure where S_No=@S_No";
                            da = new SqlDataAdapter(SQLETAX, con);
                            da.SelectCommand.Parameters.AddWithValue("@S_No", tsn);
                            dsETAX = new DataSet();
                            da.Fill(dsETAX, "APOS_Tax_Structure");
                            if (dsETAX.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                            {

                                // taxon1, stax, cumtype and Structaxtype all come from the linked
                                // row. stax and cumtype then decide how the whole line is taxed,
                                // not only its first half.
                                taxon1 = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                                stax = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["STax"].ToString();
                                cumtype = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Cummulative_Type"].ToString();
                                Structaxtype = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Type"].ToString();
                                gettaxstatus = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();

                                // When taxenbl is "True", the rate is forced to zero even though
                                // the structure has a factor. Only the exact strings "True" and
                                // "False" are acted on. Any other value leaves vat1 as it was.
                                if (taxenbl == "True")
                                { vat1 = 0; }

                                // Here the linked row's Factor becomes vat1. Example: Factor "9"
                                // with taxenbl "False" gives vat1 9.
                                if (taxenbl == "False")
                                {
                                    if (string.IsNullOrEmpty(gettaxstatus))
                                    { vat1 = 0; }
                                    else
                                    { vat1 = Convert.ToDouble(gettaxstatus); }
                                }
                            }
                            else
                            { vat1 = 0; Structaxtype = "N-NonTaxable"; }

                            // This re-reads the structure's own row. It overwrites taxon with this
                            // row's TaxOn, which is "On Tax" here, and takes vat2 from its Factor.
                            // Note that stax, cumtype and Structaxtype keep the values of the
                            // linked row, while the own row's values go into stax1, cumtype1 and
                            // Structaxtype1.
                            string SQLFACTOR1 = "select Factor,TaxOn,STax,Cummulative_Type,Tax_Type,Tax_Code,TaxOnDiscount from APOS_Tax_Structure where Tax_Structure_Code=@Tax_Structure_Code";
                            da = new SqlDataAdapter(SQLFACTOR1, con);
                            da.SelectCommand.Parameters.AddWithValue("@Tax_Structure_Code", taxcode ?? "");
                            dsFACTOR1 = new DataSet();
                            da.Fill(dsFACTOR1, "APOS_Tax_Structure");

                            // When no row comes back, vat2, taxon and the stax1 group are left as
                            // they were. The sum below then uses the earlier vat2.
                            if (dsFACTOR1.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                            {
                                taxon = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                                stax1 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["STax"].ToString();
                                cumtype1 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["Cummulative_Type"].ToString();
                                Structaxtype1 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Type"].ToString();
                                taxod = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["TaxOnDiscount"].ToString();

                                gettaxstatus1 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();

                                // The same taxenbl rule as for vat1 applies: "True" gives zero,
                                // "False" parses Factor, and any other value leaves vat2
                                // unchanged.
                                if (taxenbl == "True")
                                { vat2 = 0; }

                                if (taxenbl == "False")
                                {
                                    if (string.IsNullOrEmpty(gettaxstatus1))
                                    { vat2 = 0; }
                                    else
                                    { vat2 = Convert.ToDouble(gettaxstatus1); }
                                }
                            }
                            // Example: a linked row factor of 9 and an own factor of 9 give vat
                            // 18. The combined rate is used for the inclusive back-calculation,
                            // and each half is applied separately.
                            vat = vat1 + vat2;
                        }
                        else
                        { vat = 0; vat1 = 0; vat2 = 0; }
                    }
                    else
                    {
                        // Every TaxOn other than "On Tax" reads Factor, TaxOn, STax,
                        // Cummulative_Type and Tax_Type from the structure's own row and uses one
                        // combined rate.
                        string SQLFACTOR = "select Factor,TaxOn,STax,Cummulative_Type,Tax_Type from APOS_Tax_Structure where Tax_Structure_Code=@Tax_Structure_Code";

                        da = new SqlDataAdapter(SQLFACTOR, con);
                        da.SelectCommand.Parameters.AddWithValue("@Tax_Structure_Code", taxcode ?? "");
                        dsFACTOR2 = new DataSet();
                        da.Fill(dsFACTOR2, "APOS_Tax_Structure");

                        // With no row, the line is treated as non-taxable with zero rates. taxon
                        // keeps the value read by the first lookup.
                        if (dsFACTOR2.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                        {

                            taxon = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                            stax = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["STax"].ToString();
                            cumtype = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Cummulative_Type"].ToString();
                            Structaxtype = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Type"].ToString();
                            gettaxstatus = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();

                            // As in the two-part branch, taxenbl "True" zeroes all rates but keeps
                            // stax and cumtype, so the line is still priced as Extra or Inclusive.
                            if (taxenbl == "True")
                            {
                                vat = 0; vat1 = 0; vat2 = 0;
                            }

                            // A taxenbl value other than "True" or "False" skips both blocks, so
                            // vat, vat1 and vat2 keep the previous item's rates.
                            if (taxenbl == "False")
                            {
                                if (string.IsNullOrEmpty(gettaxstatus))
                                {
                                    vat = 0; vat1 = 0; vat2 = 0;
                                }
                                else
                                {
                                    // Example: Factor "12" gives vat 12 with vat1 and vat2 at
                                    // zero. Zeroing the halves keeps a previous two-part item's
                                    // rates out of this line.
                                    vat = Convert.ToDouble(gettaxstatus); vat1 = 0; vat2 = 0;
                                }
                            }
                        }
                        else
                        { vat = 0; vat1 = 0; vat2 = 0; Structaxtype = "N-NonTaxable"; }
                    }
                }
                else
                { vat = 0; vat1 = 0; vat2 = 0; Structaxtype = "N-NonTaxable"; }

                // Matching looks for an existing "Billed" line with the same code, description,
                // discount, rate, MRP, salesperson and selling UOM. The loop has no break, so if
                // several lines match, the last one wins. Besides rowIndex, the matched line's
                // quantity goes into quan, which is used later when merging.
                string itemcode = txtCode.Text.Trim();
                // rowIndex is a shared field. It is reset here so that a match left from the
                // previous item cannot be reused. The loop below only ever sets it.
                rowIndex = -1;

                // Every grid row is tested, including free lines. The Item_Type "Billed" condition
                // keeps free lines from matching.
                foreach (DataGridViewRow row in dgvOE.Rows)
                {
                    // A zero discount typed as "0" or "0.00" is handled separately. For the
                    // percentage type, it then matches lines whose stored percentage is "0" or
                    // "0.00" instead of comparing the typed text.
                    if (txtDisc.Text.Trim().Equals("0") || txtDisc.Text.Trim().Equals("0.00"))
                    {
                        // Within the zero-discount case, the discount type still decides which
                        // stored column is compared: the Discount amount for "A - Amount",
                        // Discount_Percentage for anything else.
                        if (idisctype == "A - Amount")
                        {
                            if (row.Cells["Item_Code"].FormattedValue.ToString().Equals(itemcode) && row.Cells["Item_Description"].FormattedValue.ToString().Equals(txtDescription.Text.Trim()))
                            {
                                // Example: a typed "0" with dir 2 formats as "0.00" under a
                                // culture that uses a dot. It therefore matches a Discount cell
                                // that shows "0.00".
                                string disc = row.Cells["Discount"].FormattedValue.ToString();
                                double disc1 = Convert.ToDouble(txtDisc.Text.Trim());
                                // Amount discounts are compared by formatting the typed value with
                                // dir decimals. This mirrors how the Discount cell is later
                                // written as a display string. Item_Rate is compared through Value
                                // here but through FormattedValue in the non-zero branch.
                                if (disc.Equals(disc1.ToString("N" + dir)) && row.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed") && row.Cells["Item_Rate"].Value.ToString().Equals(txtRate.Text.Trim()) && row.Cells["Item_MRP"].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) && row.Cells["Sale_Person"].FormattedValue.ToString().Equals(txtSP.Text.Trim()) && row.Cells["S_UOM"].FormattedValue.ToString().Equals(cmbUOM.Text))
                                {
                                    // The matched line's code, description, quantity and type are
                                    // copied into shared fields. quan feeds the merge path, and
                                    // code and billtype are read later by the free-offer step.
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
                            // Percentage lines match when their stored percentage reads "0" or
                            // "0.00". A zero-discount scan therefore joins a billed line with no
                            // percentage discount.
                            if (row.Cells["Item_Code"].FormattedValue.ToString().Equals(itemcode) && row.Cells["Item_Description"].FormattedValue.ToString().Equals(txtDescription.Text.Trim()) && (row.Cells["Discount_Percentage"].FormattedValue.ToString().Equals("0") || row.Cells["Discount_Percentage"].FormattedValue.ToString().Equals("0.00")) && (row.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed") && row.Cells["Item_Rate"].Value.ToString().Equals(txtRate.Text.Trim()) && row.Cells["Item_MRP"].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) && row.Cells["Sale_Person"].FormattedValue.ToString().Equals(txtSP.Text.Trim()) && row.Cells["S_UOM"].FormattedValue.ToString().Equals(cmbUOM.Text)))
                            {
                                rowIndex = row.Index;
                                code = dgvOE["Item_Code", rowIndex].FormattedValue.ToString();
                                itemdesc = dgvOE["Item_Description", rowIndex].FormattedValue.ToString();
                                quan = Convert.ToDouble(dgvOE["Item_Qty", rowIndex].FormattedValue.ToString());
                                billtype = dgvOE["Item_Type", rowIndex].FormattedValue.ToString();
                            }
                        }
                    }
                    else if (idisctype == "A - Amount")
                    {
                        // For non-zero amount discounts, the typed amount is formatted with dir
                        // decimals and compared with the Discount cell. That cell holds the line's
                        // computed discount amount. Example: a typed "10" with dir 2 matches a
                        // Discount cell showing "10.00".
                        if (row.Cells["Item_Code"].FormattedValue.ToString().Equals(itemcode) && row.Cells["Item_Description"].FormattedValue.ToString().Equals(txtDescription.Text.Trim()))
                        {
                            string disc = row.Cells["Discount"].FormattedValue.ToString();
                            double disc1 = Convert.ToDouble(txtDisc.Text.Trim());
                            if (disc.Equals(disc1.ToString("N" + dir)) && row.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed") && row.Cells["Item_Rate"].FormattedValue.ToString().Equals(txtRate.Text.Trim()) && row.Cells["Item_MRP"].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) && row.Cells["Sale_Person"].FormattedValue.ToString().Equals(txtSP.Text.Trim()) && row.Cells["S_UOM"].FormattedValue.ToString().Equals(cmbUOM.Text))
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
                        // For percentage discounts, the typed text is compared directly with the
                        // stored Discount_Percentage text, so "5" and "5.00" do not match each
                        // other.
                        if (row.Cells["Item_Code"].FormattedValue.ToString().Equals(itemcode) && row.Cells["Item_Description"].FormattedValue.ToString().Equals(txtDescription.Text.Trim()) && row.Cells["Discount_Percentage"].FormattedValue.ToString().Equals(txtDisc.Text.Trim()) && row.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed") && row.Cells["Item_Rate"].FormattedValue.ToString().Equals(txtRate.Text.Trim()) && row.Cells["Item_MRP"].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) && row.Cells["Sale_Person"].FormattedValue.ToString().Equals(txtSP.Text.Trim()) && row.Cells["S_UOM"].FormattedValue.ToString().Equals(cmbUOM.Text))
                        {
                            rowIndex = row.Index;
                            code = dgvOE["Item_Code", rowIndex].FormattedValue.ToString();
                            itemdesc = dgvOE["Item_Description", rowIndex].FormattedValue.ToString();
                            quan = Convert.ToDouble(dgvOE["Item_Qty", rowIndex].FormattedValue.ToString());
                            billtype = dgvOE["Item_Type", rowIndex].FormattedValue.ToString();
                        }
                    }
                }

                // Nothing is added or recalculated unless an order number is present. The field
                // reset at the end still runs.
                if (!string.IsNullOrEmpty(txtOrderNo.Text.Trim()))
                {
                    // When index is not -1, the line at rowIndex is recalculated using only the
                    // quantity now in the spinner, without adding it to the old quantity.
                    if (index != -1)
                    {
                        // The edit path rewrites the line at index, the row chosen before this
                        // call, whatever the matching loop found. All of the billed line's values
                        // come from the entry fields.
                        rowIndex = index;
                        // numericUpDown3.Value is a decimal. Converting it to double lets it mix
                        // with the double rate and totals.
                        double reqqty = Convert.ToDouble(numericUpDown3.Value);
                        rate = Convert.ToDouble(txtRate.Text.Trim());

                        if (lblUNITTYPE.Text.Equals("AU"))
                        {
                            // Alternate-unit sales divide the rate by the conversion factor.
                            // Example: rate 120 with conversionunit 12 gives 10 per unit.
                            rate = rate / conversionunit;
                        }

                        // Example: rate 10 and quantity 3 give a total of 30. This is the
                        // undiscounted, pre-tax line value that every later step starts from.
                        total = rate * Convert.ToDouble(reqqty);
                        // GETQUANTDISC is called with the quantity before the discount text is
                        // read, so any quantity-based discount it sets is in place before the
                        // calculation below.
                        GETQUANTDISC(Convert.ToDouble(reqqty));

                        // For amount discounts, the amount is turned into a percentage of the line
                        // total. 100 - ((total - amt) / total) * 100 simplifies to amt / total *
                        // 100. Example: total 200 and amount 20 give 10%. A total of zero gives
                        // NaN.
                        if (idisctype == "A - Amount")
                        {
                            // A blank discount box gives zero for both parts, so caldiscount below
                            // is 0.
                            if (string.IsNullOrEmpty(txtDisc.Text.Trim()))
                            {
                                discount1 = 0; discount3 = 0;
                            }
                            else
                            {
                                // When lid is "True", the amount is per unit and is multiplied by
                                // the quantity first. Example: 4 units at 50 (total 200) with 5
                                // off each gives 20, which is 10%.
                                if (lid == "True")
                                {
                                    // Text such as "20+5" means a first discount (here an amount,
                                    // turned into a percent) followed by a second percentage
                                    // applied to what remains. The part after "+" is always parsed
                                    // as a percentage.
                                    if (txtDisc.Text.Contains("+"))
                                    {
                                        // Example of a per-unit amount with a second percent:
                                        // quantity 4, total 200 and "5+10" give discount1 = 100 -
                                        // ((200 - 20) / 200) * 100 = 10, and discount3 is 10. The
                                        // line loses 20, then 10% of the remaining 180.
                                        discount4 = ((100 - ((total - (Convert.ToDouble(reqqty) * Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf("+"))))) / total) * 100));

                                        discount1 = discount4;
                                        // The part after "+" runs from just past the sign to the
                                        // end of the trimmed text. Example: in "5+10" the "+" is
                                        // at position 1, so the substring starts at 2 with length
                                        // 4 - 2 = 2, which gives "10".
                                        discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1, txtDisc.Text.Trim().Length - ((txtDisc.Text.Trim().IndexOf("+")) + 1)));

                                        // discount3.ToString() is never empty for a double, so
                                        // this always takes the else branch and parses the same
                                        // text again.
                                        if (string.IsNullOrEmpty(discount3.ToString())) { discount3 = 0; }
                                        else { discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1, txtDisc.Text.Trim().Length - ((txtDisc.Text.Trim().IndexOf("+")) + 1))); }
                                    }
                                    else
                                    {
                                        // Example: quantity 3, total 300 and an amount of 10 per
                                        // unit give 100 - ((300 - 30) / 300) * 100 = 10 percent.
                                        discount4 = ((100 - ((total - ((Convert.ToDouble(reqqty) * Convert.ToDouble(txtDisc.Text.Trim())))) / total) * 100));

                                        // The single-amount percentage is rounded to dir decimals
                                        // by formatting and parsing it back. The "+" form keeps
                                        // full precision in discount1.
                                        discount1 = Convert.ToDouble(discount4.ToString("N" + dir));
                                        // discount3 is zeroed so a second part from an earlier "+"
                                        // entry does not carry into this line.
                                        discount3 = 0;
                                    }
                                }
                                else
                                {
                                    if (txtDisc.Text.Contains("+"))
                                    {
                                        // Without lid, the amount before "+" applies to the whole
                                        // line. Example: total 1000 and "100+5" give discount1 10
                                        // and discount3 5, so caldiscount is 100 plus 5% of 900,
                                        // which is 145.
                                        discount4 = ((100 - ((total - Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf("+")))) / total) * 100));

                                        discount1 = discount4;
                                        discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1, txtDisc.Text.Trim().Length - ((txtDisc.Text.Trim().IndexOf("+")) + 1)));

                                        if (string.IsNullOrEmpty(discount3.ToString())) { discount3 = 0; }
                                        else { discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1, txtDisc.Text.Trim().Length - ((txtDisc.Text.Trim().IndexOf("+")) + 1))); }
                                    }
                                    else
                                    {
                                        // Example: total 300 and an amount of 10 give 3.3333
                                        // percent. This rounds to 3.33 with dir 2, so caldiscount
                                        // later comes out as 9.99 rather than 10.
                                        discount4 = (100 - ((total - Convert.ToDouble(txtDisc.Text.Trim())) / total) * 100);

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
                                discount1 = 0; discount3 = 0;
                            }
                            else
                            {
                                // Percentage discounts use the typed numbers as they are: "10+5"
                                // sets discount1 to 10 and discount3 to 5.
                                if (txtDisc.Text.Contains("+"))
                                {
                                    discount1 = Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf("+")));

                                    discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1, txtDisc.Text.Trim().Length - ((txtDisc.Text.Trim().IndexOf("+")) + 1)));

                                    if (string.IsNullOrEmpty(discount3.ToString())) { discount3 = 0; }
                                    else { discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1, txtDisc.Text.Trim().Length - ((txtDisc.Text.Trim().IndexOf("+")) + 1))); }
                                }
                                else
                                {
                                    // Example: "12.5" gives discount1 12.5 and no second part. A
                                    // single percentage is used as typed, with no rounding to dir
                                    // decimals.
                                    discount1 = Convert.ToDouble(txtDisc.Text.Trim());
                                    discount3 = 0;
                                }
                            }
                        }

                        // The discounts are compounded, not added. Example: total 1000 with 10+5
                        // gives 100 first, then 5% of the remaining 900, which is 45, so
                        // caldiscount is 145 (14.5%, not 15%).
                        caldiscount = 0;
                        caldiscount1 = Convert.ToDouble((total * discount1) / 100);
                        caldiscount2 = Convert.ToDouble(total - caldiscount1);
                        caldiscount = Convert.ToDouble((caldiscount2 * discount3) / 100) + caldiscount1;

                        // Only the On Discounted Value inclusive blocks fill gettt. Resetting it
                        // keeps an earlier line's value out of this one.
                        gettt = 0;
                        // The tax results are shared fields that still hold the previous scan's
                        // values, so they are cleared before each calculation.
                        calTaxAmt = calVAT1 = calVAT2 = calVAT = nontax = cessamt = 0;

                        // Tax is worked out only for "Percentage" cumulative types. For any other
                        // type, calTaxAmt, calVAT, nontax and cessamt stay at zero.
                        if (cumtype == "Percentage")
                        {
                            #region Taxam

                            // At most one of the On Value, On Discounted Value and On Tax blocks
                            // runs, because each tests taxon for a different value.
                            if (taxon == "On Value")
                            {
                                // Extra tax on value is charged on the full undiscounted total.
                                // Example: total 1000 at 18% gives calVAT 180.
                                if (stax == "Extra")
                                {
                                    calTaxAmt = total;
                                    calVAT = (total * vat) / 100;
                                    // Cess is charged on the same base as the tax. Example: total
                                    // 1000 with cessper 1 gives cessamt 10.
                                    cessamt = (calTaxAmt * cessper) / 100;
                                }
                                if (stax == "Inclusive")
                                {
                                    // Inclusive tax takes the taxable base out of the price
                                    // together with cess. Example: total 118 with vat 18 and cess
                                    // 0 gives a base of 100 and calVAT 18. With cess 1, the same
                                    // total gives 118 / 119 * 100 ≈ 99.16.
                                    calTaxAmt = (total / (100 + vat + cessper)) * 100;
                                    calVAT = (calTaxAmt * vat) / 100;
                                    cessamt = (calTaxAmt * cessper) / 100;
                                }
                            }
                            // On-discounted-value structures tax the total after the compounded
                            // discount.
                            if (taxon == "On Discounted Value")
                            {
                                // Example: total 1000, caldiscount 100 and vat 18 give a base of
                                // 900 and calVAT 162. With cessper 1, the cess is 9.
                                if (stax == "Extra")
                                {
                                    calTaxAmt = total - caldiscount;
                                    calVAT = (calTaxAmt * vat) / 100;
                                    cessamt = (calTaxAmt * cessper) / 100;
                                }
                                if (stax == "Inclusive")
                                {
                                    // For an inclusive price, the discount is taken off first, and
                                    // the rest is split into base, tax and cess. Example: total
                                    // 1180, caldiscount 118 and vat 18 give gettt 1062, a base of
                                    // 900 and calVAT 162.
                                    gettt = total - caldiscount;
                                    calTaxAmt = (gettt / (100 + vat + cessper)) * 100;
                                    calVAT = (calTaxAmt * vat) / 100;
                                    cessamt = (calTaxAmt * cessper) / 100;
                                }
                            }
                            // Two-part structures split the tax into vat1 and vat2. The choice of
                            // full or discounted value comes from taxon1, the linked row's TaxOn,
                            // not from taxon.
                            if (taxon == "On Tax")
                            {
                                if (taxon1 == "On Value")
                                {
                                    if (stax == "Extra")
                                    {
                                        // Example: total 1000 with vat1 9 and vat2 9 gives calVAT1
                                        // 90, calVAT2 90 and calVAT 180.
                                        calTaxAmt = total;
                                        calVAT1 = (calTaxAmt * vat1) / 100;
                                        calVAT2 = (calTaxAmt * vat2) / 100;
                                        cessamt = (calTaxAmt * cessper) / 100;
                                        // Each half is rounded to 2 places with banker's rounding
                                        // before the halves are added, so the Tax column equals
                                        // the sum of the two stored component values.
                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                    }
                                    if (stax == "Inclusive")
                                    {
                                        // The base is worked out with the combined rate vat, and
                                        // then each half is applied to it. Example: total 1180
                                        // with vat1 9 and vat2 9 gives a base of 1000 and 90 for
                                        // each half.
                                        calTaxAmt = (total / (100 + vat + cessper)) * 100;
                                        calVAT1 = (calTaxAmt * vat1) / 100;
                                        calVAT2 = (calTaxAmt * vat2) / 100;
                                        cessamt = (calTaxAmt * cessper) / 100;
                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                    }
                                }
                                if (taxon1 == "On Discounted Value")
                                {
                                    if (stax == "Extra")
                                    {
                                        // Example: total 1000 less caldiscount 100 leaves 900.
                                        // Halves at 9 percent give 81 each, so calVAT is 162.
                                        calTaxAmt = total - caldiscount;
                                        calVAT1 = (calTaxAmt * vat1) / 100;
                                        calVAT2 = (calTaxAmt * vat2) / 100;
                                        cessamt = (calTaxAmt * cessper) / 100;
                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                    }
                                    if (stax == "Inclusive")
                                    {
                                        gettt = total - caldiscount;
                                        calTaxAmt = (gettt / (100 + vat + cessper)) * 100;
                                        calVAT1 = (calTaxAmt * vat1) / 100;
                                        calVAT2 = (calTaxAmt * vat2) / 100;
                                        cessamt = (calTaxAmt * cessper) / 100;
                                        // The base is recalculated as the rounded gross minus the
                                        // rounded tax halves and cess, so base + tax + cess adds
                                        // back exactly to the discounted price. Example: with
                                        // gettt 100, halves 7.63 and 7.63, and cess 0, the base is
                                        // 84.74. Only this combination does this step.
                                        calTaxAmt = Math.Round(gettt, 2, MidpointRounding.ToEven) - (Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven) + Math.Round(cessamt, 2, MidpointRounding.ToEven));
                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                    }
                                }
                            }
                            #endregion
                        }
                        #region Total Value
                        // For inclusive lines, the net is rebuilt from its parts, which already
                        // have the discount taken out when the structure is on discounted value.
                        // For extra lines, the discount is subtracted and tax and cess are added
                        // on top.
                        if (stax.Equals("Inclusive"))
                        {
                            // Example: an inclusive line with base 900, calVAT 162 and no cess has
                            // a net of 1062, the same as its discounted price.
                            value = calTaxAmt + calVAT + cessamt;
                            subvalue1 = value.ToString("0.00");
                        }
                        else
                        {
                            // Example: total 1000, caldiscount 100, calVAT 162 and cess 9 give a
                            // net of 1071.
                            value = total - caldiscount + calVAT + cessamt;
                            subvalue1 = value.ToString("0.00");
                        }
                        // Formatting to "0.00" and parsing back rounds the net to 2 places. The
                        // same rounded value feeds the commission calculation.
                        subvalue = Convert.ToDouble(subvalue1);
                        #endregion Total Value

                        // A non-taxable structure moves the base into nontax and zeroes the
                        // taxable amount. The tax already worked out is not cleared by this step.
                        if (Structaxtype.Equals("T-Taxable"))
                        { nontax = 0; }
                        // Example: a base of 900 on a non-taxable structure is stored as
                        // NonTax_Amt 900 and Taxable_Amt 0.
                        if (Structaxtype.Equals("N-NonTaxable"))
                        { nontax = calTaxAmt; calTaxAmt = 0; }

                        // Commission type "A" is a percentage of the net amount including tax. Any
                        // other type uses the pre-tax base (taxable plus non-taxable).
                        if (commpercal == "A")
                        {
                            // Example: a net of 1071 with spcomm 2 gives a commission of 21.42.
                            // With any other commpercal, a base of 900 gives 18.
                            spcommamt = subvalue * spcomm / 100;
                        }
                        else
                        { spcommamt = (calTaxAmt + nontax) * spcomm / 100; }

                        // The edit path overwrites the billed line's cells in place. The row keeps
                        // its S_No and Item_Type, which are not written here.
                        dgvOE["Item_Code", rowIndex].Value = txtCode.Text.Trim();
                        dgvOE["Item_Description", rowIndex].Value = txtDescription.Text.Trim();
                        if (stax.Equals("Inclusive"))
                        {
                            // The inclusive sub-rate is the pre-tax base per unit, rounded to a
                            // whole number because Math.Round is called without a digit count.
                            dgvOE["Sub_Rate", rowIndex].Value = Math.Round((calTaxAmt + nontax) / Convert.ToDouble(numericUpDown3.Value));
                        }
                        else
                        {
                            // The extra-tax sub-rate is the per-unit rate after any alternate-unit
                            // division, formatted with dirbrate decimals. Example: rate 10.5 with
                            // dirbrate 2 shows as "10.50".
                            dgvOE["Sub_Rate", rowIndex].Value = rate.ToString("N" + dirbrate);
                        }
                        dgvOE["Item_Qty", rowIndex].Value = reqqty;
                        if (stax.Equals("Inclusive"))
                        {
                            // Adding calTaxAmt and nontax gives the pre-tax base whether or not
                            // the Structaxtype step moved it into nontax.
                            dgvOE["Sub_Total", rowIndex].Value = Math.Round(calTaxAmt + nontax, 2, MidpointRounding.ToEven);
                        }
                        else
                        {
                            // Math.Round without a mode uses banker's rounding, the same as the
                            // explicit ToEven calls elsewhere.
                            dgvOE["Sub_Total", rowIndex].Value = Math.Round(total, 2);
                        }
                        // Net_Amount is written as a two-decimal string. Example: 1071 shows as
                        // "1071.00".
                        dgvOE["Net_Amount", rowIndex].Value = subvalue.ToString("0.00");
                        if (idisctype == "A - Amount")
                        {
                            if (discount3 == 0)
                            {
                                // Amount discounts are shown as the derived percentage. Example:
                                // discount1 10 with dir 2 is stored as "10.00".
                                dgvOE["Discount_Percentage", rowIndex].Value = discount1.ToString("N" + dir);
                            }
                            else
                            {
                                // The two parts are joined with no separator. For example, 10.00
                                // and 5.00 are stored as "10.005.00".
                                dgvOE["Discount_Percentage", rowIndex].Value = discount1.ToString("N" + dir) + discount3.ToString("N" + dir);
                            }
                        }
                        else { dgvOE["Discount_Percentage", rowIndex].Value = txtDisc.Text.Trim(); }
                        // Discount holds the compounded money amount as a two-decimal string. This
                        // is the cell that the amount-discount matching reads.
                        dgvOE["Discount", rowIndex].Value = caldiscount.ToString("0.00");
                        // Tax, Taxable_Amt and NonTax_Amt are rounded to 2 places with banker's
                        // rounding. Example: 0.125 becomes 0.12.
                        dgvOE["Tax", rowIndex].Value = Math.Round(calVAT, 2, MidpointRounding.ToEven);
                        dgvOE["Taxable_Amt", rowIndex].Value = Math.Round(calTaxAmt, 2, MidpointRounding.ToEven);
                        // Tax_Code stores the structure code read at the start, so the line keeps
                        // the code it was priced with.
                        dgvOE["Tax_Code", rowIndex].Value = taxcode;
                        dgvOE["NonTax_Amt", rowIndex].Value = Math.Round(nontax, 2, MidpointRounding.ToEven);
                        // Item_Rate comes from the itemrateget field. The matching loop compares
                        // this cell with txtRate, so the two need to agree for a later scan to
                        // merge into this line.
                        dgvOE["Item_Rate", rowIndex].Value = itemrateget;
                        // The two component percentages and values are stored only for "On Tax"
                        // structures. Single-rate structures show "NT" in both columns.
                        if (taxon == "On Tax")
                        {
                            // Example: vat1 9 with calVAT1 90.004 stores SGST_Per 9 and SGST_Value
                            // 90.
                            dgvOE["SGST_Per", rowIndex].Value = vat1;
                            dgvOE["SGST_Value", rowIndex].Value = Math.Round(calVAT1, 2, MidpointRounding.ToEven);
                            dgvOE["CGST_Per", rowIndex].Value = vat2;
                            dgvOE["CGST_Value", rowIndex].Value = Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                        }
                        else
                        {
                            // Single-rate lines keep their tax only in the Tax column. Their
                            // component columns get "NT" and "0.00".
                            dgvOE["SGST_Per", rowIndex].Value = "NT";
                            dgvOE["SGST_Value", rowIndex].Value = "0.00";
                            dgvOE["CGST_Per", rowIndex].Value = "NT";
                            dgvOE["CGST_Value", rowIndex].Value = "0.00";
                        }
                        // MRP and INTYPE come from the entry box and the itype field of the
                        // current item. Cess comes from cessper and the cess just worked out.
                        dgvOE["Item_MRP", rowIndex].Value = txtMRP.Text.Trim();
                        dgvOE["INTYPE", rowIndex].Value = itype;

                        dgvOE["CESS_Per", rowIndex].Value = cessper;
                        dgvOE["CESS_Value", rowIndex].Value = Math.Round(cessamt, 2, MidpointRounding.ToEven);
                        dgvOE["Sale_Person", rowIndex].Value = txtSP.Text.Trim();
                        // COMM_Per holds the salesperson rate and COMM_Value the commission as a
                        // two-decimal string.
                        dgvOE["COMM_Per", rowIndex].Value = spcomm;
                        dgvOE["COMM_Value", rowIndex].Value = spcommamt.ToString("0.00");
                        // The purchase cost, supplier and purchase tax values are copied from
                        // labels, so they reflect whatever those labels show for the current item.
                        dgvOE["PurCost_L", rowIndex].Value = lblLPurCost.Text;
                        dgvOE["PurCost_A", rowIndex].Value = lblPurCost.Text;
                        dgvOE["Supplier_Code", rowIndex].Value = lblsuppcode.Text;
                        dgvOE["Pur_Tax", rowIndex].Value = lblPurGST.Text;
                        // S_UOM is the unit chosen in cmbUOM, and the matching loop compares it,
                        // so the same item sold in another unit starts a separate line. M_UOM and
                        // U_C record uom and conversionunit.
                        dgvOE["S_UOM", rowIndex].Value = cmbUOM.Text;
                        dgvOE["M_UOM", rowIndex].Value = uom;
                        dgvOE["U_C", rowIndex].Value = conversionunit;
                        dgvOE["UNIT_TYPE", rowIndex].Value = lblUNITTYPE.Text;

                        // This finds the offer's free line for freeitem. It overwrites rowIndex,
                        // code, quan and billtype with the last match, so the free line, not the
                        // billed line, is the one targeted from here on.
                        foreach (DataGridViewRow free in dgvOE.Rows)
                        {
                            // Every row's Item_Code and Item_Type cells must hold a value here,
                            // because ToString is called on Value directly. If no free line for
                            // freeitem exists, code, quan and billtype are left as they were
                            // before this loop.
                            if (free.Cells["Item_Code"].Value.ToString().Equals(freeitem) && free.Cells["Item_Type"].Value.ToString().Equals("Free"))
                            {
                                rowIndex = free.Index;
                                code = dgvOE["Item_Code", rowIndex].Value.ToString();
                                quan = Convert.ToDouble(dgvOE["Item_Qty", rowIndex].Value.ToString());
                                billtype = dgvOE["Item_Type", rowIndex].Value.ToString();
                            }
                        }
                        // An offer applies only when ifqty is set and not "0". The steps below
                        // also need non-zero billed and fqty.
                        if (!string.IsNullOrEmpty(ifqty) && !(ifqty == "0"))
                        {
                            // If a free line already exists, it is resized or removed. Otherwise a
                            // new free line is appended.
                            if (code == freeitem && billtype == "Free")
                            {
                                // The offer needs both billed and fqty set and non-zero. billed
                                // must also parse as an integer for the division that follows.
                                if (!(billed == "0") && !string.IsNullOrEmpty(billed) && !(fqty == "0") && !string.IsNullOrEmpty(fqty))
                                {
                                    // Only the row count of this lookup is used. The free line's
                                    // description, rate and UOM come from fdescription, frate and
                                    // fuom. When freeitem is not in the item master for this
                                    // POS_Code and Firm, the existing free line is left unchanged.
                                    string freerate = "select Item_Code,Description,Rate from APOS_Item_Master where Item_Code=@Item_Code and POS_Code=@POS_Code and Firm=@Firm";
                                    da = new SqlDataAdapter(freerate, con);
                                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem ?? "");
                                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                    ds = new DataSet();
                                    da.Fill(ds, "APOS_Item_Master");

                                    if (ds.Tables["APOS_Item_Master"].Rows.Count > 0)
                                    {
                                        // The offer count is the number of whole "billed" lots in
                                        // the quantity, using integer division. Example: billed 3,
                                        // fqty 1 and a quantity of 7 give n1 = 2, so 2 free units.
                                        // A fractional quantity is cut down to whole units
                                        // before dividing.
                                        int n1 = Convert.ToInt32(Math.Floor(reqqty)) / Convert.ToInt32(billed);
                                        // When the quantity no longer covers one lot, the free
                                        // line tied to this item through Free_With is removed.
                                        // freewith keeps its earlier value if no row matches.
                                        if (n1 == 0)
                                        {
                                            // The search looks only for the free line whose
                                            // Free_With names the current item. A free line for
                                            // the same offer item that another billed item earned
                                            // is left alone.
                                            foreach (DataGridViewRow del in dgvOE.Rows)
                                            {
                                                if (del.Cells["Item_Type"].Value.ToString().Equals("Free") && del.Cells["Item_Code"].Value.ToString().Equals(freeitem) && del.Cells["Free_With"].Value.ToString().Equals(txtCode.Text.Trim()))
                                                {
                                                    rowIndex = del.Index;
                                                    freewith = dgvOE["Free_With", rowIndex].Value.ToString();
                                                }
                                            }
                                            // RemoveAt uses whatever rowIndex holds, which is the
                                            // matched free line when the loop above found one.
                                            if (txtCode.Text.Trim() == freewith)
                                            {
                                                dgvOE.Rows.RemoveAt(rowIndex);
                                            }
                                        }
                                        else if (Convert.ToDouble(billed) * n1 <= Convert.ToDouble(reqqty))
                                        {

                                            // The free line is rewritten in full with zero money
                                            // and tax fields. It carries the offer item's own UOM
                                            // in both UOM columns and is tied back to the billing
                                            // item through Free_With.
                                            dgvOE["Item_Code", rowIndex].Value = freeitem;
                                            dgvOE["Item_Description", rowIndex].Value = fdescription;
                                            // Sub_Rate shows frate, while every money column on
                                            // the free line is zero.
                                            dgvOE["Sub_Rate", rowIndex].Value = frate;
                                            // Example: fqty 2 with n1 3 gives a free quantity of
                                            // "6".
                                            dgvOE["Item_Qty", rowIndex].Value = (Convert.ToDouble(fqty) * n1).ToString();
                                            dgvOE["Sub_Total", rowIndex].Value = "0";
                                            dgvOE["Net_Amount", rowIndex].Value = "0";
                                            dgvOE["Discount", rowIndex].Value = "0";
                                            dgvOE["Tax", rowIndex].Value = "0";
                                            dgvOE["Taxable_Amt", rowIndex].Value = "0";
                                            // The tax columns of a free line get "NT" or zero,
                                            // whatever the billed item's tax structure is.
                                            dgvOE["Tax_Code", rowIndex].Value = "NT";
                                            dgvOE["Item_Type", rowIndex].Value = "Free";
                                            dgvOE["Free_With", rowIndex].Value = txtCode.Text.Trim();
                                            dgvOE["Item_Rate", rowIndex].Value = "0";
                                            dgvOE["SGST_Per", rowIndex].Value = "NT";
                                            dgvOE["SGST_Value", rowIndex].Value = "0.00";
                                            dgvOE["CGST_Per", rowIndex].Value = "NT";
                                            dgvOE["CGST_Value", rowIndex].Value = "0.00";
                                            dgvOE["Item_MRP", rowIndex].Value = "0.00";
                                            // Every free line gets INTYPE "I" and UNIT_TYPE "MU",
                                            // whatever the billed item's own values are.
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
                                            // Returning here skips RECALCULATE, the serial number
                                            // update and the field reset. The finally block still
                                            // closes the connection.
                                            return;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // No free line exists for this offer yet, so one is appended once
                                // the quantity covers at least one lot of billed units.
                                if (!(billed == "0") && !string.IsNullOrEmpty(billed) && !(fqty == "0") && !string.IsNullOrEmpty(fqty))
                                {
                                    string freerate = "select Item_Code,Description,Rate from APOS_Item_Master where Item_Code=@Item_Code and POS_Code=@POS_Code and Firm=@Firm";
                                    da = new SqlDataAdapter(freerate, con);
                                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem ?? "");
                                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                    ds = new DataSet();
                                    da.Fill(ds, "APOS_Item_Master");

                                    if (ds.Tables["APOS_Item_Master"].Rows.Count > 0)
                                    {
                                        // Example: a quantity of 12 with billed 5 gives n1 2. A
                                        // quantity of 4 gives 0, and nothing is added.
                                        int n1 = Convert.ToInt32(Math.Floor(reqqty)) / Convert.ToInt32(billed);
                                        if (n1 != 0)
                                        {
                                            if (Convert.ToDouble(billed) * n1 <= Convert.ToDouble(reqqty))
                                            {
                                                // The free line is added to the grid's bound
                                                // DataTable, using the DataTable column names rather
                                                // than the grid column names. It takes the current
                                                // txtSNo, which is not advanced before this add.
                                                DataTable list = dgvOE.DataSource as DataTable;
                                                // NewRow gives a row with the table's columns. It
                                                // joins the table, and so the bound grid, only when
                                                // Rows.Add is called.
                                                DataRow dr = list.NewRow();
                                                dr["S_No"] = txtSNo.Text.Trim();
                                                dr["Item_Code"] = freeitem;
                                                dr["Item_Description"] = fdescription;
                                                dr["Rate"] = frate;
                                                // Quantity is stored as text. Example: fqty "1" with
                                                // n1 2 stores "2".
                                                dr["Quantity"] = (Convert.ToDouble(fqty) * n1).ToString();
                                                dr["SubTotal"] = "0";
                                                dr["NetAmount"] = "0";
                                                dr["Discount_Percentage"] = "0";
                                                dr["VAT_Percentage"] = "0";
                                                dr["Discount"] = "0";
                                                dr["VAT"] = "0";
                                                dr["Taxable_Amt"] = "0";
                                                dr["Tax_Code"] = "NT";
                                                dr["Type"] = "Free";
                                                // FreeWith records the code of the item that earned
                                                // the free line.
                                                dr["FreeWith"] = txtCode.Text.Trim();
                                                dr["NonTax_Amt"] = "0.00";
                                                dr["Item_Rate"] = "0.00";
                                                dr["ST"] = "NT";
                                                dr["ST_Value"] = "0.00";
                                                dr["VT"] = "NT";
                                                dr["VT_Value"] = "0.00";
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
                                                // Adding the row to the bound table is what makes it
                                                // appear in dgvOE.
                                                list.Rows.Add(dr);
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

                        // The next serial number is one more than the highest S_No in the grid.
                        // Every S_No cell must parse as an integer, and an empty grid makes Max
                        // throw.
                        totalserialno = dgvOE.Rows.Cast<DataGridViewRow>().Max(r => Convert.ToInt32(r.Cells["S_No"].Value));
                        totalserialno = totalserialno + 1;
                        txtSNo.Text = totalserialno.ToString();
                    }
                    else if (rowIndex == -1)
                    {
                        // The new-line path runs when index is -1 and no billed line matched.
                        rate = Convert.ToDouble(txtRate.Text.Trim());

                        if (lblUNITTYPE.Text.Equals("AU"))
                        {
                            rate = rate / conversionunit;
                        }

                        // New-line path: no existing line matched, so the quantity is taken from
                        // the spinner alone.
                        quantity = Convert.ToDouble(numericUpDown3.Value);

                        // Example: rate 25 and quantity 4 give a total of 100.
                        total = rate * quantity;
                        GETQUANTDISC(Convert.ToDouble(quantity));

                        if (idisctype == "A - Amount")
                        {
                            if (string.IsNullOrEmpty(txtDisc.Text.Trim()))
                            {
                                discount1 = 0; discount3 = 0;
                            }
                            else
                            {
                                if (lid == "True")
                                {
                                    if (txtDisc.Text.Contains("+"))
                                    {
                                        // Example: quantity 2, total 100 and "5+10" give discount1
                                        // = 100 - ((100 - 10) / 100) * 100 = 10 and discount3 10,
                                        // so caldiscount is 10 + 9 = 19.
                                        discount4 = (100 - ((total - (quantity * Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf("+"))))) / total) * 100);

                                        discount1 = discount4;
                                        discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1, txtDisc.Text.Trim().Length - ((txtDisc.Text.Trim().IndexOf("+")) + 1)));

                                        if (string.IsNullOrEmpty(discount3.ToString())) { discount3 = 0; }
                                        else { discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1, txtDisc.Text.Trim().Length - ((txtDisc.Text.Trim().IndexOf("+")) + 1))); }
                                    }
                                    else
                                    {
                                        // Example: quantity 2, total 100 and an amount of 5 per
                                        // unit give 10 percent.
                                        discount4 = (100 - ((total - (quantity * Convert.ToDouble(txtDisc.Text.Trim()))) / total) * 100);

                                        discount1 = Convert.ToDouble(discount4.ToString("N" + dir));
                                        discount3 = 0;
                                    }
                                }
                                else
                                {
                                    if (txtDisc.Text.Contains("+"))
                                    {
                                        // Example: total 400 with "40+5" gives discount1 10 and
                                        // discount3 5, so caldiscount is 40 + 18 = 58.
                                        discount4 = (100 - ((total - Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf("+")))) / total) * 100);

                                        discount1 = discount4;
                                        discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1, txtDisc.Text.Trim().Length - ((txtDisc.Text.Trim().IndexOf("+")) + 1)));

                                        if (string.IsNullOrEmpty(discount3.ToString())) { discount3 = 0; }
                                        else { discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1, txtDisc.Text.Trim().Length - ((txtDisc.Text.Trim().IndexOf("+")) + 1))); }
                                    }
                                    else
                                    {
                                        // Example: total 250 with an amount of 25 gives exactly 10
                                        // percent, which stays 10 after rounding to dir decimals.
                                        discount4 = (100 - ((total - Convert.ToDouble(txtDisc.Text.Trim())) / total) * 100);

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
                                discount1 = 0; discount3 = 0;
                            }
                            else
                            {
                                if (txtDisc.Text.Contains("+"))
                                {
                                    // Example: "10+5" on a total of 200 takes 20 and then 5% of
                                    // 180, which is 9, for a caldiscount of 29.
                                    discount1 = Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf("+")));

                                    discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1, txtDisc.Text.Trim().Length - ((txtDisc.Text.Trim().IndexOf("+")) + 1)));

                                    if (string.IsNullOrEmpty(discount3.ToString())) { discount3 = 0; }
                                    else { discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1, txtDisc.Text.Trim().Length - ((txtDisc.Text.Trim().IndexOf("+")) + 1))); }
                                }
                                else
                                {
                                    // A single percentage is used exactly as typed.
                                    discount1 = Convert.ToDouble(txtDisc.Text.Trim());
                                    discount3 = 0;
                                }
                            }
                        }

                        // Example: total 200 with discount1 10 and discount3 0 gives caldiscount1
                        // 20, caldiscount2 180 and caldiscount 20.
                        caldiscount = 0;
                        caldiscount1 = Convert.ToDouble((total * discount1) / 100);
                        caldiscount2 = Convert.ToDouble(total - caldiscount1);
                        caldiscount = Convert.ToDouble((caldiscount2 * discount3) / 100) + caldiscount1;

                        gettt = 0;
                        // This clearing matters because these fields still hold the previous
                        // scan's tax values.
                        calTaxAmt = calVAT1 = calVAT2 = calVAT = nontax = cessamt = 0;

                        if (cumtype == "Percentage")
                        {
                            #region Taxcal

                            // The tax blocks here repeat those of the edit path, and they give the
                            // same figures for the same total, discount and rates.
                            if (taxon == "On Value")
                            {
                                if (stax == "Extra")
                                {
                                    calTaxAmt = total;
                                    calVAT = (total * vat) / 100;
                                    cessamt = (calTaxAmt * cessper) / 100;
                                }
                                if (stax == "Inclusive")
                                {
                                    // Example: total 112 with vat 12 and no cess gives a base of
                                    // 100 and calVAT 12.
                                    calTaxAmt = (total / (100 + vat + cessper)) * 100;
                                    calVAT = (calTaxAmt * vat) / 100;
                                    cessamt = (calTaxAmt * cessper) / 100;
                                }
                            }
                            if (taxon == "On Discounted Value")
                            {
                                if (stax == "Extra")
                                {
                                    calTaxAmt = total - caldiscount;
                                    calVAT = (calTaxAmt * vat) / 100;
                                    cessamt = (calTaxAmt * cessper) / 100;
                                }
                                if (stax == "Inclusive")
                                {
                                    gettt = total - caldiscount;
                                    // Example: total 590, caldiscount 59 and vat 18 give gettt
                                    // 531, a base of 450 and calVAT 81.
                                    calTaxAmt = (gettt / (100 + vat + cessper)) * 100;
                                    calVAT = (calTaxAmt * vat) / 100;
                                    cessamt = (calTaxAmt * cessper) / 100;
                                }
                            }
                            // The two-part blocks again take the base rule from taxon1 and apply
                            // vat1 and vat2 separately.
                            if (taxon == "On Tax")
                            {
                                if (taxon1 == "On Value")
                                {
                                    if (stax == "Extra")
                                    {
                                        calTaxAmt = total;
                                        calVAT1 = (calTaxAmt * vat1) / 100;
                                        calVAT2 = (calTaxAmt * vat2) / 100;
                                        cessamt = (calTaxAmt * cessper) / 100;
                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                    }
                                    if (stax == "Inclusive")
                                    {
                                        // Example: total 590 with vat1 9 and vat2 9 gives a base
                                        // of 500 and 45 for each half.
                                        calTaxAmt = (total / (100 + vat + cessper)) * 100;
                                        calVAT1 = (calTaxAmt * vat1) / 100;
                                        calVAT2 = (calTaxAmt * vat2) / 100;
                                        cessamt = (calTaxAmt * cessper) / 100;
                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                    }
                                }
                                if (taxon1 == "On Discounted Value")
                                {
                                    if (stax == "Extra")
                                    {
                                        calTaxAmt = total - caldiscount;
                                        calVAT1 = (calTaxAmt * vat1) / 100;
                                        calVAT2 = (calTaxAmt * vat2) / 100;
                                        cessamt = (calTaxAmt * cessper) / 100;
                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                    }
                                    if (stax == "Inclusive")
                                    {
                                        gettt = total - caldiscount;
                                        calTaxAmt = (gettt / (100 + vat + cessper)) * 100;
                                        calVAT1 = (calTaxAmt * vat1) / 100;
                                        calVAT2 = (calTaxAmt * vat2) / 100;
                                        cessamt = (calTaxAmt * cessper) / 100;
                                        // Example: gettt 1062 with halves of 81 each and no cess
                                        // gives a base of 1062 - 162 = 900.
                                        calTaxAmt = Math.Round(gettt, 2, MidpointRounding.ToEven) - (Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven) + Math.Round(cessamt, 2, MidpointRounding.ToEven));
                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                    }
                                }
                            }
                            #endregion
                        }
                        #region Total Value
                        if (stax.Equals("Inclusive"))
                        {
                            value = calTaxAmt + calVAT + cessamt;
                            subvalue1 = value.ToString("0.00");
                        }
                        else
                        {
                            value = total - caldiscount + calVAT + cessamt;
                            subvalue1 = value.ToString("0.00");
                        }
                        // Formatting and parsing both use the current culture, so the round trip
                        // returns the two-decimal value. Example: 1070.996 becomes "1071.00" and
                        // then 1071.
                        subvalue = Convert.ToDouble(subvalue1);
                        #endregion Total Value

                        if (Structaxtype.Equals("T-Taxable"))
                        { nontax = 0; }
                        if (Structaxtype.Equals("N-NonTaxable"))
                        { nontax = calTaxAmt; calTaxAmt = 0; }

                        if (commpercal == "A")
                        {
                            spcommamt = subvalue * spcomm / 100;
                        }
                        else
                        { spcommamt = (calTaxAmt + nontax) * spcomm / 100; }

                        // The new billed line is appended to the grid's bound DataTable.
                        // dgvOE.DataSource must be a DataTable, or list will be null.
                        DataTable list = dgvOE.DataSource as DataTable;
                        // Each column name set below must exist in the DataTable. A missing name
                        // throws before the row is added, and the general handler shows it.
                        DataRow dr = list.NewRow();
                        // The new line takes the serial number currently shown in txtSNo.
                        dr["S_No"] = txtSNo.Text.Trim();
                        dr["Item_Code"] = txtCode.Text.Trim();
                        dr["Item_Description"] = txtDescription.Text.Trim();
                        if (stax.Equals("Inclusive"))
                        {
                            // As in the update path, the inclusive rate is the base per unit
                            // rounded to a whole number. The extra-tax rate keeps the typed text,
                            // not the per-unit alternate-unit rate.
                            dr["Rate"] = Math.Round((calTaxAmt + nontax) / Convert.ToDouble(numericUpDown3.Value));
                        }
                        else
                        {
                            dr["Rate"] = txtRate.Text.Trim();
                        }
                        // Quantity stores the spinner's decimal value directly, while free lines
                        // store their quantity as text.
                        dr["Quantity"] = numericUpDown3.Value;
                        if (stax.Equals("Inclusive"))
                        {
                            // Example: a base of 450 with no non-taxable part stores 450 as
                            // SubTotal.
                            dr["SubTotal"] = Math.Round(calTaxAmt + nontax, 2, MidpointRounding.ToEven);
                        }
                        else
                        {
                            dr["SubTotal"] = Math.Round(total, 2);
                        }
                        dr["NetAmount"] = subvalue.ToString("0.00");

                        if (idisctype == "A - Amount")
                        {
                            if (discount3 == 0)
                            {
                                // Example: an amount of 25 on a total of 250 is stored as "10.00"
                                // with dir 2.
                                dr["Discount_Percentage"] = discount1.ToString("N" + dir);
                            }
                            else
                            {
                                dr["Discount_Percentage"] = discount1.ToString("N" + dir) + discount3.ToString("N" + dir);
                            }
                        }
                        else { dr["Discount_Percentage"] = txtDisc.Text.Trim(); }

                        // Only new billed lines record the combined VAT percentage.
                        dr["VAT_Percentage"] = vat.ToString("0.00");
                        dr["Discount"] = caldiscount.ToString("0.00");
                        // VAT holds the rounded tax. For two-part lines this is already the sum of
                        // the rounded halves.
                        dr["VAT"] = Math.Round(calVAT, 2, MidpointRounding.ToEven);
                        dr["Taxable_Amt"] = Math.Round(calTaxAmt, 2, MidpointRounding.ToEven);
                        dr["Tax_Code"] = taxcode;
                        // Type "Billed" is what the matching loop looks for, so a later scan of
                        // the same item with the same details merges into this line.
                        dr["Type"] = "Billed";
                        dr["NonTax_Amt"] = Math.Round(nontax, 2, MidpointRounding.ToEven);
                        dr["Item_Rate"] = itemrateget;
                        if (taxon == "On Tax")
                        {
                            // ST and VT store the two component rates, and ST_Value and VT_Value
                            // their rounded amounts.
                            dr["ST"] = vat1;
                            dr["ST_Value"] = Math.Round(calVAT1, 2, MidpointRounding.ToEven);
                            dr["VT"] = vat2;
                            dr["VT_Value"] = Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                        }
                        else
                        {
                            dr["ST"] = "NT";
                            dr["ST_Value"] = "0.00";
                            dr["VT"] = "NT";
                            dr["VT_Value"] = "0.00";
                        }
                        dr["MRP"] = txtMRP.Text.Trim();
                        dr["ITYPE"] = itype;

                        dr["CessPer"] = cessper;
                        dr["CessAmt"] = Math.Round(cessamt, 2, MidpointRounding.ToEven);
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
                        // The serial number is advanced straight after the billed line, so a free
                        // line added next gets the following number.
                        list.Rows.Add(dr);
                        // Example: with lines numbered 1 to 4 after the add, txtSNo becomes 5.
                        totalserialno = dgvOE.Rows.Cast<DataGridViewRow>().Max(r => Convert.ToInt32(r.Cells["S_No"].Value));
                        totalserialno = totalserialno + 1;
                        txtSNo.Text = totalserialno.ToString();

                        // A new line can only start an offer line. Nothing is removed here,
                        // because no free line can belong to a line that did not exist before.
                        if (!string.IsNullOrEmpty(ifqty) && !(ifqty == "0") && !(billed == "0") && !string.IsNullOrEmpty(billed) && !(fqty == "0") && !string.IsNullOrEmpty(fqty))
                        {
                            // Here no existing free line needs to be searched for, so all the
                            // offer conditions are tested together.
                            string freerate = "select Item_Code,Description,Rate from APOS_Item_Master where Item_Code=@Item_Code and POS_Code=@POS_Code and Firm=@Firm";
                            da = new SqlDataAdapter(freerate, con);
                            da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem ?? "");
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            ds = new DataSet();
                            da.Fill(ds, "APOS_Item_Master");

                            if (ds.Tables["APOS_Item_Master"].Rows.Count > 0)
                            {
                                // Example: a spinner value of 10 with billed 4 gives n1 = 2. A
                                // value of 3 gives 0, and no free line is added.
                                int n1 = Convert.ToInt32(Math.Floor(numericUpDown3.Value)) / Convert.ToInt32(billed);
                                if (n1 != 0)
                                {
                                    if (Convert.ToDouble(billed) * n1 <= Convert.ToDouble(numericUpDown3.Value))
                                    {
                                        // The free line is added to the same bound table as the
                                        // billed line just added.
                                        list = dgvOE.DataSource as DataTable;
                                        dr = list.NewRow();
                                        dr["S_No"] = txtSNo.Text.Trim();
                                        dr["Item_Code"] = freeitem;
                                        dr["Item_Description"] = fdescription;
                                        dr["Rate"] = frate;
                                        dr["Quantity"] = (Convert.ToDouble(fqty) * n1).ToString();
                                        dr["SubTotal"] = "0";
                                        dr["NetAmount"] = "0";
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
                                        dr["ST"] = "NT";
                                        dr["ST_Value"] = "0.00";
                                        dr["VT"] = "NT";
                                        dr["VT_Value"] = "0.00";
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
                                        list.Rows.Add(dr);
                                    }
                                    else
                                    {
                                        return;
                                    }
                                }
                            }
                        }

                        // The serial number is computed again so that it also counts the free line
                        // when one was added.
                        totalserialno = dgvOE.Rows.Cast<DataGridViewRow>().Max(r => Convert.ToInt32(r.Cells["S_No"].Value));
                        totalserialno = totalserialno + 1;
                        txtSNo.Text = totalserialno.ToString();
                    }
                    else
                    {
                        // Merge path: the new quantity is added to the matched line's quantity
                        // (quan), and the whole line is priced again at the combined quantity.
                        // Example: 2 on the grid plus 3 scanned gives 5.
                        double reqquan = Convert.ToDouble(numericUpDown3.Value) + quan;
                        // The rate comes from txtRate, which matched the line's Item_Rate during
                        // the search.
                        rate = Convert.ToDouble(txtRate.Text.Trim());

                        if (lblUNITTYPE.Text.Equals("AU"))
                        {
                            rate = rate / conversionunit;
                        }

                        // Example: rate 10 and a combined quantity of 5 give a total of 50.
                        total = rate * Convert.ToDouble(reqquan);
                        // Quantity discounts are looked up for the combined quantity, not the
                        // scanned amount alone.
                        GETQUANTDISC(Convert.ToDouble(reqquan));

                        if (idisctype == "A - Amount")
                        {
                            if (string.IsNullOrEmpty(txtDisc.Text.Trim()))
                            {
                                discount1 = 0; discount3 = 0;
                            }
                            else
                            {
                                if (lid == "True")
                                {
                                    if (txtDisc.Text.Contains("+"))
                                    {
                                        // Example: combined quantity 5, total 50 and "2+10" give
                                        // discount1 = 100 - ((50 - 10) / 50) * 100 = 20 and
                                        // discount3 10, so caldiscount is 10 + 4 = 14.
                                        discount4 = ((100 - ((total - (Convert.ToDouble(reqquan) * Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf("+"))))) / total) * 100));

                                        discount1 = discount4;
                                        discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1, txtDisc.Text.Trim().Length - ((txtDisc.Text.Trim().IndexOf("+")) + 1)));

                                        if (string.IsNullOrEmpty(discount3.ToString())) { discount3 = 0; }
                                        else { discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1, txtDisc.Text.Trim().Length - ((txtDisc.Text.Trim().IndexOf("+")) + 1))); }
                                    }
                                    else
                                    {
                                        // Per-unit amounts scale with the combined quantity.
                                        // Example: 5 units totalling 50 with 1 off each give 10
                                        // percent.
                                        discount4 = ((100 - ((total - ((Convert.ToDouble(reqquan) * Convert.ToDouble(txtDisc.Text.Trim())))) / total) * 100));

                                        discount1 = Convert.ToDouble(discount4.ToString("N" + dir));
                                        discount3 = 0;
                                    }
                                }
                                else
                                {
                                    if (txtDisc.Text.Contains("+"))
                                    {
                                        // A line-level amount stays fixed while the quantity
                                        // grows, so its percentage falls. Example: 20 off a total
                                        // of 100 is 20 percent, and after merging to a total of
                                        // 200 it is 10 percent.
                                        discount4 = ((100 - ((total - Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf("+")))) / total) * 100));

                                        discount1 = discount4;
                                        discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1, txtDisc.Text.Trim().Length - ((txtDisc.Text.Trim().IndexOf("+")) + 1)));

                                        if (string.IsNullOrEmpty(discount3.ToString())) { discount3 = 0; }
                                        else { discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1, txtDisc.Text.Trim().Length - ((txtDisc.Text.Trim().IndexOf("+")) + 1))); }
                                    }
                                    else
                                    {
                                        discount4 = (100 - ((total - Convert.ToDouble(txtDisc.Text.Trim())) / total) * 100);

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
                                discount1 = 0; discount3 = 0;
                            }
                            else
                            {
                                if (txtDisc.Text.Contains("+"))
                                {
                                    // Percentage discounts apply to the whole combined total.
                                    // Example: "10+5" on 500 takes 50 and then 22.5, so
                                    // caldiscount is 72.5.
                                    discount1 = Convert.ToDouble(txtDisc.Text.Trim().Substring(0, txtDisc.Text.Trim().IndexOf("+")));

                                    discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1, txtDisc.Text.Trim().Length - ((txtDisc.Text.Trim().IndexOf("+")) + 1)));

                                    if (string.IsNullOrEmpty(discount3.ToString())) { discount3 = 0; }
                                    else { discount3 = Convert.ToDouble(txtDisc.Text.Trim().Substring(txtDisc.Text.Trim().IndexOf("+") + 1, txtDisc.Text.Trim().Length - ((txtDisc.Text.Trim().IndexOf("+")) + 1))); }
                                }
                                else
                                {
                                    discount1 = Convert.ToDouble(txtDisc.Text.Trim());
                                    discount3 = 0;
                                }
                            }
                        }

                        // The discount is worked out again from the new combined total, and it
                        // replaces the amount stored on the grid.
                        caldiscount = 0;
                        caldiscount1 = Convert.ToDouble((total * discount1) / 100);
                        caldiscount2 = Convert.ToDouble(total - caldiscount1);
                        caldiscount = Convert.ToDouble((caldiscount2 * discount3) / 100) + caldiscount1;

                        gettt = 0;
                        calTaxAmt = calVAT1 = calVAT2 = calVAT = nontax = cessamt = 0;
                        // The tax blocks repeat those of the other two paths, applied to the
                        // combined total.
                        if (cumtype == "Percentage")
                        {
                            #region Taxcal

                            if (taxon == "On Value")
                            {
                                if (stax == "Extra")
                                {
                                    calTaxAmt = total;
                                    calVAT = (total * vat) / 100;
                                    cessamt = (calTaxAmt * cessper) / 100;
                                }
                                if (stax == "Inclusive")
                                {
                                    // Example: total 560 with vat 12 and no cess gives a base of
                                    // 500 and calVAT 60.
                                    calTaxAmt = (total / (100 + vat + cessper)) * 100;
                                    calVAT = (calTaxAmt * vat) / 100;
                                    cessamt = (calTaxAmt * cessper) / 100;
                                }
                            }
                            if (taxon == "On Discounted Value")
                            {
                                if (stax == "Extra")
                                {
                                    calTaxAmt = total - caldiscount;
                                    calVAT = (calTaxAmt * vat) / 100;
                                    cessamt = (calTaxAmt * cessper) / 100;
                                }
                                if (stax == "Inclusive")
                                {
                                    // Example: total 1000, caldiscount 72.5 and vat 18 leave gettt
                                    // 927.5 and a base of about 786.02.
                                    gettt = total - caldiscount;
                                    calTaxAmt = (gettt / (100 + vat + cessper)) * 100;
                                    calVAT = (calTaxAmt * vat) / 100;
                                    cessamt = (calTaxAmt * cessper) / 100;
                                }
                            }
                            if (taxon == "On Tax")
                            {
                                if (taxon1 == "On Value")
                                {
                                    if (stax == "Extra")
                                    {
                                        calTaxAmt = total;
                                        calVAT1 = (calTaxAmt * vat1) / 100;
                                        calVAT2 = (calTaxAmt * vat2) / 100;
                                        cessamt = (calTaxAmt * cessper) / 100;
                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                    }
                                    if (stax == "Inclusive")
                                    {
                                        calTaxAmt = (total / (100 + vat + cessper)) * 100;
                                        calVAT1 = (calTaxAmt * vat1) / 100;
                                        calVAT2 = (calTaxAmt * vat2) / 100;
                                        cessamt = (calTaxAmt * cessper) / 100;
                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                    }
                                }
                                if (taxon1 == "On Discounted Value")
                                {
                                    if (stax == "Extra")
                                    {
                                        calTaxAmt = total - caldiscount;
                                        calVAT1 = (calTaxAmt * vat1) / 100;
                                        calVAT2 = (calTaxAmt * vat2) / 100;
                                        cessamt = (calTaxAmt * cessper) / 100;
                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                    }
                                    if (stax == "Inclusive")
                                    {
                                        gettt = total - caldiscount;
                                        calTaxAmt = (gettt / (100 + vat + cessper)) * 100;
                                        calVAT1 = (calTaxAmt * vat1) / 100;
                                        calVAT2 = (calTaxAmt * vat2) / 100;
                                        cessamt = (calTaxAmt * cessper) / 100;
                                        calTaxAmt = Math.Round(gettt, 2, MidpointRounding.ToEven) - (Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven) + Math.Round(cessamt, 2, MidpointRounding.ToEven));
                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                    }
                                }
                            }
                            #endregion
                        }
                        #region Total Value
                        if (stax.Equals("Inclusive"))
                        {
                            value = calTaxAmt + calVAT + cessamt;
                            subvalue1 = value.ToString("0.00");
                        }
                        else
                        {
                            value = total - caldiscount + calVAT + cessamt;
                            subvalue1 = value.ToString("0.00");
                        }
                        // subvalue is the rounded net for the whole combined line, and the
                        // commission below is based on it.
                        subvalue = Convert.ToDouble(subvalue1);
                        #endregion Total Value

                        if (Structaxtype.Equals("T-Taxable"))
                        { nontax = 0; }
                        if (Structaxtype.Equals("N-NonTaxable"))
                        { nontax = calTaxAmt; calTaxAmt = 0; }

                        if (commpercal == "A")
                        {
                            spcommamt = subvalue * spcomm / 100;
                        }
                        else
                        { spcommamt = (calTaxAmt + nontax) * spcomm / 100; }

                        // The matched billed line is overwritten in place at rowIndex and keeps
                        // its S_No and Item_Type.
                        dgvOE["Item_Code", rowIndex].Value = txtCode.Text.Trim();
                        dgvOE["Item_Description", rowIndex].Value = txtDescription.Text.Trim();
                        if (stax.Equals("Inclusive"))
                        {
                            // The inclusive sub-rate here divides by the combined quantity,
                            // matching the Item_Qty written below.
                            dgvOE["Sub_Rate", rowIndex].Value = Math.Round((calTaxAmt + nontax) / Convert.ToDouble(reqquan));
                        }
                        else
                        {
                            dgvOE["Sub_Rate", rowIndex].Value = rate.ToString("N" + dirbrate);
                        }
                        // Item_Qty now holds the combined quantity, so a later merge adds to this
                        // figure.
                        dgvOE["Item_Qty", rowIndex].Value = reqquan;
                        if (stax.Equals("Inclusive"))
                        {
                            dgvOE["Sub_Total", rowIndex].Value = Math.Round(calTaxAmt + nontax, 2, MidpointRounding.ToEven);
                        }
                        else
                        {
                            // For an extra-tax line, Sub_Total is the combined quantity times the
                            // rate, rounded to 2 places.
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
                        else { dgvOE["Discount_Percentage", rowIndex].Value = txtDisc.Text.Trim(); }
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

                        // This is the same free-line search as in the edit path. Afterwards
                        // rowIndex points to the last free line for freeitem, if there is one.
                        foreach (DataGridViewRow free in dgvOE.Rows)
                        {
                            if (free.Cells["Item_Code"].Value.ToString().Equals(freeitem) && free.Cells["Item_Type"].Value.ToString().Equals("Free"))
                            {
                                rowIndex = free.Index;
                                code = dgvOE["Item_Code", rowIndex].Value.ToString();
                                quan = Convert.ToDouble(dgvOE["Item_Qty", rowIndex].Value.ToString());
                                billtype = dgvOE["Item_Type", rowIndex].Value.ToString();
                            }
                        }
                        // The offer is worked out again on the combined quantity, so each scan of
                        // the same item can raise the free quantity.
                        if (!string.IsNullOrEmpty(ifqty) && !(ifqty == "0"))
                        {
                            if (code == freeitem && billtype == "Free")
                            {
                                if (!(billed == "0") && !string.IsNullOrEmpty(billed) && !(fqty == "0") && !string.IsNullOrEmpty(fqty))
                                {
                                    string freerate = "select Item_Code,Description,Rate from APOS_Item_Master where Item_Code=@Item_Code and POS_Code=@POS_Code and Firm=@Firm";
                                    da = new SqlDataAdapter(freerate, con);
                                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem ?? "");
                                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                    ds = new DataSet();
                                    da.Fill(ds, "APOS_Item_Master");

                                    if (ds.Tables["APOS_Item_Master"].Rows.Count > 0)
                                    {
                                        // The offer is recalculated on the combined quantity, so
                                        // an existing free line grows, shrinks or is removed to
                                        // match.
                                        int n1 = Convert.ToInt32(Math.Floor(reqquan)) / Convert.ToInt32(billed);

                                        // Example: with billed 5, a combined quantity of 4 gives
                                        // n1 0, and the free line tied to this item is removed.
                                        if (n1 == 0)
                                        {
                                            foreach (DataGridViewRow del in dgvOE.Rows)
                                            {
                                                if (del.Cells["Item_Type"].Value.ToString().Equals("Free") && del.Cells["Item_Code"].Value.ToString().Equals(freeitem) && del.Cells["Free_With"].Value.ToString().Equals(txtCode.Text.Trim()))
                                                {
                                                    rowIndex = del.Index;
                                                    freewith = dgvOE["Free_With", rowIndex].Value.ToString();
                                                }
                                            }
                                            if (txtCode.Text.Trim() == freewith)
                                            {
                                                dgvOE.Rows.RemoveAt(rowIndex);
                                            }
                                        }
                                        else if (Convert.ToDouble(billed) * n1 <= Convert.ToDouble(reqquan))
                                        {
                                            // Example: billed 5, fqty 1 and a combined quantity of
                                            // 11 give n1 2, so the free line's quantity becomes
                                            // "2".
                                            dgvOE["Item_Code", rowIndex].Value = freeitem;
                                            dgvOE["Item_Description", rowIndex].Value = fdescription;
                                            dgvOE["Sub_Rate", rowIndex].Value = frate;
                                            dgvOE["Item_Qty", rowIndex].Value = (Convert.ToDouble(fqty) * n1).ToString();
                                            dgvOE["Sub_Total", rowIndex].Value = "0";
                                            dgvOE["Net_Amount", rowIndex].Value = "0";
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
                                            return;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // No free line exists yet, so one is added when the combined
                                // quantity first reaches a full lot. Example: 3 on the grid plus 2
                                // scanned with billed 5 gives n1 1.
                                if (!(billed == "0") && !string.IsNullOrEmpty(billed) && !(fqty == "0") && !string.IsNullOrEmpty(fqty))
                                {
                                    string freerate = "select Item_Code,Description,Rate from APOS_Item_Master where Item_Code=@Item_Code and POS_Code=@POS_Code and Firm=@Firm";
                                    da = new SqlDataAdapter(freerate, con);
                                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem ?? "");
                                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                    ds = new DataSet();
                                    da.Fill(ds, "APOS_Item_Master");

                                    if (ds.Tables["APOS_Item_Master"].Rows.Count > 0)
                                    {
                                        int n1 = Convert.ToInt32(Math.Floor(reqquan)) / Convert.ToInt32(billed);
                                        if (n1 != 0)
                                        {
                                            if (Convert.ToDouble(billed) * n1 <= Convert.ToDouble(reqquan))
                                            {
                                                // The free line is appended to the same bound table
                                                // and takes the current txtSNo.
                                                DataTable list = dgvOE.DataSource as DataTable;
                                                DataRow dr = list.NewRow();
                                                dr["S_No"] = txtSNo.Text.Trim();
                                                dr["Item_Code"] = freeitem;
                                                dr["Item_Description"] = fdescription;
                                                dr["Rate"] = frate;
                                                dr["Quantity"] = (Convert.ToDouble(fqty) * n1).ToString();
                                                dr["SubTotal"] = "0";
                                                dr["NetAmount"] = "0";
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
                                                dr["ST"] = "NT";
                                                dr["ST_Value"] = "0.00";
                                                dr["VT"] = "NT";
                                                dr["VT_Value"] = "0.00";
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
                                                list.Rows.Add(dr);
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

                        // The serial number is recomputed from the grid after any free line was
                        // added or removed.
                        totalserialno = dgvOE.Rows.Cast<DataGridViewRow>().Max(r => Convert.ToInt32(r.Cells["S_No"].Value));
                        totalserialno = totalserialno + 1;
                        txtSNo.Text = totalserialno.ToString();
                    }
                }
                // RECALCULATE runs only after the line work completes without returning early.
                RECALCULATE();

                // The entry fields are cleared for the next scan. The discount goes back to "0" so
                // the zero-discount matching applies. freeitem and index are reset so that offer
                // and edit state do not carry over to the next item.
                txtCode.Text = "";
                // Clearing the description, rate and MRP means these fields must be filled again
                // before the next call.
                txtDescription.Text = "";
                txtRate.Text = "";
                // The spinner goes back to 1. This value must lie within the spinner's Minimum and
                // Maximum, or setting it throws.
                numericUpDown3.Value = 1;
                txtMRP.Text = "";
                txtSP.Text = "";
                txtDisc.Text = "0";
                freeitem = ""; index = -1;

                // The item picture is cleared along with the text fields.
                PRODUCTPIC.Image = null;

                // The last row is selected and the grid scrolls by one row so the newest line
                // stays in view. The scroll step is skipped for a single row.
                if (dgvOE.Rows.Count > 0)
                {
                    // lastrow is the grid's last row. After an edit or merge, the selection still
                    // moves to the end rather than to the changed line.
                    int lastrow = dgvOE.Rows.Count - 1;
                    this.dgvOE.Rows[lastrow].Selected = true;
                    // Setting CurrentCell to the S_No cell also makes the last line the grid's
                    // current row.
                    dgvOE.CurrentCell = this.dgvOE.Rows[lastrow].Cells["S_No"];
                    // Example: if row 5 is the first one shown, it becomes row 6.
                    if (dgvOE.Rows.Count > 1)
                        dgvOE.FirstDisplayedScrollingRowIndex = dgvOE.FirstDisplayedScrollingRowIndex + 1;
                }
                // Focus returns to the code box so the next scan can be entered directly.
                txtCode.Focus();
                // This return still runs the finally block.
                return;
            }
            catch (SqlException ex)
            {
                // SQL errors are caught first so they get their own caption. Any changes written
                // to the grid before the failure stay in place.
                MessageBox.Show(ex.Message, "Error 5208", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                // Any other exception, such as a format error from a non-numeric rate or discount,
                // is shown with its message, and the method ends.
                MessageBox.Show(ex.Message, "Error 5212", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The connection is closed whether the method completes, returns early or fails.
                con.Close();
            }
        }
    }
    #endregion
}
