/*
 * Works out the discount for the current customer and item, and writes it to the txtDisc box and
 * the shared field getappdisc. A customer row in APOS_Customer_Disc for the item group is used
 * when the transaction date lies within its validity dates. Otherwise, or when the customer has no
 * such row, the discount master is queried with a key chosen by cdisctype: the item code, the
 * category ic or the group ig. For the ItemFixed kind it also loads the free item's rate, unit and
 * stock figures. All inputs and results pass through fields of the partial OrderBooking class, so
 * the caller sets them before the call and reads them afterwards.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace POS
{
    public partial class OrderBooking : Form
    {
        /// <summary>
        /// Takes no arguments and returns nothing. It reads txtCustCode, txtCode, ig, ic, firm,
        /// getposcode, defloc, date, cdisctype, cdisccode and idisctype. It writes txtDisc,
        /// getappdisc, custig, custdiscdate, custdiscto, taxcode, and the range, free-item and
        /// stock fields. A field is only overwritten when its query returns a row, so values from a
        /// previous call survive otherwise. Any exception is shown in a message box and swallowed,
        /// leaving whatever fields were set before the failure.
        /// </summary>
        void GETDISCOUNT()
        {

            // This method fetches the applicable discount for a customer based on the transaction date.

            try
            {
                //STEP 1 : FETCH THE CUSTOMER DISCOUNT FOR THE TRANSACTION DATE

                string cmdStrCUSTDISC = "select Group_Code,Discount,Discount_Valid,Valid_To,TaxCode,TaxActive from APOS_Customer_Disc where Customer_Code=@Customer_Code and Group_Code=@Group_Code and Active='Y' and Firm=@Firm";

                // The adapter is kept in the shared field da and replaced before every query. Fill
                // opens the connection itself when it is closed and leaves it in the state it
                // found it.
                da = new SqlDataAdapter(cmdStrCUSTDISC, con);

                // The customer code is trimmed so padding in the box does not stop the match. ig
                // supplies the item group, so one customer can hold a different discount per
                // group.
                da.SelectCommand.Parameters.AddWithValue("@Customer_Code", txtCustCode.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@Group_Code", ig);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);

                dsCUSTDISC = new DataSet();
                // A fresh DataSet on each call keeps rows from an earlier call from being counted.
                // The table name passed here is the key used to read the rows back below.
                da.Fill(dsCUSTDISC, "APOS_Customer_Disc");

                // Only the first row is used if several active rows match. With no row the date
                // check is skipped entirely and the else branch goes straight to the discount
                // master.
                if (dsCUSTDISC.Tables["APOS_Customer_Disc"].Rows.Count > 0)
                {

                    // custig always equals ig here, because the query filters on that group code.
                    custig = dsCUSTDISC.Tables["APOS_Customer_Disc"].Rows[0]["Group_Code"].ToString();
                    // The query text variable is reused to hold the discount value, so from here
                    // on cmdStrCUSTDISC holds the discount as text, for example "5", not SQL.
                    cmdStrCUSTDISC = dsCUSTDISC.Tables["APOS_Customer_Disc"].Rows[0]["Discount"].ToString();
                    // The dates are kept as strings from ToString on the column values and are
                    // parsed again below. A NULL column becomes an empty string, which
                    // DateTime.Parse rejects with a FormatException that ends in the generic
                    // catch.
                    custdiscdate = dsCUSTDISC.Tables["APOS_Customer_Disc"].Rows[0]["Discount_Valid"].ToString();
                    custdiscto = dsCUSTDISC.Tables["APOS_Customer_Disc"].Rows[0]["Valid_To"].ToString();
                    // Equals here is ordinal and case-sensitive, so only an exact "Y" takes the
                    // tax code. Otherwise taxcode keeps whatever value it had before this call.
                    if (dsCUSTDISC.Tables["APOS_Customer_Disc"].Rows[0]["TaxActive"].ToString().Equals("Y"))
                    {
                        taxcode = dsCUSTDISC.Tables["APOS_Customer_Disc"].Rows[0]["TaxCode"].ToString();
                    }


                    //STEP 2 : TRANSACTION DATE SHOULD FALL BETWEEN THE START AND END DATES

                    if (Convert.ToDateTime(date) >= DateTime.Parse(custdiscdate) && (Convert.ToDateTime(date) <= DateTime.Parse(custdiscto)))
                    {                        

                        // Both bounds are inclusive: with Discount_Valid on the 1st and Valid_To
                        // on the 31st, a transaction dated on either day still gets the customer
                        // discount. Parsing uses the current culture, so the stored date text and
                        // the date value must follow its format.
                        getappdisc = cmdStrCUSTDISC;
                        txtDisc.Text = cmdStrCUSTDISC;
                    }
                    else
                    {

                        // STEP 3 : IF THE CUSTOMER DISCOUNT IS NOT ACTIVE FOR THE TRANSACTION DATE THEN USE THE DISCOUNT MASTER

                        //STEP 3.1 : ITEM WISE DISCOUNT
                        if (cdisctype == "ItemFixed")
                        {
                            // Outside the validity window the discount master decides. The four
                            // cdisctype tests are separate ifs, but each compares against a
                            // different literal, so at most one runs. An unmatched cdisctype
                            // leaves txtDisc and getappdisc unchanged.
                            string cmdStrIF = "select Discount,DiscAmt,Discount_Type,DiscRange_From,DiscRange_To,Billed,Free_Qty,Free_Item from APOS_Discount_Master where Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code and Firm=@Firm";

                            da = new SqlDataAdapter(cmdStrIF, con);

                            // ItemFixed and Item discounts are keyed by the trimmed item code in
                            // txtCode. cdisccode and getposcode narrow the match to one discount
                            // scheme and point of sale within the firm.
                            da.SelectCommand.Parameters.AddWithValue("@Code", txtCode.Text.Trim());
                            da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);

                            dsIF = new DataSet();
                            da.Fill(dsIF, "APOS_Discount_Master");

                            if (dsIF.Tables["APOS_Discount_Master"].Rows.Count > 0)
                            {

                                // idisctype picks the column: exactly "A - Amount" takes DiscAmt,
                                // and any other value, including an empty one, takes Discount. The
                                // comparison is exact, so different spacing or case also falls to
                                // Discount.
                                if (idisctype == "A - Amount")
                                {
                                    getappdisc = dsIF.Tables["APOS_Discount_Master"].Rows[0]["DiscAmt"].ToString();
                                }
                                else
                                {
                                    getappdisc = dsIF.Tables["APOS_Discount_Master"].Rows[0]["Discount"].ToString();
                                }

                                // The type and range bounds are stored as text for use elsewhere
                                // on the form. This method does not compare any quantity or value
                                // against them.
                                disctype = dsIF.Tables["APOS_Discount_Master"].Rows[0]["Discount_Type"].ToString();
                                discrangefrm = dsIF.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_From"].ToString();
                                discrangeto = dsIF.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_To"].ToString();
                                billed = dsIF.Tables["APOS_Discount_Master"].Rows[0]["Billed"].ToString();
                                fqty = dsIF.Tables["APOS_Discount_Master"].Rows[0]["Free_Qty"].ToString();
                                // freeitem becomes the item code for both lookups that follow, so
                                // the rate and stock figures describe the free item, not the item
                                // in txtCode.
                                freeitem = dsIF.Tables["APOS_Discount_Master"].Rows[0]["Free_Item"].ToString();

                                // Looks up the free item's rate and unit of measure for the same
                                // point of sale and firm.
                                cmdStrIF = "select Rate,UOM from APOS_Item_Master where Item_Code=@Item_Code and POS_Code=@POS_Code and Firm=@Firm";

                                da = new SqlDataAdapter(cmdStrIF, con);

                                da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem);
                                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);

                                dsIFRate = new DataSet();
                                da.Fill(dsIFRate, "APOS_Item_Master");

                                if (dsIFRate.Tables["APOS_Item_Master"].Rows.Count > 0)
                                {
                                    frate = dsIFRate.Tables["APOS_Item_Master"].Rows[0]["Rate"].ToString();
                                    fuom = dsIFRate.Tables["APOS_Item_Master"].Rows[0]["UOM"].ToString();
                                }
                                else
                                {
                                    // A free item missing from the item master gets rate "0" and
                                    // unit "No", so frate and fuom always hold text after this
                                    // branch.
                                    frate = "0";
                                    fuom = "No";
                                }

                                // Stock on hand, free quantity and description come from the
                                // purchase table at the default location defloc, not from the item
                                // master.
                                cmdStrIF = "select QOH,Free_Qty,Item_Description from APOS_PurchaseMaster where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";

                                da = new SqlDataAdapter(cmdStrIF, con);

                                da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem);
                                da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);

                                dsIFQoh = new DataSet();
                                da.Fill(dsIFQoh, "APOS_PurchaseMaster");

                                // Unlike the rate lookup this one has no fallback: with no row,
                                // iqoh, ifqty and fdescription keep the values from an earlier
                                // call.
                                if (dsIFQoh.Tables["APOS_PurchaseMaster"].Rows.Count > 0)
                                {
                                    iqoh = dsIFQoh.Tables["APOS_PurchaseMaster"].Rows[0]["QOH"].ToString();
                                    ifqty = dsIFQoh.Tables["APOS_PurchaseMaster"].Rows[0]["Free_Qty"].ToString();
                                    fdescription = dsIFQoh.Tables["APOS_PurchaseMaster"].Rows[0]["Item_Description"].ToString();
                                }

                                // The box is set only after all three queries succeed. An
                                // exception in the later lookups leaves getappdisc already set
                                // while txtDisc is unchanged.
                                txtDisc.Text = getappdisc;
                            }
                            else
                            {
                                // With no master row the box shows "0", but getappdisc, disctype
                                // and the range fields are not reset, so they can still hold
                                // values from an earlier call.
                                txtDisc.Text = "0";
                            }
                        }

                        //STEP 3.2 : ITEM WISE DISCOUNT
                        if (cdisctype == "Item")
                        {
                            // This is the same master lookup as ItemFixed without the free-goods
                            // columns, so only the discount, its type and its range are read.
                            string cmdStrI = "select Discount,DiscAmt,Discount_Type,DiscRange_From,DiscRange_To from APOS_Discount_Master where Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code and Firm=@Firm";

                            da = new SqlDataAdapter(cmdStrI, con);

                            da.SelectCommand.Parameters.AddWithValue("@Code", txtCode.Text.Trim());
                            da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);

                            dsI = new DataSet();
                            da.Fill(dsI, "APOS_Discount_Master");

                            if (dsI.Tables["APOS_Discount_Master"].Rows.Count > 0)
                            {

                                if (idisctype == "A - Amount")
                                {
                                    getappdisc = dsI.Tables["APOS_Discount_Master"].Rows[0]["DiscAmt"].ToString();
                                }
                                else
                                {
                                    getappdisc = dsI.Tables["APOS_Discount_Master"].Rows[0]["Discount"].ToString();
                                }

                                disctype = dsI.Tables["APOS_Discount_Master"].Rows[0]["Discount_Type"].ToString();
                                discrangefrm = dsI.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_From"].ToString();
                                discrangeto = dsI.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_To"].ToString();

                                txtDisc.Text = getappdisc;
                            }
                            else
                            {
                                txtDisc.Text = "0";
                            }
                        }

                        //STEP 3.3 : CATEGORY WISE DISCOUNT
                        if (cdisctype == "Category")
                        {
                            string cmdStrC = "select Discount,DiscAmt,Discount_Type,DiscRange_From,DiscRange_To from APOS_Discount_Master where Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code and Firm=@Firm";

                            da = new SqlDataAdapter(cmdStrC, con);

                            // Category discounts match Code against ic rather than the item code,
                            // so every item with that category value reads the same master row.
                            da.SelectCommand.Parameters.AddWithValue("@Code", ic);
                            da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);

                            dsC = new DataSet();
                            da.Fill(dsC, "APOS_Discount_Master");

                            if (dsC.Tables["APOS_Discount_Master"].Rows.Count > 0)
                            {

                                if (idisctype == "A - Amount")
                                {
                                    getappdisc = dsC.Tables["APOS_Discount_Master"].Rows[0]["DiscAmt"].ToString();
                                }
                                else
                                {
                                    getappdisc = dsC.Tables["APOS_Discount_Master"].Rows[0]["Discount"].ToString();
                                }

                                disctype = dsC.Tables["APOS_Discount_Master"].Rows[0]["Discount_Type"].ToString();
                                discrangefrm = dsC.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_From"].ToString();
                                discrangeto = dsC.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_To"].ToString();

                                txtDisc.Text = getappdisc;
                            }
                            else
                            {
                                txtDisc.Text = "0";
                            }
                        }

                        //STEP 3.4 : GROUP WISE DISCOUNT
                        if (cdisctype == "Group")
                        {
                            string cmdStrG = "select Discount,DiscAmt,Discount_Type,DiscRange_From,DiscRange_To from APOS_Discount_Master where Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code and Firm=@Firm";

                            da = new SqlDataAdapter(cmdStrG, con);

                            // Group discounts use ig, the same value that keyed the customer
                            // discount lookup above.
                            da.SelectCommand.Parameters.AddWithValue("@Code", ig);
                            da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);

                            dsG = new DataSet();
                            da.Fill(dsG, "APOS_Discount_Master");

                            if (dsG.Tables["APOS_Discount_Master"].Rows.Count > 0)
                            {

                                if (idisctype == "A - Amount")
                                {
                                    getappdisc = dsG.Tables["APOS_Discount_Master"].Rows[0]["DiscAmt"].ToString();
                                }
                                else
                                {
                                    getappdisc = dsG.Tables["APOS_Discount_Master"].Rows[0]["Discount"].ToString();
                                }

                                disctype = dsG.Tables["APOS_Discount_Master"].Rows[0]["Discount_Type"].ToString();
                                discrangefrm = dsG.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_From"].ToString();
                                discrangeto = dsG.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_To"].ToString();

                                txtDisc.Text = getappdisc;
                            }
                            else
                            {
                                txtDisc.Text = "0";
                            }
                        }
                    }
                }
                else
                {

                    // STEP 4 : IF CUSTOMER DISCOUNT IS NOT APPLICABLE THEN USE THE DISCOUNT MASTER

                    //STEP 4.1 : ITEMWISE DISCOUNT
                    if (cdisctype == "ItemFixed")
                    {
                        // This branch repeats Step 3 line for line, for customers with no active
                        // row in APOS_Customer_Disc. A change to any master lookup must be made in
                        // both places, or the two paths will give different discounts for the same
                        // item.
                        string cmdStrIF = "select Discount,DiscAmt,Discount_Type,DiscRange_From,DiscRange_To,Billed,Free_Qty,Free_Item from APOS_Discount_Master where Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code and Firm=@Firm";

                        da = new SqlDataAdapter(cmdStrIF, con);

                        da.SelectCommand.Parameters.AddWithValue("@Code", txtCode.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);

                        dsIF = new DataSet();
                        da.Fill(dsIF, "APOS_Discount_Master");

                        if (dsIF.Tables["APOS_Discount_Master"].Rows.Count > 0)
                        {

                            if (idisctype == "A - Amount")
                            {
                                getappdisc = dsIF.Tables["APOS_Discount_Master"].Rows[0]["DiscAmt"].ToString();
                            }
                            else
                            {
                                getappdisc = dsIF.Tables["APOS_Discount_Master"].Rows[0]["Discount"].ToString();
                            }

                            disctype = dsIF.Tables["APOS_Discount_Master"].Rows[0]["Discount_Type"].ToString();
                            discrangefrm = dsIF.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_From"].ToString();
                            discrangeto = dsIF.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_To"].ToString();
                            billed = dsIF.Tables["APOS_Discount_Master"].Rows[0]["Billed"].ToString();
                            fqty = dsIF.Tables["APOS_Discount_Master"].Rows[0]["Free_Qty"].ToString();
                            freeitem = dsIF.Tables["APOS_Discount_Master"].Rows[0]["Free_Item"].ToString();

                            cmdStrIF = "select Rate,UOM from APOS_Item_Master where Item_Code=@Item_Code and POS_Code=@POS_Code and Firm=@Firm";

                            da = new SqlDataAdapter(cmdStrIF, con);

                            da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);

                            dsIFRate = new DataSet();
                            da.Fill(dsIFRate, "APOS_Item_Master");

                            // The fallbacks are the same as in Step 3.1. The rate defaults to "0"
                            // and the unit to "No", while the stock fields keep their prior values
                            // when no purchase row exists.
                            if (dsIFRate.Tables["APOS_Item_Master"].Rows.Count > 0)
                            {
                                frate = dsIFRate.Tables["APOS_Item_Master"].Rows[0]["Rate"].ToString();
                                fuom = dsIFRate.Tables["APOS_Item_Master"].Rows[0]["UOM"].ToString();
                            }
                            else
                            {
                                frate = "0";
                                fuom = "No";
                            }

                            cmdStrIF = "select QOH,Free_Qty,Item_Description from APOS_PurchaseMaster where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";

                            da = new SqlDataAdapter(cmdStrIF, con);

                            da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem);
                            da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);

                            dsIFQoh = new DataSet();
                            da.Fill(dsIFQoh, "APOS_PurchaseMaster");

                            if (dsIFQoh.Tables["APOS_PurchaseMaster"].Rows.Count > 0)
                            {
                                iqoh = dsIFQoh.Tables["APOS_PurchaseMaster"].Rows[0]["QOH"].ToString();
                                ifqty = dsIFQoh.Tables["APOS_PurchaseMaster"].Rows[0]["Free_Qty"].ToString();
                                fdescription = dsIFQoh.Tables["APOS_PurchaseMaster"].Rows[0]["Item_Description"].ToString();
                            }

                            txtDisc.Text = getappdisc;
                        }
                        else
                        {
                            // As in Step 3, getappdisc and the range fields are left as they were,
                            // and only the box is zeroed.
                            txtDisc.Text = "0";
                        }
                    }

                    //STEP 4.2 : ITEMWISE DISCOUNT
                    if (cdisctype == "Item")
                    {
                        string cmdStrI = "select Discount,DiscAmt,Discount_Type,DiscRange_From,DiscRange_To from APOS_Discount_Master where Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code and Firm=@Firm";

                        da = new SqlDataAdapter(cmdStrI, con);

                        da.SelectCommand.Parameters.AddWithValue("@Code", txtCode.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);

                        dsI = new DataSet();
                        da.Fill(dsI, "APOS_Discount_Master");

                        if (dsI.Tables["APOS_Discount_Master"].Rows.Count > 0)
                        {

                            if (idisctype == "A - Amount")
                            {
                                getappdisc = dsI.Tables["APOS_Discount_Master"].Rows[0]["DiscAmt"].ToString();
                            }
                            else
                            {
                                getappdisc = dsI.Tables["APOS_Discount_Master"].Rows[0]["Discount"].ToString();
                            }

                            disctype = dsI.Tables["APOS_Discount_Master"].Rows[0]["Discount_Type"].ToString();
                            discrangefrm = dsI.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_From"].ToString();
                            discrangeto = dsI.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_To"].ToString();

                            txtDisc.Text = getappdisc;
                        }
                        else
                        {
                            txtDisc.Text = "0";
                        }
                    }

                    //STEP 4.3 : CATEGORY WISE DISCOUNT
                    if (cdisctype == "Category")
                    {
                        string cmdStrC = "select Discount,DiscAmt,Discount_Type,DiscRange_From,DiscRange_To from APOS_Discount_Master where Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code and Firm=@Firm";

                        da = new SqlDataAdapter(cmdStrC, con);

                        // Keyed by the category ic, as in Step 3.3.
                        da.SelectCommand.Parameters.AddWithValue("@Code", ic);
                        da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);

                        dsC = new DataSet();
                        da.Fill(dsC, "APOS_Discount_Master");

                        if (dsC.Tables["APOS_Discount_Master"].Rows.Count > 0)
                        {

                            if (idisctype == "A - Amount")
                            {
                                getappdisc = dsC.Tables["APOS_Discount_Master"].Rows[0]["DiscAmt"].ToString();
                            }
                            else
                            {
                                getappdisc = dsC.Tables["APOS_Discount_Master"].Rows[0]["Discount"].ToString();
                            }

                            disctype = dsC.Tables["APOS_Discount_Master"].Rows[0]["Discount_Type"].ToString();
                            discrangefrm = dsC.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_From"].ToString();
                            discrangeto = dsC.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_To"].ToString();

                            txtDisc.Text = getappdisc;
                        }
                        else
                        {
                            txtDisc.Text = "0";
                        }
                    }

                    //STEP 4.4 : GROUP WISE DISCOUNT
                    if (cdisctype == "Group")
                    {
                        string cmdStrG = "select Discount,DiscAmt,Discount_Type,DiscRange_From,DiscRange_To from APOS_Discount_Master where Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code and Firm=@Firm";

                        da = new SqlDataAdapter(cmdStrG, con);

                        // Keyed by the group ig, as in Step 3.4.
                        da.SelectCommand.Parameters.AddWithValue("@Code", ig);
                        da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);

                        dsG = new DataSet();
                        da.Fill(dsG, "APOS_Discount_Master");

                        if (dsG.Tables["APOS_Discount_Master"].Rows.Count > 0)
                        {

                            if (idisctype == "A - Amount")
                            {
                                getappdisc = dsG.Tables["APOS_Discount_Master"].Rows[0]["DiscAmt"].ToString();
                            }
                            else
                            {
                                getappdisc = dsG.Tables["APOS_Discount_Master"].Rows[0]["Discount"].ToString();
                            }

                            disctype = dsG.Tables["APOS_Discount_Master"].Rows[0]["Discount_Type"].ToString();
                            discrangefrm = dsG.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_From"].ToString();
                            discrangeto = dsG.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_To"].ToString();

                            txtDisc.Text = getappdisc;
                        }
                        else
                        {
                            txtDisc.Text = "0";
                        }
                    }
                }
                // Returning inside the try still runs finally, so the connection is closed after
                // success and after either caught exception. SqlException is caught first so
                // database errors get their own title. Everything else, including date parse
                // failures, falls to the second handler. Neither handler rethrows, so the caller
                // cannot tell a failure from a run that found no discount, except by the fields
                // left unchanged.
                return;
            }
            catch (SqlException se) { MessageBox.Show(se.Message, "ERROR 11453", MessageBoxButtons.OK, MessageBoxIcon.Stop); }
            catch (Exception ee) { MessageBox.Show(ee.Message, "ERROR 11457", MessageBoxButtons.OK, MessageBoxIcon.Stop); }
            finally { con.Close(); }
        }
    }
}
