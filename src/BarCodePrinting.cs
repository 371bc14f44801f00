/*
 * Looks up an item's stock and prices, writes one AUTO_SUBITEM row per barcode label, and then
 * opens a print report for those labels. Typing an item code fills in the quantity on hand, the
 * description, the MRP and the sale rate. Changing the MRP looks up the matching rates and may
 * open a RATELIST dialog so the user can pick one. The add button inserts label rows, either for
 * the single item on screen or for each row of the purchase grid. All handlers share the
 * form-level adapter, dataset, command, connection and the location, firm and session values.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace POS
{
    public partial class BarCodePrinting : Form
    {
        /// <summary>
        /// Runs three queries each time the item code changes, one per keystroke, keyed on the
        /// trimmed code. The first fills the quantity on hand and the description for the current
        /// location and firm, or "0" and blank when no row matches. The second and third read the
        /// newest APOS_TempRate row for this item, firm and POS. textBox4 ends with that row's
        /// Rate_F, or "0".
        /// </summary>
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            try
            {
                string ss = @"select QOH,Item_Description from APOS_PurchaseMaster where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                da = new SqlDataAdapter(ss, con);
                da.SelectCommand.Parameters.AddWithValue("@Item_Code", textBox1.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@Location", location);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                // Fill opens the connection itself when it is closed and returns it to that state,
                // so no Open call is needed around the lookups.
                da.Fill(ds, "APOS_PurchaseMaster");
                if (ds.Tables["APOS_PurchaseMaster"].Rows.Count > 0)
                {
                    label9.Text = ds.Tables["APOS_PurchaseMaster"].Rows[0]["QOH"].ToString();
                    txtPARTICULAR.Text = ds.Tables["APOS_PurchaseMaster"].Rows[0]["Item_Description"].ToString();
                }
                else
                {
                    label9.Text = "0";
                    txtPARTICULAR.Text = "";
                }

                // The correlated subquery keeps only rows whose ModifyDate equals the largest
                // ModifyDate for the same item, firm and POS. For example, with rows dated d1 <
                // d2, only the d2 row is returned. If several rows share that newest date, Rows[0]
                // is the one used.
                string sd = @"select MRP from APOS_TempRate as TR1 where ModifyDate=(Select max(ModifyDate) from APOS_TempRate as TR2 where TR1.Item_Code=TR2.Item_Code and TR1.Firm=TR2.Firm and TR1.POS_Code=TR2.POS_Code) and TR1.Item_Code = @Item_Code and TR1.Firm=@Firm and TR1.POS_Code=@POS_Code";
                da = new SqlDataAdapter(sd, con);
                da.SelectCommand.Parameters.AddWithValue("@Item_Code", textBox1.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", cmbPOS.Text.Trim());
                ds = new DataSet();
                // No table name is given, so the result lands in the first table of the new
                // DataSet, read as Tables[0].
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Setting textBox3 raises textBox3_TextChanged synchronously when the text
                    // differs. That rate lookup, and possibly its dialog, runs before execution
                    // continues to the Rate_F query below.
                    textBox3.Text = ds.Tables[0].Rows[0]["MRP"].ToString();
                    textBox4.Text = ds.Tables[0].Rows[0]["MRP"].ToString();
                }
                else
                {
                    textBox3.Text = "0";
                    textBox4.Text = "0";
                }
                // This query has the same filter as the MRP query, so the MRP written into
                // textBox4 above is replaced by Rate_F from the same newest row.
                string tr = @"select Rate_F from APOS_TempRate as TR1 where ModifyDate=(Select max(ModifyDate) from APOS_TempRate as TR2 where TR1.Item_Code=TR2.Item_Code and TR1.Firm=TR2.Firm and TR1.POS_Code=TR2.POS_Code) and TR1.Item_Code = @Item_Code and TR1.Firm=@Firm and TR1.POS_Code=@POS_Code";
                da = new SqlDataAdapter(tr, con);
                da.SelectCommand.Parameters.AddWithValue("@Item_Code", textBox1.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", cmbPOS.Text.Trim());
                ds = new DataSet();
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    textBox4.Text = ds.Tables[0].Rows[0]["Rate_F"].ToString();
                }
                else
                {
                    textBox4.Text = "0";
                }
            }
            catch (SqlException ex)
            {
                // The exception text is produced but not shown, so a failed lookup leaves the
                // fields with whatever values they had already received.
                ex.ToString();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Finds the rate row that matches the item, the MRP now in textBox3, the location and the
        /// firm. It then either fills the sale rate directly or lets the user pick one in RATELIST.
        /// </summary>
        private void textBox3_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The POS code is captured before the query so that it can be handed to the rate
                // dialog.
                string posid = cmbPOS.Text.Trim();
                string rate = @"select Rate_F,Rate_S,Rate_T from APOS_TempRate where MRP=@MRP and Location=@Location and Firm=@Firm and Item_Code = @Item_Code";
                da = new SqlDataAdapter(rate, con);
                da.SelectCommand.Parameters.AddWithValue("@Item_Code", textBox1.Text.Trim());
                // The MRP is passed as the trimmed text of the box, so the match depends on the
                // database converting that text to the MRP column.
                da.SelectCommand.Parameters.AddWithValue("@MRP", textBox3.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@Location", location);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Rate_S and Rate_T are compared as strings against "0". The dialog opens when
                    // either one has a different text form. Otherwise Rate_F is taken as the sale
                    // rate.
                    if (ds.Tables[0].Rows[0]["Rate_S"].ToString() != "0" || ds.Tables[0].Rows[0]["Rate_T"].ToString() != "0")
                    {
                        RATELIST frm = new RATELIST(this);                        
                        delPassRate del = new delPassRate(frm.DATA);
                        // The delegate hands the item and MRP text boxes themselves, with the POS
                        // code, location, firm, session and ratetext, to the dialog's DATA method
                        // before the dialog is displayed.
                        del(textBox1, textBox3, posid, location, firm, session, ratetext);
                        frm.Owner = this;
                        // Focus moves to the sale rate box before ShowDialog blocks this handler
                        // until the dialog closes.
                        textBox4.Focus();
                        frm.ShowDialog();
                    }
                    else
                    {
                        textBox4.Text = ds.Tables[0].Rows[0]["Rate_F"].ToString();
                    }
                }
                else
                {
                    textBox4.Text = "0";
                }
            }
            catch (SqlException ex)
            {
                ex.ToString();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            finally
            {
                con.Close();
            }
        }
               
        /// <summary>
        /// Works only in grid mode (radioButton4). It resolves the location assigned to the
        /// selected POS and firm, then opens a non-modal ListofUser list for barcode reference
        /// numbers.
        /// </summary>
        private void pictureBox2_Click(object sender, EventArgs e)
        {
            try
            {
                if (radioButton4.Checked == true)
                {
                    string se = @"select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                    da = new SqlDataAdapter(se, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", cmbPOS.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_LocationAssign");
                    if (ds.Tables["APOS_LocationAssign"].Rows.Count > 0)
                    {
                        // This overwrites the form-wide location field, so every later stock and
                        // barcode query runs against this location. When no assignment exists, the
                        // previous value is kept.
                        location = ds.Tables[0].Rows[0]["Location"].ToString();
                    }
                    str = "Reference No Help for Barcode";
                    ListofUser l = new ListofUser(this);
                    delPassBData del1= new delPassBData(l.TXTBDATA);
                    // The delegate passes the help caption, location, firm and session to the list
                    // form before Show. Show returns at once, so the handler ends while the list
                    // stays open.
                    del1(str, location, firm, session);
                    l.Owner = this;                    
                    l.Show();
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Inserts one AUTO_SUBITEM row per label to print. Single-item mode needs both
        /// radioButton3 and radioButton5. Grid mode is radioButton4 and walks every row of
        /// dgvPURENTRY. Each insert opens and closes the shared connection around its own
        /// ExecuteNonQuery.
        /// </summary>
        private void btnADD_Click(object sender, EventArgs e)
        {
            try
            {
                // The best-before and FSSAI texts are worked out once and used by both modes. An
                // unchecked box gives an empty string.
                sbbd = chkBBD.Checked ? "BBD - 90 days" : "";
                sfssai = chkFSSAI.Checked ? "FSSAI No. " + fssaino : "";
                if (radioButton3.Checked == true)
                {
                    if (radioButton5.Checked == true)
                    {
                        // The MRP and rate fields are filled from the boxes, with blank treated as
                        // "0". These same fields are later handed to the print report by
                        // btnSHOW_Click.
                        mrp = string.IsNullOrEmpty(textBox3.Text.Trim()) ? "0" : textBox3.Text.Trim();
                        rate = string.IsNullOrEmpty(textBox4.Text.Trim()) ? "0" : textBox4.Text.Trim();
                        // A blank quantity gives 0, so no rows are inserted. A non-numeric
                        // quantity such as "abc" makes Convert.ToInt32 throw FormatException,
                        // which the outer catch shows as a message. A quantity of "3" runs the
                        // loop three times and inserts three identical rows.
                        qty = string.IsNullOrEmpty(textBox2.Text.Trim()) ? 0 : Convert.ToInt32(textBox2.Text.Trim());           
                        for (int i = 0; i < qty; i++)
                        {
                            string se = @"select BarCode,BarCode_Print,Item_Description from APOS_PurchaseMaster where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                            da = new SqlDataAdapter(se, con);
                            da.SelectCommand.Parameters.AddWithValue("@Item_Code", textBox1.Text.Trim());
                            da.SelectCommand.Parameters.AddWithValue("@Location", location);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            ds = new DataSet();
                            da.Fill(ds);
                            // bcode, bcodeprint and idesc are overwritten only when the item is
                            // found in APOS_PurchaseMaster for this location and firm.
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                bcode = ds.Tables[0].Rows[0]["BarCode"].ToString();
                                bcodeprint = ds.Tables[0].Rows[0]["BarCode_Print"].ToString();
                                idesc = ds.Tables[0].Rows[0]["Item_Description"].ToString();
                            }
                            // The two branches insert the same columns and values except BTYPE. It
                            // is "SEL" for the TBT and VBP sizes and "NOR" for any other size.
                            if (cmbPSIZE.Text == "TBT" || cmbPSIZE.Text == "VBP")
                            {
                                string ss = @"insert into AUTO_SUBITEM(Code,Description,BarCode,BarCode_Print,MRP,SaleRate,PKDDATE,BBDNYMD,BBDYMD,BATCHNO,BBD,FSSAI,VPRINT,BTYPE,WQTY,PRNTPKD,Firm)values(@Code,@Description,@BarCode,@BarCode_Print,@MRP,@SaleRate,@PKDDATE,@BBDNYMD,@BBDYMD,@BATCHNO,@BBD,@FSSAI,@VPRINT,@BTYPE,@WQTY,@PRNTPKD,@Firm)";
                                cmd = new SqlCommand(ss, con);
                                cmd.Parameters.AddWithValue("@Code", textBox1.Text.Trim());
                                cmd.Parameters.AddWithValue("@Description", idesc);
                                cmd.Parameters.AddWithValue("@BarCode", bcode);
                                cmd.Parameters.AddWithValue("@BarCode_Print", bcodeprint);
                                cmd.Parameters.AddWithValue("@MRP", textBox3.Text.Trim());
                                cmd.Parameters.AddWithValue("@SaleRate", textBox4.Text.Trim());
                                // The packed date is parsed from the date picker's displayed text
                                // using the current culture.
                                cmd.Parameters.AddWithValue("@PKDDATE", Convert.ToDateTime(datePKD.Text));
                                cmd.Parameters.AddWithValue("@BBDNYMD", txtYMD.Text.Trim());
                                cmd.Parameters.AddWithValue("@BBDYMD", cmbYMD.Text.Trim());
                                cmd.Parameters.AddWithValue("@BATCHNO", txtBATCHNO.Text.Trim());
                                cmd.Parameters.AddWithValue("@BBD", sbbd);
                                cmd.Parameters.AddWithValue("@FSSAI", sfssai);
                                cmd.Parameters.AddWithValue("@VPRINT", "1");
                                cmd.Parameters.AddWithValue("@BTYPE", "SEL");
                                cmd.Parameters.AddWithValue("@WQTY", txtWQTY.Text.Trim());
                                // PRNTPKD receives the checkbox state as a boolean, so the packed
                                // date is printed only when it is ticked.
                                cmd.Parameters.AddWithValue("@PRNTPKD", chkPKD.Checked);
                                cmd.Parameters.AddWithValue("@Firm", firm);
                                con.Open();
                                cmd.ExecuteNonQuery();
                                con.Close();
                            }
                            else
                            {
                                string ss = @"insert into AUTO_SUBITEM(Code,Description,BarCode,BarCode_Print,MRP,SaleRate,PKDDATE,BBDNYMD,BBDYMD,BATCHNO,BBD,FSSAI,VPRINT,BTYPE,WQTY,PRNTPKD,Firm)values(@Code,@Description,@BarCode,@BarCode_Print,@MRP,@SaleRate,@PKDDATE,@BBDNYMD,@BBDYMD,@BATCHNO,@BBD,@FSSAI,@VPRINT,@BTYPE,@WQTY,@PRNTPKD,@Firm)";
                                cmd = new SqlCommand(ss, con);
                                cmd.Parameters.AddWithValue("@Code", textBox1.Text.Trim());
                                cmd.Parameters.AddWithValue("@Description", idesc);
                                cmd.Parameters.AddWithValue("@BarCode", bcode);
                                cmd.Parameters.AddWithValue("@BarCode_Print", bcodeprint);
                                cmd.Parameters.AddWithValue("@MRP", textBox3.Text.Trim());
                                cmd.Parameters.AddWithValue("@SaleRate", textBox4.Text.Trim());
                                cmd.Parameters.AddWithValue("@PKDDATE", Convert.ToDateTime(datePKD.Text));
                                cmd.Parameters.AddWithValue("@BBDNYMD", txtYMD.Text.Trim());
                                cmd.Parameters.AddWithValue("@BBDYMD", cmbYMD.Text.Trim());
                                cmd.Parameters.AddWithValue("@BATCHNO", txtBATCHNO.Text.Trim());
                                cmd.Parameters.AddWithValue("@BBD", sbbd);
                                cmd.Parameters.AddWithValue("@FSSAI", sfssai);
                                cmd.Parameters.AddWithValue("@VPRINT", "1");
                                cmd.Parameters.AddWithValue("@BTYPE", "NOR");
                                cmd.Parameters.AddWithValue("@WQTY", txtWQTY.Text.Trim());
                                cmd.Parameters.AddWithValue("@PRNTPKD", chkPKD.Checked);
                                cmd.Parameters.AddWithValue("@Firm", firm);
                                con.Open();
                                cmd.ExecuteNonQuery();
                                con.Close();
                            }
                        }
                    }
                    // The inputs are cleared and focus returns to the scan box whenever
                    // radioButton3 is checked, even if radioButton5 was not checked and nothing
                    // was inserted.
                    txtSBCODE.Text = "";
                    textBox1.Text = "";
                    textBox2.Text = "";
                    textBox3.Text = "";
                    textBox4.Text = "";
                    txtYMD.Text = "";
                    txtBATCHNO.Text = "";
                    txtWQTY.Text = "";
                    txtSBCODE.Focus();
                    MessageBox.Show("NEXT....");
                }

                // In grid mode the column positions are fixed: 0 is the code, 1 the description, 2
                // the quantity, 3 the MRP, 4 the sale rate and 5 the batch number.
                if (radioButton4.Checked == true)
                {                    
                    int qty1 = 0;
                    for (int k = 0; k < dgvPURENTRY.Rows.Count; k++)
                    {
                        // An empty or non-numeric quantity cell throws here. Rows inserted for
                        // earlier grid lines stay in AUTO_SUBITEM, because each insert is
                        // committed on its own.
                        qty1 = Convert.ToInt32(dgvPURENTRY.Rows[k].Cells[2].FormattedValue);
                        string se = @"select BarCode,BarCode_Print from APOS_PurchaseMaster where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                        da = new SqlDataAdapter(se, con);
                        da.SelectCommand.Parameters.AddWithValue("@Item_Code", dgvPURENTRY.Rows[k].Cells[0].FormattedValue.ToString());
                        da.SelectCommand.Parameters.AddWithValue("@Location", location);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        ds = new DataSet();
                        da.Fill(ds);
                        // Only the barcode fields come from the master table. The description is
                        // taken from the grid cell, and the barcode values are kept from the
                        // previous grid row when this code is not found.
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            bcode = ds.Tables[0].Rows[0]["BarCode"].ToString();
                            bcodeprint = ds.Tables[0].Rows[0]["BarCode_Print"].ToString();
                        }
                        for (int i = 0; i < qty1; i++)
                        {
                            // This insert omits BBDNYMD and BBDYMD, so grid-mode labels carry no
                            // best-before period.
                            string ss = @"insert into AUTO_SUBITEM(Code,Description,BarCode,BarCode_Print,MRP,SaleRate,PKDDATE,BATCHNO,BBD,FSSAI,VPRINT,BTYPE,WQTY,PRNTPKD,Firm)values(@Code,@Description,@BarCode,@BarCode_Print,@MRP,@SaleRate,@PKDDATE,@BATCHNO,@BBD,@FSSAI,@VPRINT,@BTYPE,@WQTY,@PRNTPKD,@Firm)";
                            cmd = new SqlCommand(ss, con);
                            cmd.Parameters.AddWithValue("@Code", dgvPURENTRY.Rows[k].Cells[0].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@Description", dgvPURENTRY.Rows[k].Cells[1].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@BarCode", bcode);
                            cmd.Parameters.AddWithValue("@BarCode_Print", bcodeprint);
                            cmd.Parameters.AddWithValue("@MRP", dgvPURENTRY.Rows[k].Cells[3].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@SaleRate", dgvPURENTRY.Rows[k].Cells[4].FormattedValue.ToString());
                            // Formatting the current time as day, month name and year and then
                            // parsing it back removes the time part. A run at 14:30 stores today's
                            // date at midnight.
                            cmd.Parameters.AddWithValue("@PKDDATE", Convert.ToDateTime(DateTime.Now.ToString("dd MMMM yyyy")));
                            cmd.Parameters.AddWithValue("@BATCHNO", dgvPURENTRY.Rows[k].Cells[5].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@BBD", sbbd);
                            cmd.Parameters.AddWithValue("@FSSAI", sfssai);
                            cmd.Parameters.AddWithValue("@VPRINT", "1");
                            cmd.Parameters.AddWithValue("@BTYPE", "PUR");
                            // WQTY is stored as an empty string in grid mode, and BTYPE "PUR"
                            // marks these rows as coming from the purchase grid.
                            cmd.Parameters.AddWithValue("@WQTY", "");
                            cmd.Parameters.AddWithValue("@PRNTPKD", chkPKD.Checked);
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();
                        }
                    }
                    MessageBox.Show("NEXT....");
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Opens the barcode print report for the chosen print size and passes it the form's
        /// current code, MRP, rate, label and session values. Any size other than the four it
        /// checks opens nothing.
        /// </summary>
        private void btnSHOW_Click(object sender, EventArgs e)
        {
            // qty is reset to 0 before being passed to the report, so the quantity entered in
            // btnADD_Click does not reach CQData.
            qty = 0;
            // The best-before choice is sent as "Y" or "N", unlike the text label stored in
            // AUTO_SUBITEM.
            prntbbd = chkBBD.Checked ? "Y" : "N";           
            type = cmbPSIZE.Text.Trim();
            if (type == "T33X35A" || type == "A46X3")
            {    
                POS.Report.PrintBarcodes frm = new POS.Report.PrintBarcodes();
                delPassData1 del = new delPassData1(frm.CQData);
                // CQData receives the POS combo box itself along with the scalar values. The
                // report window is then shown without blocking this form.
                del(cmbPOS, code, qty, firm, type, mrp, rate, lbl, prntbbd, session);
                frm.Show();
            }
            if (type == "TBT" || type == "VBP")
            {
                POS.Report.PrintBarcodes frm = new POS.Report.PrintBarcodes();
                delPassData1 del = new delPassData1(frm.CQData);
                del(cmbPOS, code, qty, firm, type, mrp, rate, lbl, prntbbd, session);
                frm.Show();
            }
        }
    }
}
