/*
 * Applies the item typed into the return form's entry controls to the dgvRETURN grid, then
 * rebuilds the bill totals and the round-off shown in the summary boxes. There are three paths. If
 * modrowIndex is set, that row is edited. If rowIndex is -1, a new row is appended. Otherwise the
 * user is asked to confirm before row rowIndex is overwritten. The edit and append paths first
 * query APOS_Return for the current reference number, and use the answer to choose between writing
 * through the grid's bound DataTable and writing straight into grid cells by column index. Every
 * path that writes calls GetVAT and StaxStructure, stores the resulting form fields in the row,
 * clears the entry controls, re-sums the grid columns and selects the last row; errors end up in
 * message boxes and the connection is closed in finally.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms.DataVisualization.Charting;
using System.Linq;
using System.Drawing.Printing;
using System.Net.Http;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using Microsoft.VisualBasic.Devices;
using ExcelDataReader;
using OfficeOpenXml;
using CsvHelper;
using CsvHelper.Configuration;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security;
using System.Web;
using File = System.IO.File;
using Newtonsoft.Json;

namespace POS
{
    public partial class ReturnForm : Form
    {
        /// <summary>
        /// The caller fills the entry controls first, and the path is chosen from two fields. A
        /// modrowIndex other than -1 means edit that row. Otherwise a rowIndex of -1 means append,
        /// and any other rowIndex means the item already sits at that row. Nothing is returned; all
        /// results land in the grid, the summary text boxes and form fields such as subtotal1,
        /// subtotal2 and getroundValue.
        /// </summary>
        private void ADDITEMGRID()
        {
            // An exception from the lookup or from any text conversion stops the method where it
            // happens. Cells already written keep their new values, because nothing here rolls
            // them back.
            try
            {
                // Edit mode. modrowIndex must be a valid row position in dgvRETURN and, on the
                // DataTable path, in dt.Rows as well, because both are indexed with it directly.
                if (modrowIndex != -1 && modrowIndex.ToString() != "")
                {
                    // The connection is opened only for the existence check and closed before any
                    // grid work. If Open or the query throws, the finally block closes it.
                    con.Open();
                    bool Iswastageexists = false;
                    // The lookup is in APOS_Return. Its result only decides whether the line is
                    // written through the bound DataTable or straight into the grid cells.
                    string qryupdate = "select Reference_No from APOS_Return where Reference_No=@Reference_No and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                    // All four filters are passed as parameters. The POS code and reference number
                    // come from trimmed text boxes, and session and firm come from fields;
                    // AddWithValue infers the SQL types from the .NET values.
                    cmd = new SqlCommand(qryupdate, con);
                    cmd.Parameters.AddWithValue("@POS_Code", cmbPOS.Text.Trim());
                    cmd.Parameters.AddWithValue("@Reference_No", txtRefNo.Text.Trim());
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    SqlDataReader rdr = null;
                    rdr = cmd.ExecuteReader();

                    // Only whether at least one row matched is used; no column is read from the
                    // reader.
                    if (rdr != null && rdr.HasRows) { Iswastageexists = true; };
                    con.Close();

                    if (Iswastageexists == true)
                    {

                        // GetVAT and StaxStructure run before the row is written. The row then
                        // takes subvalue, tax, tax1, ctaxamt, nontax, caldiscount, tax2, tax3,
                        // vat1, vat2, cessper, cessamt, uom and conversionunit as they stand after
                        // both calls.
                        GetVAT();

                        // The quantity makes a round trip through its text form under the current
                        // culture, so the double matches the control's value; the control is reset
                        // to 1 after the row is stored.
                        quantity = Convert.ToDouble(numericUpDown1.Value.ToString());

                        // An empty or non-numeric rate throws FormatException here, before any
                        // grid cell is written, and the general catch reports it.
                        rate1 = Convert.ToDouble(txtRate.Text.Trim());

                        // total is the plain quantity times rate, for example 3 × 12.50 = 37.50.
                        // It is stored as Cal_Amt only when stax is not Inclusive.
                        total = quantity * rate1;

                        // A blank discount box counts as 0. Any other text must parse as a number,
                        // for example "5" gives 5; otherwise FormatException goes to the general
                        // catch.
                        if (string.IsNullOrEmpty(txtPDisc.Text.Trim())) { discount1 = Convert.ToDouble(0); }
                        else { discount1 = Convert.ToDouble(txtPDisc.Text.Trim()); }

                        StaxStructure();

                        // The cast needs dgvRETURN.DataSource to be a DataTable; if it is not, dt
                        // is null and the NullReferenceException is reported by the general catch.
                        // Writes go to dt.Rows[modrowIndex], so that table row and the grid row
                        // being edited have to be the same record.
                        DataTable dt = dgvRETURN.DataSource as DataTable;
                        dt.NewRow();
                        // S_No is not written, so the edited line keeps the serial number it
                        // already had.
                        dt.Rows[modrowIndex]["Item_Code"] = txtCode.Text.Trim();
                        dt.Rows[modrowIndex]["Item_Description"] = txtIDesc.Text.Trim();
                        dt.Rows[modrowIndex]["Unit"] = cmbUOM.Text.Trim();
                        // For Inclusive tax, the stored rate is rebuilt from the line figures as
                        // (ctaxamt + nontax) divided by the quantity, rounded to a whole number
                        // with banker's rounding. For example, (190.40 + 9.60) / 2 = 100. For
                        // other tax modes, the typed rate text is stored unchanged.
                        if (stax == "Inclusive") { dt.Rows[modrowIndex]["Rate"] = Math.Round(((ctaxamt + nontax) / Convert.ToDouble(numericUpDown1.Value))); }
                        else dt.Rows[modrowIndex]["Rate"] = txtRate.Text.Trim();
                        dt.Rows[modrowIndex]["Quantity"] = numericUpDown1.Value.ToString();
                        dt.Rows[modrowIndex]["Amount"] = subvalue.ToString("0.00");
                        dt.Rows[modrowIndex]["Tax"] = tax;
                        dt.Rows[modrowIndex]["Remark"] = txtRemark.Text.Trim();
                        // The tax figures are rounded to two places with MidpointRounding.ToEven,
                        // so an exact 2.125 becomes 2.12, not 2.13.
                        dt.Rows[modrowIndex]["Cal_Vat"] = Math.Round(tax1, 2, MidpointRounding.ToEven);
                        // Inclusive lines store ctaxamt as Cal_Amt. Other lines store total
                        // rounded to two places by Math.Round's default midpoint rule, which is
                        // also ToEven.
                        if (stax == "Inclusive") { dt.Rows[modrowIndex]["Cal_Amt"] = Math.Round(ctaxamt, 2, MidpointRounding.ToEven); }
                        else dt.Rows[modrowIndex]["Cal_Amt"] = Math.Round(total, 2);
                        // Pur_Cost always takes the typed rate text, even on an Inclusive line
                        // whose Rate column was rebuilt above.
                        dt.Rows[modrowIndex]["Pur_Cost"] = txtRate.Text.Trim();
                        dt.Rows[modrowIndex]["Tax_Amt"] = Math.Round(ctaxamt, 2, MidpointRounding.ToEven);
                        // DiscPer holds discount1 as the number parsed from the box, while DiscAmt
                        // holds caldiscount formatted as two-decimal text.
                        dt.Rows[modrowIndex]["DiscPer"] = (discount1);
                        dt.Rows[modrowIndex]["DiscAmt"] = caldiscount.ToString("0.00");
                        dt.Rows[modrowIndex]["NonTax_Amt"] = Math.Round(nontax, 2, MidpointRounding.ToEven);
                        // Only when taxon is exactly "On Tax" do VT and ST carry vat1 and vat2
                        // with the tax2 and tax3 values. In every other case both are marked "NT"
                        // with "0.00", which the totals loop counts as zero.
                        if (taxon == "On Tax")
                        {
                            dt.Rows[modrowIndex]["VT"] = vat1;
                            dt.Rows[modrowIndex]["VT_Value"] = Math.Round(tax2, 2, MidpointRounding.ToEven);
                            dt.Rows[modrowIndex]["ST"] = vat2;
                            dt.Rows[modrowIndex]["ST_Value"] = Math.Round(tax3, 2, MidpointRounding.ToEven);
                        }
                        else
                        {
                            dt.Rows[modrowIndex]["VT"] = "NT";
                            dt.Rows[modrowIndex]["VT_Value"] = "0.00";
                            dt.Rows[modrowIndex]["ST"] = "NT";
                            dt.Rows[modrowIndex]["ST_Value"] = "0.00";
                        }
                        // MRP is stored as trimmed text, while SUOM takes the unit combo text
                        // untrimmed, unlike Unit above; UnitType copies the label text.
                        dt.Rows[modrowIndex]["MRP"] = txtMRP.Text.Trim();
                        dt.Rows[modrowIndex]["CessPer"] = cessper;
                        dt.Rows[modrowIndex]["CessAmt"] = Math.Round(cessamt, 2, MidpointRounding.ToEven);
                        dt.Rows[modrowIndex]["SUOM"] = cmbUOM.Text;
                        dt.Rows[modrowIndex]["MUOM"] = uom;
                        dt.Rows[modrowIndex]["UC"] = conversionunit;
                        dt.Rows[modrowIndex]["UnitType"] = lblUNITTYPE.Text;

                        // The entry controls are cleared and the quantity is set back to 1 for the
                        // next item. txtRemark is not cleared, so its text carries over to the
                        // next line.
                        txtCode.Text = "";
                        txtIDesc.Text = "";
                        cmbUOM.Text = "";
                        txtRate.Text = "";
                        txtPDisc.Text = "";
                        numericUpDown1.Value = 1;
                        // Setting modrowIndex to -1 ends edit mode, so the next call takes the
                        // append or duplicate path instead of editing this row again.
                        modrowIndex = -1;
                        txtAmt.Text = "";
                        cmbTax.Text = "";
                        txtMRP.Text = "";
                        txtSNo.Focus();

                        // The next serial is the highest value in column 0 plus one; for example,
                        // serials 1, 2 and 5 give 6. A null cell counts as 0, and text that is not
                        // an integer throws.
                        var maxRow = dgvRETURN.Rows.Cast<DataGridViewRow>().Max(r => Convert.ToInt32(r.Cells[0].Value));
                        maxRow = maxRow + 1;
                        txtSNo.Text = maxRow.ToString();

                        // The totals are rebuilt from every grid row rather than adjusted by the
                        // changed line, so the running fields are zeroed first. TBillAmnt is
                        // zeroed here and not refilled by this method.
                        totalQty = 0;
                        TBillAmnt = 0;
                        totalTax = 0;
                        taxamt = 0;

                        gcessamt = 0;
                        nontaxamt = 0;
                        subtotal1 = 0;
                        subtotal2 = 0;
                        sgst = 0;
                        cgst = 0;
                        igst = 0;

                        // Following the cell-write paths, column 5 is the quantity, 6 the amount,
                        // 7 the tax code, 9 the rounded tax1, 12 ctaxamt, 15 nontax, 17 and 19 the
                        // VT and ST values, and 22 the cess amount.
                        for (int i = 0; i < dgvRETURN.Rows.Count; i++)
                        {
                            totalQty += Convert.ToDouble(dgvRETURN.Rows[i].Cells[5].Value);
                            subtotal1 += Convert.ToDouble(dgvRETURN.Rows[i].Cells[6].Value);
                            totalTax += Convert.ToDouble(dgvRETURN.Rows[i].Cells[9].Value);
                            taxamt += Convert.ToDouble(dgvRETURN.Rows[i].Cells[12].Value);
                            nontaxamt += Convert.ToDouble(dgvRETURN.Rows[i].Cells[15].Value);
                            gcessamt += Convert.ToDouble(dgvRETURN.Rows[i].Cells[22].Value);
                            // sgst and cgst sum the formatted text of cells 17 and 19, so lines
                            // marked "0.00" add nothing to either.
                            sgst += Convert.ToDouble(dgvRETURN.Rows[i].Cells[17].FormattedValue);
                            cgst += Convert.ToDouble(dgvRETURN.Rows[i].Cells[19].FormattedValue);
                            // IGST has no column of its own. When a row's tax code text is exactly
                            // IGST5, IGST12, IGST18, IGST28 or IGST40, that row's cell 9 tax is
                            // added to igst as well as to totalTax; any other code, including a
                            // different case or spacing, is skipped.
                            if (dgvRETURN.Rows[i].Cells[7].FormattedValue.ToString().Equals("IGST5") || dgvRETURN.Rows[i].Cells[7].FormattedValue.ToString().Equals("IGST12")
                                || dgvRETURN.Rows[i].Cells[7].FormattedValue.ToString().Equals("IGST18") || dgvRETURN.Rows[i].Cells[7].FormattedValue.ToString().Equals("IGST28")
                                || dgvRETURN.Rows[i].Cells[7].FormattedValue.ToString().Equals("IGST40"))
                            {
                                igst += Convert.ToDouble(dgvRETURN.Rows[i].Cells[9].FormattedValue);
                            }
                        }

                        //round off
                        string[] pieces = subtotal1.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                        // values is the paise part as a whole number, for example 37 for 245.37.
                        values = Convert.ToDouble(pieces[1]);
                        // A total with no paise is taken as it is; for example, 245.00 gives 245
                        // with a round-off of 0. Otherwise valuetype selects the rule, and
                        // roundvalue is the paise threshold compared against values.
                        if (values == 0) { subtotal2 = Convert.ToDouble(pieces[0]); getroundValue = 0.00; }
                        else if (valuetype == "Low")
                        {
                            // Low only ever rounds down. With roundvalue 50, 245.37 becomes 245
                            // with a round-off of -0.37, while 245.62 stays 245.62 with a
                            // round-off of 0.
                            if (values < roundvalue) { subtotal2 = Math.Floor(subtotal1); getroundValue = -(values / 100); } else { subtotal2 = subtotal1; getroundValue = 0.00; }
                        }
                        else if (valuetype == "Both")
                        {
                            // Both rounds to the nearer whole number by the threshold. With
                            // roundvalue 50, 245.37 becomes 245 (round-off -0.37) and 245.62
                            // becomes 246 (round-off 0.38); a paise value equal to roundvalue
                            // rounds up.
                            if (values < roundvalue) { subtotal2 = Math.Floor(subtotal1); getroundValue = -(values / 100); } else { subtotal2 = Math.Ceiling(subtotal1); getroundValue = ((100 - values) / 100); }
                        }
                        else if (valuetype == "High")
                        {
                            // High only ever rounds up, and it includes the threshold itself. With
                            // roundvalue 50, 245.50 becomes 246 (+0.50), while 245.37 is left
                            // unchanged with 0.
                            if (values >= roundvalue) { subtotal2 = Math.Ceiling(subtotal1); getroundValue = ((100 - values) / 100); } else { subtotal2 = subtotal1; getroundValue = 0.00; }
                        }
                        else { subtotal2 = subtotal1; getroundValue = 0.00; }

                        // txtBTotal shows the adjusted total with two decimals. txtRNDVALUE shows
                        // the signed adjustment in its default ToString form, such as -0.37, 0.38
                        // or 0.
                        txtBTotal.Text = subtotal2.ToString("0.00");
                        txtRNDVALUE.Text = getroundValue.ToString();

                        // The other summary boxes show the raw sums with two decimals. nontaxamt
                        // is summed above but is not written to any box by this method.
                        txtTQty.Text = totalQty.ToString("0.00");
                        txtTTax.Text = totalTax.ToString("0.00");
                        txtTAXAMT.Text = taxamt.ToString("0.00");
                        txtCESS.Text = gcessamt.ToString("0.00");
                        txtSGST.Text = sgst.ToString("0.00");
                        txtCGST.Text = cgst.ToString("0.00");
                        txtIGST.Text = igst.ToString("0.00");
                        // After clearing the selection, the last row is selected and made current.
                        // With two or more rows, the first displayed row then moves down by one.
                        dgvRETURN.ClearSelection();

                        if (dgvRETURN.Rows.Count > 0)
                        {
                            int LastIndex = dgvRETURN.Rows.Count - 1;
                            dgvRETURN.Rows[LastIndex].Selected = true;
                            dgvRETURN.CurrentCell = dgvRETURN.Rows[LastIndex].Cells[0];
                            if (dgvRETURN.Rows.Count > 1)
                            {
                                dgvRETURN.FirstDisplayedScrollingRowIndex += 1;
                            }
                        }

                    }
                    // The calculation is the same as above, but the values go straight into grid
                    // cells by column index instead of through the table.
                    if (Iswastageexists == false)
                    {
                        GetVAT();

                        // Quantity, rate, total and discount are set from the controls before
                        // StaxStructure runs, so they hold this line's values by then.
                        quantity = Convert.ToDouble(numericUpDown1.Value.ToString());

                        rate1 = Convert.ToDouble(txtRate.Text.Trim());

                        total = quantity * rate1;

                        if (string.IsNullOrEmpty(txtPDisc.Text.Trim())) { discount1 = Convert.ToDouble(0); }
                        else { discount1 = Convert.ToDouble(txtPDisc.Text.Trim()); }

                        // From here on, the row takes the fields left after GetVAT and
                        // StaxStructure; the cell indexes must stay in step with the positions the
                        // totals loop reads.
                        StaxStructure();

                        {
                            // Column 0 (the serial) is left alone. Cells 1 to 22 and 25 to 28 are
                            // overwritten, and this method never writes cells 23 and 24.
                            dgvRETURN[1, modrowIndex].Value = txtCode.Text.Trim();
                            dgvRETURN[2, modrowIndex].Value = txtIDesc.Text.Trim();
                            dgvRETURN[3, modrowIndex].Value = cmbUOM.Text.Trim();
                            // As on the table path, an Inclusive rate is rebuilt and rounded to a
                            // whole number; for example, (57.14 + 2.86) / 3 = 20.
                            if (stax == "Inclusive") { dgvRETURN[4, modrowIndex].Value = Math.Round(((ctaxamt + nontax) / Convert.ToDouble(numericUpDown1.Value))); }
                            else dgvRETURN[4, modrowIndex].Value = txtRate.Text.Trim();
                            dgvRETURN[5, modrowIndex].Value = numericUpDown1.Value.ToString();
                            // Cell 6 gets the two-decimal amount text that the totals loop sums
                            // into subtotal1.
                            dgvRETURN[6, modrowIndex].Value = subvalue.ToString("0.00");
                            dgvRETURN[7, modrowIndex].Value = tax;
                            dgvRETURN[8, modrowIndex].Value = txtRemark.Text.Trim();
                            // Cell 9 is the rounded tax1 that totalTax sums, and that igst also
                            // sums for the IGST codes.
                            dgvRETURN[9, modrowIndex].Value = Math.Round(tax1, 2, MidpointRounding.ToEven);
                            if (stax == "Inclusive") { dgvRETURN[10, modrowIndex].Value = Math.Round(ctaxamt, 2, MidpointRounding.ToEven); }
                            else dgvRETURN[10, modrowIndex].Value = Math.Round(total, 2);
                            dgvRETURN[11, modrowIndex].Value = txtRate.Text.Trim();
                            dgvRETURN[12, modrowIndex].Value = Math.Round(ctaxamt, 2, MidpointRounding.ToEven);
                            // Cell 13 gets discount1 as a number and cell 14 gets caldiscount as
                            // two-decimal text.
                            dgvRETURN[13, modrowIndex].Value = (discount1);
                            dgvRETURN[14, modrowIndex].Value = caldiscount.ToString("0.00");
                            dgvRETURN[15, modrowIndex].Value = Math.Round(nontax, 2, MidpointRounding.ToEven);
                            // Non-"On Tax" lines get "NT" in cells 16 and 18 and "0.00" in 17 and
                            // 19. The totals loop reads only 17 and 19.
                            if (taxon == "On Tax")
                            {
                                dgvRETURN[16, modrowIndex].Value = vat1;
                                dgvRETURN[17, modrowIndex].Value = Math.Round(tax2, 2, MidpointRounding.ToEven);
                                dgvRETURN[18, modrowIndex].Value = vat2;
                                dgvRETURN[19, modrowIndex].Value = Math.Round(tax3, 2, MidpointRounding.ToEven);
                            }
                            else
                            {
                                dgvRETURN[16, modrowIndex].Value = "NT";
                                dgvRETURN[17, modrowIndex].Value = "0.00";
                                dgvRETURN[18, modrowIndex].Value = "NT";
                                dgvRETURN[19, modrowIndex].Value = "0.00";
                            }
                            dgvRETURN[20, modrowIndex].Value = txtMRP.Text.Trim();
                            dgvRETURN[21, modrowIndex].Value = cessper;
                            dgvRETURN[22, modrowIndex].Value = Math.Round(cessamt, 2, MidpointRounding.ToEven);
                            // Cells 25 to 28 receive the same values the table path writes to
                            // SUOM, MUOM, UC and UnitType.
                            dgvRETURN[25, modrowIndex].Value = cmbUOM.Text;
                            dgvRETURN[26, modrowIndex].Value = uom;
                            dgvRETURN[27, modrowIndex].Value = conversionunit;
                            dgvRETURN[28, modrowIndex].Value = lblUNITTYPE.Text;

                            txtCode.Text = "";
                            txtIDesc.Text = "";
                            cmbUOM.Text = "";
                            txtRate.Text = "";
                            numericUpDown1.Value = 1;
                            txtAmt.Text = "";
                            cmbTax.Text = "";
                            txtPDisc.Text = "";
                            txtMRP.Text = "";
                            // Edit mode ends here too. The serial box is not refilled on this
                            // path, so it keeps whatever it held.
                            modrowIndex = -1;
                            txtSNo.Focus();

                            totalQty = 0;
                            TBillAmnt = 0;
                            // tax1 is cleared after its value has been stored in cell 9. The
                            // totals loop reads the cell, not the field.
                            tax1 = 0;
                            totalTax = 0;
                            taxamt = 0;
                            gcessamt = 0;
                            nontaxamt = 0;
                            subtotal1 = 0;
                            subtotal2 = 0;
                            sgst = 0;
                            cgst = 0;
                            igst = 0;

                            // The sums are rebuilt over all rows, including the one just edited,
                            // with the same column meanings as on the table path.
                            for (int i = 0; i < dgvRETURN.Rows.Count; i++)
                            {
                                totalQty += Convert.ToDouble(dgvRETURN.Rows[i].Cells[5].Value);
                                subtotal1 += Convert.ToDouble(dgvRETURN.Rows[i].Cells[6].Value);
                                totalTax += Convert.ToDouble(dgvRETURN.Rows[i].Cells[9].Value);
                                taxamt += Convert.ToDouble(dgvRETURN.Rows[i].Cells[12].Value);
                                nontaxamt += Convert.ToDouble(dgvRETURN.Rows[i].Cells[15].Value);
                                gcessamt += Convert.ToDouble(dgvRETURN.Rows[i].Cells[22].Value);
                                sgst += Convert.ToDouble(dgvRETURN.Rows[i].Cells[17].FormattedValue);
                                cgst += Convert.ToDouble(dgvRETURN.Rows[i].Cells[19].FormattedValue);
                                if (dgvRETURN.Rows[i].Cells[7].FormattedValue.ToString().Equals("IGST5") || dgvRETURN.Rows[i].Cells[7].FormattedValue.ToString().Equals("IGST12")
                                    || dgvRETURN.Rows[i].Cells[7].FormattedValue.ToString().Equals("IGST18") || dgvRETURN.Rows[i].Cells[7].FormattedValue.ToString().Equals("IGST28")
                                    || dgvRETURN.Rows[i].Cells[7].FormattedValue.ToString().Equals("IGST40"))
                                {
                                    igst += Convert.ToDouble(dgvRETURN.Rows[i].Cells[9].FormattedValue);
                                }
                            }

                            //round off
                            string[] pieces = subtotal1.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                            // For example, a subtotal1 of 1,018.05 formats as "1018.05", so pieces
                            // is "1018" and "05", and values is 5.
                            values = Convert.ToDouble(pieces[1]);
                            // With roundvalue 50 and valuetype Both, 1018.05 becomes 1018 with a
                            // round-off of -0.05.
                            if (values == 0) { subtotal2 = Convert.ToDouble(pieces[0]); getroundValue = 0.00; }
                            else if (valuetype == "Low")
                            {
                                if (values < roundvalue) { subtotal2 = Math.Floor(subtotal1); getroundValue = -(values / 100); } else { subtotal2 = subtotal1; getroundValue = 0.00; }
                            }
                            else if (valuetype == "Both")
                            {
                                // values is compared as a number, so "05" counts as 5 and lies
                                // below any roundvalue greater than 5.
                                if (values < roundvalue) { subtotal2 = Math.Floor(subtotal1); getroundValue = -(values / 100); } else { subtotal2 = Math.Ceiling(subtotal1); getroundValue = ((100 - values) / 100); }
                            }
                            else if (valuetype == "High")
                            {
                                if (values >= roundvalue) { subtotal2 = Math.Ceiling(subtotal1); getroundValue = ((100 - values) / 100); } else { subtotal2 = subtotal1; getroundValue = 0.00; }
                            }
                            else { subtotal2 = subtotal1; getroundValue = 0.00; }

                            // These boxes always show the state of the whole grid after this edit,
                            // not just the changed line.
                            txtBTotal.Text = subtotal2.ToString("0.00");
                            txtRNDVALUE.Text = getroundValue.ToString();

                            txtTQty.Text = totalQty.ToString("0.00");
                            txtTTax.Text = totalTax.ToString("0.00");
                            txtTAXAMT.Text = taxamt.ToString("0.00");
                            txtCESS.Text = gcessamt.ToString("0.00");
                            txtSGST.Text = sgst.ToString("0.00");
                            txtCGST.Text = cgst.ToString("0.00");
                            txtIGST.Text = igst.ToString("0.00");
                            dgvRETURN.ClearSelection();

                            // This is the same last-row selection as on the table path; it does
                            // not follow the row that was edited.
                            if (dgvRETURN.Rows.Count > 0)
                            {
                                int LastIndex = dgvRETURN.Rows.Count - 1;
                                dgvRETURN.Rows[LastIndex].Selected = true;
                                dgvRETURN.CurrentCell = dgvRETURN.Rows[LastIndex].Cells[0];
                                if (dgvRETURN.Rows.Count > 1)
                                {
                                    dgvRETURN.FirstDisplayedScrollingRowIndex += 1;
                                }
                            }
                        }
                    }
                }
                else
                if (rowIndex == -1)
                {
                    // Append mode: the item is not in the grid yet. The same four-key APOS_Return
                    // lookup decides between adding to the bound table and adding an unbound grid
                    // row.
                    con.Open();
                    bool Isretun = false;
                    // The same four filters are used as in edit mode: reference number, POS code,
                    // session and firm.
                    string qrywastageexist = "select Reference_No from APOS_Return where Reference_No=@Reference_No and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                    cmd = new SqlCommand(qrywastageexist, con);
                    cmd.Parameters.AddWithValue("@POS_Code", cmbPOS.Text.Trim());
                    cmd.Parameters.AddWithValue("@Reference_No", txtRefNo.Text.Trim());
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    SqlDataReader rdr = null;
                    rdr = cmd.ExecuteReader();

                    // As above, only the presence of a matching row is used.
                    if (rdr != null && rdr.HasRows) { Isretun = true; };
                    con.Close();

                    if (Isretun == true)
                    {

                        // The line figures are prepared in the same order as in edit mode, with
                        // GetVAT first and StaxStructure after the controls are read.
                        GetVAT();

                        quantity = Convert.ToDouble(numericUpDown1.Value.ToString());

                        rate1 = Convert.ToDouble(txtRate.Text.Trim());

                        total = quantity * rate1;

                        if (string.IsNullOrEmpty(txtPDisc.Text.Trim())) { discount1 = Convert.ToDouble(0); }
                        else { discount1 = Convert.ToDouble(txtPDisc.Text.Trim()); }

                        StaxStructure();

                        // A data-bound DataGridView rejects rows added through its Rows
                        // collection, so a new line is built as a DataRow from the table and added
                        // there. The grid then shows it.
                        DataTable dt = dgvRETURN.DataSource as DataTable;
                        DataRow dr = dt.NewRow();
                        // S_No is taken from txtSNo, and later the next-serial step reads it back
                        // with Convert.ToInt32, so it needs to be integer text.
                        dr["S_No"] = txtSNo.Text.Trim();
                        dr["Item_Code"] = txtCode.Text.Trim();
                        dr["Item_Description"] = txtIDesc.Text.Trim();
                        dr["Unit"] = cmbUOM.Text.Trim();
                        // For example, with ctaxamt 84.75, nontax 15.25 and a quantity of 4, the
                        // stored rate is Math.Round(100 / 4) = 25.
                        if (stax == "Inclusive") { dr["Rate"] = Math.Round(((ctaxamt + nontax) / Convert.ToDouble(numericUpDown1.Value))); }
                        else dr["Rate"] = txtRate.Text.Trim();
                        dr["Quantity"] = numericUpDown1.Value.ToString();
                        dr["Amount"] = subvalue.ToString("0.00");
                        dr["Tax"] = tax;
                        dr["Remark"] = txtRemark.Text.Trim();
                        dr["Cal_Vat"] = Math.Round(tax1, 2, MidpointRounding.ToEven);
                        if (stax == "Inclusive") { dr["Cal_Amt"] = Math.Round(ctaxamt, 2, MidpointRounding.ToEven); }
                        else dr["Cal_Amt"] = Math.Round(total, 2);
                        dr["Pur_Cost"] = txtRate.Text.Trim();
                        dr["Tax_Amt"] = Math.Round(ctaxamt, 2, MidpointRounding.ToEven);
                        dr["DiscPer"] = (discount1);
                        dr["DiscAmt"] = caldiscount.ToString("0.00");
                        dr["NonTax_Amt"] = Math.Round(nontax, 2, MidpointRounding.ToEven);
                        // The same "On Tax" test applies; any other taxon value stores "NT" and
                        // "0.00".
                        if (taxon == "On Tax")
                        {
                            dr["VT"] = vat1;
                            dr["VT_Value"] = Math.Round(tax2, 2, MidpointRounding.ToEven);
                            dr["ST"] = vat2;
                            dr["ST_Value"] = Math.Round(tax3, 2, MidpointRounding.ToEven);
                        }
                        else
                        {
                            dr["VT"] = "NT";
                            dr["VT_Value"] = "0.00";
                            dr["ST"] = "NT";
                            dr["ST_Value"] = "0.00";
                        }
                        dr["MRP"] = txtMRP.Text.Trim();
                        dr["CessPer"] = cessper;
                        dr["CessAmt"] = Math.Round(cessamt, 2, MidpointRounding.ToEven);
                        dr["SUOM"] = cmbUOM.Text;
                        dr["MUOM"] = uom;
                        dr["UC"] = conversionunit;
                        dr["UnitType"] = lblUNITTYPE.Text;

                        // The row enters the table only here, after every column is set. An
                        // exception before this line leaves the table unchanged.
                        dt.Rows.Add(dr);

                        txtCode.Text = "";
                        txtIDesc.Text = "";
                        cmbUOM.Text = "";
                        txtRate.Text = "";
                        txtPDisc.Text = "";
                        numericUpDown1.Value = 1;
                        txtAmt.Text = "";
                        cmbTax.Text = "";
                        txtMRP.Text = "";
                        // modrowIndex is not touched on the append path, because it is already -1
                        // to get here.
                        txtSNo.Focus();

                        // Run after the add, so the new serial counts too; for example, adding
                        // serial 7 to rows 1 to 6 puts 8 in the box.
                        var maxRow = dgvRETURN.Rows.Cast<DataGridViewRow>().Max(r => Convert.ToInt32(r.Cells[0].Value));
                        maxRow = maxRow + 1;
                        txtSNo.Text = maxRow.ToString();

                        totalQty = 0;
                        TBillAmnt = 0;
                        totalTax = 0;
                        taxamt = 0;

                        gcessamt = 0;
                        nontaxamt = 0;
                        subtotal1 = 0;
                        subtotal2 = 0;
                        sgst = 0;
                        cgst = 0;
                        igst = 0;

                        // The sums include the appended row, because it is now part of the grid's
                        // rows.
                        for (int i = 0; i < dgvRETURN.Rows.Count; i++)
                        {
                            totalQty += Convert.ToDouble(dgvRETURN.Rows[i].Cells[5].Value);
                            subtotal1 += Convert.ToDouble(dgvRETURN.Rows[i].Cells[6].Value);
                            totalTax += Convert.ToDouble(dgvRETURN.Rows[i].Cells[9].Value);
                            taxamt += Convert.ToDouble(dgvRETURN.Rows[i].Cells[12].Value);
                            nontaxamt += Convert.ToDouble(dgvRETURN.Rows[i].Cells[15].Value);
                            gcessamt += Convert.ToDouble(dgvRETURN.Rows[i].Cells[22].Value);
                            sgst += Convert.ToDouble(dgvRETURN.Rows[i].Cells[17].FormattedValue);
                            cgst += Convert.ToDouble(dgvRETURN.Rows[i].Cells[19].FormattedValue);
                            if (dgvRETURN.Rows[i].Cells[7].FormattedValue.ToString().Equals("IGST5") || dgvRETURN.Rows[i].Cells[7].FormattedValue.ToString().Equals("IGST12")
                                || dgvRETURN.Rows[i].Cells[7].FormattedValue.ToString().Equals("IGST18") || dgvRETURN.Rows[i].Cells[7].FormattedValue.ToString().Equals("IGST28")
                                || dgvRETURN.Rows[i].Cells[7].FormattedValue.ToString().Equals("IGST40"))
                            {
                                igst += Convert.ToDouble(dgvRETURN.Rows[i].Cells[9].FormattedValue);
                            }
                        }

                        //round off
                        string[] pieces = subtotal1.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                        values = Convert.ToDouble(pieces[1]);
                        // With roundvalue 30 and valuetype Low, 412.25 becomes 412 with a
                        // round-off of -0.25, and 412.40 is left unchanged.
                        if (values == 0) { subtotal2 = Convert.ToDouble(pieces[0]); getroundValue = 0.00; }
                        else if (valuetype == "Low")
                        {
                            if (values < roundvalue) { subtotal2 = Math.Floor(subtotal1); getroundValue = -(values / 100); } else { subtotal2 = subtotal1; getroundValue = 0.00; }
                        }
                        else if (valuetype == "Both")
                        {
                            if (values < roundvalue) { subtotal2 = Math.Floor(subtotal1); getroundValue = -(values / 100); } else { subtotal2 = Math.Ceiling(subtotal1); getroundValue = ((100 - values) / 100); }
                        }
                        else if (valuetype == "High")
                        {
                            // With roundvalue 30 and valuetype High, 412.40 becomes 413 with a
                            // round-off of 0.60, and 412.25 is left unchanged.
                            if (values >= roundvalue) { subtotal2 = Math.Ceiling(subtotal1); getroundValue = ((100 - values) / 100); } else { subtotal2 = subtotal1; getroundValue = 0.00; }
                        }
                        else { subtotal2 = subtotal1; getroundValue = 0.00; }

                        // With any valuetype other than Low, Both or High, the total is shown
                        // unrounded with a round-off of 0.
                        txtBTotal.Text = subtotal2.ToString("0.00");
                        txtRNDVALUE.Text = getroundValue.ToString();
                        txtTQty.Text = totalQty.ToString("0.00");
                        txtTTax.Text = totalTax.ToString("0.00");
                        txtTAXAMT.Text = taxamt.ToString("0.00");
                        txtCESS.Text = gcessamt.ToString("0.00");
                        txtSGST.Text = sgst.ToString("0.00");
                        txtCGST.Text = cgst.ToString("0.00");
                        txtIGST.Text = igst.ToString("0.00");
                        dgvRETURN.ClearSelection();
                        // The last row is the one just added, so it ends up selected and current.
                        if (dgvRETURN.Rows.Count > 0)
                        {
                            int LastIndex = dgvRETURN.Rows.Count - 1;
                            dgvRETURN.Rows[LastIndex].Selected = true;
                            dgvRETURN.CurrentCell = dgvRETURN.Rows[LastIndex].Cells[0];
                            if (dgvRETURN.Rows.Count > 1)
                            {
                                dgvRETURN.FirstDisplayedScrollingRowIndex += 1;
                            }
                        }

                    }
                    // Unbound path: Rows.Add appends an empty grid row, which the cells below then
                    // fill.
                    if (Isretun == false)
                    {

                        GetVAT();

                        quantity = Convert.ToDouble(numericUpDown1.Value.ToString());

                        rate1 = Convert.ToDouble(txtRate.Text.Trim());

                        total = quantity * rate1;

                        if (string.IsNullOrEmpty(txtPDisc.Text.Trim())) { discount1 = Convert.ToDouble(0); }
                        else { discount1 = Convert.ToDouble(txtPDisc.Text.Trim()); }

                        StaxStructure();

                        // Row is a field. It is set to Rows.Count - 1, the last row, which the
                        // code treats as the row just added.
                        Row = 0;
                        dgvRETURN.Rows.Add();
                        Row = dgvRETURN.Rows.Count - 1;
                        // Unlike the other paths, column 0 gets the serial from txtSNo, and cells
                        // 1 to 3 take the control text untrimmed.
                        dgvRETURN[0, Row].Value = txtSNo.Text;
                        dgvRETURN[1, Row].Value = txtCode.Text;
                        dgvRETURN[2, Row].Value = txtIDesc.Text;
                        dgvRETURN[3, Row].Value = cmbUOM.Text;
                        // The rate is rebuilt for Inclusive lines exactly as on the other paths;
                        // the typed rate still goes to cell 11.
                        if (stax == "Inclusive") { dgvRETURN[4, Row].Value = Math.Round(((ctaxamt + nontax) / Convert.ToDouble(numericUpDown1.Value))); }
                        else dgvRETURN[4, Row].Value = txtRate.Text.Trim();
                        dgvRETURN[5, Row].Value = numericUpDown1.Value.ToString();
                        dgvRETURN[6, Row].Value = subvalue.ToString("0.00");
                        dgvRETURN[7, Row].Value = tax;
                        dgvRETURN[8, Row].Value = txtRemark.Text.Trim();
                        // The tax, cess and non-tax figures are rounded with ToEven to two places,
                        // the same as on the other paths.
                        dgvRETURN[9, Row].Value = Math.Round(tax1, 2, MidpointRounding.ToEven);
                        if (stax == "Inclusive") { dgvRETURN[10, Row].Value = Math.Round(ctaxamt, 2, MidpointRounding.ToEven); }
                        else dgvRETURN[10, Row].Value = Math.Round(total, 2);
                        dgvRETURN[11, Row].Value = txtRate.Text.Trim();
                        dgvRETURN[12, Row].Value = Math.Round(ctaxamt, 2, MidpointRounding.ToEven);
                        dgvRETURN[13, Row].Value = (discount1);
                        dgvRETURN[14, Row].Value = caldiscount.ToString("0.00");
                        dgvRETURN[15, Row].Value = Math.Round(nontax, 2, MidpointRounding.ToEven);
                        // Non-"On Tax" lines get the "NT" marks and zero values.
                        if (taxon == "On Tax")
                        {
                            dgvRETURN[16, Row].Value = vat1;
                            dgvRETURN[17, Row].Value = Math.Round(tax2, 2, MidpointRounding.ToEven);
                            dgvRETURN[18, Row].Value = vat2;
                            dgvRETURN[19, Row].Value = Math.Round(tax3, 2, MidpointRounding.ToEven);
                        }
                        else
                        {
                            dgvRETURN[16, Row].Value = "NT";
                            dgvRETURN[17, Row].Value = "0.00";
                            dgvRETURN[18, Row].Value = "NT";
                            dgvRETURN[19, Row].Value = "0.00";
                        }
                        dgvRETURN[20, Row].Value = txtMRP.Text.Trim();
                        dgvRETURN[21, Row].Value = cessper;
                        dgvRETURN[22, Row].Value = Math.Round(cessamt, 2, MidpointRounding.ToEven);
                        dgvRETURN[25, Row].Value = cmbUOM.Text;
                        dgvRETURN[26, Row].Value = uom;
                        dgvRETURN[27, Row].Value = conversionunit;
                        dgvRETURN[28, Row].Value = lblUNITTYPE.Text;

                        txtCode.Text = "";
                        txtIDesc.Text = "";
                        cmbUOM.Text = "";
                        txtRate.Text = "";
                        numericUpDown1.Value = 1;
                        txtAmt.Text = "";
                        cmbTax.Text = "";
                        txtPDisc.Text = "";
                        txtMRP.Text = "";
                        // Focus goes to the item code box here, while the other paths return it to
                        // the serial box.
                        txtCode.Focus();

                        // The next serial is computed from column 0 after the new row has been
                        // filled, so it is one more than the largest serial, including this one.
                        var maxRow = dgvRETURN.Rows.Cast<DataGridViewRow>().Max(r => Convert.ToInt32(r.Cells[0].Value));
                        maxRow = maxRow + 1;
                        txtSNo.Text = maxRow.ToString();

                        totalQty = 0;
                        TBillAmnt = 0;
                        totalTax = 0;
                        taxamt = 0;
                        gcessamt = 0;
                        nontaxamt = 0;
                        subtotal1 = 0;
                        subtotal2 = 0;
                        sgst = 0;
                        cgst = 0;
                        igst = 0;

                        // The running fields were zeroed just above, so the sums cover exactly the
                        // rows now in the grid.
                        for (int i = 0; i < dgvRETURN.Rows.Count; i++)
                        {
                            totalQty += Convert.ToDouble(dgvRETURN.Rows[i].Cells[5].Value);
                            subtotal1 += Convert.ToDouble(dgvRETURN.Rows[i].Cells[6].Value);
                            totalTax += Convert.ToDouble(dgvRETURN.Rows[i].Cells[9].Value);
                            taxamt += Convert.ToDouble(dgvRETURN.Rows[i].Cells[12].Value);
                            nontaxamt += Convert.ToDouble(dgvRETURN.Rows[i].Cells[15].Value);
                            gcessamt += Convert.ToDouble(dgvRETURN.Rows[i].Cells[22].Value);
                            sgst += Convert.ToDouble(dgvRETURN.Rows[i].Cells[17].FormattedValue);
                            cgst += Convert.ToDouble(dgvRETURN.Rows[i].Cells[19].FormattedValue);
                            if (dgvRETURN.Rows[i].Cells[7].FormattedValue.ToString().Equals("IGST5") || dgvRETURN.Rows[i].Cells[7].FormattedValue.ToString().Equals("IGST12")
                                || dgvRETURN.Rows[i].Cells[7].FormattedValue.ToString().Equals("IGST18") || dgvRETURN.Rows[i].Cells[7].FormattedValue.ToString().Equals("IGST28")
                                || dgvRETURN.Rows[i].Cells[7].FormattedValue.ToString().Equals("IGST40"))
                            {
                                igst += Convert.ToDouble(dgvRETURN.Rows[i].Cells[9].FormattedValue);
                            }
                        }

                        //round off
                        string[] pieces = subtotal1.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                        values = Convert.ToDouble(pieces[1]);
                        // A zero paise part skips valuetype altogether, so even High or Low leaves
                        // a whole total unchanged.
                        if (values == 0) { subtotal2 = Convert.ToDouble(pieces[0]); getroundValue = 0.00; }
                        else if (valuetype == "Low")
                        {
                            if (values < roundvalue) { subtotal2 = Math.Floor(subtotal1); getroundValue = -(values / 100); } else { subtotal2 = subtotal1; getroundValue = 0.00; }
                        }
                        else if (valuetype == "Both")
                        {
                            if (values < roundvalue) { subtotal2 = Math.Floor(subtotal1); getroundValue = -(values / 100); } else { subtotal2 = Math.Ceiling(subtotal1); getroundValue = ((100 - values) / 100); }
                        }
                        else if (valuetype == "High")
                        {
                            // Ceiling is applied to subtotal1 itself, so 99.01 with roundvalue 1
                            // becomes 100 with a round-off of 0.99.
                            if (values >= roundvalue) { subtotal2 = Math.Ceiling(subtotal1); getroundValue = ((100 - values) / 100); } else { subtotal2 = subtotal1; getroundValue = 0.00; }
                        }
                        else { subtotal2 = subtotal1; getroundValue = 0.00; }

                        // These boxes are overwritten on each call, so they never carry a total
                        // from before this add.
                        txtBTotal.Text = subtotal2.ToString("0.00");
                        txtRNDVALUE.Text = getroundValue.ToString();
                        txtTQty.Text = totalQty.ToString("0.00");
                        txtTTax.Text = totalTax.ToString("0.00");
                        txtTAXAMT.Text = taxamt.ToString("0.00");
                        txtCESS.Text = gcessamt.ToString("0.00");
                        txtSGST.Text = sgst.ToString("0.00");
                        txtCGST.Text = cgst.ToString("0.00");
                        txtIGST.Text = igst.ToString("0.00");
                        dgvRETURN.ClearSelection();

                        // With a single row there is nothing to scroll, so only the selection is
                        // set.
                        if (dgvRETURN.Rows.Count > 0)
                        {
                            int LastIndex = dgvRETURN.Rows.Count - 1;
                            dgvRETURN.Rows[LastIndex].Selected = true;
                            dgvRETURN.CurrentCell = dgvRETURN.Rows[LastIndex].Cells[0];
                            if (dgvRETURN.Rows.Count > 1)
                            {
                                dgvRETURN.FirstDisplayedScrollingRowIndex += 1;
                            }
                        }

                    }
                }
                else
                {
                    // Duplicate path: rowIndex points at the grid row that already holds this item
                    // code. OK overwrites that row in place, while Cancel skips everything and
                    // leaves the entry controls as they were typed.
                    DialogResult result = MessageBox.Show("Item Code Already Exist. Do you want to Update ?", "Update", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);

                    if (result == DialogResult.OK)
                    {
                        // The line figures are rebuilt from the controls, so the existing row is
                        // replaced by the new entry, not merged with it.
                        GetVAT();

                        quantity = Convert.ToDouble(numericUpDown1.Value.ToString());

                        rate1 = Convert.ToDouble(txtRate.Text.Trim());

                        total = quantity * rate1;

                        if (string.IsNullOrEmpty(txtPDisc.Text.Trim())) { discount1 = Convert.ToDouble(0); }
                        else { discount1 = Convert.ToDouble(txtPDisc.Text.Trim()); }

                        StaxStructure();

                        {
                            // The row at rowIndex keeps its serial in column 0. This method leaves
                            // rowIndex itself unchanged.
                            dgvRETURN[1, rowIndex].Value = txtCode.Text.Trim();
                            dgvRETURN[2, rowIndex].Value = txtIDesc.Text.Trim();
                            dgvRETURN[3, rowIndex].Value = cmbUOM.Text.Trim();
                            // As elsewhere, an Inclusive rate is stored as a whole number; a
                            // non-Inclusive rate is stored as the trimmed typed text.
                            if (stax == "Inclusive") { dgvRETURN[4, rowIndex].Value = Math.Round(((ctaxamt + nontax) / Convert.ToDouble(numericUpDown1.Value))); }
                            else dgvRETURN[4, rowIndex].Value = txtRate.Text.Trim();
                            dgvRETURN[5, rowIndex].Value = numericUpDown1.Value.ToString();
                            dgvRETURN[6, rowIndex].Value = subvalue.ToString("0.00");
                            dgvRETURN[7, rowIndex].Value = tax;
                            dgvRETURN[8, rowIndex].Value = txtRemark.Text.Trim();
                            dgvRETURN[9, rowIndex].Value = Math.Round(tax1, 2, MidpointRounding.ToEven);
                            if (stax == "Inclusive") { dgvRETURN[10, rowIndex].Value = Math.Round(ctaxamt, 2, MidpointRounding.ToEven); }
                            else dgvRETURN[10, rowIndex].Value = Math.Round(total, 2);
                            dgvRETURN[11, rowIndex].Value = txtRate.Text.Trim();
                            // Cell 12 holds the rounded ctaxamt that the totals loop sums into
                            // taxamt.
                            dgvRETURN[12, rowIndex].Value = Math.Round(ctaxamt, 2, MidpointRounding.ToEven);
                            dgvRETURN[13, rowIndex].Value = (discount1);
                            dgvRETURN[14, rowIndex].Value = caldiscount.ToString("0.00");
                            dgvRETURN[15, rowIndex].Value = Math.Round(nontax, 2, MidpointRounding.ToEven);
                            // When taxon is not "On Tax", the VT and ST cells are reset to "NT"
                            // even if the old row had rates there.
                            if (taxon == "On Tax")
                            {
                                dgvRETURN[16, rowIndex].Value = vat1;
                                dgvRETURN[17, rowIndex].Value = Math.Round(tax2, 2, MidpointRounding.ToEven);
                                dgvRETURN[18, rowIndex].Value = vat2;
                                dgvRETURN[19, rowIndex].Value = Math.Round(tax3, 2, MidpointRounding.ToEven);
                            }
                            else
                            {
                                dgvRETURN[16, rowIndex].Value = "NT";
                                dgvRETURN[17, rowIndex].Value = "0.00";
                                dgvRETURN[18, rowIndex].Value = "NT";
                                dgvRETURN[19, rowIndex].Value = "0.00";
                            }
                            dgvRETURN[20, rowIndex].Value = txtMRP.Text.Trim();
                            dgvRETURN[21, rowIndex].Value = cessper;
                            // Cell 22 is the cess amount that is summed into gcessamt and shown in
                            // txtCESS.
                            dgvRETURN[22, rowIndex].Value = Math.Round(cessamt, 2, MidpointRounding.ToEven);
                            dgvRETURN[25, rowIndex].Value = cmbUOM.Text;
                            dgvRETURN[26, rowIndex].Value = uom;
                            dgvRETURN[27, rowIndex].Value = conversionunit;
                            dgvRETURN[28, rowIndex].Value = lblUNITTYPE.Text;

                            txtCode.Text = "";
                            txtIDesc.Text = "";
                            cmbUOM.Text = "";
                            txtRate.Text = "";
                            numericUpDown1.Value = 1;
                            txtAmt.Text = "";
                            cmbTax.Text = "";
                            txtPDisc.Text = "";
                            txtMRP.Text = "";
                            // modrowIndex is not set on this path; it is already -1 whenever the
                            // method reaches it.
                            txtSNo.Focus();

                            totalQty = 0;
                            TBillAmnt = 0;
                            // As on the unbound edit path, tax1 is cleared only after its value
                            // has been stored in cell 9.
                            tax1 = 0;
                            totalTax = 0;
                            taxamt = 0;
                            gcessamt = 0;
                            nontaxamt = 0;
                            subtotal1 = 0;
                            subtotal2 = 0;
                            sgst = 0;
                            cgst = 0;
                            igst = 0;

                            // The rows are re-summed, so the overwritten line's old values drop
                            // out of every total.
                            for (int i = 0; i < dgvRETURN.Rows.Count; i++)
                            {
                                totalQty += Convert.ToDouble(dgvRETURN.Rows[i].Cells[5].Value);
                                subtotal1 += Convert.ToDouble(dgvRETURN.Rows[i].Cells[6].Value);
                                totalTax += Convert.ToDouble(dgvRETURN.Rows[i].Cells[9].Value);
                                taxamt += Convert.ToDouble(dgvRETURN.Rows[i].Cells[12].Value);
                                nontaxamt += Convert.ToDouble(dgvRETURN.Rows[i].Cells[15].Value);
                                gcessamt += Convert.ToDouble(dgvRETURN.Rows[i].Cells[22].Value);
                                sgst += Convert.ToDouble(dgvRETURN.Rows[i].Cells[17].FormattedValue);
                                cgst += Convert.ToDouble(dgvRETURN.Rows[i].Cells[19].FormattedValue);
                                if (dgvRETURN.Rows[i].Cells[7].FormattedValue.ToString().Equals("IGST5") || dgvRETURN.Rows[i].Cells[7].FormattedValue.ToString().Equals("IGST12")
                                    || dgvRETURN.Rows[i].Cells[7].FormattedValue.ToString().Equals("IGST18") || dgvRETURN.Rows[i].Cells[7].FormattedValue.ToString().Equals("IGST28")
                                    || dgvRETURN.Rows[i].Cells[7].FormattedValue.ToString().Equals("IGST40"))
                                {
                                    igst += Convert.ToDouble(dgvRETURN.Rows[i].Cells[9].FormattedValue);
                                }
                            }

                            //round off
                            string[] pieces = subtotal1.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                            values = Convert.ToDouble(pieces[1]);
                            // For example, with roundvalue 50 and valuetype Both, 78.50 becomes 79
                            // with a round-off of 0.5, shown in txtRNDVALUE as "0.5".
                            if (values == 0) { subtotal2 = Convert.ToDouble(pieces[0]); getroundValue = 0.00; }
                            else if (valuetype == "Low")
                            {
                                if (values < roundvalue) { subtotal2 = Math.Floor(subtotal1); getroundValue = -(values / 100); } else { subtotal2 = subtotal1; getroundValue = 0.00; }
                            }
                            else if (valuetype == "Both")
                            {
                                if (values < roundvalue) { subtotal2 = Math.Floor(subtotal1); getroundValue = -(values / 100); } else { subtotal2 = Math.Ceiling(subtotal1); getroundValue = ((100 - values) / 100); }
                            }
                            else if (valuetype == "High")
                            {
                                if (values >= roundvalue) { subtotal2 = Math.Ceiling(subtotal1); getroundValue = ((100 - values) / 100); } else { subtotal2 = subtotal1; getroundValue = 0.00; }
                            }
                            else { subtotal2 = subtotal1; getroundValue = 0.00; }

                            // The same summary boxes are refreshed as on the other paths.
                            txtBTotal.Text = subtotal2.ToString("0.00");
                            txtRNDVALUE.Text = getroundValue.ToString();
                            txtTQty.Text = totalQty.ToString("0.00");
                            txtTTax.Text = totalTax.ToString("0.00");
                            txtTAXAMT.Text = taxamt.ToString("0.00");
                            txtCESS.Text = gcessamt.ToString("0.00");
                            txtSGST.Text = sgst.ToString("0.00");
                            txtCGST.Text = cgst.ToString("0.00");
                            txtIGST.Text = igst.ToString("0.00");
                            dgvRETURN.ClearSelection();

                            // Selection moves to the last row, not to the overwritten row at
                            // rowIndex.
                            if (dgvRETURN.Rows.Count > 0)
                            {
                                int LastIndex = dgvRETURN.Rows.Count - 1;
                                dgvRETURN.Rows[LastIndex].Selected = true;
                                dgvRETURN.CurrentCell = dgvRETURN.Rows[LastIndex].Cells[0];
                                if (dgvRETURN.Rows.Count > 1)
                                {
                                    dgvRETURN.FirstDisplayedScrollingRowIndex += 1;
                                }
                            }
                        }
                    }
                }
            }
            catch (SqlException ex)
            {
                // Failures from opening the connection or running the lookup are shown with the
                // server's message under this caption.
                MessageBox.Show(ex.Message, "ERROR 3998", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                // Any other exception is shown here, such as a FormatException from the rate,
                // discount or serial conversions. Changes already made to the grid stay in place.
                MessageBox.Show(ex.Message, "ERROR 4002", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // This also runs after the lookup has already closed the connection; calling Close
                // on a closed SqlConnection does nothing.
                con.Close();
            }
        }
    }
}
