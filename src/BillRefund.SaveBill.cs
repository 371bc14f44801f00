/*
 * Saves a refund of part or all of the picked bill in one transaction, after taking the bill date
 * from the main window's title and putting the net amount into one payment bucket. The item path
 * deletes fully returned lines, rewrites the remaining lines and original header, then inserts
 * refund lines and a header. The bill path copies every line under the refund number and marks the
 * original Finished. Both add stock back, insert a customer row and a day-book Payment, and call
 * GETCURRSERIES, GETVOUCHERCURRSERIES and GETPAYMENTCURRSERIES in that order.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using Microsoft.VisualBasic;
using System.Drawing.Drawing2D;
using Newtonsoft.Json;

namespace POS
{
    public partial class BillRefund : Form
    {
        /// <summary>
        /// The checks before the try return at once and write nothing. Inside the try, the
        /// item-refund path runs when rbtnItemRefund is checked and the bill-refund path when
        /// rbtnBillRefund is checked. Each path opens con, begins tran and commits at its end. An
        /// exception in either path rolls back the transaction still open and shows its message.
        /// The finally block resets the form in every case that gets past the early checks.
        /// </summary>
        private void btnSaveBill_Click(object sender, EventArgs e)
        {
            // The bill date comes from the MDI parent's title text: the first digits/digits/digits
            // group found there. If nothing matches, Value is an empty string, Convert.ToDateTime
            // throws later inside the try, and the general handler shows the message.
            string longdate = MdiParent.Text;

            // Only the shape d/d/d is checked here. Which part is the day and which is the month
            // is left to Convert.ToDateTime, which uses the current culture.
            Regex pattern = new Regex(@"(\d+)[/](\d+)[/](\d+)");

            // billDate is converted again for every Date, Sett_Date and LO_Date parameter below,
            // so all rows written in one save carry the same day.
            string billDate = pattern.Match(longdate).Value;

            //For Getting Settlement Mode
            query = "select Settlement_Mode from APOS_Settlement_Master where Description=@Description";
            // This looks up the stored settlement code for the chosen description. Only the PAYTM
            // branch uses it. The named modes are matched on the combo text first, so a
            // description such as "Cash" goes to cash whatever its stored code is.
            da = new SqlDataAdapter(query, con);
            // The trimmed combo text is the lookup key, so spaces around the choice do not stop a
            // match.
            da.SelectCommand.Parameters.AddWithValue("@Description", cmbSMode.Text.Trim());
            ds = new DataSet();
            // ds is new, so the named table is Tables[0] on the next line.
            da.Fill(ds, "APOS_Settlement_Master");
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Only the first row is used when several settlement rows share a description.
                getsettmode = ds.Tables[0].Rows[0]["Settlement_Mode"].ToString();
            }
            else
            {
                // When no settlement row is found the code is empty, so the PAYTM test fails and
                // the refund falls through to the credit branch.
                getsettmode = "";
            }

            // This check runs before any database write and leaves the handler at once. The
            // finally block is not reached from here, so the form is not reset.
            double netAmt;
            if (String.IsNullOrEmpty(txtBillNo.Text.Trim()))
            {
                MessageBox.Show("Refund Bill No. Should not empty");
                return;
            }
            else if (!double.TryParse(txtNAmount.Text.Trim(), out netAmt))
            {
                MessageBox.Show("Net Amount Should be numeric");
                return;
            }
            else if (cmbSMode.Text.Trim().Equals("Cash", StringComparison.InvariantCultureIgnoreCase))
            {
                credit = "0.00"; cheque = "0.00"; banktransfer = "0.00"; ccard = "0.00";
                // The net amount is parsed again from text that TryParse accepted above and is
                // written with two decimals, so 250.5 becomes "250.50".
                cash = Convert.ToDouble(txtNAmount.Text.Trim()).ToString("0.00");
                paytm = "0.00";
                // Each named mode marks the refund Paid; only the final fallback leaves it
                // Pending.
                billstatus = "Paid";
            }
            else if (cmbSMode.Text.Trim().Equals("Cheque", StringComparison.InvariantCultureIgnoreCase))
            {
                // Mode names are compared ignoring case, so "CHEQUE" or "cheque" also comes here.
                credit = "0.00"; cash = "0.00"; banktransfer = "0.00"; ccard = "0.00";
                cheque = Convert.ToDouble(txtNAmount.Text.Trim()).ToString("0.00");
                paytm = "0.00";
                billstatus = "Paid";
            }
            else if (cmbSMode.Text.Trim().Equals("Bank Transfer", StringComparison.InvariantCultureIgnoreCase))
            {
                credit = "0.00"; cheque = "0.00"; cash = "0.00"; ccard = "0.00";
                // Bank transfer fills the Transfer_Amt value used by the bill header and the day
                // book.
                banktransfer = Convert.ToDouble(txtNAmount.Text.Trim()).ToString("0.00");
                paytm = "0.00";
                billstatus = "Paid";
            }
            else if (cmbSMode.Text.Trim().Equals("Credit/Debit Card", StringComparison.InvariantCultureIgnoreCase))
            {
                credit = "0.00"; cheque = "0.00"; cash = "0.00"; banktransfer = "0.00";
                // Card refunds fill ccard, which is written as Credit_Card on the header and
                // CBCard in the day book.
                ccard = Convert.ToDouble(txtNAmount.Text.Trim()).ToString("0.00");
                paytm = "0.00";
                billstatus = "Paid";
            }
            else if (getsettmode.Equals("P - PAYTM", StringComparison.InvariantCultureIgnoreCase))
            {
                // Reached only when the combo text names none of the four modes above and the
                // stored settlement code equals the one tested here, ignoring case.
                credit = "0.00"; cheque = "0.00"; cash = "0.00"; banktransfer = "0.00"; ccard = "0.00";
                paytm = Convert.ToDouble(txtNAmount.Text.Trim()).ToString("0.00");
                billstatus = "Paid";
            }
            else
            {
                // Any mode not matched above is treated as customer credit and the bill stays
                // Pending. Credit keeps the default number formatting, so 250.5 becomes "250.5"
                // and not "250.50".
                cash = "0.00"; cheque = "0.00"; banktransfer = "0.00"; ccard = "0.00";
                credit = Convert.ToDouble(txtNAmount.Text.Trim()).ToString();
                paytm = "0.00";
                billstatus = "Pending";
            }

            // Because only one bucket is non-zero, the settled amount equals the net amount. For
            // example, 0+0+0+0+250+0 gives "250".
            settamount = (Convert.ToDouble(cash) + Convert.ToDouble(cheque) + Convert.ToDouble(ccard) + Convert.ToDouble(banktransfer) + Convert.ToDouble(credit) + Convert.ToDouble(paytm)).ToString();
            // The mode is saved as the trimmed combo text, not the code from the settlement
            // lookup.
            settmode = cmbSMode.Text.Trim();

            // Each save runs its statements in one transaction on one open connection. An error
            // that reaches the catch below rolls all of them back.
            try
            {
                //Partial Refund
                if (rbtnItemRefund.Checked)
                {
                    // This repeats the empty-number check made before the try, so it is reached
                    // only if that check was passed.
                    if (String.IsNullOrEmpty(txtBillNo.Text.Trim()))
                    {
                        MessageBox.Show("Refund Bill No. Should not empty");

                    }
                    else if (dgvREFUND.Rows.Count.Equals(0))
                    {
                        // When the refund grid is empty, nothing is opened or written.
                        MessageBox.Show("Must be one Item in a Bill");

                    }
                    else
                    {
                        // The connection is opened here and closed after the commit and again in
                        // finally, so each save begins with it closed.
                        con.Open();
                        // tran is a field so the catch blocks can reach it. While it is pending,
                        // every command and adapter on con must carry it, so each one below sets
                        // Transaction before it runs.
                        tran = con.BeginTransaction();
                        // -1 stays only if no line has a zero quantity. In that case nothing is
                        // deleted.
                        int rowIndex = -1;
                        // i numbers the lines that stay on the original bill, starting at 1.
                        int i = 1;
                        // The rows are copied to a list first because matching rows are removed
                        // from dgvBILL inside this loop. Enumerating the live collection while
                        // removing rows would disturb the enumeration.
                        foreach (DataGridViewRow dgrow in dgvBILL.Rows.Cast<DataGridViewRow>().ToList())
                        {
                            // A line whose quantity cell reads exactly "0" was returned in full,
                            // so it is dropped from the original bill. The comparison is on the
                            // text, so "0.00" or "0.0" does not match and that line stays.
                            if (dgrow.Cells[4].Value.ToString().Equals("0"))
                            {
                                // The index is read from the row itself rather than from a
                                // counter, because earlier removals shift the positions of the
                                // rows that remain.
                                rowIndex = dgrow.Index;

                                //Deleting Items From Billing
                                query = "delete from APOS_Billing where Bill_No=@Bill_No and POS_Code=@POS_Code and Item_Code=@Item_Code and Item_Rate=@Item_Rate and Location=@Location and Session=@Session and Firm=@Firm";
                                cmd = new SqlCommand(query, con);
                                // The delete, the line updates and the original header update key
                                // on cmbBillNo; the new refund rows use txtBillNo.
                                cmd.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                                cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                // Item code and Item_Rate are read from the row by its current
                                // index, just before that row is removed.
                                cmd.Parameters.AddWithValue("@Item_Code", dgvBILL.Rows[rowIndex].Cells[1].Value.ToString());
                                // If the bill holds two rows with the same item and Item_Rate,
                                // this delete removes both.
                                cmd.Parameters.AddWithValue("@Item_Rate", dgvBILL.Rows[rowIndex].Cells[31].Value.ToString());
                                // Location, session and firm scope this statement, and every later
                                // one, to the current location, session and firm.
                                cmd.Parameters.AddWithValue("@Location", defloc);
                                cmd.Parameters.AddWithValue("@Session", session);
                                cmd.Parameters.AddWithValue("@Firm", firm);
                                cmd.Transaction = tran;
                                // If nothing matches, the delete affects no rows and the grid row
                                // is still removed.
                                cmd.ExecuteNonQuery();

                                // The grid row is removed only after its database row is deleted.
                                // This keeps dgvBILL matching APOS_Billing for the update loop
                                // below.
                                dgvBILL.Rows.RemoveAt(rowIndex);
                            }
                        }


                        //To Update Serial Number
                        for (int k = 0; k < dgvBILL.Rows.Count; k++)
                        {
                            // Cell 0 is rewritten so the remaining lines run 1, 2, 3 with no gaps;
                            // for example, after the second of three lines is deleted, the others
                            // become 1 and 2. The update loop then saves these numbers as S_No.
                            dgvBILL.Rows[k].Cells[0].Value = i.ToString();
                            i++;
                        }

                        // Both totals are reset here because they are fields and would otherwise
                        // carry over from an earlier save.
                        stvalue = 0.00; vtvalue = 0.00;
                        //To Update Item Details
                        for (int j = 0; j < dgvBILL.Rows.Count; j++)
                        {
                            // Each row is matched on item code plus Item_Rate, so the same item
                            // sold at two rates updates as two separate rows.
                            query = "update APOS_Billing set S_No=@S_No, Quantity=@Quantity,SubTotal=@SubTotal,NetAmount=@NetAmount,Discount_Percentage=@Discount_Percentage,VAT_Percentage=@VAT_Percentage,Discount=@Discount,VAT=@VAT,Taxable_Amt=@Taxable_Amt,NonTax_Amt=@NonTax_Amt,ST=@ST,ST_Value=@ST_Value,VT=@VT,VT_Value=@VT_Value where Item_Code=@Item_Code and Item_Rate=@Item_Rate and POS_Code=@POS_Code and Bill_No=@Bill_No and Location=@Location and Session=@Session and Firm=@Firm";
                            cmd = new SqlCommand(query, con);
                            cmd.Parameters.AddWithValue("@S_No", dgvBILL.Rows[j].Cells[0].Value.ToString());
                            // Cell 4 holds the quantity still on the original bill; rows reading
                            // "0" were deleted above, so they never reach this update.
                            cmd.Parameters.AddWithValue("@Quantity", dgvBILL.Rows[j].Cells[4].Value.ToString());
                            cmd.Parameters.AddWithValue("@SubTotal", dgvBILL.Rows[j].Cells[5].Value.ToString());
                            cmd.Parameters.AddWithValue("@NetAmount", dgvBILL.Rows[j].Cells[6].Value.ToString());
                            // Columns 13 to 17 go as cell Value text; the update does not
                            // recompute them from quantity and rate.
                            cmd.Parameters.AddWithValue("@Discount_Percentage", dgvBILL.Rows[j].Cells[13].Value.ToString());
                            cmd.Parameters.AddWithValue("@VAT_Percentage", dgvBILL.Rows[j].Cells[14].Value.ToString());
                            cmd.Parameters.AddWithValue("@Discount", dgvBILL.Rows[j].Cells[15].Value.ToString());
                            cmd.Parameters.AddWithValue("@VAT", dgvBILL.Rows[j].Cells[16].Value.ToString());
                            cmd.Parameters.AddWithValue("@Taxable_Amt", dgvBILL.Rows[j].Cells[17].Value.ToString());
                            // From column 29 onward the cell's FormattedValue is sent rather than
                            // Value, so these columns go as their display text.
                            cmd.Parameters.AddWithValue("@NonTax_Amt", dgvBILL.Rows[j].Cells[29].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@ST", dgvBILL.Rows[j].Cells[34].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@ST_Value", dgvBILL.Rows[j].Cells[35].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@VT", dgvBILL.Rows[j].Cells[32].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@VT_Value", dgvBILL.Rows[j].Cells[33].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@Item_Code", dgvBILL.Rows[j].Cells[1].Value.ToString());
                            // Item_Rate in the key is the same cell 31 the delete used, so a line
                            // is found the same way in both steps.
                            cmd.Parameters.AddWithValue("@Item_Rate", dgvBILL.Rows[j].Cells[31].Value.ToString());
                            cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                            cmd.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@Location", defloc);
                            cmd.Parameters.AddWithValue("@Session", session);
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            cmd.Transaction = tran;
                            // The affected-row count is not checked, so a grid line with no
                            // matching database row changes nothing and the loop goes on.
                            cmd.ExecuteNonQuery();

                            // stvalue and vtvalue total only the lines left on the original bill.
                            // They feed the APOS_BillPrint update of that bill.
                            stvalue = stvalue + Convert.ToDouble(dgvBILL.Rows[j].Cells[35].Value);
                            vtvalue = vtvalue + Convert.ToDouble(dgvBILL.Rows[j].Cells[33].Value);
                        }

                        // The bill series has to be fetched before the refund lines are inserted,
                        // because each line is stored with serprefix.
                        GETCURRSERIES();

                        // Separate totals for the returned lines. They go on the new refund bill
                        // and are kept apart from the totals of the original bill.
                        stvalue1 = 0.00; vtvalue1 = 0.00;
                        //Inserting Refunded Items to Table "APOS_Billing"
                        for (int j = 0; j < dgvREFUND.Rows.Count; j++)
                        {
                            query = "insert into APOS_Billing(S_No,Bill_No,Prefix,Item_Code,Item_Description,Quantity,SubTotal,NetAmount,Discount_Percentage,Rate,VAT_Percentage,Discount,VAT,Taxable_Amt,Tax_Code,NonTax_Amt,Item_Rate,VT,VT_Value,ST,ST_Value,MRP,ITYPE,CessPer,CessAmt,Sett_Type,Cust_Code,POS_Code,DPOS,Date,Bill_Status,Location,Session,Firm)" +
                                      "values(@S_No,@Bill_No,@Prefix,@Item_Code,@Item_Description,@Quantity,@SubTotal,@NetAmount,@Discount_Percentage,@Rate,@VAT_Percentage,@Discount,@VAT,@Taxable_Amt,@Tax_Code,@NonTax_Amt,@Item_Rate,@VT,@VT_Value,@ST,@ST_Value,@MRP,@ITYPE,@CessPer,@CessAmt,@Sett_Type,@Cust_Code,@POS_Code,@DPOS,@Date,@Bill_Status,@Location,@Session,@Firm)";
                            cmd = new SqlCommand(query, con);
                            // Refund-grid values are read through FormattedValue, so each
                            // parameter is the text shown in the cell.
                            cmd.Parameters.AddWithValue("@S_No", dgvREFUND.Rows[j].Cells[0].FormattedValue.ToString());
                            // Each refund line is stored under the new number from txtBillNo with
                            // the series prefix fetched just before the loop.
                            cmd.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@Prefix", serprefix);
                            cmd.Parameters.AddWithValue("@Item_Code", dgvREFUND.Rows[j].Cells[1].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@Item_Description", dgvREFUND.Rows[j].Cells[2].FormattedValue.ToString());
                            // In the refund grid, cell 4 is the returned quantity; the stock
                            // updates below add this same amount back.
                            cmd.Parameters.AddWithValue("@Quantity", dgvREFUND.Rows[j].Cells[4].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@Rate", dgvREFUND.Rows[j].Cells[3].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@SubTotal", dgvREFUND.Rows[j].Cells[5].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@NetAmount", dgvREFUND.Rows[j].Cells[6].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@Discount_Percentage", dgvREFUND.Rows[j].Cells[13].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@VAT_Percentage", dgvREFUND.Rows[j].Cells[14].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@Discount", dgvREFUND.Rows[j].Cells[15].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@VAT", dgvREFUND.Rows[j].Cells[16].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@Taxable_Amt", dgvREFUND.Rows[j].Cells[17].FormattedValue.ToString());
                            // Tax_Code comes from cell 19, which the update of the original lines
                            // does not send.
                            cmd.Parameters.AddWithValue("@Tax_Code", dgvREFUND.Rows[j].Cells[19].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@NonTax_Amt", dgvREFUND.Rows[j].Cells[29].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@Item_Rate", dgvREFUND.Rows[j].Cells[31].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@VT", dgvREFUND.Rows[j].Cells[32].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@VT_Value", dgvREFUND.Rows[j].Cells[33].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@ST", dgvREFUND.Rows[j].Cells[34].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@ST_Value", dgvREFUND.Rows[j].Cells[35].FormattedValue.ToString());
                            // MRP in cell 36 is stored on the line and also picks the
                            // APOS_TempRate row when the same-MRP switch is off.
                            cmd.Parameters.AddWithValue("@MRP", dgvREFUND.Rows[j].Cells[36].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@ITYPE", dgvREFUND.Rows[j].Cells[37].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@CessPer", dgvREFUND.Rows[j].Cells[38].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@CessAmt", dgvREFUND.Rows[j].Cells[39].FormattedValue.ToString());
                            // Sett_Type "Refund" marks these rows as refund lines under the new
                            // bill number.
                            cmd.Parameters.AddWithValue("@Sett_Type", "Refund");
                            cmd.Parameters.AddWithValue("@Cust_Code", txtCustomer.Text.Trim());
                            cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                            // POS_Code takes getposcode while DPOS takes the till combo's text;
                            // the headers, customer row and day book store the pair the same way.
                            cmd.Parameters.AddWithValue("@DPOS", cmbPOS.Text.Trim());
                            // Convert.ToDateTime parses the title date with the current culture.
                            cmd.Parameters.AddWithValue("@Date", Convert.ToDateTime(billDate));
                            // billstatus comes from the settlement choice, so credit refund lines
                            // are stored as Pending.
                            cmd.Parameters.AddWithValue("@Bill_Status", billstatus);
                            cmd.Parameters.AddWithValue("@Location", defloc);
                            cmd.Parameters.AddWithValue("@Session", session);
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            cmd.Transaction = tran;
                            cmd.ExecuteNonQuery();

                            //To Update Item QOH
                            query = "Select FQOH,QOH,Free_Qty,Item_Code from APOS_PurchaseMaster where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                            // The adapter runs on the already open con, so Fill leaves it open;
                            // its select command needs tran for the same reason the other commands
                            // do.
                            da = new SqlDataAdapter(query, con);
                            da.SelectCommand.Transaction = tran;
                            // Stock is keyed by item, location and firm only, without session, so
                            // a return adds to the location's running stock.
                            da.SelectCommand.Parameters.AddWithValue("@Item_Code", dgvREFUND.Rows[j].Cells[1].Value.ToString());
                            da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            ds = new DataSet();
                            da.Fill(ds, "APOS_PurchaseMaster");
                            // With no APOS_PurchaseMaster row for the item, neither stock table is
                            // touched for that line, but its tax values are still added below.
                            if (ds.Tables["APOS_PurchaseMaster"].Rows.Count > 0)
                            {
                                rsltqoh = ds.Tables["APOS_PurchaseMaster"].Rows[0]["FQOH"].ToString();
                                iqoh = ds.Tables["APOS_PurchaseMaster"].Rows[0]["QOH"].ToString();
                                // A NULL column reads as an empty string here, which the
                                // IsNullOrEmpty tests below treat as zero where they test for it.
                                ifqty = ds.Tables["APOS_PurchaseMaster"].Rows[0]["Free_Qty"].ToString();

                                // FQOH always grows by the returned quantity, and an empty value
                                // counts as 0. For example, FQOH 10 plus 2 returned gives "12.00".
                                if (String.IsNullOrEmpty(rsltqoh))
                                {
                                    // qoh keeps the old FQOH, and qoh2 the new one written below.
                                    qoh = 0; qoh2 = Convert.ToDouble(dgvREFUND.Rows[j].Cells[4].Value.ToString());
                                }
                                else
                                {
                                    // Text is parsed with the current culture, as are the grid
                                    // quantities.
                                    qoh = Convert.ToDouble(rsltqoh); qoh2 = qoh + Convert.ToDouble(dgvREFUND.Rows[j].Cells[4].Value.ToString());
                                }

                                // Lines marked "Billed" go back into QOH and leave Free_Qty as
                                // read. Any other status goes back into Free_Qty instead. For
                                // example, QOH "5" plus 2 gives "7.00". The item-code test here is
                                // case-sensitive, unlike the APOS_TempRate tests.
                                if (dgvREFUND.Rows[j].Cells[1].Value.ToString().Equals(ds.Tables["APOS_PurchaseMaster"].Rows[0]["Item_Code"].ToString()) && dgvREFUND.Rows[j].Cells[27].Value.ToString().Equals("Billed"))
                                {
                                    if (String.IsNullOrEmpty(iqoh))
                                    {
                                        iqoh2 = 0;
                                        iqoh1 = Convert.ToDouble(dgvREFUND.Rows[j].Cells[4].Value).ToString("0.00");
                                        // Free_Qty goes back unchanged as the text that was read,
                                        // so a NULL is written back as an empty string.
                                        ifqty1 = ifqty;
                                    }
                                    else
                                    {
                                        iqoh2 = Convert.ToDouble(iqoh);
                                        iqoh1 = (iqoh2 + Convert.ToDouble(dgvREFUND.Rows[j].Cells[4].Value.ToString())).ToString("0.00");
                                        ifqty1 = ifqty;
                                    }
                                }
                                else
                                {
                                    // QOH is written back as read when the quantity goes to
                                    // Free_Qty instead.
                                    iqoh1 = iqoh;
                                    if (String.IsNullOrEmpty(ifqty))
                                    {
                                        ifqty2 = 0;
                                        // An empty Free_Qty starts from zero, so 2 returned gives
                                        // "2.00".
                                        ifqty1 = Convert.ToDouble(dgvREFUND.Rows[j].Cells[4].Value).ToString("0.00");
                                    }
                                    else
                                    {
                                        ifqty2 = Convert.ToDouble(ifqty);
                                        // For example, Free_Qty "1" plus 3 returned gives "4.00".
                                        ifqty1 = (ifqty2 + Convert.ToDouble(dgvREFUND.Rows[j].Cells[4].Value.ToString())).ToString("0.00");
                                    }
                                }

                                // samemrp is compared as the text "True". When it is set,
                                // APOS_TempRate is matched on the item alone. Otherwise it is also
                                // matched on the line's MRP in cell 36, so only the stock row at
                                // that MRP changes.
                                if (samemrp == "True")
                                {
                                    query = "Select QOH,Free_Qty,Item_Code from APOS_TempRate where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                                    da = new SqlDataAdapter(query, con);
                                    da.SelectCommand.Transaction = tran;
                                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", dgvREFUND.Rows[j].Cells[1].Value.ToString());
                                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                    ds = new DataSet();
                                    da.Fill(ds, "APOS_TempRate");
                                    // When no APOS_TempRate row matches, only APOS_PurchaseMaster
                                    // is updated for this line.
                                    if (ds.Tables["APOS_TempRate"].Rows.Count > 0)
                                    {
                                        // This overwrites iqoh and ifqty with the APOS_TempRate
                                        // values. The APOS_PurchaseMaster results were already
                                        // worked into iqoh1 and ifqty1 above, so the
                                        // APOS_PurchaseMaster update further down is not changed
                                        // by this reassignment.
                                        iqoh = ds.Tables["APOS_TempRate"].Rows[0]["QOH"].ToString();
                                        ifqty = ds.Tables["APOS_TempRate"].Rows[0]["Free_Qty"].ToString();
                                        // The same Billed / non-Billed split as above, applied to
                                        // the APOS_TempRate quantities. The item code is compared
                                        // without regard to case.
                                        if (dgvREFUND.Rows[j].Cells[1].Value.ToString().Equals(ds.Tables["APOS_TempRate"].Rows[0]["Item_Code"].ToString(), StringComparison.InvariantCultureIgnoreCase) && dgvREFUND.Rows[j].Cells[27].Value.ToString().Equals("Billed"))
                                        {
                                            // This branch keeps its new figures as numbers in
                                            // trqoh and trfqty and formats them only when writing.
                                            if (String.IsNullOrEmpty(iqoh))
                                            {
                                                iqoh2 = 0;
                                                // An empty QOH starts at zero, so 3 returned gives
                                                // 3. Free_Qty is carried over, with an empty value
                                                // as 0.
                                                trqoh = iqoh2 + Convert.ToDouble(dgvREFUND.Rows[j].Cells[4].Value.ToString());
                                                trfqty = String.IsNullOrEmpty(ifqty) ? 0 : Convert.ToDouble(ifqty);
                                            }
                                            else
                                            {
                                                iqoh2 = Convert.ToDouble(iqoh);
                                                // For example, QOH "4" plus 3 returned gives 7,
                                                // later written as '7.00'.
                                                trqoh = (iqoh2 + Convert.ToDouble(dgvREFUND.Rows[j].Cells[4].Value.ToString()));
                                                trfqty = Convert.ToDouble(ifqty);
                                            }
                                        }
                                        else
                                        {
                                            // Lines that are not Billed leave QOH as it was, an
                                            // empty value counting as 0, and add the quantity to
                                            // Free_Qty instead.
                                            trqoh = String.IsNullOrEmpty(iqoh) ? 0 : Convert.ToDouble(iqoh);
                                            if (String.IsNullOrEmpty(ifqty))
                                            {
                                                ifqty2 = 0;
                                                // For example, an empty Free_Qty with 2 returned
                                                // gives 2.
                                                trfqty = ifqty2 + Convert.ToDouble(dgvREFUND.Rows[j].Cells[4].Value.ToString());
                                            }
                                            else
                                            {
                                                ifqty2 = Convert.ToDouble(ifqty);
                                                // For example, Free_Qty "1" plus 2 returned gives 3.
                                                trfqty = (ifqty2 + Convert.ToDouble(dgvREFUND.Rows[j].Cells[4].Value.ToString()));
                                            }
                                        }

                                        // The new quantities are written into the SQL text as
                                        // "0.00"-formatted values. For example, 7 becomes '7.00'.
                                        // This happens only when an APOS_TempRate row was found.
                                        query = "update APOS_TempRate set QOH='" + trqoh.ToString("0.00") + "',Free_Qty='" + trfqty.ToString("0.00") + "' where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                                        // ToString("0.00") uses the current culture, so the
                                        // decimal separator in the written text follows the
                                        // machine's settings.
                                        cmd = new SqlCommand(query, con);
                                        cmd.Parameters.AddWithValue("@Item_Code", dgvREFUND.Rows[j].Cells[1].Value.ToString());
                                        cmd.Parameters.AddWithValue("@Location", defloc);
                                        cmd.Parameters.AddWithValue("@Firm", firm);
                                        cmd.Transaction = tran;
                                        // The keys are item, location and firm, as in the select,
                                        // so every APOS_TempRate row for the item at this location
                                        // takes the same values, computed from the first row read.
                                        cmd.ExecuteNonQuery();
                                    }
                                }
                                else
                                {
                                    // The MRP from cell 36 narrows the match to one price row when
                                    // one item has stock at several MRPs.
                                    query = "Select QOH,Free_Qty,Item_Code from APOS_TempRate where Item_Code=@Item_Code and MRP=@MRP and Location=@Location and Firm=@Firm";
                                    da = new SqlDataAdapter(query, con);
                                    da.SelectCommand.Transaction = tran;
                                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", dgvREFUND.Rows[j].Cells[1].Value.ToString());
                                    // The MRP is sent as the cell's text and has to equal the
                                    // stored MRP for a row to be found.
                                    da.SelectCommand.Parameters.AddWithValue("@MRP", dgvREFUND.Rows[j].Cells[36].Value.ToString());
                                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                    ds = new DataSet();
                                    da.Fill(ds, "APOS_TempRate");
                                    if (ds.Tables["APOS_TempRate"].Rows.Count > 0)
                                    {
                                        // As in the same-MRP branch, iqoh and ifqty now hold the
                                        // APOS_TempRate values. The APOS_PurchaseMaster figures
                                        // were already captured in iqoh1 and ifqty1.
                                        iqoh = ds.Tables["APOS_TempRate"].Rows[0]["QOH"].ToString();
                                        ifqty = ds.Tables["APOS_TempRate"].Rows[0]["Free_Qty"].ToString();

                                        // Billed lines add the quantity to QOH and keep Free_Qty.
                                        // Other lines keep QOH and add to Free_Qty, the same rule
                                        // as in the same-MRP branch.
                                        if (dgvREFUND.Rows[j].Cells[1].Value.ToString().Equals(ds.Tables["APOS_TempRate"].Rows[0]["Item_Code"].ToString(), StringComparison.InvariantCultureIgnoreCase) && dgvREFUND.Rows[j].Cells[27].Value.ToString().Equals("Billed"))
                                        {
                                            if (String.IsNullOrEmpty(iqoh))
                                            {
                                                iqoh2 = 0;
                                                // For example, an empty QOH with 2 returned gives 2.
                                                trqoh = iqoh2 + Convert.ToDouble(dgvREFUND.Rows[j].Cells[4].Value.ToString());
                                                trfqty = String.IsNullOrEmpty(ifqty) ? 0 : Convert.ToDouble(ifqty);
                                            }
                                            else
                                            {
                                                // For example, QOH "4" plus 1 returned gives 5.
                                                iqoh2 = Convert.ToDouble(iqoh);
                                                trqoh = (iqoh2 + Convert.ToDouble(dgvREFUND.Rows[j].Cells[4].Value.ToString()));
                                                trfqty = Convert.ToDouble(ifqty);
                                            }
                                        }
                                        else
                                        {
                                            // An empty QOH counts as 0 and is written as '0.00'.
                                            trqoh = String.IsNullOrEmpty(iqoh) ? 0 : Convert.ToDouble(iqoh);
                                            if (String.IsNullOrEmpty(ifqty))
                                            {
                                                ifqty2 = 0;
                                                trfqty = ifqty2 + Convert.ToDouble(dgvREFUND.Rows[j].Cells[4].Value.ToString());
                                            }
                                            else
                                            {
                                                ifqty2 = Convert.ToDouble(ifqty);
                                                // For example, Free_Qty "2" plus 1 returned gives 3.
                                                trfqty = (ifqty2 + Convert.ToDouble(dgvREFUND.Rows[j].Cells[4].Value.ToString()));
                                            }
                                        }

                                        // The update uses the same item, MRP, location and firm
                                        // keys as the select, so it changes the row that was read.
                                        query = "update APOS_TempRate set QOH='" + trqoh.ToString("0.00") + "',Free_Qty='" + trfqty.ToString("0.00") + "' where Item_Code=@Item_Code and MRP=@MRP and Location=@Location and Firm=@Firm";
                                        cmd = new SqlCommand(query, con);
                                        cmd.Parameters.AddWithValue("@Item_Code", dgvREFUND.Rows[j].Cells[1].Value.ToString());
                                        cmd.Parameters.AddWithValue("@MRP", dgvREFUND.Rows[j].Cells[36].Value.ToString());
                                        cmd.Parameters.AddWithValue("@Location", defloc);
                                        cmd.Parameters.AddWithValue("@Firm", firm);
                                        cmd.Transaction = tran;
                                        cmd.ExecuteNonQuery();
                                    }
                                }

                                // APOS_PurchaseMaster is updated after APOS_TempRate, using the
                                // three values computed from its own earlier read.
                                query = "update APOS_PurchaseMaster set FQOH='" + qoh2.ToString("0.00") + "', QOH='" + iqoh1 + "', Free_Qty='" + ifqty1 + "' where Item_Code=@Item_Code  and Location=@Location and Firm=@Firm ";
                                // Worked through: FQOH "10", QOH "5", Free_Qty "1" and 2 Billed
                                // units returned give FQOH '12.00', QOH '7.00' and Free_Qty '1'.
                                cmd = new SqlCommand(query, con);
                                // The update keys on item, location and firm, so every
                                // APOS_PurchaseMaster row for the item there receives these
                                // values.
                                cmd.Parameters.AddWithValue("@Item_Code", dgvREFUND.Rows[j].Cells[1].Value.ToString());
                                cmd.Parameters.AddWithValue("@Location", defloc);
                                cmd.Parameters.AddWithValue("@Firm", firm);
                                cmd.Transaction = tran;
                                cmd.ExecuteNonQuery();
                            }

                            // These totals run outside the stock check, so every refund line
                            // counts, with or without a purchase row.
                            stvalue1 = stvalue1 + Convert.ToDouble(dgvREFUND.Rows[j].Cells[35].Value);
                            vtvalue1 = vtvalue1 + Convert.ToDouble(dgvREFUND.Rows[j].Cells[33].Value);

                        }

                        //To Update Data in APOS_BillPrint
                        query = "update APOS_BillPrint set SubTotal='" + Ostotal.ToString("0.00") + "',Amount='" + Onetamount.ToString("0.00") + "',Discount='" + Odiscount.ToString("-0.00") + "',VAT='" + Otovat.ToString("0.00") + "',Taxable_Amt='" + Ototaxamt.ToString("0.00") + "',NonTax_Amt='" + ononTaxAmt.ToString("0.00") + "',Sale_Person=@Sale_Person,VT_Value='" + vtvalue.ToString("0.00") + "',ST_Value='" + stvalue.ToString("0.00") + "',DPOS=@DPOS,Round_Value=@Round_Value,RBillNo=@RBillNo where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                        cmd = new SqlCommand(query, con);
                        // Sale_Person is the combo's current text and replaces what the original
                        // header held.
                        cmd.Parameters.AddWithValue("@Sale_Person", cmbSalePerson.Text.Trim());
                        cmd.Parameters.AddWithValue("@DPOS", cmbPOS.Text.Trim());
                        // Round_Value here is Oroundvalue with two decimals.
                        cmd.Parameters.AddWithValue("@Round_Value", Oroundvalue.ToString("0.00"));
                        cmd.Parameters.AddWithValue("@RBillNo", txtBillNo.Text.Trim());
                        // The original header is found by cmbBillNo, the bill being refunded.
                        cmd.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@Location", defloc);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        cmd.Transaction = tran;
                        // This changes only the original bill's header; the new refund header is
                        // inserted next.
                        cmd.ExecuteNonQuery();

                        // The voucher series must be fetched before the insert, because voucher1
                        // is written into it.
                        GETVOUCHERCURRSERIES();

                        //To Insert New Data in APOS_BillPrint
                        query = "insert into APOS_BillPrint(Bill_No,Prefix,SubTotal,Amount,Discount,VAT,POS_Code,DPOS,Date,Taxable_Amt,NonTax_Amt,Sett_Mode,Mul_SettMode,Cash,Credit_Card,Cheque,Cust_Credit,Transfer_Amt,Sett_Type,Sett_Date,Sett_BillAmt,Bill_Status,Round_Value,Voucher_No,VT_Value,ST_Value,Cess,Sale_Person,Cashier,Cust_Code,Billing_Time,RBillNo,Location,Session,Firm)" +
                        "values(@Bill_No,@Prefix,@SubTotal,@Amount,@Discount,@VAT,@POS_Code,@DPOS,@Date,@Taxable_Amt,@NonTax_Amt,@Sett_Mode,@Mul_SettMode,@Cash,@Credit_Card,@Cheque,@Cust_Credit,@Transfer_Amt,@Sett_Type,@Sett_Date,@Sett_BillAmt,@Bill_Status,@Round_Value,@Voucher_No,@VT_Value,@ST_Value,@Cess,@Sale_Person,@Cashier,@Cust_Code,@Billing_Time,@RBillNo,@Location,@Session,@Firm)";
                        cmd = new SqlCommand(query, con);
                        // The refund bill takes its header totals from the form's text boxes. Its
                        // tax sums come from the returned lines only (stvalue1 and vtvalue1).
                        cmd.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@Prefix", serprefix);
                        // SubTotal, Amount, Discount, VAT and Taxable_Amt are sent as the trimmed
                        // text of the form's boxes, not recomputed from the lines.
                        cmd.Parameters.AddWithValue("@SubTotal", txtSTotal.Text.Trim());
                        cmd.Parameters.AddWithValue("@Amount", txtNAmount.Text.Trim());
                        cmd.Parameters.AddWithValue("@Discount", txtDiscount.Text.Trim());
                        cmd.Parameters.AddWithValue("@VAT", txtVAT.Text.Trim());
                        cmd.Parameters.AddWithValue("@Taxable_Amt", txttaxamt.Text.Trim());
                        // nonTaxAmt is a field filled before the save and is sent as held.
                        cmd.Parameters.AddWithValue("@NonTax_Amt", nonTaxAmt);
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@DPOS", cmbPOS.Text.Trim());
                        cmd.Parameters.AddWithValue("@Date", Convert.ToDateTime(billDate));
                        // Sett_Mode is the combo's text, for example "Cash".
                        cmd.Parameters.AddWithValue("@Sett_Mode", settmode);
                        // "N" marks a single-mode settlement on a partial refund. The full refund
                        // stores "" in this column instead.
                        cmd.Parameters.AddWithValue("@Mul_SettMode", "N");
                        // The bucket strings set before the try go in as text, and one of them
                        // holds the amount.
                        cmd.Parameters.AddWithValue("@Cash", cash);
                        cmd.Parameters.AddWithValue("@Credit_Card", ccard);
                        cmd.Parameters.AddWithValue("@Cust_Credit", credit);
                        cmd.Parameters.AddWithValue("@Cheque", cheque);
                        cmd.Parameters.AddWithValue("@Transfer_Amt", banktransfer);
                        cmd.Parameters.AddWithValue("@PAYTM", paytm);
                        cmd.Parameters.AddWithValue("@Sett_Type", "Refund");
                        cmd.Parameters.AddWithValue("@Sett_BillAmt", settamount);
                        // Sett_Date repeats the bill date, so the refund is settled on the day it
                        // is recorded.
                        cmd.Parameters.AddWithValue("@Sett_Date", Convert.ToDateTime(billDate));
                        cmd.Parameters.AddWithValue("@Bill_Status", billstatus);
                        // The partial refund stores getroundvalue here, while the original bill
                        // update above used Oroundvalue.
                        cmd.Parameters.AddWithValue("@Round_Value", getroundvalue.ToString("0.00"));
                        // voucher1 comes from GETVOUCHERCURRSERIES just above.
                        cmd.Parameters.AddWithValue("@Voucher_No", voucher1);
                        cmd.Parameters.AddWithValue("@VT_Value", vtvalue1.ToString("0.00"));
                        cmd.Parameters.AddWithValue("@ST_Value", stvalue1.ToString("0.00"));
                        // Cess is the text of the cess box.
                        cmd.Parameters.AddWithValue("@Cess", txtCess.Text.Trim());
                        cmd.Parameters.AddWithValue("@Sale_Person", cmbSalePerson.Text.Trim());
                        // Cashier is left empty on refund headers and day-book rows.
                        cmd.Parameters.AddWithValue("@Cashier", "");
                        // Cust_Code on the header is the customer box text, as on the refund
                        // lines.
                        cmd.Parameters.AddWithValue("@Cust_Code", txtCustomer.Text.Trim());
                        // The time is stored as 24-hour text, for example "14:05", separate from
                        // the bill date.
                        cmd.Parameters.AddWithValue("@Billing_Time", DateTime.Now.ToString("HH:mm"));
                        // RBillNo on the refund row holds the original bill number. Together with
                        // the update above, this links the two bills in both directions.
                        cmd.Parameters.AddWithValue("@RBillNo", cmbBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@Location", defloc);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        cmd.Transaction = tran;
                        cmd.ExecuteNonQuery();

                        //Insert Data in APOS_CustBill
                        query = "insert into APOS_CustBill(POS_Code,DPOS,Bill_No,Cust_Code,Cust_Name,Address,EmailId,Mobile_No,Credit_Limit,LO_Date,Comments,Location,Session,Firm) values(@POS_Code,@DPOS,@Bill_No,@Cust_Code,@Cust_Name,@Address,@EmailId,@Mobile_No,@Credit_Limit,@LO_Date,@Comments,@Location,@Session,@Firm)";
                        cmd = new SqlCommand(query, con);
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@DPOS", cmbPOS.Text.Trim());
                        cmd.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        // The customer row uses custcode, custname and the other customer fields
                        // rather than txtCustomer, so it holds whatever those fields were last set
                        // to.
                        cmd.Parameters.AddWithValue("@Cust_Code", custcode);
                        cmd.Parameters.AddWithValue("@Cust_Name", custname);
                        cmd.Parameters.AddWithValue("@Address", address);
                        cmd.Parameters.AddWithValue("@EmailId", emailid);
                        cmd.Parameters.AddWithValue("@Mobile_No", mobileno);
                        cmd.Parameters.AddWithValue("@Credit_Limit", creditlimit);
                        cmd.Parameters.AddWithValue("@LO_Date", Convert.ToDateTime(billDate));
                        // Comments is stored as a single space, not as an empty string.
                        cmd.Parameters.AddWithValue("@Comments", " ");
                        cmd.Parameters.AddWithValue("@Location", defloc);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        cmd.Transaction = tran;
                        cmd.ExecuteNonQuery();

                        // The payment series must be fetched before the insert, because it
                        // supplies prefno for Reference_No.
                        GETPAYMENTCURRSERIES();
                        //For Daybook
                        query = "insert into APOS_DayBook_Management(Date,POS_Code,DPOS,DayBook_Type,Reference_No,Settlement_Mode,DayBook_Head,Cash,CBCard,Cheque,Credit,Transfer_Amt,ACR,Loyalty_Card,Wallet,Paid_Coupon,PAYTM,NonTaxAmt,TaxableAmt,Tax,VT_Value,ST_Value,Cess,Amount,Pay_Amount,Tender_Amt,Balance_Amt,Status,Narration,Cashier,CNNo,CNAmt,Location,Session,Firm)" +
                            "values(@Date,@POS_Code,@DPOS,@DayBook_Type,@Reference_No,@Settlement_Mode,@DayBook_Head,@Cash,@CBCard,@Cheque,@Credit,@Transfer_Amt,@ACR,@Loyalty_Card,@Wallet,@Paid_Coupon,@PAYTM,@NonTaxAmt,@TaxableAmt,@Tax,@VT_Value,@ST_Value,@Cess,@Amount,@Pay_Amount,@Tender_Amt,@Balance_Amt,@Status,@Narration,@Cashier,@CNNo,@CNAmt,@Location,@Session,@Firm)";
                        cmd = new SqlCommand(query, con);
                        // The day-book entry is dated with the bill date from the title, not the
                        // machine clock.
                        cmd.Parameters.AddWithValue("@Date", Convert.ToDateTime(billDate));
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@DPOS", cmbPOS.Text.Trim());
                        // The refund is recorded as an outgoing "Payment" under the "Refund" head.
                        cmd.Parameters.AddWithValue("@DayBook_Type", "Payment");
                        // prefno comes from GETPAYMENTCURRSERIES just above and becomes the day
                        // book's reference number.
                        cmd.Parameters.AddWithValue("@Reference_No", prefno);
                        cmd.Parameters.AddWithValue("@Settlement_Mode", settmode);
                        cmd.Parameters.AddWithValue("@DayBook_Head", "Refund");
                        cmd.Parameters.AddWithValue("@Cash", cash);
                        cmd.Parameters.AddWithValue("@CBCard", ccard);
                        cmd.Parameters.AddWithValue("@Cheque", cheque);
                        cmd.Parameters.AddWithValue("@Credit", credit);
                        cmd.Parameters.AddWithValue("@Transfer_Amt", banktransfer);
                        // Buckets this screen never settles into are written as "0.00".
                        cmd.Parameters.AddWithValue("@ACR", "0.00");
                        cmd.Parameters.AddWithValue("@Loyalty_Card", "0.00");
                        cmd.Parameters.AddWithValue("@Wallet", "0.00");
                        cmd.Parameters.AddWithValue("@Paid_Coupon", "0.00");
                        cmd.Parameters.AddWithValue("@PAYTM", paytm);
                        cmd.Parameters.AddWithValue("@NonTaxAmt", nonTaxAmt);
                        cmd.Parameters.AddWithValue("@TaxableAmt", txttaxamt.Text.Trim());
                        cmd.Parameters.AddWithValue("@Tax", txtVAT.Text.Trim());
                        // On a partial refund the day-book tax values are the refunded-line
                        // totals (stvalue1, vtvalue1).
                        cmd.Parameters.AddWithValue("@VT_Value", vtvalue1);
                        cmd.Parameters.AddWithValue("@ST_Value", stvalue1);
                        cmd.Parameters.AddWithValue("@Cess", txtCess.Text.Trim());
                        // Amount is settamount, the sum of the buckets.
                        cmd.Parameters.AddWithValue("@Amount", settamount);
                        // The pay, tender and balance amounts are zero for a refund entry.
                        cmd.Parameters.AddWithValue("@Pay_Amount", "0.00");
                        cmd.Parameters.AddWithValue("@Tender_Amt", "0.00");
                        cmd.Parameters.AddWithValue("@Balance_Amt", "0.00");
                        cmd.Parameters.AddWithValue("@Status", billstatus);
                        // Narration carries the refund bill number. On a full refund, the day-book
                        // rows closed below are found by a Narration equal to the original bill
                        // number, so this new entry is not matched by that update.
                        cmd.Parameters.AddWithValue("@Narration", txtBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cashier", "");
                        // CNNo is the original bill number, so the entry points back to the sale
                        // being refunded.
                        cmd.Parameters.AddWithValue("@CNNo", cmbBillNo.Text.Trim());
                        // The credit-note amount is the refund's net amount from the form, as
                        // on a full refund.
                        cmd.Parameters.AddWithValue("@CNAmt", txtNAmount.Text.Trim());
                        cmd.Parameters.AddWithValue("@Location", defloc);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        cmd.Transaction = tran;
                        cmd.ExecuteNonQuery();
                        // The commit makes every statement above permanent together. After it,
                        // tran no longer has a connection, which the catch blocks test.
                        tran.Commit();
                        // The connection is closed right after the commit, before the print
                        // prompt.
                        con.Close();
                    }

                    // GETPRINT runs before GETRESET so that printing still sees the form data. The
                    // finally block then calls GETRESET once more.
                    if (MessageBox.Show("DO YOU WANT TO PRINT REFUND BILL ?", "PRINT INFORMATION", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                    {
                        // This prompt follows the checks above even when one of them showed a
                        // message and nothing was saved. GETRESET then clears the form whichever
                        // answer is given.
                        GETPRINT(); GETRESET();
                    }
                    else
                    {
                        GETRESET();
                    }
                }

                //Full Refund
                if (rbtnBillRefund.Checked)
                {
                    // This path checks only the refund number; it does not require any line in
                    // dgvBILL.
                    if (String.IsNullOrEmpty(txtBillNo.Text.Trim()))
                    {
                        MessageBox.Show("Refund Bill No. Should not empty");
                    }
                    else
                    {
                        // As on a partial refund, con is opened and the transaction begun before
                        // GETCURRSERIES is called.
                        con.Open();
                        tran = con.BeginTransaction();
                        // The bill series is fetched first, as on a partial refund.
                        GETCURRSERIES();
                        stvalue = 0d; vtvalue = 0d;

                        //To Update Item QOH
                        for (int j = 0; j < dgvBILL.Rows.Count; j++)
                        {
                            // Every line of the original bill is returned with its full quantity
                            // from cell 4.
                            query = "Select FQOH,QOH,Free_Qty,Item_Code from APOS_PurchaseMaster where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                            da = new SqlDataAdapter(query, con);
                            da.SelectCommand.Transaction = tran;
                            da.SelectCommand.Parameters.AddWithValue("@Item_Code", dgvBILL.Rows[j].Cells[1].Value.ToString());
                            da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            ds = new DataSet();
                            da.Fill(ds, "APOS_PurchaseMaster");
                            if (ds.Tables["APOS_PurchaseMaster"].Rows.Count > 0)
                            {
                                rsltqoh = ds.Tables["APOS_PurchaseMaster"].Rows[0]["FQOH"].ToString();
                                iqoh = ds.Tables["APOS_PurchaseMaster"].Rows[0]["QOH"].ToString();
                                ifqty = ds.Tables["APOS_PurchaseMaster"].Rows[0]["Free_Qty"].ToString();

                                // An empty FQOH counts as 0. For example, a line quantity of 3
                                // gives "3.00".
                                if (String.IsNullOrEmpty(rsltqoh))
                                {
                                    qoh = 0; qoh2 = Convert.ToDouble(dgvBILL.Rows[j].Cells[4].Value.ToString());
                                }
                                else
                                {
                                    // For example, FQOH "8" plus 3 gives 11, written as '11.00'.
                                    qoh = Convert.ToDouble(rsltqoh); qoh2 = qoh + Convert.ToDouble(dgvBILL.Rows[j].Cells[4].Value.ToString());
                                }

                                // For "Billed" lines the quantity returns to QOH, and for others
                                // to Free_Qty. The item-code test here is case-sensitive.
                                if (dgvBILL.Rows[j].Cells[1].Value.ToString().Equals(ds.Tables["APOS_PurchaseMaster"].Rows[0]["Item_Code"].ToString()) && dgvBILL.Rows[j].Cells[27].Value.ToString().Equals("Billed"))
                                {
                                    if (String.IsNullOrEmpty(iqoh))
                                    {
                                        iqoh2 = 0;
                                        // For example, an empty QOH with 3 returned gives "3.00";
                                        // Free_Qty is kept as read.
                                        iqoh1 = Convert.ToDouble(dgvBILL.Rows[j].Cells[4].Value).ToString("0.00");
                                        ifqty1 = ifqty;
                                    }
                                    else
                                    {
                                        iqoh2 = Convert.ToDouble(iqoh);
                                        // For example, QOH "2" plus 3 gives "5.00".
                                        iqoh1 = (iqoh2 + Convert.ToDouble(dgvBILL.Rows[j].Cells[4].Value.ToString())).ToString("0.00");
                                        ifqty1 = ifqty;
                                    }
                                }
                                else
                                {
                                    // Lines that are not Billed keep QOH as read and add the
                                    // quantity to Free_Qty.
                                    iqoh1 = iqoh;
                                    if (String.IsNullOrEmpty(ifqty))
                                    {
                                        ifqty2 = 0;
                                        ifqty1 = Convert.ToDouble(dgvBILL.Rows[j].Cells[4].Value).ToString("0.00");
                                    }
                                    else
                                    {
                                        ifqty2 = Convert.ToDouble(ifqty);
                                        // For example, Free_Qty "2" plus 3 gives "5.00".
                                        ifqty1 = (ifqty2 + Convert.ToDouble(dgvBILL.Rows[j].Cells[4].Value.ToString())).ToString("0.00");
                                    }
                                }

                                // The MRP rule matches the partial refund. "True" matches on the
                                // item only, and anything else also matches on the line's MRP in
                                // cell 36.
                                if (samemrp == "True")
                                {
                                    query = "Select QOH,Free_Qty,Item_Code from APOS_TempRate where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                                    da = new SqlDataAdapter(query, con);
                                    da.SelectCommand.Transaction = tran;
                                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", dgvBILL.Rows[j].Cells[1].Value.ToString());
                                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                    ds = new DataSet();
                                    da.Fill(ds, "APOS_TempRate");
                                    // Without an APOS_TempRate row for the item, only
                                    // APOS_PurchaseMaster changes for this line.
                                    if (ds.Tables["APOS_TempRate"].Rows.Count > 0)
                                    {
                                        // iqoh and ifqty are reused for the APOS_TempRate values
                                        // here. The APOS_PurchaseMaster results were already
                                        // computed into iqoh1 and ifqty1, so that later update
                                        // keeps them.
                                        iqoh = ds.Tables["APOS_TempRate"].Rows[0]["QOH"].ToString();
                                        ifqty = ds.Tables["APOS_TempRate"].Rows[0]["Free_Qty"].ToString();
                                        if (dgvBILL.Rows[j].Cells[1].Value.ToString().Equals(ds.Tables["APOS_TempRate"].Rows[0]["Item_Code"].ToString(), StringComparison.InvariantCultureIgnoreCase) && dgvBILL.Rows[j].Cells[27].Value.ToString().Equals("Billed"))
                                        {
                                            if (String.IsNullOrEmpty(iqoh))
                                            {
                                                iqoh2 = 0;
                                                trqoh = iqoh2 + Convert.ToDouble(dgvBILL.Rows[j].Cells[4].Value.ToString());
                                                // Free_Qty is carried over, with an empty value
                                                // counting as 0.
                                                trfqty = String.IsNullOrEmpty(ifqty) ? 0 : Convert.ToDouble(ifqty);
                                            }
                                            else
                                            {
                                                iqoh2 = Convert.ToDouble(iqoh);
                                                trqoh = (iqoh2 + Convert.ToDouble(dgvBILL.Rows[j].Cells[4].Value.ToString()));
                                                trfqty = Convert.ToDouble(ifqty);
                                            }
                                        }
                                        else
                                        {
                                            // QOH stays as read, with an empty value counting as
                                            // 0, and the quantity is added to Free_Qty.
                                            trqoh = String.IsNullOrEmpty(iqoh) ? 0 : Convert.ToDouble(iqoh);
                                            if (String.IsNullOrEmpty(ifqty))
                                            {
                                                ifqty2 = 0;
                                                trfqty = ifqty2 + Convert.ToDouble(dgvBILL.Rows[j].Cells[4].Value.ToString());
                                            }
                                            else
                                            {
                                                ifqty2 = Convert.ToDouble(ifqty);
                                                trfqty = (ifqty2 + Convert.ToDouble(dgvBILL.Rows[j].Cells[4].Value.ToString()));
                                            }
                                        }

                                        // The values are "0.00"-formatted into the SQL text.
                                        // Without MRP in the keys, every APOS_TempRate row for the
                                        // item at this location is set.
                                        query = "update APOS_TempRate set QOH='" + trqoh.ToString("0.00") + "',Free_Qty='" + trfqty.ToString("0.00") + "' where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                                        cmd = new SqlCommand(query, con);
                                        cmd.Parameters.AddWithValue("@Item_Code", dgvBILL.Rows[j].Cells[1].Value.ToString());
                                        cmd.Parameters.AddWithValue("@Location", defloc);
                                        cmd.Parameters.AddWithValue("@Firm", firm);
                                        cmd.Transaction = tran;
                                        cmd.ExecuteNonQuery();
                                    }
                                }
                                else
                                {
                                    query = "Select QOH,Free_Qty,Item_Code from APOS_TempRate where Item_Code=@Item_Code and MRP=@MRP and Location=@Location and Firm=@Firm";
                                    da = new SqlDataAdapter(query, con);
                                    da.SelectCommand.Transaction = tran;
                                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", dgvBILL.Rows[j].Cells[1].Value.ToString());
                                    // The line's MRP from cell 36 picks the price row, as on a
                                    // partial refund.
                                    da.SelectCommand.Parameters.AddWithValue("@MRP", dgvBILL.Rows[j].Cells[36].Value.ToString());
                                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                    ds = new DataSet();
                                    da.Fill(ds, "APOS_TempRate");
                                    if (ds.Tables["APOS_TempRate"].Rows.Count > 0)
                                    {
                                        // iqoh and ifqty are reassigned from APOS_TempRate. The
                                        // APOS_PurchaseMaster figures were already fixed in iqoh1
                                        // and ifqty1.
                                        iqoh = ds.Tables["APOS_TempRate"].Rows[0]["QOH"].ToString();
                                        ifqty = ds.Tables["APOS_TempRate"].Rows[0]["Free_Qty"].ToString();

                                        if (dgvBILL.Rows[j].Cells[1].Value.ToString().Equals(ds.Tables["APOS_TempRate"].Rows[0]["Item_Code"].ToString(), StringComparison.InvariantCultureIgnoreCase) && dgvBILL.Rows[j].Cells[27].Value.ToString().Equals("Billed"))
                                        {
                                            if (String.IsNullOrEmpty(iqoh))
                                            {
                                                iqoh2 = 0;
                                                trqoh = iqoh2 + Convert.ToDouble(dgvBILL.Rows[j].Cells[4].Value.ToString());
                                                trfqty = String.IsNullOrEmpty(ifqty) ? 0 : Convert.ToDouble(ifqty);
                                            }
                                            else
                                            {
                                                iqoh2 = Convert.ToDouble(iqoh);
                                                // For example, QOH "6" plus 2 gives 8, written as
                                                // '8.00'.
                                                trqoh = (iqoh2 + Convert.ToDouble(dgvBILL.Rows[j].Cells[4].Value.ToString()));
                                                trfqty = Convert.ToDouble(ifqty);
                                            }
                                        }
                                        else
                                        {
                                            trqoh = String.IsNullOrEmpty(iqoh) ? 0 : Convert.ToDouble(iqoh);
                                            if (String.IsNullOrEmpty(ifqty))
                                            {
                                                ifqty2 = 0;
                                                trfqty = ifqty2 + Convert.ToDouble(dgvBILL.Rows[j].Cells[4].Value.ToString());
                                            }
                                            else
                                            {
                                                ifqty2 = Convert.ToDouble(ifqty);
                                                // For example, Free_Qty "1" plus 2 gives 3.
                                                trfqty = (ifqty2 + Convert.ToDouble(dgvBILL.Rows[j].Cells[4].Value.ToString()));
                                            }
                                        }

                                        // The keys are the same as in the select, so only the row
                                        // at that MRP changes.
                                        query = "update APOS_TempRate set QOH='" + trqoh.ToString("0.00") + "',Free_Qty='" + trfqty.ToString("0.00") + "' where Item_Code=@Item_Code and MRP=@MRP and Location=@Location and Firm=@Firm";
                                        cmd = new SqlCommand(query, con);
                                        cmd.Parameters.AddWithValue("@Item_Code", dgvBILL.Rows[j].Cells[1].Value.ToString());
                                        cmd.Parameters.AddWithValue("@MRP", dgvBILL.Rows[j].Cells[36].Value.ToString());
                                        cmd.Parameters.AddWithValue("@Location", defloc);
                                        cmd.Parameters.AddWithValue("@Firm", firm);
                                        cmd.Transaction = tran;
                                        cmd.ExecuteNonQuery();
                                    }
                                }

                                // APOS_PurchaseMaster is written last for each item, using the
                                // values taken from its own earlier read.
                                query = "update APOS_PurchaseMaster set FQOH='" + qoh2.ToString("0.00") + "', QOH='" + iqoh1 + "', Free_Qty='" + ifqty1 + "' where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                                // Worked through for a line that is not Billed: FQOH "10", QOH
                                // "5", Free_Qty "1" and a quantity of 3 give FQOH '13.00', QOH '5'
                                // and Free_Qty '4.00'.
                                cmd = new SqlCommand(query, con);
                                cmd.Parameters.AddWithValue("@Item_Code", dgvBILL.Rows[j].Cells[1].Value.ToString());
                                cmd.Parameters.AddWithValue("@Location", defloc);
                                cmd.Parameters.AddWithValue("@Firm", firm);
                                cmd.Transaction = tran;
                                cmd.ExecuteNonQuery();
                            }

                            // The line is copied with its original S_No under the refund bill
                            // number. Unlike the partial refund, no Prefix column is written.
                            query = "insert into APOS_Billing(S_No,Bill_No,Item_Code,Item_Description,Quantity,SubTotal,Discount_Percentage,Rate,VAT_Percentage,Discount,VAT,Taxable_Amt,Tax_Code,NonTax_Amt,Item_Rate,NetAmount,VT,VT_Value,ST,ST_Value,MRP,ITYPE,CessPer,CessAmt,Sett_Type,POS_Code,DPOS,Cust_Code,Date,Bill_Status,Location,Session,Firm)" +
                                   "values(@S_No,@Bill_No,@Item_Code,@Item_Description,@Quantity,@SubTotal,@Discount_Percentage,@Rate,@VAT_Percentage,@Discount,@VAT,@Taxable_Amt,@Tax_Code,@NonTax_Amt,@Item_Rate,@NetAmount,@VT,@VT_Value,@ST,@ST_Value,@MRP,@ITYPE,@CessPer,@CessAmt,@Sett_type,@POS_Code,@DPOS,@Cust_Code,@Date,@Bill_Status,@Location,@Session,@Firm)";
                            cmd = new SqlCommand(query, con);
                            // The first columns are read from Value and columns 29 onward from
                            // FormattedValue, as in the partial-refund update.
                            cmd.Parameters.AddWithValue("@S_No", dgvBILL.Rows[j].Cells[0].Value.ToString());
                            // The copy goes under the refund number. The original rows keep their
                            // number and are marked Finished at the end.
                            cmd.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@Item_Code", dgvBILL.Rows[j].Cells[1].Value.ToString());
                            cmd.Parameters.AddWithValue("@Item_Description", dgvBILL.Rows[j].Cells[2].Value.ToString());
                            // The copied quantity is the full original quantity.
                            cmd.Parameters.AddWithValue("@Quantity", dgvBILL.Rows[j].Cells[4].Value.ToString());
                            cmd.Parameters.AddWithValue("@Rate", dgvBILL.Rows[j].Cells[3].Value.ToString());
                            cmd.Parameters.AddWithValue("@SubTotal", dgvBILL.Rows[j].Cells[5].Value.ToString());
                            cmd.Parameters.AddWithValue("@NetAmount", dgvBILL.Rows[j].Cells[6].Value.ToString());
                            cmd.Parameters.AddWithValue("@Discount_Percentage", dgvBILL.Rows[j].Cells[13].Value.ToString());
                            cmd.Parameters.AddWithValue("@VAT_Percentage", dgvBILL.Rows[j].Cells[14].Value.ToString());
                            cmd.Parameters.AddWithValue("@Discount", dgvBILL.Rows[j].Cells[15].Value.ToString());
                            cmd.Parameters.AddWithValue("@VAT", dgvBILL.Rows[j].Cells[16].Value.ToString());
                            cmd.Parameters.AddWithValue("@Taxable_Amt", dgvBILL.Rows[j].Cells[17].Value.ToString());
                            cmd.Parameters.AddWithValue("@Tax_Code", dgvBILL.Rows[j].Cells[19].Value.ToString());
                            cmd.Parameters.AddWithValue("@NonTax_Amt", dgvBILL.Rows[j].Cells[29].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@Item_Rate", dgvBILL.Rows[j].Cells[31].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@VT", dgvBILL.Rows[j].Cells[32].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@VT_Value", dgvBILL.Rows[j].Cells[33].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@ST", dgvBILL.Rows[j].Cells[34].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@ST_Value", dgvBILL.Rows[j].Cells[35].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@MRP", dgvBILL.Rows[j].Cells[36].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@ITYPE", dgvBILL.Rows[j].Cells[37].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@CessPer", dgvBILL.Rows[j].Cells[38].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@CessAmt", dgvBILL.Rows[j].Cells[39].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@Sett_Type", "Refund");
                            cmd.Parameters.AddWithValue("@Cust_Code", txtCustomer.Text.Trim());
                            cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                            cmd.Parameters.AddWithValue("@DPOS", cmbPOS.Text.Trim());
                            cmd.Parameters.AddWithValue("@Date", Convert.ToDateTime(billDate));
                            cmd.Parameters.AddWithValue("@Bill_Status", billstatus);
                            cmd.Parameters.AddWithValue("@Location", defloc);
                            cmd.Parameters.AddWithValue("@Session", session);
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            cmd.Transaction = tran;
                            // The copied line goes in after the stock update for the same line,
                            // all inside the one transaction.
                            cmd.ExecuteNonQuery();

                            // On a full refund these totals cover every original line. They go on
                            // both the refund bill and the day-book entry.
                            stvalue = stvalue + Convert.ToDouble(dgvBILL.Rows[j].Cells[35].Value);
                            vtvalue = vtvalue + Convert.ToDouble(dgvBILL.Rows[j].Cells[33].Value);

                        }

                        // The voucher series is fetched before the bill header insert that uses
                        // voucher1.
                        GETVOUCHERCURRSERIES();

                        //To Insert New Data in APOS_BillPrint
                        query = "insert into APOS_BillPrint(Bill_No,SubTotal,Amount,Discount,VAT,POS_Code,DPOS,Date,Taxable_Amt,NonTax_Amt,Sett_Mode,Mul_SettMode,Cash,Credit_Card,Cheque,Cust_Credit,Transfer_Amt,Sett_Type,Sett_Date,Sett_BillAmt,Bill_Status,Round_Value,Voucher_No,ST_Value,VT_Value,Cess,Sale_Person,Cashier,Cust_Code,Billing_Time,RBillNo,Location,Session,Firm)" +
                        "values(@Bill_No,@SubTotal,@Amount,@Discount,@VAT,@POS_Code,@DPOS,@Date,@Taxable_Amt,@NonTax_Amt,@Sett_Mode,@Mul_SettMode,@Cash,@Credit_Card,@Cheque,@Cust_Credit,@Transfer_Amt,@Sett_Type,@Sett_Date,@Sett_BillAmt,@Bill_Status,@Round_Value,@Voucher_No,@ST_Value,@VT_Value,@Cess,@Sale_Person,@Cashier,@Cust_Code,@Billing_Time,@RBillNo,@Location,@Session,@Firm)";
                        cmd = new SqlCommand(query, con);
                        cmd.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@SubTotal", txtSTotal.Text.Trim());
                        // The header totals again come from the form's boxes.
                        cmd.Parameters.AddWithValue("@Amount", txtNAmount.Text.Trim());
                        cmd.Parameters.AddWithValue("@Discount", txtDiscount.Text.Trim());
                        cmd.Parameters.AddWithValue("@VAT", txtVAT.Text.Trim());
                        cmd.Parameters.AddWithValue("@Taxable_Amt", txttaxamt.Text.Trim());
                        cmd.Parameters.AddWithValue("@Nontax_Amt", nonTaxAmt);
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@DPOS", cmbPOS.Text.Trim());
                        cmd.Parameters.AddWithValue("@Date", Convert.ToDateTime(billDate));
                        cmd.Parameters.AddWithValue("@Sett_Mode", settmode);
                        // An empty string is stored for Mul_SettMode here, where the partial
                        // refund stores "N".
                        cmd.Parameters.AddWithValue("@Mul_SettMode", "");
                        // The bucket values are the strings set before the try.
                        cmd.Parameters.AddWithValue("@Cash", cash);
                        cmd.Parameters.AddWithValue("@Credit_Card", ccard);
                        cmd.Parameters.AddWithValue("@Cust_Credit", credit);
                        cmd.Parameters.AddWithValue("@Cheque", cheque);
                        cmd.Parameters.AddWithValue("@Transfer_Amt", banktransfer);
                        cmd.Parameters.AddWithValue("@Sett_Type", "Refund");
                        cmd.Parameters.AddWithValue("@Sett_BillAmt", settamount);
                        cmd.Parameters.AddWithValue("@Sett_Date", Convert.ToDateTime(billDate));
                        cmd.Parameters.AddWithValue("@Bill_Status", billstatus);
                        // A full refund stores roundoff as the round value.
                        cmd.Parameters.AddWithValue("@Round_Value", roundoff);
                        cmd.Parameters.AddWithValue("@Voucher_No", voucher1);
                        cmd.Parameters.AddWithValue("@ST_Value", stvalue.ToString("0.00"));
                        cmd.Parameters.AddWithValue("@VT_Value", vtvalue.ToString("0.00"));
                        cmd.Parameters.AddWithValue("@Cess", txtCess.Text.Trim());
                        cmd.Parameters.AddWithValue("@Sale_Person", cmbSalePerson.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cashier", "");
                        cmd.Parameters.AddWithValue("@Cust_Code", txtCustomer.Text.Trim());
                        // The billing time is the machine clock at save, while the date comes from
                        // the title.
                        cmd.Parameters.AddWithValue("@Billing_Time", DateTime.Now.ToString("HH:mm"));
                        // RBillNo holds the original number. On this path the original header is
                        // marked Finished instead of being given RBillNo.
                        cmd.Parameters.AddWithValue("@RBillNo", cmbBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@Location", defloc);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        cmd.Transaction = tran;
                        cmd.ExecuteNonQuery();

                        //Insert Data in APOS_CustBill
                        query = "insert into APOS_CustBill(POS_Code,Bill_No,Cust_Code,Cust_Name,Address,EmailId,Mobile_No,Credit_Limit,LO_Date,Comments,Location,Session,Firm) values(@POS_Code,@Bill_No,@Cust_Code,@Cust_Name,@Address,@EmailId,@Mobile_No,@Credit_Limit,@LO_Date,@Comments,@Location,@Session,@Firm)";
                        cmd = new SqlCommand(query, con);
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        // As on a partial refund, the customer details come from the customer
                        // fields, not from txtCustomer.
                        cmd.Parameters.AddWithValue("@Cust_Code", custcode);
                        cmd.Parameters.AddWithValue("@Cust_Name", custname);
                        cmd.Parameters.AddWithValue("@Address", address);
                        cmd.Parameters.AddWithValue("@EmailId", emailid);
                        cmd.Parameters.AddWithValue("@Mobile_No", mobileno);
                        cmd.Parameters.AddWithValue("@Credit_Limit", creditlimit);
                        cmd.Parameters.AddWithValue("@LO_Date", Convert.ToDateTime(billDate));
                        cmd.Parameters.AddWithValue("@Comments", " ");
                        cmd.Parameters.AddWithValue("@Location", defloc);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        cmd.Transaction = tran;
                        cmd.ExecuteNonQuery();

                        // The payment series comes just before the day-book insert that uses
                        // prefno.
                        GETPAYMENTCURRSERIES();
                        //For Daybook
                        query = "insert into APOS_DayBook_Management(Date,POS_Code,DPOS,DayBook_Type,Reference_No,Settlement_Mode,DayBook_Head,Cash,CBCard,Cheque,Credit,Transfer_Amt,ACR,Loyalty_Card,Wallet,Paid_Coupon,PAYTM,NonTaxAmt,TaxableAmt,Tax,VT_Value,ST_Value,Cess,Amount,Pay_Amount,Tender_Amt,Balance_Amt,Status,Narration,Cashier,CNNo,CNAmt,Location,Session,Firm)" +
                                "values(@Date,@POS_Code,@DPOS,@DayBook_Type,@Reference_No,@Settlement_Mode,@DayBook_Head,@Cash,@CBCard,@Cheque,@Credit,@Transfer_Amt,@ACR,@Loyalty_Card,@Wallet,@Paid_Coupon,@PAYTM,@NonTaxAmt,@TaxableAmt,@Tax,@VT_Value,@ST_Value,@Cess,@Amount,@Pay_Amount,@Tender_Amt,@Balance_Amt,@Status,@Narration,@Cashier,@CNNo,@CNAmt,@Location,@Session,@Firm)";
                        cmd = new SqlCommand(query, con);
                        cmd.Parameters.AddWithValue("@Date", Convert.ToDateTime(billDate));
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@DPOS", cmbPOS.Text.Trim());
                        // The day-book entry matches the partial refund's in type, head and
                        // buckets.
                        cmd.Parameters.AddWithValue("@DayBook_Type", "Payment");
                        cmd.Parameters.AddWithValue("@Reference_No", prefno);
                        cmd.Parameters.AddWithValue("@Settlement_Mode", settmode);
                        cmd.Parameters.AddWithValue("@DayBook_Head", "Refund");
                        cmd.Parameters.AddWithValue("@Cash", cash);
                        cmd.Parameters.AddWithValue("@CBCard", ccard);
                        cmd.Parameters.AddWithValue("@Cheque", cheque);
                        // Credit holds the amount only when the fallback credit branch was taken.
                        cmd.Parameters.AddWithValue("@Credit", credit);
                        cmd.Parameters.AddWithValue("@Transfer_Amt", banktransfer);
                        cmd.Parameters.AddWithValue("@ACR", "0.00");
                        cmd.Parameters.AddWithValue("@Loyalty_Card", "0.00");
                        cmd.Parameters.AddWithValue("@Wallet", "0.00");
                        cmd.Parameters.AddWithValue("@Paid_Coupon", "0.00");
                        cmd.Parameters.AddWithValue("@PAYTM", paytm);
                        cmd.Parameters.AddWithValue("@NonTaxAmt", nonTaxAmt);
                        cmd.Parameters.AddWithValue("@TaxableAmt", txttaxamt.Text.Trim());
                        cmd.Parameters.AddWithValue("@Tax", txtVAT.Text.Trim());
                        // These are doubles again and carry the full-bill tax sums.
                        cmd.Parameters.AddWithValue("@VT_Value", vtvalue);
                        cmd.Parameters.AddWithValue("@ST_Value", stvalue);
                        cmd.Parameters.AddWithValue("@Cess", txtCess.Text.Trim());
                        cmd.Parameters.AddWithValue("@Amount", settamount);
                        cmd.Parameters.AddWithValue("@Pay_Amount", "0.00");
                        cmd.Parameters.AddWithValue("@Tender_Amt", "0.00");
                        cmd.Parameters.AddWithValue("@Balance_Amt", "0.00");
                        cmd.Parameters.AddWithValue("@Status", billstatus);
                        cmd.Parameters.AddWithValue("@Narration", txtBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cashier", "");
                        cmd.Parameters.AddWithValue("@CNNo", cmbBillNo.Text.Trim());
                        // The credit-note amount equals the refund's net amount from the form.
                        cmd.Parameters.AddWithValue("@CNAmt", txtNAmount.Text.Trim());
                        cmd.Parameters.AddWithValue("@Location", defloc);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        cmd.Transaction = tran;
                        cmd.ExecuteNonQuery();

                        //UPDATING BILLING BILLSTATUS AS FINISHED
                        //To Update BillingStaus as finished in APOS_Billing
                        query = "update APOS_Billing set Bill_Status='Finished' where  POS_Code=@POS_Code and Bill_No=@Bill_No and Location=@Location and Session=@Session and Firm=@Firm";
                        cmd = new SqlCommand(query, con);
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@Location", defloc);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        cmd.Transaction = tran;
                        cmd.ExecuteNonQuery();

                        //To Update BillStatus as finished in APOS_BillPrint
                        query = "update APOS_BillPrint set Bill_Status='Finished' where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                        cmd = new SqlCommand(query, con);
                        cmd.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@Location", defloc);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        cmd.Transaction = tran;
                        cmd.ExecuteNonQuery();

                        //To Update Daybook status as finished in DayBook_management
                        query = "update APOS_DayBook_Management set Status='Finished' where Narration=@Narration and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                        cmd = new SqlCommand(query, con);
                        cmd.Parameters.AddWithValue("@Narration", cmbBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@Location", defloc);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        cmd.Transaction = tran;
                        cmd.ExecuteNonQuery();
                        // All stock, copy, header, customer, day-book and status changes commit
                        // together here.
                        tran.Commit();
                        con.Close();
                    }

                    if (MessageBox.Show("DO YOU WANT TO PRINT REFUND BILL ?", "PRINT INFORMATION", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                    {
                        GETPRINT(); GETRESET();
                    }
                    else
                    {
                        GETRESET();
                    }
                }

            }

            catch (SqlException es)
            {
                // tran is a field, so it may still hold a committed transaction from this save or
                // an earlier one. Its Connection is null once the transaction is committed or
                // rolled back, so this test rolls back only a transaction still pending, such as
                // one cut short by an error.
                if (tran?.Connection != null) tran.Rollback();
                // Database errors are caught first because SqlException derives from Exception.
                // Other errors, such as a date or number that fails to convert, reach the next
                // handler.
                MessageBox.Show(es.Message.ToString(), "Error 2196", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
            catch (Exception ex)
            {
                // A failure in GETPRINT or GETRESET after a commit also lands here, and the guard
                // then leaves the committed data alone.
                if (tran?.Connection != null) tran.Rollback();
                MessageBox.Show(ex.Message.ToString(), "Error 2200", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
            finally
            {
                // The finally block always resets the form and closes the connection, including
                // after an exception inside a save. Calling Close on a connection that is already
                // closed does nothing.
                GETRESET();
                con.Close();
            }
        }
    }
}
