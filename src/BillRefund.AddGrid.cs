/*
 * Prices an item line into the bill grid, and keeps the bill grid, the refund grid, their totals
 * and the entry controls in step as the user adds, edits and removes refund items. GetVAT reads
 * the item's tax structure from APOS_Tax_Structure into shared fields such as taxon, taxon1, stax,
 * cumtype, Structaxtype, vat, vat1 and vat2. ADDGRID reads those fields, together with quantity,
 * rate, discpercentage, cessper and rowIndex, so GetVAT has to run first for the current item.
 * ADDGRID computes discount, taxable value, tax, cess and net, writes them into the dgvBILL row,
 * re-sums the whole grid into the O-prefixed bill totals and applies the configured rounding to
 * the net. Deleting a refund row through its row header puts its quantity and amount back into the
 * matching bill row and recomputes both sets of totals, while the other handlers gate keyboard
 * input, switch between item and whole-bill refund modes and move focus.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

using System.Drawing.Printing;
using CrystalDecisions.Shared;

namespace POS
{
    public partial class BillRefund : Form
    {

        /// <summary>
        /// Computes one line from the shared fields, writes it into dgvBILL at rowIndex, then
        /// rebuilds the bill totals from every grid row. Any exception, including a null cell met
        /// while copying or summing, is shown in a message box and leaves the row and totals partly
        /// updated. The finally block closes the shared connection either way.
        /// </summary>
        public void ADDGRID()
        {
            try
            {

                // Gross line value before discount and tax. For example, quantity 3 at rate 12.50
                // gives 37.50, and every later amount in this method is derived from it.
                double rowamount = quantity * rate;
                double disamt = (rowamount * discpercentage) / 100;
                double reducedamt = rowamount - disamt;
                double vatamount = (reducedamt * vatpercentage) / 100;
                if(vatamount==0)
                {
                    nontax = reducedamt;
                    reducedamt = 0;
                }
                else
                {
                    nontax = 0;
                }
                // discount1 is a first-stage percentage taken off the gross value and discount3 is
                // a second-stage percentage taken off what remains. A plain number sets only
                // discount1 and leaves discount3 at zero.
                if (string.IsNullOrEmpty(discpercentage.ToString()))
                {
                    discount1 = 0;
                    discount3 = 0;
                }
                else if (discpercentage.ToString().Contains("+"))
                {
                    // Text that holds a plus sign is split around it into the two stage
                    // percentages. For example, the text 10+5 gives discount1 10 and discount3 5.
                    discount1 = Convert.ToDouble(discpercentage.ToString().Substring(0, discpercentage.ToString().IndexOf("+")));
                    discount3 = Convert.ToDouble(discpercentage.ToString().Substring(discpercentage.ToString().IndexOf("+") + 1));
                    if (string.IsNullOrEmpty(discount3.ToString()))
                    {
                        discount3 = 0;
                    }
                    else
                    {
                        discount3 = Convert.ToDouble(discpercentage.ToString().Substring(discpercentage.ToString().IndexOf("+") + 1));
                    }
                }
                else
                {
                    discount1 = Convert.ToDouble(discpercentage.ToString());
                    discount3 = 0;
                }
                double disamoun = 0;

                // The two stages compound rather than add. For example, gross 200 with stages 10
                // and 5 takes 20 first, then 5 percent of the remaining 180, which is 9, so
                // disamoun is 29 and not 30.
                caldiscount1 = Convert.ToDouble((rowamount * discount1) / 100);

                caldiscount2 = Convert.ToDouble((rowamount - caldiscount1));


                disamoun = Convert.ToDouble((caldiscount2 * discount3) / 100) + caldiscount1;

                // These are cleared before the branches, so a cumtype other than Percentage, or a
                // taxon that matches no branch, leaves tax and cess at zero for this line.
                calTaxAmt = 0;
                calVAT = 0;
                gettt = 0;
                nontax = 0;
                cessamt = 0;
                if (cumtype == "Percentage")
                {
                    // On Value taxes the gross amount, so the discount does not reduce the taxable
                    // base in this branch.
                    if (taxon == "On Value")
                    {
                        if (stax == "Extra")
                        {
                            calTaxAmt = rowamount;
                            calVAT = (rowamount * vat) / 100;
                            cessamt = (rowamount * cessper) / 100;
                        }

                        if (stax == "Inclusive")
                        {
                            // Inclusive pricing backs tax and cess out of a price that already
                            // contains them by dividing by 100 plus both rates. For example, 118
                            // with vat 18 and no cess gives a taxable 100 and calVAT 18.
                            calTaxAmt = (rowamount / (100 + vat+cessper)) * 100;
                            calVAT = (calTaxAmt * vat) / 100;
                            cessamt = (calTaxAmt * cessper) / 100;
                        }
                    }

                    // On Discounted Value uses the gross less the compounded discount as the base,
                    // for both Extra and Inclusive pricing.
                    if (taxon == "On Discounted Value")
                    {
                        if (stax == "Extra")
                        {
                            calTaxAmt = rowamount - disamoun;
                            calVAT = (calTaxAmt * vat) / 100;
                            cessamt = (calTaxAmt * cessper) / 100;
                        }

                        if (stax == "Inclusive")
                        {
                            gettt = rowamount - disamoun;
                            calTaxAmt = (gettt / (100 + vat+cessper)) * 100;
                            calVAT = (calTaxAmt * vat) / 100;
                            cessamt = (calTaxAmt * cessper) / 100;
                        }

                    }

                    // On Tax is a composite structure: GetVAT takes vat1 from the linked structure
                    // row and vat2 from the main row, vat is their sum, and taxon1 from the linked
                    // row chooses the base.
                    if (taxon == "On Tax")
                    {
                        if (taxon1 == "On Value")
                        {
                            if (stax == "Extra")
                            {
                                calTaxAmt = rowamount;
                                calVAT = (rowamount * vat) / 100;
                                // The component amounts are kept separately for the component
                                // columns, while calVAT applies the combined rate in one step.
                                calVAT1 = (calTaxAmt * vat1) / 100;
                                calVAT2 = (calTaxAmt * vat2) / 100;
                                cessamt = (calTaxAmt * cessper) / 100;
                            }

                            if (stax == "Inclusive")
                            {
                                calTaxAmt = (rowamount / (100 + vat+cessper)) * 100;
                                calVAT = (calTaxAmt * vat) / 100;
                                calVAT1 = (calTaxAmt * vat1) / 100;
                                calVAT2 = (calTaxAmt * vat2) / 100;
                                cessamt = (calTaxAmt * cessper) / 100;
                            }
                        }

                        if (taxon1 == "On Discounted Value")
                        {
                            if (stax == "Extra")
                            {
                                calTaxAmt = rowamount - disamoun;
                                calVAT = (calTaxAmt * vat) / 100;
                                calVAT1 = (calTaxAmt * vat1) / 100;
                                calVAT2 = (calTaxAmt * vat2) / 100;
                                cessamt = (calTaxAmt * cessper) / 100;
                            }

                            if (stax == "Inclusive")
                            {
                                gettt = rowamount - disamoun;
                                calTaxAmt = (gettt / (100 + vat+cessper)) * 100;
                                calVAT1 = (calTaxAmt * vat1) / 100;
                                calVAT2 = (calTaxAmt * vat2) / 100;
                                cessamt = (calTaxAmt * cessper) / 100;
                                // The taxable amount is recomputed as the rounded discounted value
                                // less the rounded component taxes and cess, so the parts add back
                                // exactly to the rounded total. For example, gettt 100 with vat1
                                // 9, vat2 9 and no cess gives components of about 7.627 each,
                                // rounded to 7.63, so calTaxAmt becomes 84.74 and calVAT 15.26,
                                // which sum to 100.00.
                                calTaxAmt = Math.Round(gettt, 2, MidpointRounding.ToEven) - (Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven) + Math.Round(cessamt, 2, MidpointRounding.ToEven));
                                calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                            }
                        }
                    }
                }

                // Inclusive lines take their value from the rebuilt parts, and Extra lines add tax
                // and cess to the discounted value. With On Value and Inclusive the parts rebuild
                // the gross, so the discount does not lower the value.
                if (stax == "Inclusive")
                {
                    value = calTaxAmt + calVAT+cessamt;
                    subvalue1 = value.ToString("0.00");
                }
                else
                {
                    value = (rowamount - disamoun) + calVAT+cessamt;
                    subvalue1 = value.ToString("0.00");
                }

                // Formatting to two places and parsing the text back rounds the net to cents
                // before it is stored. Both steps use the current culture, so they agree with each
                // other.
                double subvalue = 0;
                subvalue = Convert.ToDouble(subvalue1);


                // For a non-taxable structure the taxable amount moves into nontax and is cleared.
                // The value was already computed above, so the net stays the same and only the
                // split between the taxable and non-taxable columns changes.
                if (Structaxtype.Equals("T-Taxable"))
                {
                    nontax = 0;
                }

                if (Structaxtype.Equals("N-NonTaxable"))
                {
                    nontax = calTaxAmt;
                    calTaxAmt = 0;
                }

                // Grid columns used below: 1 code, 2 description, 3 rate, 4 quantity, 5 amount, 6
                // net, 13 and 14 the discount and VAT percentages, 15 discount, 16 tax, 17
                // taxable, 29 non-taxable and 39 cess.
                dgvBILL[1, rowIndex].Value = txtCode.Text.Trim();
                dgvBILL[2, rowIndex].Value = txtDescription.Text.Trim();
                if (stax == "Inclusive")
                {
                    // For inclusive pricing the rate shown is the tax-free unit price, rounded to
                    // a whole number by Math.Round's default banker's rounding. For example, a
                    // taxable 84.74 for 2 units gives 42.37, which is shown as 42.
                    dgvBILL[3, rowIndex].Value = Math.Round((calTaxAmt + nontax) / quantity);

                }
                else
                {
                    dgvBILL[3, rowIndex].Value = txtRate.Text.Trim();
                }
                dgvBILL[4, rowIndex].Value = quantity;
                
                if (stax == "Inclusive")
                {
                    // Column 5 holds the pre-tax amount for inclusive lines but the gross for
                    // extra lines, and the bill subtotal below sums this column as it stands.
                    dgvBILL[5, rowIndex].Value = Math.Round(calTaxAmt + nontax, 2, MidpointRounding.ToEven);
                }
                else
                {
                    dgvBILL[5, rowIndex].Value = Math.Round(rowamount, 2);
                }

                dgvBILL[6, rowIndex].Value = subvalue.ToString("0.00");
                dgvBILL[13, rowIndex].Value = discpercentage.ToString();
                dgvBILL[14, rowIndex].Value = vatpercentage.ToString();
                dgvBILL[15, rowIndex].Value = disamoun.ToString("0.00");
                // Stored tax and taxable amounts use banker's rounding to two places, so a value
                // of 0.125 becomes 0.12.
                dgvBILL[16, rowIndex].Value = Math.Round(calVAT, 2, MidpointRounding.ToEven);
                dgvBILL[17, rowIndex].Value = Math.Round(calTaxAmt, 2, MidpointRounding.ToEven);
                dgvBILL[19, rowIndex].Value = taxcode;
                // Each of these cells is rewritten as its own text, which turns any stored value
                // into a string. A null cell throws at this point and the rest of the update stops
                // in the catch.
                dgvBILL[27, rowIndex].Value = dgvBILL[27, rowIndex].Value.ToString();
                dgvBILL[28, rowIndex].Value = dgvBILL[28, rowIndex].Value.ToString();
                dgvBILL[29, rowIndex].Value = Math.Round(nontax, 2, MidpointRounding.ToEven);
                dgvBILL[30, rowIndex].Value = "";
                dgvBILL[31, rowIndex].Value = txtRate.Text.Trim();

                // Component tax columns are filled only for On Tax structures. Other structures
                // get NT markers and zero amounts.
                if (taxon == "On Tax")
                {
                    dgvBILL[32, rowIndex].Value = vat1.ToString();
                    dgvBILL[33, rowIndex].Value = Math.Round(calVAT1, 2, MidpointRounding.ToEven);
                    dgvBILL[34, rowIndex].Value = vat2.ToString();
                    dgvBILL[35, rowIndex].Value = Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                }
                else
                {
                    dgvBILL[32, rowIndex].Value = "NT";
                    dgvBILL[33, rowIndex].Value = "0.00";
                    dgvBILL[34, rowIndex].Value = "NT";
                    dgvBILL[35, rowIndex].Value = "0.00";
                }
                dgvBILL[36, rowIndex].Value = dgvBILL[36, rowIndex].Value.ToString();
                dgvBILL[37, rowIndex].Value = dgvBILL[37, rowIndex].Value.ToString();
                dgvBILL[38, rowIndex].Value = dgvBILL[38, rowIndex].Value.ToString();
                dgvBILL[39, rowIndex].Value = Math.Round(cessamt, 2, MidpointRounding.ToEven);

                // Bill totals are rebuilt from every row rather than adjusted, so changes
                // elsewhere in the grid are picked up too. Each cell is read back through its
                // text, so a null or non-numeric cell stops the totals here.
                Ostotal = 0;
                for (int i = 0; i <= dgvBILL.Rows.Count - 1; i++)
                {
                    Ostotal = Ostotal + Convert.ToDouble(dgvBILL.Rows[i].Cells[5].Value.ToString());
                }
                // Odiscount, Ototaxamt, Otovat and Onetamount follow the same pattern over columns
                // 15, 17, 16 and 6.
                Odiscount = 0;
                for (int i = 0; i <= dgvBILL.Rows.Count - 1; i++)
                {
                    Odiscount = Odiscount + Convert.ToDouble(dgvBILL.Rows[i].Cells[15].Value.ToString());
                }
                Ototaxamt = 0;
                for (int i = 0; i <= dgvBILL.Rows.Count - 1; i++)
                {
                    Ototaxamt = Ototaxamt + Convert.ToDouble(dgvBILL.Rows[i].Cells[17].Value.ToString());
                }

                Otovat = 0;
                for (int i = 0; i <= dgvBILL.Rows.Count - 1; i++)
                {
                    Otovat = Otovat + Convert.ToDouble(dgvBILL.Rows[i].Cells[16].Value.ToString());
                }
                Onetamount = 0;
                for (int i = 0; i <= dgvBILL.Rows.Count - 1; i++)
                {
                    Onetamount = Onetamount + Convert.ToDouble(dgvBILL.Rows[i].Cells[6].Value.ToString());
                }
                Oroundvalue = 0;
                // The net is formatted with the invariant culture, so the separator is always a
                // dot and Split[1] is the two-digit fraction from 0 to 99. For example, 123.07
                // gives values 7.
                string[] Split = Onetamount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split(new Char[] { '.' });
                values = Convert.ToDouble(Split[1]);

                // A whole-number net needs no rounding. roundvalue is a threshold on the same 0 to
                // 99 fraction, and valuetype picks the mode: Low only rounds down below it, High
                // only rounds up at or above it, Both does one or the other, and any other text
                // leaves the net unchanged.
                if (values == 0)
                {
                    Osubtotal2 = Convert.ToDouble(Split[0]);
                    Oroundvalue = 0;
                }
                else
                {
                    if (valuetype == "Low")
                    {
                        if (values < roundvalue)
                        {
                            // Rounding down records a negative adjustment. For example, 123.45
                            // becomes 123 with Oroundvalue -0.45.
                            Osubtotal2 = Math.Floor(Onetamount);
                            Oroundvalue = -1 * (values / 100);
                        }
                        else
                        {
                            Osubtotal2 = Onetamount;
                            Oroundvalue = 0;
                        }
                    }
                    else if (valuetype == "Both")
                    {
                        if (values < roundvalue)
                        {
                            Osubtotal2 = Math.Floor(Onetamount);
                            Oroundvalue = -1 * (values / 100);

                        }
                        else
                        {
                            // Rounding up records the amount added. For example, 123.45 becomes
                            // 124 with Oroundvalue (100 - 45) / 100 = 0.55.
                            Osubtotal2 = Math.Ceiling(Onetamount);
                            Oroundvalue = (100 - values) / 100;

                        }


                    }
                    else if (valuetype == "High")
                    {
                        // Example of the High mode: with roundvalue 50, 123.60 becomes 124 with
                        // Oroundvalue 0.40, while 123.30 stays as it is.
                        if (values >= roundvalue)
                        {
                            Osubtotal2 = Math.Ceiling(Onetamount);
                            Oroundvalue = (100 - values) / 100;

                        }
                        else
                        {
                            Osubtotal2 = Onetamount;
                            Oroundvalue = 0;
                        }
                    }
                    else
                    {
                        Osubtotal2 = Onetamount;
                        Oroundvalue = 0;
                    }
                }
                // From here on Onetamount holds the rounded net, and Oroundvalue records the
                // adjustment that produced it.
                Onetamount = Osubtotal2;

                // The non-taxable total is summed after the net rounding and is not itself
                // rounded.
                ononTaxAmt = 0;
                for (int i = 0; i <= dgvBILL.Rows.Count - 1; i++)
                {
                    ononTaxAmt = ononTaxAmt + Convert.ToDouble(dgvBILL.Rows[i].Cells[29].Value.ToString());
                }

            }
            catch (SqlException sqlex)
            {
                MessageBox.Show(sqlex.Message, "Error 3365", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception sqlex)
            {
                MessageBox.Show(sqlex.Message, "Error 3369", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
           finally
            {
                con.Close();
            }
        }


        /// <summary>
        /// Loads the rates and kind for taxcode into the shared fields that ADDGRID reads. An On
        /// Tax structure points through Tax_Serial_No to a linked row with that S_No: that row
        /// supplies taxon1, stax, cumtype, Structaxtype and vat1, the main row supplies vat2, and
        /// vat is their sum. Other structures read everything from the main row straight into vat.
        /// A missing row sets vat to 0 and marks the item non-taxable. Exceptions are discarded
        /// without a message, which leaves the fields as last set.
        /// </summary>
        private void GetVAT()
        {
            try
            {
                string selq = "select TaxOn from APOS_Tax_Structure where Tax_Structure_Code=@Tax_Structure_Code";
                // No explicit Open is needed here, because SqlDataAdapter.Fill opens a closed
                // connection and closes it again after filling.
                da = new SqlDataAdapter(selq, con);
                da.SelectCommand.Parameters.AddWithValue("@Tax_Structure_Code", taxcode ?? "");
                dsTXN = new DataSet();
                da.Fill(dsTXN, "APOS_Tax_Structure");
                if (dsTXN.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                {
                    taxon = dsTXN.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                    if (taxon == "On Tax")
                    {
                        string serieno = "select Tax_Serial_No from APOS_Tax_Structure where Tax_Structure_Code=@Tax_Structure_Code";
                        da = new SqlDataAdapter(serieno, con);
                        da.SelectCommand.Parameters.AddWithValue("@Tax_Structure_Code", taxcode ?? "");
                        dsTSN = new DataSet();
                        da.Fill(dsTSN, "APOS_Tax_Structure");
                        tsn = dsTSN.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Serial_No"].ToString();
                        // A serial of 0 or an empty one means there is no linked row, so the
                        // composite rate is zero.
                        if (tsn != "0" && !string.IsNullOrEmpty(tsn))
                        {
                            string serieqry2 = "select Status,Factor,STax,TaxOn,Cummulative_Type,Tax_Type" +
                                            " from APOS_Tax_Structure where S_No=@S_No";
                            da = new SqlDataAdapter(serieqry2, con);
                            da.SelectCommand.Parameters.AddWithValue("@S_No", tsn);
                            dsETAX = new DataSet();
                            da.Fill(dsETAX, "APOS_Tax_Structure");
                            if (dsETAX.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                            {
                                taxon1 = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                                stax = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["STax"].ToString();
                                cumtype = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Cummulative_Type"].ToString();
                                Structaxtype = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Type"].ToString();
                                string vat1s = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();
                                // A taxenbl of True zeroes the factor whatever the table holds.
                                // False reads it and treats an empty Factor as 0, and any other
                                // text leaves vat1 as it was before this call.
                                if (taxenbl == "True")
                                {
                                    vat1 = 0;
                                }
                                if (taxenbl == "False")
                                {
                                    if (string.IsNullOrEmpty(vat1s))
                                    {
                                        vat1 = 0;
                                    }
                                    else
                                    {
                                        vat1 = Convert.ToDouble(vat1s);
                                    }
                                }
                            }
                            else
                            {
                                // With no linked row only vat1 is zeroed. vat2 is still read from
                                // the main row below, so vat can be non-zero while Structaxtype
                                // says non-taxable.
                                vat1 = 0;
                                Structaxtype = "N-NonTaxable";
                            }

                            string getvat = "select Factor,TaxOn,STax,Cummulative_Type,Tax_Type,Tax_Code,TaxOnDiscount" +
                                            " from APOS_Tax_Structure where Tax_Structure_Code=@Tax_Structure_Code";
                            da = new SqlDataAdapter(getvat, con);
                            da.SelectCommand.Parameters.AddWithValue("@Tax_Structure_Code", taxcode ?? "");
                            dsFACTOR1 = new DataSet();
                            da.Fill(dsFACTOR1, "APOS_Tax_Structure");
                            if (dsFACTOR1.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                            {
                                // The main row overwrites taxon, but its STax, Cummulative_Type
                                // and Tax_Type go into the fields ending in 1. ADDGRID therefore
                                // keeps using the linked row's values for those.
                                taxon = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                                stax1 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["STax"].ToString();
                                cumtype1 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["Cummulative_Type"].ToString();
                                Structaxtype1 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Type"].ToString();
                                taxod = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["TaxOnDiscount"].ToString();
                                string vat2s = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();
                                if (taxenbl == "True")
                                {
                                    vat2 = 0;
                                }
                                if (taxenbl == "False")
                                {
                                    if (string.IsNullOrEmpty(vat2s))
                                    {
                                        vat2 = 0;
                                    }
                                    else
                                    {
                                        vat2 = Convert.ToDouble(vat2s);
                                    }
                                }
                            }

                            vat = vat1 + vat2;
                        }
                        else
                        {
                            vat = 0;
                        }
                    }
                    else
                    {
                        // Simple structures take TaxOn, STax, Cummulative_Type, Tax_Type and
                        // Factor all from the main row.
                        string getvat = "select Factor,TaxOn,STax,Cummulative_Type,Tax_Type" +
                                        " from APOS_Tax_Structure where Tax_Structure_Code=@Tax_Structure_Code";
                        da = new SqlDataAdapter(getvat, con);
                        da.SelectCommand.Parameters.AddWithValue("@Tax_Structure_Code", taxcode ?? "");
                        dsFACTOR2 = new DataSet();
                        da.Fill(dsFACTOR2, "APOS_Tax_Structure");
                        if (dsFACTOR2.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                        {
                            taxon = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                            stax = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["STax"].ToString();
                            cumtype = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Cummulative_Type"].ToString();
                            Structaxtype = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Type"].ToString();
                            string vats = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();
                            if (taxenbl == "True")
                            { vat = 0; }
                            if (taxenbl == "False")
                            {
                                if (string.IsNullOrEmpty(vats))
                                {
                                    vat = 0;
                                }
                                else
                                {
                                    vat = Convert.ToDouble(vats);
                                }
                            }
                        }
                        else
                        {
                            vat = 0;
                            Structaxtype = "N-NonTaxable";
                        }
                    }
                }
                else
                {
                    vat = 0;
                    Structaxtype = "N-NonTaxable";
                }



            }
            catch (SqlException sqlex)
            {

                string errorMsg = sqlex.ToString();
            }
            catch (Exception v)
            {

                string errorMsg = v.ToString();
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Ends modify/delete mode by hiding the serial column and row headers that btnModify and
        /// btnDelete reveal, then moves focus to btnDBill. Nothing is saved here.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            btnDBill.Focus();
            dgvREFUND.Columns[0].Visible = false;
            dgvREFUND.RowHeadersVisible = false;

        }

        /// <summary>
        /// When orate is Y the rate box accepts digits, control keys such as Backspace and a single
        /// decimal point, and refuses a second point. For any other orate every typed character is
        /// blocked, so the rate is read-only from the keyboard.
        /// </summary>
        private void txtRate_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(this.txtRate);
            if (orate == "Y")
            {
                e.Handled = false;
                if (e.KeyChar == '.')
                {

                    if (txtRate.Text.Contains(".") == true)
                    {
                        e.Handled = true;
                    }

                }

                else if (char.IsControl(e.KeyChar) == false && char.IsDigit(e.KeyChar) == false)
                {
                    e.Handled = true;
                }
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Every typed character is discarded, so the description changes only when code sets it.
        /// </summary>
        private void txtDescription_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Runs on every change to the code, whether it comes from a keystroke or is set by code.
        /// It checks whether the exact trimmed code exists for this firm and POS. When it does not,
        /// it clears the description and rate and resets the quantity to 1, and a matching code
        /// leaves those fields untouched. Errors are discarded without a message.
        /// </summary>
        private void txtCode_TextChanged(object sender, EventArgs e)
        {
            try
            {
                con.Open();
                string selq = "select Item_Code from APOS_Item_Master where Item_Code=@Item_Code and Firm=@Firm and POS_Code=@POS_Code";
                cmd = new SqlCommand(selq, con);
                cmd.Parameters.AddWithValue("@Item_Code", txtCode.Text.Trim());
                cmd.Parameters.AddWithValue("@Firm", firm);
                cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                SqlDataReader cdr = null;
                cdr = cmd.ExecuteReader();
                // HasRows is read before the connection is closed, because the reader needs an
                // open connection.
                bool recexist = (cdr != null) && cdr.HasRows;
                con.Close();
                if (recexist == false)
                {
                    txtDescription.Text = "";
                    txtRate.Text = "";
                    numericUpDown3.Value = 1;
                }

            }
            catch (SqlException sqlex)
            {

                string errorMsg = sqlex.ToString();
            }
            catch (Exception ex)
            {

                string errorMsg = ex.ToString();
            }
        }

        private void cmbBillNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(this.cmbBillNo);
            // Turns each typed character into upper case using the current culture, so bill
            // numbers typed from the keyboard appear in capitals.
            e.KeyChar = e.KeyChar.ToString().ToUpper()[0];
        }

        private void cmbBillNo_MouseClick(object sender, MouseEventArgs e)
        {
            tooltip.Hide(this.cmbBillNo);
        }

        /// <summary>
        /// Acts on the refund row that holds the current cell. Yes loads it into the entry fields
        /// for editing, No deletes it and returns its quantity and amount to the matching bill row,
        /// and Cancel does nothing. Any exception is caught and reported with a generic runtime
        /// error message.
        /// </summary>
        private void dataGridView2_RowHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                int RowIndex = dgvREFUND.CurrentCell.RowIndex;
                DialogResult dialogResult = MessageBox.Show("What you want to do ?", "Modify/Delete", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Information);
                if (dialogResult == DialogResult.Yes)
                {
                    txtSNo.Text = dgvREFUND.Rows[RowIndex].Cells[0].Value.ToString();
                    txtCode.Text = dgvREFUND.Rows[RowIndex].Cells[1].Value.ToString();
                    txtDescription.Text = dgvREFUND.Rows[RowIndex].Cells[2].Value.ToString();
                    // The rate is reloaded from the item master for the current POS rather than
                    // copied from the grid. If no item matches, txtRate keeps its previous text.
                    string selqq = "select Rate from APOS_Item_Master where Item_Code=@Item_Code and POS_Code=@POS_Code";
                    da = new SqlDataAdapter(selqq, con);
                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", txtCode.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? "");
                    ds = new DataSet();
                    da.Fill(ds);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        txtRate.Text = ds.Tables[0].Rows[0]["Rate"].ToString();
                    }
                }
                if (dialogResult == DialogResult.No)
                {
                    int i = 1;
                    int r = -1;
                    double xqty = 0;
                    double xdis = 0;
                    double SUM1 = 0;
                    double xvat = 0;
                    string UIDS = dgvREFUND.Rows[RowIndex].Cells[1].Value.ToString();
                    // Finds the bill row with the same item code, and if several match, the last
                    // one wins. If none match, r stays -1 and the first write into dgvBILL below
                    // throws, which ends in the catch.
                    foreach (DataGridViewRow row in dgvBILL.Rows)
                    {
                        if (row.Cells[1].Value.ToString().Equals(UIDS))
                        {
                            r = row.Index;
                            xqty = Convert.ToDouble(dgvBILL[4, r].Value.ToString());   //quantity
                            double xrate = Convert.ToDouble(dgvBILL[3, r].Value.ToString());
                            SUM1 = Convert.ToDouble(dgvBILL[5, r].Value.ToString());
                            xdis = Convert.ToDouble(dgvBILL[13, r].Value.ToString());   //discount

                            xvat = Convert.ToDouble(dgvBILL[14, r].Value.ToString());   //VAT
                        }
                    }
                    // Each pass reads the refund values from RowIndex, the row of the current
                    // cell, and removes the selected row itself from the grid.
                    foreach (DataGridViewRow row1 in dgvREFUND.SelectedRows)
                    {

                        double xxqty = Convert.ToDouble(dgvREFUND.Rows[RowIndex].Cells[4].Value.ToString());
                        // The refund quantity and amount are added back to the bill row. For
                        // example, a bill row of 2 units at 100 plus a refund row of 1 unit at 50
                        // becomes 3 units at 150.
                        double xnewqty = xqty + xxqty;
                        double sub2 = SUM1 + Convert.ToDouble(dgvREFUND.Rows[RowIndex].Cells[5].Value.ToString());
                    
                        // Discount and VAT are recomputed as plain percentages of the restored
                        // amount, using the rates in columns 13 and 14. For example, 150 with a 10
                        // percent discount and 5 percent VAT gives discount 15, taxable 135, VAT
                        // 6.75 and net 141.75.
                        double OXvat = (sub2 * xdis) / 100;
                        double OXposttax = sub2 - OXvat;
                        double OXvatamt = (OXposttax * xvat) / 100;
                        double OXnettamt2 = OXposttax + OXvatamt;

                        dgvBILL[4, r].Value = xnewqty.ToString();
                        dgvBILL[5, r].Value = sub2.ToString("0.00");
                        dgvBILL[6, r].Value = OXnettamt2.ToString("0.00");
                        dgvBILL[15, r].Value = OXvat.ToString("0.00");
                        dgvBILL[16, r].Value = OXvatamt.ToString("0.00");
                        dgvBILL[17, r].Value = OXposttax.ToString("0.00");
                        dgvREFUND.Rows.RemoveAt(row1.Index);
                        double totalamt1 = 0;
                        for (int i1 = 0; i1 <= dgvREFUND.Rows.Count - 1; i1++)
                        {
                            totalamt1 = totalamt1 + Convert.ToDouble(dgvREFUND.Rows[i1].Cells[5].Value.ToString());
                        }
                        // Refund totals are summed again from the remaining refund rows. The minus
                        // in the format is a literal, so a sum of 25 shows as -25.00.
                        txtSTotal.Text = totalamt1.ToString("-0.00");

                        double disamt = 0;
                        for (int i2 = 0; i2 <= dgvREFUND.Rows.Count - 1; i2++)
                        {
                            disamt = disamt + Convert.ToDouble(dgvREFUND.Rows[i2].Cells[15].Value.ToString());
                        }

                        txtDiscount.Text = disamt.ToString("0.00");

                        double txttax = 0;
                        for (int i3 = 0; i3 <= dgvREFUND.Rows.Count - 1; i3++)
                        {
                            txttax = txttax + Convert.ToDouble(dgvREFUND.Rows[i3].Cells[17].Value.ToString());
                        }
                        txttaxamt.Text = txttax.ToString("0.00");

                        double totalvat = 0;
                        for (int i4 = 0; i4 <= dgvREFUND.Rows.Count - 1; i4++)
                        {
                            totalvat = totalvat + Convert.ToDouble(dgvREFUND.Rows[i4].Cells[16].Value.ToString());
                        }
                        txtVAT.Text = totalvat.ToString("0.00");

                        double totalamt2 = 0;
                        for (int i5 = 0; i5 <= dgvREFUND.Rows.Count - 1; i5++)
                        {
                            totalamt2 = totalamt2 + Convert.ToDouble(dgvREFUND.Rows[i5].Cells[6].Value.ToString());
                        }
                        txtNAmount.Text = totalamt2.ToString("-0.00");
                        // Bill totals are rebuilt from every dgvBILL row as in ADDGRID, but the
                        // net is not rounded here, so Onetamount holds the plain sum and
                        // Oroundvalue is left unchanged.
                        Ostotal = 0;
                        for (int i6 = 0; i6 <= dgvBILL.Rows.Count - 1; i6++)
                        {
                            Ostotal = Ostotal + Convert.ToDouble(dgvBILL.Rows[i6].Cells[5].Value.ToString());
                        }
                        Odiscount = 0;
                        for (int i7 = 0; i7 <= dgvBILL.Rows.Count - 1; i7++)
                        {
                            Odiscount = Odiscount + Convert.ToDouble(dgvBILL.Rows[i7].Cells[15].Value.ToString());
                        }
                        Ototaxamt = 0;
                        for (int i8 = 0; i8 <= dgvBILL.Rows.Count - 1; i8++)
                        {
                            Ototaxamt = Ototaxamt + Convert.ToDouble(dgvBILL.Rows[i8].Cells[17].Value.ToString());
                        }

                        Otovat = 0;
                        for (int i9 = 0; i9 <= dgvBILL.Rows.Count - 1; i9++)
                        {
                            Otovat = Otovat + Convert.ToDouble(dgvBILL.Rows[i9].Cells[16].Value.ToString());
                        }

                        Onetamount = 0;
                        for (int i10 = 0; i10 <= dgvBILL.Rows.Count - 1; i10++)
                        {
                            Onetamount = Onetamount + Convert.ToDouble(dgvBILL.Rows[i10].Cells[6].Value.ToString());
                        }
                        // Renumbers the remaining refund rows from 1 and leaves txtSNo one past
                        // the last number.
                        for (int h = 0; h <= dgvREFUND.Rows.Count - 1; h++)
                        {
                            dgvREFUND.Rows[h].Cells[0].Value = i.ToString();
                            i++;
                            txtSNo.Text = i.ToString();
                        }
                    }

                    // Sets the next serial: 1 for an empty grid, otherwise one past the largest
                    // serial, which after the renumbering above equals the row count plus one.
                    if (Convert.ToInt32(dgvREFUND.Rows.Count.ToString()) == 0)
                    {
                        txtSNo.Text = "1";
                    }
                    else
                    {
                        int maxplus = dgvREFUND.Rows.Cast<DataGridViewRow>().Max(gridRow => Convert.ToInt32(gridRow.Cells[0].Value));
                        maxplus = maxplus + 1;
                        txtSNo.Text = maxplus.ToString();

                    }
                }
            }
            catch (Exception ex)
            {
                string errorMsg = ex.ToString();
                MessageBox.Show("RunTime Error 40049", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reveals the serial column and row headers so the user can pick a row. The row header
        /// click handler then offers modify or delete.
        /// </summary>
        private void btnModify_Click(object sender, EventArgs e)
        {
            dgvREFUND.Columns[0].Visible = true;
            dgvREFUND.RowHeadersVisible = true;
            MessageBox.Show("Please Click on Row Header which you want to Modify.");

        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            dgvREFUND.Columns[0].Visible = true;
            dgvREFUND.RowHeadersVisible = true;
            MessageBox.Show("Please Click on Row Header which you want to Delete.");

        }

        /// <summary>
        /// Reveals the same column and headers as Modify and Delete, without a prompt.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            dgvREFUND.Columns[0].Visible = true;
            dgvREFUND.RowHeadersVisible = true;
        }

        private void txtBillNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Every typed character is discarded, so the bill number cannot be edited from the
            // keyboard.
            e.Handled = true;
        }

        private void txtSTotal_KeyPress(object sender, KeyPressEventArgs e)
        {
            // This and the total fields below hold computed values. Each one discards typed
            // characters, so they change only when code sets them, as the refund deletion does.
            e.Handled = true;

        }

        private void txtDiscount_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;

        }

        private void txttaxamt_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;

        }

        private void txtVAT_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;

        }

        private void txtOtherTax_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void txtNAmount_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Resets the entry fields, refund totals and refund grid for a fresh refund. dgvBILL and
        /// the O-prefixed bill totals are left as they are.
        /// </summary>
        private void toolStripNew_Click(object sender, EventArgs e)
        {
            cmbBillNo.Text = "";
            txtSNo.Text = "1";
            txtCode.Text = "";
            txtDescription.Text = "";
            txtRate.Text = "";
            numericUpDown3.Value = 1;
            txtBillNo.Text = "";
            txtSTotal.Text = "";
            txttaxamt.Text = "";
            txtVAT.Text = "";
            txtDiscount.Text = "";
            txtCess.Text = "";
            txtNAmount.Text = "";
            dgvREFUND.Rows.Clear();
        }

        private void rbtnItemRefund_CheckedChanged(object sender, EventArgs e)
        {

            // Runs whenever this radio button's checked state changes, in either direction. Item
            // refund mode shows the entry panel, refund grid and its buttons, and disables bill
            // saving until btnDBill enables it again.
            panel3.Visible = true;
            dgvREFUND.Visible = true;
            btnAdd.Visible = true;
            btnModify.Visible = true;
            btnDelete.Visible = true;
            btnSave.Visible = true;
            btnSaveBill.Enabled = false;
        }

        private void rbtnBillRefund_CheckedChanged(object sender, EventArgs e)
        {
            // Whole-bill refund mode hides the item controls and enables btnSaveBill directly.
            panel3.Visible = false;
            dgvREFUND.Visible = false;
            btnAdd.Visible = false;
            btnModify.Visible = false;
            btnDelete.Visible = false;
            btnSave.Visible = false;
            btnSaveBill.Enabled = true;
        }

        private void Bill_Refund_KeyDown(object sender, KeyEventArgs e)
        {
            // In the code box, Enter or Tab moves to the next control, or jumps to btnSave when
            // the code is empty. In every other control Enter acts like Tab. SuppressKeyPress
            // keeps the Enter from reaching the focused control.
            if (txtCode.Focused)
            {
                if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab)
                {
                    if (string.IsNullOrEmpty(txtCode.Text.Trim()))
                    {
                        btnSave.Focus();
                        return;
                    }
                    else
                    {
                        e.SuppressKeyPress = true;
                        // SelectNextControl moves forward through tab stops only, goes into nested
                        // containers and wraps around at the end.
                        this.SelectNextControl(this.ActiveControl, true, true, true, true);
                    }
                }
            }
            else
            {
                if (e.KeyCode == Keys.Enter)
                {
                    e.SuppressKeyPress = true;
                    this.SelectNextControl(this.ActiveControl, true, true, true, true);
                }
            }

            // F1 opens the item lookup window. The context label, POS code, firm and session are
            // passed through the delPassData delegate bound to its TXTAData before the window is
            // shown, owned by this form and modeless.
            if (e.KeyCode == Keys.F1)
            {
                str = "Item Code for Bill Refund";
                ListofUser ListofUser1 = new ListofUser(this);
                delPassData pass = new delPassData(ListofUser1.TXTAData);
                pass(str, getposcode, firm, session);
                ListofUser1.Owner = this;
                ListofUser1.Show();
            }

            // Escape asks for confirmation, and Cancel keeps the form open.
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult dialogResult1 = MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                if (dialogResult1 == DialogResult.OK)
                {
                    Close();
                    return;
                }
            }

        }

        private void btnDBill_Click(object sender, EventArgs e)
        {
            // Enables and focuses btnSaveBill, which item refund mode keeps disabled.
            btnSaveBill.Enabled = true;
            btnSaveBill.Focus();
        }

        private void englishToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens a help document at a fixed absolute path under Program Files, not a path
            // relative to the executable.
            Help.ShowHelp(this, "C:\\Program Files\\" +
          "Example Software Works\\Example Store Suite\\English Help\\Bill Refund English.docx");
        }
    }
}
