/*
 * Handles discount lookup, item lookup against the original invoice, the returned-quantity total
 * and keyboard handling for the sale-return form. GETDISCOUNT fills txtDisc from a
 * customer-specific discount or from a scheme row in APOS_Discount_Master. GETIBDETAIL and
 * GETIBMDETAIL find the typed item in the invoice grid dgvBITEM and copy its rate, discount, tax
 * and cost values into form fields. They then compute the quantity still returnable with RETURNQTY
 * before handing off to addItemGrid or addModifyItemGrid. All queries share the form's da, ds and
 * con fields, replacing da and ds on each query and closing con in their finally blocks.
 * SALERETURN_KeyDown routes Enter and Tab through the entry fields and maps function keys to form
 * actions.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace POS
{
    public partial class SALERETURN : Form
    {

        #region GRID FUNCTION

        /// <summary>
        /// Sets txtDisc for the item in txtCode. Sodexo mode always gets 0. Otherwise a customer
        /// discount row for this customer, group and firm wins while the bill date is inside its
        /// validity window. When that row is missing or out of date, the scheme selected by
        /// cdisctype is looked up instead. If cdisctype matches none of the four handled values,
        /// txtDisc keeps whatever text it already had.
        /// </summary>
        private void GETDISCOUNT()
        {
            try
            {
                // Exact, case-sensitive match on the trimmed combo text.
                if (cmbSMode.Text.Trim().Equals("Sodexo"))
                {
                    txtDisc.Text = "0";
                }
                else
                {
                    // CustDisc holds the query text first and is later overwritten with the
                    // Discount column value, so after the fill it no longer holds SQL.
                    string CustDisc = "select Group_Code,Discount,Discount_Valid,Valid_To,TaxCode,TaxActive from APOS_Customer_Disc " +
                       " where Customer_Code=@Customer_Code and Group_Code=@Group_Code and Active='Y' and Firm=@Firm";
                    da = new SqlDataAdapter(CustDisc, con);
                    da.SelectCommand.Parameters.AddWithValue("@Customer_Code", txtCustomer.Text.Trim());
                    // Each nullable field is coalesced to an empty string so the parameter is
                    // always given a non-null value.
                    da.SelectCommand.Parameters.AddWithValue("@Group_Code", ig ?? string.Empty);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds);
                    // Only the first returned row is used if several rows match.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        custig = ds.Tables[0].Rows[0]["Group_Code"].ToString();
                        CustDisc = ds.Tables[0].Rows[0]["Discount"].ToString();
                        custdiscdate = ds.Tables[0].Rows[0]["Discount_Valid"].ToString();
                        custdiscto = ds.Tables[0].Rows[0]["Valid_To"].ToString();
                        // The tax code is taken from the customer row whenever TaxActive is
                        // exactly "Y". This happens even if the discount window is later found to
                        // have lapsed, so taxcode and label55 can change while txtDisc comes from
                        // a scheme.
                        if (ds.Tables[0].Rows[0]["TaxActive"].ToString().Equals("Y"))
                        {
                            taxcode = ds.Tables[0].Rows[0]["TaxCode"].ToString();
                            label55.Text = taxcode;
                        }

                        // Both bounds are inclusive: with a window from day 1 to day 31 of a
                        // month, a bill dated day 31 still gets the customer discount. Parsing
                        // uses the current culture. An empty or malformed Discount_Valid or
                        // Valid_To throws into the general catch, which leaves txtDisc unchanged.
                        if (Convert.ToDateTime(date) >= DateTime.Parse(custdiscdate) && Convert.ToDateTime(date) <= DateTime.Parse(custdiscto))
                        {
                            txtDisc.Text = CustDisc;
                        }
                        else
                        {
                            // The four scheme checks are separate if statements rather than
                            // else-if. Because they compare one string against different literals,
                            // at most one of them runs.
                            if (cdisctype == "ItemFixed")
                            {
                                // The ItemFixed scheme also reads Billed, Free_Qty and Free_Item
                                // into form fields. The two lookups that follow depend on the
                                // Free_Item value.
                                string mystr = "select Discount,Discount_Type,DiscRange_From,DiscRange_To,Billed,Free_Qty,Free_Item from APOS_Discount_Master where " +
                                    "Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code";
                                da = new SqlDataAdapter(mystr, con);
                                // Item-level schemes are keyed by the item code in txtCode.
                                // Category schemes use ic and group schemes use ig.
                                da.SelectCommand.Parameters.AddWithValue("@Code", txtCode.Text.Trim());
                                da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode ?? string.Empty);
                                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? string.Empty);
                                ds = new DataSet();
                                da.Fill(ds);
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    string fixedrate = ds.Tables[0].Rows[0]["Discount"].ToString();
                                    disctype = ds.Tables[0].Rows[0]["Discount_Type"].ToString();
                                    discrangefrm = ds.Tables[0].Rows[0]["DiscRange_From"].ToString();
                                    discrangeto = ds.Tables[0].Rows[0]["DiscRange_To"].ToString();
                                    billed = ds.Tables[0].Rows[0]["Billed"].ToString();
                                    fqty = ds.Tables[0].Rows[0]["Free_Qty"].ToString();
                                    freeitem = ds.Tables[0].Rows[0]["Free_Item"].ToString();

                                    // Rate of the free item for this firm and POS. frate is reset
                                    // to "0" when no row exists, so a previous item's rate is not
                                    // carried over.
                                    string freeitemrate = "select Rate from APOS_Item_Master where Item_Code=@Item_Code and Firm=@Firm and POS_Code=@POS_Code";
                                    da = new SqlDataAdapter(freeitemrate, con);
                                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem ?? string.Empty);
                                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? string.Empty);
                                    ds = new DataSet();
                                    da.Fill(ds);
                                    if (ds.Tables[0].Rows.Count > 0)
                                    {
                                        frate = ds.Tables[0].Rows[0]["Rate"].ToString();
                                    }
                                    else
                                    {
                                        frate = "0";
                                    }

                                    // Stock row for the free item at the default location. When no
                                    // row is found, iqoh, ifqty and fdescription are not reset and
                                    // keep their values from an earlier call.
                                    string getitembalqty = "select QOH,Free_Qty,Item_Description from APOS_PurchaseMaster where Item_Code=@Item_Code and Firm=@Firm and Location=@Location";
                                    da = new SqlDataAdapter(getitembalqty, con);
                                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem ?? string.Empty);
                                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc ?? string.Empty);
                                    ds = new DataSet();
                                    da.Fill(ds);
                                    if (ds.Tables[0].Rows.Count > 0)
                                    {
                                        iqoh = ds.Tables[0].Rows[0]["QOH"].ToString();
                                        ifqty = ds.Tables[0].Rows[0]["Free_Qty"].ToString();
                                        fdescription = ds.Tables[0].Rows[0]["Item_Description"].ToString();
                                    }

                                    // txtDisc receives the Discount column in both branches. The
                                    // type read from the row remains available in disctype, along
                                    // with the range fields.
                                    if (disctype == "Fixed")
                                    {
                                        txtDisc.Text = fixedrate;
                                    }
                                    else
                                    {
                                        txtDisc.Text = fixedrate;
                                    }
                                }
                                else
                                {
                                    // A missing scheme row means no discount for this item.
                                    txtDisc.Text = "0";
                                }
                            }

                            // Same lookup as ItemFixed but without the free-item columns or the
                            // follow-up queries.
                            if (cdisctype == "Item")
                            {
                                string mystr = "select Discount,Discount_Type,DiscRange_From,DiscRange_To from APOS_Discount_Master where " +
                                    "Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code";
                                da = new SqlDataAdapter(mystr, con);
                                da.SelectCommand.Parameters.AddWithValue("@Code", txtCode.Text.Trim());
                                da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode ?? string.Empty);
                                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? string.Empty);
                                ds = new DataSet();
                                da.Fill(ds);
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    string fixedrate = ds.Tables[0].Rows[0]["Discount"].ToString();
                                    disctype = ds.Tables[0].Rows[0]["Discount_Type"].ToString();
                                    discrangefrm = ds.Tables[0].Rows[0]["DiscRange_From"].ToString();
                                    discrangeto = ds.Tables[0].Rows[0]["DiscRange_To"].ToString();

                                    if (disctype == "Fixed")
                                    {
                                        txtDisc.Text = fixedrate;
                                    }
                                    else
                                    {
                                        txtDisc.Text = fixedrate;
                                    }
                                }
                                else
                                {
                                    txtDisc.Text = "0";
                                }
                            }

                            // Category schemes match Code against ic instead of the item code.
                            if (cdisctype == "Category")
                            {
                                string mystr = "select Discount,Discount_Type,DiscRange_From,DiscRange_To from APOS_Discount_Master where " +
                                    "Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code";
                                da = new SqlDataAdapter(mystr, con);
                                da.SelectCommand.Parameters.AddWithValue("@Code", ic ?? string.Empty);
                                da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode ?? string.Empty);
                                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? string.Empty);
                                ds = new DataSet();
                                da.Fill(ds);
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    string fixedrate = ds.Tables[0].Rows[0]["Discount"].ToString();
                                    disctype = ds.Tables[0].Rows[0]["Discount_Type"].ToString();
                                    discrangefrm = ds.Tables[0].Rows[0]["DiscRange_From"].ToString();
                                    discrangeto = ds.Tables[0].Rows[0]["DiscRange_To"].ToString();

                                    if (disctype == "Fixed")
                                    {
                                        txtDisc.Text = fixedrate;
                                    }
                                    else
                                    {
                                        txtDisc.Text = fixedrate;
                                    }
                                }
                                else
                                {
                                    txtDisc.Text = "0";
                                }
                            }

                            // Group schemes match Code against ig, the same value used as
                            // Group_Code in the customer lookup.
                            if (cdisctype == "Group")
                            {
                                string mystr = "select Discount,Discount_Type,DiscRange_From,DiscRange_To from APOS_Discount_Master where " +
                                    "Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code";
                                da = new SqlDataAdapter(mystr, con);
                                da.SelectCommand.Parameters.AddWithValue("@Code", ig ?? string.Empty);
                                da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode ?? string.Empty);
                                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? string.Empty);
                                ds = new DataSet();
                                da.Fill(ds);
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    string fixedrate = ds.Tables[0].Rows[0]["Discount"].ToString();
                                    disctype = ds.Tables[0].Rows[0]["Discount_Type"].ToString();
                                    discrangefrm = ds.Tables[0].Rows[0]["DiscRange_From"].ToString();
                                    discrangeto = ds.Tables[0].Rows[0]["DiscRange_To"].ToString();

                                    if (disctype == "Open")
                                    {
                                        txtDisc.Text = fixedrate;
                                    }
                                    else
                                    {
                                        txtDisc.Text = fixedrate;
                                    }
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
                        // No customer discount row exists, so the same four scheme lookups run as
                        // on the expired-window path above. They use the same keys and have the
                        // same "0" fallback.
                        if (cdisctype == "ItemFixed")
                        {
                            // ItemFixed again loads the free-item fields, its rate and its stock
                            // before setting txtDisc.
                            string mystr = "select Discount,Discount_Type,DiscRange_From,DiscRange_To,Billed,Free_Qty,Free_Item from APOS_Discount_Master where " +
                                "Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code";
                            da = new SqlDataAdapter(mystr, con);
                            da.SelectCommand.Parameters.AddWithValue("@Code", txtCode.Text.Trim());
                            da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode ?? string.Empty);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? string.Empty);
                            ds = new DataSet();
                            da.Fill(ds);
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                string fixedrate = ds.Tables[0].Rows[0]["Discount"].ToString();
                                disctype = ds.Tables[0].Rows[0]["Discount_Type"].ToString();
                                discrangefrm = ds.Tables[0].Rows[0]["DiscRange_From"].ToString();
                                discrangeto = ds.Tables[0].Rows[0]["DiscRange_To"].ToString();
                                billed = ds.Tables[0].Rows[0]["Billed"].ToString();
                                fqty = ds.Tables[0].Rows[0]["Free_Qty"].ToString();
                                freeitem = ds.Tables[0].Rows[0]["Free_Item"].ToString();

                                string freeitemrate = "select Rate from APOS_Item_Master where Item_Code=@Item_Code and Firm=@Firm and POS_Code=@POS_Code";
                                da = new SqlDataAdapter(freeitemrate, con);
                                da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem ?? string.Empty);
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? string.Empty);
                                ds = new DataSet();
                                da.Fill(ds);
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    frate = ds.Tables[0].Rows[0]["Rate"].ToString();
                                }
                                else
                                {
                                    frate = "0";
                                }

                                string getitembalqty = "select QOH,Free_Qty,Item_Description from APOS_PurchaseMaster where Item_Code=@Item_Code and Firm=@Firm and Location=@Location";
                                da = new SqlDataAdapter(getitembalqty, con);
                                da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem ?? string.Empty);
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                da.SelectCommand.Parameters.AddWithValue("@Location", defloc ?? string.Empty);
                                ds = new DataSet();
                                da.Fill(ds);
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    iqoh = ds.Tables[0].Rows[0]["QOH"].ToString();
                                    ifqty = ds.Tables[0].Rows[0]["Free_Qty"].ToString();
                                    fdescription = ds.Tables[0].Rows[0]["Item_Description"].ToString();
                                }

                                if (disctype == "Fixed")
                                {
                                    txtDisc.Text = fixedrate;
                                }
                                else
                                {
                                    txtDisc.Text = fixedrate;
                                }
                            }
                            else
                            {
                                txtDisc.Text = "0";
                            }
                        }
                        // Item scheme keyed by txtCode, as above.
                        if (cdisctype == "Item")
                        {
                            string mystr = "select Discount,Discount_Type,DiscRange_From,DiscRange_To from APOS_Discount_Master where " +
                                "Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code";
                            da = new SqlDataAdapter(mystr, con);
                            da.SelectCommand.Parameters.AddWithValue("@Code", txtCode.Text.Trim());
                            da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode ?? string.Empty);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? string.Empty);
                            ds = new DataSet();
                            da.Fill(ds);
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                string fixedrate = ds.Tables[0].Rows[0]["Discount"].ToString();
                                disctype = ds.Tables[0].Rows[0]["Discount_Type"].ToString();
                                discrangefrm = ds.Tables[0].Rows[0]["DiscRange_From"].ToString();
                                discrangeto = ds.Tables[0].Rows[0]["DiscRange_To"].ToString();

                                if (disctype == "Fixed")
                                {
                                    txtDisc.Text = fixedrate;
                                }
                                else
                                {
                                    txtDisc.Text = fixedrate;
                                }
                            }
                            else
                            {
                                txtDisc.Text = "0";
                            }
                        }

                        // Category scheme keyed by ic, as above.
                        if (cdisctype == "Category")
                        {
                            string mystr = "select Discount,Discount_Type,DiscRange_From,DiscRange_To from APOS_Discount_Master where " +
                                "Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code";
                            da = new SqlDataAdapter(mystr, con);
                            da.SelectCommand.Parameters.AddWithValue("@Code", ic ?? string.Empty);
                            da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode ?? string.Empty);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? string.Empty);
                            ds = new DataSet();
                            da.Fill(ds);
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                string fixedrate = ds.Tables[0].Rows[0]["Discount"].ToString();
                                disctype = ds.Tables[0].Rows[0]["Discount_Type"].ToString();
                                discrangefrm = ds.Tables[0].Rows[0]["DiscRange_From"].ToString();
                                discrangeto = ds.Tables[0].Rows[0]["DiscRange_To"].ToString();

                                if (disctype == "Fixed")
                                {
                                    txtDisc.Text = fixedrate;
                                }
                                else
                                {
                                    txtDisc.Text = fixedrate;
                                }
                            }
                            else
                            {
                                txtDisc.Text = "0";
                            }
                        }

                        // Group scheme keyed by ig, as above.
                        if (cdisctype == "Group")
                        {
                            string mystr = "select Discount,Discount_Type,DiscRange_From,DiscRange_To from APOS_Discount_Master where " +
                                "Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code";
                            da = new SqlDataAdapter(mystr, con);
                            da.SelectCommand.Parameters.AddWithValue("@Code", ig ?? string.Empty);
                            da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode ?? string.Empty);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? string.Empty);
                            ds = new DataSet();
                            da.Fill(ds);
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                string fixedrate = ds.Tables[0].Rows[0]["Discount"].ToString();
                                disctype = ds.Tables[0].Rows[0]["Discount_Type"].ToString();
                                discrangefrm = ds.Tables[0].Rows[0]["DiscRange_From"].ToString();
                                discrangeto = ds.Tables[0].Rows[0]["DiscRange_To"].ToString();

                                if (disctype == "Open")
                                {
                                    txtDisc.Text = fixedrate;
                                }
                                else
                                {
                                    txtDisc.Text = fixedrate;
                                }
                            }
                            else
                            {
                                txtDisc.Text = "0";
                            }
                        }
                    }
                }
            }
            catch (System.Data.SqlClient.SqlException em)
            {
                em.ToString();
            }
            catch (Exception em)
            {
                em.ToString();
            }
            finally
            {
                // The adapters open and close con themselves when it starts closed. This close
                // also covers the case where con was already open on entry.
                con.Close();
            }
        }

        /// <summary>
        /// Fills the entry fields from the original invoice for a new return line. The item in
        /// txtCode must appear in dgvBITEM with the same MRP, rate and UOM text. For each such row
        /// the rate, discount, tax code, serial number, purchase costs and unit data are copied
        /// into fields, the remaining returnable quantity is computed, and addItemGrid is called.
        /// With no match, or with no invoice number, the entry is reset and a tooltip explains why.
        /// </summary>
        private void GETIBDETAIL()
        {
            try
            {
                if (!string.IsNullOrEmpty(txtOINVOICE.Text.Trim()))
                {
                    // -1 means "no matching row". After the loop, flag holds the index of the last
                    // matching row.
                    int flag = -1;
                    // The loop does not stop at the first match, so if two grid rows carry the
                    // same code, MRP, rate and UOM, addItemGrid runs once for each.
                    foreach (DataGridViewRow row in dgvBITEM.Rows)
                    {
                        // The comparison is by displayed text, so an MRP of "10.00" in the grid
                        // does not match "10" typed in txtMRP. Column 0 uses the raw Value. A row
                        // whose first cell is null throws, and the error is shown by the catch
                        // below.
                        if (row.Cells[0].Value.ToString().Equals(txtCode.Text.Trim()) && row.Cells[1].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) && row.Cells[2].FormattedValue.ToString().Equals(txtRate.Text.Trim()) && row.Cells[11].FormattedValue.ToString().Equals(cmbUOM.Text.Trim()))
                        {
                            flag = row.Index;
                            txtRate.Text = dgvBITEM[2, flag].FormattedValue.ToString();
                            itemrateget = dgvBITEM[2, flag].FormattedValue.ToString();
                            // Invoiced quantity minus quantity already returned on other bills.
                            // For example, 5 sold and 2 returned earlier gives 3. RETURNQTY
                            // queries the database once for each matching row.
                            obquantity = Convert.ToDouble(dgvBITEM[3, flag].FormattedValue) - RETURNQTY();
                            // The exact text "A - Amount" selects column 5 for the discount. Any
                            // other idisctype value selects column 4.
                            if (idisctype == "A - Amount")
                            {
                                txtDisc.Text = dgvBITEM[5, flag].FormattedValue.ToString();
                            }
                            else
                            {
                                txtDisc.Text = dgvBITEM[4, flag].FormattedValue.ToString();
                            }
                            taxcode = dgvBITEM[6, flag].FormattedValue.ToString();
                            getserilano = dgvBITEM[7, flag].FormattedValue.ToString();
                            lpurcost = dgvBITEM[8, flag].FormattedValue.ToString();
                            apurcost = dgvBITEM[9, flag].FormattedValue.ToString();
                            purgst = dgvBITEM[10, flag].FormattedValue.ToString();
                            invmuom = dgvBITEM[12, flag].FormattedValue.ToString();
                            // A non-numeric unit-conversion cell throws a FormatException, which
                            // is reported by the message box below.
                            invuc = Convert.ToDouble(dgvBITEM[13, flag].FormattedValue);
                            invunittype = dgvBITEM[14, flag].FormattedValue.ToString();
                            addItemGrid();
                        }
                    }
                    // Not found: btnBack is clicked to undo the entry, the code is cleared, and
                    // the tooltip is anchored to txtCode so the user can retype.
                    if (flag == -1)
                    {
                        btnBack.PerformClick();
                        txtCode.Text = "";
                        tooltip.ToolTipTitle = "WRONG INPUT";
                        tooltip.Show("ITEM DOESN'T EXIT IN SELECTED INVOICE", txtCode);
                        txtCode.Focus();
                    }
                }
                else
                {
                    // A return line needs an original invoice number, so focus goes back to
                    // txtOINVOICE.
                    btnBack.PerformClick();
                    txtCode.Text = "";
                    tooltip.ToolTipTitle = "EMPTY";
                    tooltip.Show("INVOICE NO. SHOULDN'T EMPTY", txtOINVOICE);
                    txtOINVOICE.Focus();
                }
            }
            catch (System.Data.SqlClient.SqlException em)
            {
                MessageBox.Show(em.Message);
            }
            catch (Exception em)
            {
                MessageBox.Show(em.Message);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Same matching and field loading as GETIBDETAIL, but each matched row is passed to
        /// addModifyItemGrid, which is used when a line is edited rather than added.
        /// </summary>
        private void GETIBMDETAIL()
        {
            try
            {
                if (!string.IsNullOrEmpty(txtOINVOICE.Text.Trim()))
                {
                    int flag = -1;
                    foreach (DataGridViewRow row in dgvBITEM.Rows)
                    {
                        if (row.Cells[0].Value.ToString().Equals(txtCode.Text.Trim()) && row.Cells[1].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) && row.Cells[2].FormattedValue.ToString().Equals(txtRate.Text.Trim()) && row.Cells[11].FormattedValue.ToString().Equals(cmbUOM.Text.Trim()))
                        {
                            flag = row.Index;
                            txtRate.Text = dgvBITEM[2, flag].FormattedValue.ToString();
                            itemrateget = dgvBITEM[2, flag].FormattedValue.ToString();
                            // Remaining quantity after earlier returns, computed the same way as
                            // for a new line. For example, 4 sold and 1 returned earlier gives 3.
                            obquantity = Convert.ToDouble(dgvBITEM[3, flag].FormattedValue) - RETURNQTY();
                            if (idisctype == "A - Amount")
                            {
                                txtDisc.Text = dgvBITEM[5, flag].FormattedValue.ToString();
                            }
                            else
                            {
                                txtDisc.Text = dgvBITEM[4, flag].FormattedValue.ToString();
                            }
                            taxcode = dgvBITEM[6, flag].FormattedValue.ToString();
                            getserilano = dgvBITEM[7, flag].FormattedValue.ToString();
                            lpurcost = dgvBITEM[8, flag].FormattedValue.ToString();
                            apurcost = dgvBITEM[9, flag].FormattedValue.ToString();
                            purgst = dgvBITEM[10, flag].FormattedValue.ToString();
                            invmuom = dgvBITEM[12, flag].FormattedValue.ToString();
                            invuc = Convert.ToDouble(dgvBITEM[13, flag].FormattedValue);
                            invunittype = dgvBITEM[14, flag].FormattedValue.ToString();
                            addModifyItemGrid();
                        }
                    }
                    // No matching invoice row: the entry is rolled back with btnBack and the user
                    // is told the item is not on the invoice.
                    if (flag == -1)
                    {
                        btnBack.PerformClick();
                        txtCode.Text = "";
                        tooltip.ToolTipTitle = "WRONG INPUT";
                        tooltip.Show("ITEM DOESN'T EXIT IN SELECTED INVOICE", txtCode);
                        txtCode.Focus();
                    }
                }
                else
                {
                    btnBack.PerformClick();
                    txtCode.Text = "";
                    tooltip.ToolTipTitle = "EMPTY";
                    tooltip.Show("INVOICE NO. SHOULDN'T EMPTY", txtOINVOICE);
                    txtOINVOICE.Focus();
                }
            }
            catch (System.Data.SqlClient.SqlException em)
            {
                MessageBox.Show(em.Message);
            }
            catch (Exception em)
            {
                MessageBox.Show(em.Message);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Total quantity of this item already returned against the original invoice, excluding the
        /// current bill so that editing it does not count its own lines. Any error is passed on to
        /// the caller.
        /// </summary>
        private double RETURNQTY()
        {
            try
            {
                string mystrAcc = "";
                // The inner ISNULL turns null quantities into 0 before summing, and the outer one
                // makes an empty match sum to 0 instead of NULL. Quantities are cast to
                // DECIMAL(18,2) first. For example, earlier lines of 1.5 and 2 give 3.50. Bills
                // with status Cancelled and the bill in txtBillNo are left out. The total is also
                // limited to the current POS, location, session and firm.
                mystrAcc = "select ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Quantity),0)),0) as RTNQTY from APOS_Credit where Item_Code = @Item_Code and ORGInvoice = @ORGInvoice and Bill_No NOT IN (@Bill_No) and Bill_Status<>'Cancelled' and POS_Code = @POS_Code and Location = @Location and Session = @Session and Firm = @Firm";

                da = new SqlDataAdapter(mystrAcc, con);
                da.SelectCommand.Parameters.AddWithValue("@Item_Code", txtCode.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@Item_Description", txtDescription.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@ORGInvoice", txtOINVOICE.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dsRTNQTY = new DataSet();
                // The result is filled into a named table so it can be read back by name from
                // dsRTNQTY.
                da.Fill(dsRTNQTY, "APOS_Credit");
                if (dsRTNQTY.Tables["APOS_Credit"].Rows.Count > 0)
                {
                    // An aggregate without GROUP BY yields one row. Its text, such as "3.50", is
                    // parsed back to a double using the current culture.
                    return Convert.ToDouble(dsRTNQTY.Tables["APOS_Credit"].Rows[0]["RTNQTY"].ToString());
                }
                else
                {
                    return 0;
                }
            }
            catch (System.Data.SqlClient.SqlException)
            {
                // A bare throw keeps the original stack trace for the caller's handler.
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                con.Close();
            }
        }

        #endregion

        #region KeyDowd

        /// <summary>
        /// Form-wide key handler. The first block acts on Enter or Tab according to which entry
        /// control has focus. The later checks run on every key, including function keys, Escape,
        /// Alt shortcuts and arrow keys. ratetext is set on every key press so the rate list always
        /// opens in sale-return mode.
        /// </summary>
        private void SALERETURN_KeyDown(object sender, KeyEventArgs e)
        {
            ratetext = "Sale Return";
            if (txtCode.Focused)
            {
                if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab)
                {
                    // An empty code means item entry is finished. Focus skips to freight when
                    // showSChrg is "True", otherwise to the save button.
                    if (string.IsNullOrEmpty(txtCode.Text.Trim()))
                    {
                        if (showSChrg == "True")
                        {
                            txtFreight.Focus();
                        }
                        else
                        {
                            btnSave.Focus();
                        }
                    }
                    else
                    {
                        // Stops the Enter or Tab character from reaching txtCode once a code has
                        // been typed.
                        e.SuppressKeyPress = true;
                        if (string.IsNullOrEmpty(txtCode.Text.Trim()))
                        {
                            txtCode.Focus();
                        }
                        else if (cnactadd == "Y")
                        {
                            if (index == -1)
                            {
                                txtMRP.Focus();
                                btnADD.PerformClick();
                            }
                        }
                        else
                        {
                            // Rate-first entry goes to MRP. Otherwise focus jumps to the quantity
                            // spinner with its current value selected, so typing replaces it.
                            if (crate == "Y")
                            {
                                txtMRP.Focus();
                            }
                            else
                            {
                                numericUpDown1.Focus();
                                numericUpDown1.Select(0, numericUpDown1.Value.ToString().Length);
                            }
                        }
                    }
                }
            }

            else if (txtMRP.Focused)
            {
                if (e.KeyCode == Keys.Return)
                {
                    // Checks whether alternative rates exist for this item, MRP, location and
                    // firm.
                    string getrate = "select Rate_F,Rate_S,Rate_T from APOS_TempRate where MRP=@MRP and Location=@Location and Firm=@Firm and Item_Code=@Item_Code";
                    da = new SqlDataAdapter(getrate, con);
                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", txtCode.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@MRP", txtMRP.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // The rates are compared as text, so a value stored as "0.00" counts as a
                        // real rate and opens the rate picker.
                        if (ds.Tables[0].Rows[0]["Rate_S"].ToString() != "0" || ds.Tables[0].Rows[0]["Rate_T"].ToString() != "0")
                        {
                            // The delegate hands the code and MRP controls plus the session
                            // context to the rate list before it opens. txtRate is focused first
                            // so focus is there when the modal dialog closes.
                            RATELIST rl = new RATELIST(this);
                            delPassRate del = new delPassRate(rl.DATA);
                            del(txtCode, txtMRP, getposcode, defloc, firm, session, ratetext);
                            rl.Owner = this;
                            txtRate.Focus();
                            rl.ShowDialog();
                        }
                        else if (ae == "True")
                        {
                            if (crate == "Y")
                            {
                                txtRate.Focus();
                            }
                            else
                            {
                                numericUpDown1.Focus();
                                numericUpDown1.Select(0, numericUpDown1.Value.ToString().Length);
                            }
                        }
                        else if (cnactadd == "True")
                        {
                            txtMRP.Focus();
                            btnADD.PerformClick();
                        }
                        else
                        {
                            if (crate == "Y")
                            {
                                txtRate.Focus();
                            }
                            else
                            {
                                numericUpDown1.Focus();
                                numericUpDown1.Select(0, numericUpDown1.Value.ToString().Length);
                            }
                        }
                    }
                    else if (ae == "True")
                    {
                        if (crate == "Y")
                        {
                            txtRate.Focus();
                        }
                        else
                        {
                            numericUpDown1.Focus();
                            numericUpDown1.Select(0, numericUpDown1.Value.ToString().Length);
                        }
                    }
                    else if (cnactadd == "True")
                    {
                        btnADD.PerformClick();
                    }
                    else
                    {
                        if (crate == "Y")
                        {
                            txtRate.Focus();
                        }
                        else
                        {
                            numericUpDown1.Focus();
                            numericUpDown1.Select(0, numericUpDown1.Value.ToString().Length);
                        }
                    }
                }
            }
            else
            {
                // For every other focused control: when ae is "True", Enter on quantity or
                // discount adds the line, Enter on btnDBill saves the bill, and Enter elsewhere
                // moves to the next control.
                if (ae == "True")
                {
                    if (numericUpDown1.Focused)
                    {
                        if (e.KeyCode == Keys.Return)
                        {
                            btnADD.PerformClick();
                        }
                    }
                    else if (txtDisc.Focused)
                    {
                        if (e.KeyCode == Keys.Return)
                        {
                            btnADD.PerformClick();
                        }
                    }
                    else if (btnDBill.Focused)
                    {
                        if (e.KeyCode == Keys.Return)
                        {
                            btnSaveBill.PerformClick();
                        }
                    }
                    else if (e.KeyCode == Keys.Return)
                    {
                        e.SuppressKeyPress = true;
                        // Arguments: move forward, tab stops only, include nested controls, and
                        // wrap around at the end.
                        SelectNextControl(this.ActiveControl, true, true, true, true);
                    }
                }
                else if (cnactadd == "True")
                {
                    if (txtCode.Focused)
                    {
                        btnADD.PerformClick();
                    }
                    else if (e.KeyCode == Keys.Return)
                    {
                        e.SuppressKeyPress = true;
                        SelectNextControl(this.ActiveControl, true, true, true, true);
                    }
                }
                else
                {
                    if (e.KeyCode == Keys.Return)
                    {
                        e.SuppressKeyPress = true;
                        SelectNextControl(this.ActiveControl, true, true, true, true);
                    }
                }
            }

            // This runs after the focus dispatch, on any key. While the sale-mode combo has focus,
            // either the save button is enabled because item entry is locked, or focus returns to
            // item entry.
            if (cmbSMode.Focused)
            {
                if (!txtCode.Enabled)
                {
                    btnSaveBill.Enabled = true;
                }
                else
                {
                    txtCode.Focus();
                }
            }

            if (e.KeyCode == Keys.Escape)
            {
                // Escape asks for confirmation and closes the form only on OK.
                DialogResult yes = MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
                if (yes == DialogResult.OK)
                {
                    Close();
                }
                else if (yes == DialogResult.Cancel)
                {
                    return;
                }
            }

            if (e.KeyCode == Keys.F1)
            {
                // F1 opens the lookup list for sale-return codes without blocking this form,
                // passing the POS, firm and session.
                tooltip.Hide(txtCode);
                str2 = "SR Code";
                txtCode.Focus();
                ListofUser ld = new ListofUser(this);
                delPassData1 del = new delPassData1(ld.TXTAData);
                del(str2, getposcode, firm, session);
                ld.Owner = this;
                ld.Show();
            }

            if (e.KeyCode == Keys.F2)
            {
                // F2 opens the list of earlier sale-return bills for this firm and session.
                helptext = "CI Sale Return";
                FormList lf = new FormList(this);
                delPASSPBSP del = new delPASSPBSP(lf.TXTSPDATA);
                del(helptext, firm, session);
                lf.Owner = this;
                lf.Show();
            }

            if (e.KeyCode == Keys.F3)
            {
                // F3 selects a line in the return grid, but only when the grid has rows.
                if (dgvCREDIT.Rows.Count > 0)
                {
                    ROWSELECTION();
                }
            }

            if (e.KeyCode == Keys.F4)
            {
                txtContactNo.Focus();
            }

            if (e.KeyCode == Keys.F5)
            {
                getClear();
            }

            if (e.KeyCode == Keys.F6)
            {
                cmbOperation.Focus();
            }

            //Cancel Row
            if (e.KeyCode == Keys.F7)
            {
                // F7 cancels the line being entered and moves the selection to the last grid row.
                // btnBack is enabled first because PerformClick does not raise Click on a disabled
                // button. When there is more than one row, the grid scrolls down one row.
                btnBack.Enabled = true;
                btnBack.PerformClick();
                txtCode.Text = "";
                if (dgvCREDIT.Rows.Count > 0)
                {
                    int gRow = (dgvCREDIT.Rows.Count - 1);
                    dgvCREDIT.Rows[gRow].Selected = true;
                    dgvCREDIT.CurrentCell = dgvCREDIT.Rows[gRow].Cells[0];
                    if (dgvCREDIT.Rows.Count > 1)
                    {
                        dgvCREDIT.FirstDisplayedScrollingRowIndex = dgvCREDIT.FirstDisplayedScrollingRowIndex + 1;
                    }
                }
                txtCode.Focus();
            }

            if (e.KeyCode == Keys.F8)
            {
                btnADD.PerformClick();
            }

            if (e.KeyCode == Keys.F9)
            {
                cmbSMode.Focus();
            }

            if (e.KeyCode == Keys.F10)
            {
                // Enabled before the click for the same reason as F7, so F10 saves even when the
                // button was disabled.
                btnSaveBill.Enabled = true;
                btnSaveBill.PerformClick();
            }

            if (e.Alt && e.KeyCode == Keys.D1)
            {
                // Alt+1 shows the tax panel and Alt+2 hides it, keeping the toggle switch in step.
                ceLearningToggleTax.IsOn = true;
                grpTAX.Visible = true;
            }

            if (e.Alt && e.KeyCode == Keys.D2)
            {
                ceLearningToggleTax.IsOn = false;
                grpTAX.Visible = false;
            }

            // The arrow keys move the return-grid selection from any focused control, as well as
            // doing their normal work in that control.
            if (e.KeyCode == Keys.Up)
            {
                moveUp();
            }

            if (e.KeyCode == Keys.Down)
            {
                moveDown();
            }
        }

        /// <summary>
        /// Moves the selection one row up in dgvCREDIT. It acts only while item entry is enabled
        /// and a row is selected, and stops at the first row. The selection is cleared before the
        /// new row is chosen so only one row stays selected. Setting CurrentCell scrolls the grid
        /// to that row. Errors are caught here and not passed on.
        /// </summary>
        private void moveUp()
        {
            try
            {
                if (txtCode.Enabled == true)
                {
                    if (dgvCREDIT.RowCount > 0 && dgvCREDIT.SelectedRows.Count > 0)
                    {
                        var index = dgvCREDIT.SelectedCells[0].OwningRow.Index;
                        if (index == 0)
                        {
                            return;
                        }
                        dgvCREDIT.ClearSelection();
                        dgvCREDIT.Rows[index - 1].Selected = true;
                        dgvCREDIT.CurrentCell = dgvCREDIT.Rows[index - 1].Cells[0];
                    }
                }
            }
            catch (Exception ew)
            {
                ew.ToString();
            }
        }

        /// <summary>
        /// Mirror of moveUp. It moves one row down and stops when the selected row is the last
        /// index, Rows.Count minus 1.
        /// </summary>
        private void moveDown()
        {
            try
            {
                if (txtCode.Enabled == true)
                {
                    if (dgvCREDIT.RowCount > 0 && dgvCREDIT.SelectedRows.Count > 0)
                    {
                        var rowCount = dgvCREDIT.Rows.Count;
                        var index = dgvCREDIT.SelectedCells[0].OwningRow.Index;
                        if (index == (rowCount - 1))
                        {
                            return;
                        }
                        dgvCREDIT.ClearSelection();
                        dgvCREDIT.Rows[index + 1].Selected = true;
                        dgvCREDIT.CurrentCell = dgvCREDIT.Rows[index + 1].Cells[0];
                    }
                }
            }
            catch (Exception ew)
            {
                ew.ToString();
            }
        }
        #endregion
    }
}
