/*
 * Re-queries a lookup grid each time the search box text changes, picking the table, columns and
 * filters from the form's caption (Text) and from which search-mode radio button is checked. Each
 * caption group is its own if block. It builds a parameterized SELECT that does a substring LIKE
 * on the trimmed search text, fills a new DataTable and binds it to dgvHELP with no row selected.
 * Scope values read from members of the partial form (pos, firm, session, dbtype, searchcustid)
 * are bound as parameters, so they must be set before the user starts typing. The shared
 * connection con is closed in the finally block after every text change.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace POS
{
    public partial class ListofUser : Form
    {
        /// <summary>
        /// Handles every change of txtSearch.Text, including changes made from code, because
        /// TextChanged fires for both. The caption blocks below are separate if statements, not an
        /// else-if chain, so each one is tested in turn. Only the blocks whose caption list
        /// contains the current Text run. A caption found in no list leaves the grid showing
        /// whatever it was bound to before. In every query here, the column being searched (or the
        /// expression built from it) is selected first, so the first grid column matches the active
        /// search mode.
        /// </summary>
        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            // An exception thrown by any query, such as a failed connection or an unknown column,
            // leaves the try at once. Caption blocks after the failing one are then not evaluated,
            // and control passes to the catch blocks and then to finally.
            try
            {
                // Customer lookups for sixteen different captions share one query shape: code and
                // name from APOS_Customer, with inactive customers left out. The searched column
                // decides both the column order and the sort order. Adding a new customer-lookup
                // caption only needs another comparison here, as long as the caller reads code and
                // name from the grid columns this block produces.
                if (Text == "Order Booking" || Text == "Customer Code for Bill Modify" || Text == "Customer Code for Bill Operation" || Text == "Customer Code for Bill Cancellation" || Text == "Customer Code help for Undo Bill" || Text == "From Customer Help" || Text == "To Customer Help" || Text == "Customer Ledger Help" || Text == "Cust Code Help For GC" || Text == "Cust Code Help For ToGC" || Text == "Help CCBIR Cust Code" || Text == "Cust Code Help For FCUSTAMT" || Text == "Cust Code Help For TCUSTAMT" || Text == "SR CUST" || Text == "Help CWOE From Cust Code" || Text == "Help CWOE To Cust Code")
                {
                    // The radio buttons are checked in a fixed order: Code first, then Desc, and
                    // the else branch covers neither being checked. That makes a code search the
                    // default when the user has not picked a mode.
                    if (rbtnCode.Checked == true)
                    {
                         // The pattern is built on the server as '%' + search + '%', so it matches
                         // anywhere in Cust_Code. Example: typing 01 gives %01%, which matches
                         // C001 and 0150 but not C100. An empty or all-blank search gives %%,
                         // which matches every row whose Cust_Code is not NULL. Characters the
                         // user types such as _ or % stay wildcards inside LIKE, so A_1 also
                         // matches AB1.
                         str = "select Cust_Code,Cust_Name from APOS_Customer where Cust_Code like '%'+@Search+'%' and Cust_Status<>@Cust_Status Order By Cust_Code";
                        // The adapter is built from the SQL text and the shared connection.
                        // SqlDataAdapter.Fill opens a closed connection itself and closes it again
                        // afterwards, so no explicit Open is needed before Fill.
                        da = new SqlDataAdapter(str, con);
                        // The trimmed text goes in as a parameter value, not as part of the SQL
                        // string, so quotes the user types are matched as literal characters.
                        // Leading and trailing spaces are dropped, so '  C01 ' searches for C01.
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        // Cust_Status<>'InActive' also drops rows whose Cust_Status is NULL,
                        // because a comparison with NULL is not true in SQL. Customers with no
                        // status set never appear in these lookups.
                        da.SelectCommand.Parameters.AddWithValue("@Cust_Status","InActive");
                        // A new table is created on each change because Fill adds rows to an
                        // existing table. Reusing the old table would stack the results of
                        // successive keystrokes on top of each other.
                        dt = new DataTable();
                        da.Fill(dt);
                        // Rebinding replaces the grid's columns with the ones in the SELECT, in
                        // the same order. Code that reads the chosen row by column index therefore
                        // depends on which search mode was active.
                        dgvHELP.DataSource = dt;
                        // Clearing the selection after binding means no row looks chosen until the
                        // user picks one.
                        dgvHELP.ClearSelection();
                    }
                    else if (rbtnDesc.Checked == true)
                    {
                        // In Desc mode the name is both searched and sorted on, and it comes first
                        // so the visible first column matches what the user is typing.
                        str = "select Cust_Name,Cust_Code from APOS_Customer where Cust_Name like '%'+@Search+'%' and Cust_Status<>@Cust_Status Order By Cust_Name";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }

                    else
                    {
                        // Fallback when neither Code nor Desc is checked. It is the same code
                        // search as the first branch.
                        str = "select Cust_Code,Cust_Name from APOS_Customer where Cust_Code like '%'+@Search+'%' and Cust_Status<>@Cust_Status Order By Cust_Code";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                }

                // Trainer lookup for the customer profile screen. It lists active employees whose
                // designation equals the value held in pos.
                if (Text == "Trainer in Customer Profile")
                {
                    if (rbtnCode.Checked == true)
                    {
                        // Both filters are fixed in this query: Designation_Name must equal the
                        // bound value and Status must be exactly 'Active'. Only the Employee_Id
                        // LIKE part changes as the user types.
                        str = "select Employee_Id,Employee_Name from AUTO_Employee where Employee_Id like '%'+@Search+'%' and Designation_Name=@Designation_Name and Status='Active' order by Employee_Id";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        // Here pos is bound as a designation name, while most other blocks in this
                        // method bind the same member as a location or POS code. Its value
                        // therefore has to fit whichever caption opened the form.
                        da.SelectCommand.Parameters.AddWithValue("@Designation_Name", pos);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    else if (rbtnDesc.Checked == true)
                    {
                        // The name search keeps the same designation and status filters as the
                        // code search, so switching modes never shows employees outside the
                        // designation.
                        str = "select Employee_Name,Employee_Id from AUTO_Employee where Employee_Name like '%'+@Search+'%' and Designation_Name=@Designation_Name and Status='Active' order by Employee_Name";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Designation_Name", pos);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }

                    else
                    {
                        // Default when no mode radio button is checked. It matches the code search
                        // above.
                        str = "select Employee_Id,Employee_Name from AUTO_Employee where Employee_Id like '%'+@Search+'%' and Designation_Name=@Designation_Name and Status='Active' order by Employee_Id";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Designation_Name", pos);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                }

                // Customer lookups for four billing and profile captions. Whether a third column,
                // Cust_Identifier, is shown and searchable depends on searchcustid.
                if (Text == "POS Billing" || Text == "Customer Profile" || Text == "Customer Profile help for Member Id" || Text == "Customer Code Help for AR Settlement")
                {
                    // This is an exact, case-sensitive string comparison. Only the string True
                    // turns on the identifier column and the rbtnCustId mode. Any other value,
                    // including true or null, takes the two-column path below.
                    if (searchcustid == "True")
                    {
                        if (rbtnCode.Checked == true)
                        {
                            // Code search with the identifier added as a third column, so the grid
                            // has three columns in this mode instead of the two shown when
                            // searchcustid is not True.
                            str = "select Cust_Code,Cust_Name,Cust_Identifier from APOS_Customer where Cust_Code like '%'+@Search+'%' and Cust_Status<>@Cust_Status Order By Cust_Code";
                            da = new SqlDataAdapter(str, con);
                            da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
                            dt = new DataTable();
                            da.Fill(dt);
                            dgvHELP.DataSource = dt;
                            dgvHELP.ClearSelection();
                        }
                        else if (rbtnDesc.Checked == true)
                        {
                            // Name search, with the name placed first and the identifier kept as
                            // the third column.
                            str = "select Cust_Name,Cust_Code,Cust_Identifier from APOS_Customer where Cust_Name like '%'+@Search+'%' and Cust_Status<>@Cust_Status Order By Cust_Name";
                            da = new SqlDataAdapter(str, con);
                            da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
                            dt = new DataTable();
                            da.Fill(dt);
                            dgvHELP.DataSource = dt;
                            dgvHELP.ClearSelection();
                        }
                        else if (rbtnCustId.Checked == true)
                        {
                            // Identifier search. Cust_Identifier is placed first and sorted on,
                            // and the inactive filter still applies. Customers whose
                            // Cust_Identifier is NULL never match this LIKE, even with an empty
                            // search.
                            str = "select Cust_Identifier,Cust_Code,Cust_Name from APOS_Customer where Cust_Identifier like '%'+@Search+'%' and Cust_Status<>@Cust_Status Order By Cust_Identifier";
                            da = new SqlDataAdapter(str, con);
                            da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
                            dt = new DataTable();
                            da.Fill(dt);
                            dgvHELP.DataSource = dt;
                            dgvHELP.ClearSelection();
                        }
                        else
                        {
                            // Default when none of the three radio buttons is checked. It is the
                            // same three-column code search.
                            str = "select Cust_Code,Cust_Name,Cust_Identifier from APOS_Customer where Cust_Code like '%'+@Search+'%' and Cust_Status<>@Cust_Status Order By Cust_Code";
                            da = new SqlDataAdapter(str, con);
                            da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
                            dt = new DataTable();
                            da.Fill(dt);
                            dgvHELP.DataSource = dt;
                            dgvHELP.ClearSelection();
                        }
                    }
                    else
                    {
                        // The rbtnCustId button is not tested on this path. If it is checked while
                        // searchcustid is not True, the final else runs and the user gets a code
                        // search.
                        if (rbtnCode.Checked == true)
                        {
                            // Two-column code search, the same as in the first customer block.
                            str = "select Cust_Code,Cust_Name from APOS_Customer where Cust_Code like '%'+@Search+'%' and Cust_Status<>@Cust_Status Order By Cust_Code";
                            da = new SqlDataAdapter(str, con);
                            da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
                            dt = new DataTable();
                            da.Fill(dt);
                            dgvHELP.DataSource = dt;
                            dgvHELP.ClearSelection();
                        }
                        else if (rbtnDesc.Checked == true)
                        {
                            // Two-column name search that sorts on Cust_Name.
                            str = "select Cust_Name,Cust_Code from APOS_Customer where Cust_Name like '%'+@Search+'%' and Cust_Status<>@Cust_Status Order By Cust_Name";
                            da = new SqlDataAdapter(str, con);
                            da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
                            dt = new DataTable();
                            da.Fill(dt);
                            dgvHELP.DataSource = dt;
                            dgvHELP.ClearSelection();
                        }

                        else
                        {
                            // Default two-column code search.
                            str = "select Cust_Code,Cust_Name from APOS_Customer where Cust_Code like '%'+@Search+'%' and Cust_Status<>@Cust_Status Order By Cust_Code";
                            da = new SqlDataAdapter(str, con);
                            da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
                            dt = new DataTable();
                            da.Fill(dt);
                            dgvHELP.DataSource = dt;
                            dgvHELP.ClearSelection();
                        }
                    }
                }

                // Party ledger lookup. It reads customers from the settlement table rather than
                // from the customer master, so only customers with at least one settlement row can
                // be found. No status filter is applied here, so inactive customers with
                // settlements are listed as well.
                if (Text == "PARTY LEDGER HELP")
                {
                    if (rbtnCode.Checked == true)
                    {
                         // DISTINCT collapses repeated settlement rows for the same customer into
                         // one grid row. Example: rows (C001, A), (C001, A), (C002, B) produce two
                         // grid rows. If one code appears with two different names, both pairs are
                         // kept.
                         str = "select distinct Cust_Code,Cust_Name from APOS_AR_CustSettlement where Cust_Code like '%'+@Search+'%' Order By Cust_Code";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    else if (rbtnDesc.Checked == true)
                    {
                        // Name-first version of the same distinct list. The sort is on Cust_Name.
                        str = "select distinct Cust_Name,Cust_Code from APOS_AR_CustSettlement where Cust_Name like '%'+@Search+'%' Order By Cust_Name";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }

                    else
                    {
                        // Default code search over the settlement table.
                        str = "select distinct Cust_Code,Cust_Name from APOS_AR_CustSettlement where Cust_Code like '%'+@Search+'%' Order By Cust_Code";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                }

                // Item lookups for the expired-item range captions. They read APOS_PurchaseMaster
                // scoped by location and firm, so only items purchased at that location and firm
                // are offered.
                if (Text == "Help Expired From Item Code" || Text == "Help Expired To Item Code")
                {
                    if (rbtnCode.Checked == true)
                    {
                        // DISTINCT is needed because the purchase table can hold several rows per
                        // item. Each code and description pair appears once, and only where Active
                        // is exactly 'Y'.
                        str = "select distinct Item_Code,Item_Description from APOS_PurchaseMaster where Item_Code like '%'+@Search+'%' and Active='Y' and Location=@Location and Firm=@Firm order by Item_Code";
                        cmd = new SqlCommand(str, con);
                        cmd.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        // Here pos fills @Location and firm fills @Firm. Both must already hold
                        // the scope the caller expects, or the list comes back empty.
                        cmd.Parameters.AddWithValue("@Location", pos);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    if (rbtnDesc.Checked == true)
                    {
                        // Description search over the same purchase rows. Item_Description is
                        // placed first and sorted on, and the Active, Location and Firm filters
                        // are unchanged.
                        str = "select distinct Item_Description, Item_Code from APOS_PurchaseMaster where Item_Description like '%'+@Search+'%' and Active='Y' and Location=@Location and Firm=@Firm order by Item_Description";
                        cmd = new SqlCommand(str, con);
                        cmd.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        cmd.Parameters.AddWithValue("@Location", pos);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    else
                    {
                        // Code search with the same three filters as the Code branch above.
                        str = "select distinct Item_Code,Item_Description from APOS_PurchaseMaster where Item_Code like '%'+@Search+'%' and Active='Y' and Location=@Location and Firm=@Firm order by Item_Code";
                        cmd = new SqlCommand(str, con);
                        cmd.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        cmd.Parameters.AddWithValue("@Location", pos);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                }

                // Item master lookups shared by many item, stock, purchase and transfer captions.
                // They are filtered only by firm and by Active='Y', not by location or POS code. A
                // caption string must match one listed here character for character, including
                // spaces and case, for this block to run.
                if (Text == "Item Code Help" || Text == "Help on From Item Supplier Wise Code" || Text == "Help on To Item Supplier Wise Code" || Text == "Help on From Item Purchase Entry Code" || Text == "Help on To Item Purchase Entry Code" || Text == "Help on From Item Supplier Wise Code(E)" || Text == "Help on To Item Supplier Wise Code(E)" || Text == "Item Code Help Combo" || Text == "Help for Change Item Code" || Text == "Help for Physical Stock" || Text == "Help for MRN" || Text == "Help for Gate Entry" || Text == "Help for Wastage" || Text == "Help for Return" || Text == "Help for From Item Code" || Text == "Help for To Item Code" || Text == "Help for From Item Code CM" || Text == "Help for To Item Code CM" || Text == "Help for From Item Code E" || Text == "Help for To Item Code E" || Text == "Help Purchase From Item Code" || Text == "Help Purchase To Item Code" || Text == "Help Purchase From Item Code E" || Text == "Help Purchase To Item Code E" || Text == "Help RI From Item Code" || Text == "Help RI To Item Code" || Text == "Help BH From Item Code" || Text == "Help BH To Item Code" || Text == "Help CCBIR Item Code" || Text == "Help for Bar Printing" || Text == "Help for Transfer Internal" || Text == "Help for Transfer Receipt" || Text == "Help for Transfer Issue" || Text == "Item Help for Purchase Order" || Text == "From Item Help for PODIS" || Text == "To Item Help for PODIS" || Text == "Item Help for Purchase Entry" || Text == "Item Help for Purchase Non Entry" || Text == "From Item Help for Stock Status" || Text == "To Item Help for Stock Status" || Text == "From Code Help for Quantity on Hand" || Text == "To Code Help for Quantity on Hand" || Text == "From Code Help for CMISR" || Text == "To Code Help for CMISR" || Text == "From Code Help for Stock Status" || Text == "To Code Help for Stock Status" || Text == "From Code Help for Stock Register" || Text == "To Code Help for Stock Register" || Text == "From Item Help for Item Quantity" || Text == "To Item Help for Item Quantity" || Text == "From Code Help for Stock Item" || Text == "To Code Help for Stock Item" || Text == "From Code Help for Stock Ledger" || Text == "To Code Help for Stock Ledger" || Text == "From Code Help for Day Stock" || Text == "To Code Help for Day Stock")
                {
                    if (rbtnCode.Checked == true)
                    {
                        // DISTINCT removes duplicate code and description pairs within the firm.
                        // Items whose Active value is anything other than 'Y', including NULL, are
                        // left out.
                        str = "select distinct Item_Code,Description from APOS_Item_Master where Item_Code like '%'+@Search+'%' and Active='Y' and Firm=@Firm order by Item_Code";
                        cmd = new SqlCommand(str, con);
                        cmd.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    if (rbtnDesc.Checked == true)
                    {
                        // Description search over the same firm-scoped item master rows, sorted by
                        // Description.
                        str = "select distinct Description, Item_Code from APOS_Item_Master where Description like '%'+@Search+'%' and Active='Y' and Firm=@Firm order by Description";
                        cmd = new SqlCommand(str, con);
                        cmd.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    else
                    {
                        // Code search with the same firm and Active filters.
                        str = "select distinct Item_Code,Description from APOS_Item_Master where Item_Code like '%'+@Search+'%' and Active='Y' and Firm=@Firm order by Item_Code";
                        cmd = new SqlCommand(str, con);
                        cmd.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                }

                // Item lookups used during billing and refunds. Unlike the block above, these are
                // scoped by POS_Code instead of firm and have no DISTINCT.
                if (Text == "Code" || Text == "Item Code" || Text == "Item Code for Bill Modify" || Text == "Item Code for Bill Refund" || Text == "SR Code" || Text == "ICODE HELP" || Text == "IMCODE HELP")
                {
                    if (rbtnCode.Checked == true)
                    {
                        // The parameters are added in a different order from the SQL text.
                        // SqlClient matches them by name, so the order of the AddWithValue calls
                        // does not matter.
                        str = "select Item_Code,Description from APOS_Item_Master where POS_Code=@POS_Code and Active='Y' and Item_Code like '%'+@Search+'%' order by Item_Code";
                        cmd = new SqlCommand(str, con);
                        cmd.Parameters.AddWithValue("@POS_Code", pos);
                        cmd.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    else if (rbtnDesc.Checked == true)
                    {
                        // Description search within the same POS code, with Description first in
                        // the grid.
                        str = "select Description, Item_Code from APOS_Item_Master where POS_Code=@POS_Code and Active='Y' and Description like '%'+@Search+'%' order by Description";
                        cmd = new SqlCommand(str, con);
                        cmd.Parameters.AddWithValue("@POS_Code", pos);
                        cmd.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }

                    else
                    {
                        // Default code search scoped to the POS code.
                        str = "select Item_Code,Description from APOS_Item_Master where POS_Code=@POS_Code and Active='Y' and Item_Code like '%'+@Search+'%' order by Item_Code";
                        cmd = new SqlCommand(str, con);
                        cmd.Parameters.AddWithValue("@POS_Code", pos);
                        cmd.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                }

                // Category lookups. APOS_Item_Category_Master is searched with no firm, location
                // or active filter, so every category row is a candidate.
                if (Text == "Category" || Text == "Help on Category Code" || Text == "Help for Category Code")
                {
                    if (rbtnCode.Checked == true)
                    {
                        // Category rows also use the Item_Code and Item_Description column names,
                        // so callers read the chosen category from columns with those names.
                        str = "select Item_Code,Item_Description from APOS_Item_Category_Master where Item_Code like '%'+@Search+'%' order by Item_Code";
                        cmd = new SqlCommand(str, con);
                        cmd.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    else if (rbtnDesc.Checked == true)
                    {
                        // Description search, with Item_Description first and sorted on.
                        str = "select Item_Description,Item_Code from APOS_Item_Category_Master where Item_Description like '%'+@Search+'%' order by Item_Description";
                        cmd = new SqlCommand(str, con);
                        cmd.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }

                    else
                    {
                        // Default category code search.
                        str = "select Item_Code,Item_Description from APOS_Item_Category_Master where Item_Code like '%'+@Search+'%' order by Item_Code";
                        cmd = new SqlCommand(str, con);
                        cmd.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                }

                // Settlement-mode lookup over the whole APOS_Settlement_Master table, with no
                // scope filters.
                if (Text == "Help on Settlement Mode")
                {
                    if (rbtnCode.Checked == true)
                    {
                        // Code search. An empty search box lists every settlement code that is not
                        // NULL, in code order.
                        str = "select Settlement_Code,Description from APOS_Settlement_Master where Settlement_Code like '%'+@Search+'%' order by Settlement_Code";
                        cmd = new SqlCommand(str, con);
                        cmd.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    else if (rbtnDesc.Checked == true)
                    {
                        // Description search, with Description first.
                        str = "select Description, Settlement_Code from APOS_Settlement_Master where Description like '%'+@Search+'%' order by Description";
                        cmd = new SqlCommand(str, con);
                        cmd.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }

                    else
                    {
                        // Default settlement code search.
                        str = "select Settlement_Code,Description from APOS_Settlement_Master where Settlement_Code like '%'+@Search+'%' order by Settlement_Code";
                        cmd = new SqlCommand(str, con);
                        cmd.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                }

                // Unit-of-measure lookup over AUTO_UOM with no scope filters.
                if (Text == "Help on UOM Code")
                {
                    if (rbtnCode.Checked == true)
                    {
                        // Code search. The pattern is %text%, so typing K matches every UOM code
                        // that contains K anywhere.
                        str = "select UOM_Code,Description from AUTO_UOM where UOM_Code like '%'+@Search+'%' order by UOM_Code";
                        cmd = new SqlCommand(str, con);
                        cmd.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    else if (rbtnDesc.Checked == true)
                    {
                        // Description search, with Description first.
                        str = "select Description, UOM_Code from AUTO_UOM where Description like '%'+@Search+'%' order by Description";
                        cmd = new SqlCommand(str, con);
                        cmd.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }

                    else
                    {
                        // Default UOM code search.
                        str = "select UOM_Code,Description from AUTO_UOM where UOM_Code like '%'+@Search+'%' order by UOM_Code";
                        cmd = new SqlCommand(str, con);
                        cmd.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                }

                // Supplier lookups shared by purchase, acknowledgement, return and report
                // captions. The whole supplier master is searched, with no firm or status filter.
                if (Text == "Help on Supplier Code" || Text == "Supplier Code on Item Master" || Text == "Supplier Code Help for AR Settlement" || Text == "Help for Supplier" || Text == "Supplier Help for Purchase Order" || Text == "Supplier Help for Acknowledge" || Text == "From Supplier Help for PODIS" || Text == "To Supplier Help for PODIS" || Text == "Supplier Help for Purchase Entry" || Text == "Supplier Help for Purchase Non Entry" || Text == "Help on From Supplier Code" || Text == "Help on To Supplier Code" || Text == "Help on From Supplier Code(E)" || Text == "Help on To Supplier Code(E)" || Text == "Help on From Goods Return Supplier Code" || Text == "Help on To Goods Return Supplier Code" || Text == "Help on From Supplier Wise Code" || Text == "Help on To Supplier Wise Code" || Text == "Help on From Supplier Wise Code(E)" || Text == "Help on To Supplier Wise Code(E)" || Text == "Help for From Supplier Sale" || Text == "Help for To Supplier Sale")
                {
                    if (rbtnCode.Checked == true)
                    {
                        // Code search. Suppliers whose code contains the typed text are listed in
                        // code order.
                        str = "select Supplier_Code,Supplier_Name from APOS_Supplier_Master where Supplier_Code like '%'+@Search+'%' order by Supplier_Code";
                        cmd = new SqlCommand(str, con);
                        cmd.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    else if (rbtnDesc.Checked == true)
                    {
                        // Name search. Supplier_Name comes first and the list is sorted by name.
                        str = "select Supplier_Name,Supplier_Code from APOS_Supplier_Master where Supplier_Name like '%'+@Search+'%' order by Supplier_Name";
                        cmd = new SqlCommand(str, con);
                        cmd.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }

                    else
                    {
                        // Default supplier code search.
                        str = "select Supplier_Code,Supplier_Name from APOS_Supplier_Master where Supplier_Code like '%'+@Search+'%' order by Supplier_Code";
                        cmd = new SqlCommand(str, con);
                        cmd.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                }

                // Day-book reference lookup. It needs four scope values before the search text is
                // even considered: POS code, day-book type, session and firm. If any one of them
                // does not match, the grid is empty whatever the user types.
                if (Text == "Help for Reference No")
                {
                    if (rbtnCode.Checked == true)
                    {
                        // Code search on Reference_No. Date is returned as the second column so
                        // the user can tell entries apart.
                        str = "select Reference_No, Date from APOS_DayBook_Management where POS_Code= @POS_Code and DayBook_Type=@DayBook_Type and Session=@Session and Firm=@Firm and Reference_No like '%'+@Search+'%' order by Reference_No";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code",pos);
                        // The day-book type comes from dbtype and is compared for equality, so
                        // only entries of that single type are listed.
                        da.SelectCommand.Parameters.AddWithValue("@DayBook_Type",dbtype);
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    else if (rbtnDesc.Checked == true)
                    {
                        // Date mode matches the search text against Date's text form. What the
                        // user has to type therefore depends on how the column's values convert to
                        // text on the server.
                        str = "select Date, Reference_No from APOS_DayBook_Management where POS_Code= @POS_Code and DayBook_Type=@DayBook_Type and Session=@Session and Firm=@Firm and Date like '%'+@Search+'%' order by Date";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code",pos);
                        da.SelectCommand.Parameters.AddWithValue("@DayBook_Type",dbtype);
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }

                    else
                    {
                        // Default reference-number search with the same four scope parameters.
                        str = "select Reference_No, Date from APOS_DayBook_Management where POS_Code= @POS_Code and DayBook_Type=@DayBook_Type and Session=@Session and Firm=@Firm and Reference_No like '%'+@Search+'%' order by Reference_No";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code",pos);
                        da.SelectCommand.Parameters.AddWithValue("@DayBook_Type",dbtype);
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                }

                // Employee lookup for this one caption. Unlike the Help for Employee group below,
                // it has no Status filter, so inactive employees are listed too.
                if (Text == "Employee Id help for EM")
                {
                    if (rbtnCode.Checked == true)
                    {
                        // Code search over all employees, sorted by Employee_Id.
                        str = "select Employee_Id, Employee_Name from AUTO_Employee where Employee_Id like '%'+@Search+'%' order by Employee_Id";
                        cmd = new SqlCommand(str, con);
                        cmd.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    else if (rbtnDesc.Checked == true)
                    {
                        // The name is searched and shown first, but the rows are sorted by
                        // Employee_Id, not by name.
                        str = "select Employee_Name, Employee_Id from AUTO_Employee where Employee_Name like '%'+@Search+'%' order by Employee_Id";
                        cmd = new SqlCommand(str, con);
                        cmd.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }

                    else
                    {
                        // Default code search over all employees.
                        str = "select Employee_Id, Employee_Name from AUTO_Employee where Employee_Id like '%'+@Search+'%' order by Employee_Id";
                        cmd = new SqlCommand(str, con);
                        cmd.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                }

                // Employee lookups for purchase, attendance, salary and transfer captions. Only
                // employees whose Status is exactly 'Active' are included.
                if (Text == "Help for Employee" || Text == "Employee Id help for From EmpSalary" || Text == "Employee Id help for To EmpSalary" || Text == "Employee Id help for From EmpAtt" || Text == "Employee Id help for To EmpAtt" || Text == "Employee Id help for EmpAtt" || Text == "Employee Help for Purchase Order" || Text == "Employee Help for Acknowledge" || Text == "Employee Help for Purchase Entry" || Text == "Employee Help for Purchase Non Entry" || Text == "Received Help for Transfer Internal")
                {
                    if (rbtnCode.Checked == true)
                    {
                        // Code search limited to active employees.
                        str = "select Employee_Id, Employee_Name from AUTO_Employee where Employee_Id like '%'+@Search+'%' and Status='Active' order by Employee_Id";
                        cmd = new SqlCommand(str, con);
                        cmd.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    else if (rbtnDesc.Checked == true)
                    {
                        // Name search limited to active employees. The sort is again by
                        // Employee_Id, not by the name being searched.
                        str = "select Employee_Name, Employee_Id from AUTO_Employee where Employee_Name like '%'+@Search+'%' and Status='Active' order by Employee_Id";
                        cmd = new SqlCommand(str, con);
                        cmd.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }

                    else
                    {
                        // Default active-employee code search.
                        str = "select Employee_Id, Employee_Name from AUTO_Employee where Employee_Id like '%'+@Search+'%' and Status='Active' order by Employee_Id";
                        cmd = new SqlCommand(str, con);
                        cmd.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                }

                // Transfer-issue reference lookup, scoped by location, session and firm. Issues
                // whose TISTATUS equals 'Cancelled' are excluded.
                if (Text == "Help Ref No for Transfer Issue")
                {
                    if (rbtnCode.Checked == true)
                    {
                        // The first column joins three values with commas and keeps the name
                        // Reference_No, so the caller receives all three in one cell. Example:
                        // R10, BOX and urgent become R10,BOX,urgent. WHERE cannot see the alias,
                        // so the LIKE filters the raw reference number. ORDER BY uses the alias,
                        // so the sort is on the joined text. With SQL Server's default setting, a
                        // NULL in any of the three parts makes the whole cell NULL.
                        str = "select distinct Reference_No+','+Turn_UOM+','+Remark as Reference_No, Date from APOS_Transfer_Issue where Location=@Location and Reference_No like '%'+@Search+'%' and TISTATUS<>'Cancelled' and Session=@Session and Firm=@Firm order by Reference_No";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        // The current location goes in from pos. Only issues recorded at that
                        // location are listed.
                        da.SelectCommand.Parameters.AddWithValue("@Location",pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    else if (rbtnDesc.Checked == true)
                    {
                        // Date-first version. The joined reference is still the second column, and
                        // the LIKE tests the text form of Date.
                        str = "select distinct Date, Reference_No+','+Turn_UOM+','+Remark as Reference_No from APOS_Transfer_Issue where Location=@Location and Date like '%'+@Search+'%' and TISTATUS<>'Cancelled' and Session=@Session and Firm=@Firm order by Date";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Location",pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }

                    else
                    {
                        // Default reference search, the same as the Code branch above.
                        str = "select distinct Reference_No+','+Turn_UOM+','+Remark as Reference_No, Date from APOS_Transfer_Issue where Location=@Location and Reference_No like '%'+@Search+'%' and TISTATUS<>'Cancelled' and Session=@Session and Firm=@Firm order by Reference_No";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Location",pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                }

                // Transfer-receipt reference lookup. It is scoped like the issue lookup, but the
                // reference is not joined with other values and the exclusion uses
                // TRSTATUS='Cancelled'.
                if (Text == "Help Ref No for Transfer Receipt")
                {
                    if (rbtnCode.Checked == true)
                    {
                        // Code search on the raw reference number. DISTINCT keeps one row per
                        // reference and date pair.
                        str = "select distinct Reference_No, Date from APOS_Transfer_Receipt where Location=@Location and TRSTATUS<>'Cancelled' and Session=@Session and Firm=@Firm and Reference_No like '%'+@Search+'%' order by Reference_No";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Location",pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    else if (rbtnDesc.Checked == true)
                    {
                        // Date search, with Date first and sorted on.
                        str = "select distinct Date, Reference_No from APOS_Transfer_Receipt where Location=@Location and Date like '%'+@Search+'%' and TRSTATUS<>'Cancelled' and Session=@Session and Firm=@Firm order by Date";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Location",pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }

                    else
                    {
                        // Default reference search for receipts.
                        str = "select distinct Reference_No, Date from APOS_Transfer_Receipt where Location=@Location and Reference_No like '%'+@Search+'%' and TRSTATUS<>'Cancelled' and Session=@Session and Firm=@Firm order by Reference_No";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Location",pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                }

                // Internal-transfer reference lookup. It is scoped by the source location
                // (From_Location) rather than a plain Location column, and there is no status
                // filter.
                if (Text == "Reference No Help for Transfer Internal")
                {
                    if (rbtnCode.Checked == true)
                    {
                        // Code search on transfers that leave from the location in pos.
                        str = "select distinct Reference_No, Date from APOS_Transfer_Internal where From_Location=@From_Location and Session=@Session and Firm=@Firm and Reference_No like '%'+@Search+'%' order by Reference_No";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@From_Location",pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }


                    else if (rbtnDesc.Checked == true)
                    {
                        // Date search, with Date first and sorted on.
                        str = "select distinct Date, Reference_No from APOS_Transfer_Internal where From_Location=@From_Location and Session=@Session and Firm=@Firm and Date like '%'+@Search+'%' order by Date";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@From_Location",pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }

                    else
                    {
                        str = "select distinct Reference_No, Date from APOS_Transfer_Internal where From_Location=@From_Location and Session=@Session and Firm=@Firm and Reference_No like '%'+@Search+'%' order by Reference_No";
                        // Building a SqlCommand first and passing it to the adapter gives the same
                        // result as the SelectCommand form used in the other branches. The
                        // parameters end up on the adapter's select command either way.
                        cmd = new SqlCommand(str, con);
                        cmd.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        cmd.Parameters.AddWithValue("@From_Location",pos);
                        cmd.Parameters.AddWithValue("@Session",session);
                        cmd.Parameters.AddWithValue("@Firm",firm);
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                }

                // Purchase-entry reference lookups for the purchase entry and barcode captions.
                // Only entries whose PESTATUS equals Completed are offered.
                if (Text == "Reference No Help for Purchase Entry" || Text == "Reference No Help for Barcode")
                {
                    if (rbtnCode.Checked == true)
                    {
                        // The second column joins the entry number and supplier name with a comma
                        // and is aliased back to Pur_EntryNo. Example: PE5 and a supplier named X
                        // give PE5,X. Callers that need the bare entry number have to split on the
                        // first comma.
                        str = "select distinct Reference_No, Pur_EntryNo+','+Supplier_Name as Pur_EntryNo from APOS_PurchaseEntry where Location=@Location and PESTATUS=@PESTATUS and Session=@Session and Firm=@Firm and Reference_No like '%'+@Search+'%' order by Reference_No";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Location",pos);
                        // The status is passed as a parameter with the fixed value Completed, so
                        // entries in any other state, or with a NULL status, are never listed.
                        da.SelectCommand.Parameters.AddWithValue("@PESTATUS","Completed");
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    else if (rbtnDesc.Checked == true)
                    {
                        // WHERE sees only the raw column, so this LIKE matches the entry number
                        // and not the supplier name, even though the grid shows both. ORDER BY
                        // resolves to the alias, so rows are sorted by the joined text.
                        str = "select distinct Pur_EntryNo+','+Supplier_Name as Pur_EntryNo, Reference_No from APOS_PurchaseEntry where Location=@Location and PESTATUS=@PESTATUS and Session=@Session and Firm=@Firm and Pur_EntryNo like '%'+@Search+'%' order by Pur_EntryNo";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Location",pos);
                        da.SelectCommand.Parameters.AddWithValue("@PESTATUS","Completed");
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }

                    else
                    {
                        // Default reference search over completed purchase entries.
                        str = "select distinct Reference_No, Pur_EntryNo+','+Supplier_Name as Pur_EntryNo from APOS_PurchaseEntry where Location=@Location and PESTATUS=@PESTATUS and Session=@Session and Firm=@Firm and Reference_No like '%'+@Search+'%' order by Reference_No";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Location",pos);
                        da.SelectCommand.Parameters.AddWithValue("@PESTATUS","Completed");
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                }

                // The same completed purchase-entry lookup, under the caption used by the purchase
                // entry report.
                if (Text == "Reference No Help for Purchase Entry Report")
                {
                    if (rbtnCode.Checked == true)
                    {
                        // Code search with the same joined second column, so the report reads the
                        // same layout as the entry screen.
                        str = "select distinct Reference_No, Pur_EntryNo+','+Supplier_Name as Pur_EntryNo from APOS_PurchaseEntry where Location=@Location and PESTATUS=@PESTATUS and Session=@Session and Firm=@Firm and Reference_No like '%'+@Search+'%' order by Reference_No";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Location",pos);
                        da.SelectCommand.Parameters.AddWithValue("@PESTATUS","Completed");
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    else if (rbtnDesc.Checked == true)
                    {
                        // Entry-number search. As above, the supplier-name part of the cell is not
                        // matched against the search text.
                        str = "select distinct Pur_EntryNo+','+Supplier_Name as Pur_EntryNo, Reference_No from APOS_PurchaseEntry where Location=@Location and PESTATUS=@PESTATUS and Session=@Session and Firm=@Firm and Pur_EntryNo like '%'+@Search+'%' order by Pur_EntryNo";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Location",pos);
                        da.SelectCommand.Parameters.AddWithValue("@PESTATUS","Completed");
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }

                    else
                    {
                        // Default reference search for the report caption.
                        str = "select distinct Reference_No, Pur_EntryNo+','+Supplier_Name as Pur_EntryNo from APOS_PurchaseEntry where Location=@Location and PESTATUS=@PESTATUS and Session=@Session and Firm=@Firm and Reference_No like '%'+@Search+'%' order by Reference_No";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Location",pos);
                        da.SelectCommand.Parameters.AddWithValue("@PESTATUS","Completed");
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                }

                // Lookup of purchase non-entry references. It has no status filter and no joined
                // columns.
                if (Text == "Reference No Help for Purchase Non Entry")
                {
                    if (rbtnCode.Checked == true)
                    {
                        // Reference search scoped by location, session and firm.
                        str = "select distinct Reference_No, Pur_EntryNo from APOS_PurchaseNonEntry where Location=@Location and Session=@Session and Firm=@Firm and Reference_No like '%'+@Search+'%' order by Reference_No";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Location",pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    else if (rbtnDesc.Checked == true)
                    {
                        // Entry-number search, with Pur_EntryNo first and sorted on.
                        str = "select distinct Pur_EntryNo, Reference_No from APOS_PurchaseNonEntry where Location=@Location and Session=@Session and Firm=@Firm and Pur_EntryNo like '%'+@Search+'%' order by Pur_EntryNo";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Location",pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }

                    else
                    {
                        // Default reference search.
                        str = "select distinct Reference_No, Pur_EntryNo from APOS_PurchaseNonEntry where Location=@Location and Session=@Session and Firm=@Firm and Reference_No like '%'+@Search+'%' order by Reference_No";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Location",pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                }

                // Wastage reference lookup, scoped by POS code, session and firm.
                if (Text == "Reference No Help for Wastage")
                {
                    if (rbtnCode.Checked == true)
                    {
                        // The status test compares WSTATUS with the literal Canceled, with one l,
                        // so only rows holding exactly that value are left out.
                        str = "select distinct Reference_No, Date from APOS_Wastage where POS_Code=@POS_Code and WSTATUS<>'Canceled' and Reference_No like '%'+@Search+'%' and Session=@Session and Firm=@Firm order by Reference_No";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code",pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    else if (rbtnDesc.Checked == true)
                    {
                        // Date search, with Date first. The same status and scope filters apply.
                        str = "select distinct Date,Reference_No from APOS_Wastage where POS_Code=@POS_Code and WSTATUS<>'Canceled' and Date like '%'+@Search+'%'  and Session=@Session and Firm=@Firm order by Date";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code",pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }

                    else
                    {
                        // Default reference search over wastage.
                        str = "select distinct Reference_No, Date from APOS_Wastage where POS_Code=@POS_Code and WSTATUS<>'Canceled' and Reference_No like '%'+@Search+'%'  and Session=@Session and Firm=@Firm order by Reference_No";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code",pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                }

                // Purchase-order reference lookup for the order screen and for picking an order
                // inside purchase entry. There is no status filter.
                if (Text == "Reference No Help for Purchase Order" || Text == "Reference No Help for Purchase Order in Purchase Entry")
                {
                    if (rbtnCode.Checked == true)
                    {
                        // Reference search. The order number is returned as the second column.
                        str = "select distinct Reference_No,Pur_OrderNo from APOS_PurchaseOrder where Location=@Location and Session=@Session and Firm=@Firm and Reference_No like '%'+@Search+'%' order by Reference_No";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Location",pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    else if (rbtnDesc.Checked == true)
                    {
                        // Order-number search, with Pur_OrderNo first and sorted on.
                        str = "select distinct Pur_OrderNo,Reference_No from APOS_PurchaseOrder where Location=@Location and Session=@Session and Firm=@Firm and Pur_OrderNo like '%'+@Search+'%' order by Pur_OrderNo";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Location",pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }

                    else
                    {
                        // Default reference search over purchase orders.
                        str = "select distinct Reference_No,Pur_OrderNo from APOS_PurchaseOrder where Location=@Location and Session=@Session and Firm=@Firm and Reference_No like '%'+@Search+'%' order by Reference_No";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Location",pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                }

                // Return reference lookup. The reference is joined with the supplier name, and
                // rows whose RISTATUS equals Canceled are left out.
                if (Text == "Reference No Help for Return")
                {
                    if (rbtnCode.Checked == true)
                    {
                        // The joined reference keeps the name Reference_No, for example R3 and
                        // supplier X give R3,X. The LIKE filters the raw reference number, and the
                        // sort uses the joined text.
                        str = "select distinct Reference_No+','+Supplier_Name as Reference_No,Date from APOS_Return where POS_Code=@POS_Code and RISTATUS<>'Canceled' and Session=@Session and Firm=@Firm and Reference_No like '%'+@Search+'%' order by Reference_No";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code",pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    else if (rbtnDesc.Checked == true)
                    {
                        // Date search. The joined reference is still the second column.
                        str = "select distinct Date,Reference_No+','+Supplier_Name as Reference_No from APOS_Return where POS_Code=@POS_Code and RISTATUS<>'Canceled' and Session=@Session and Firm=@Firm and Date like '%'+@Search+'%' order by Date";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code",pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }

                    else
                    {
                        // Default reference search over returns.
                        str = "select distinct Reference_No+','+Supplier_Name as Reference_No,Date from APOS_Return where POS_Code=@POS_Code and RISTATUS<>'Canceled' and Session=@Session and Firm=@Firm and Reference_No like '%'+@Search+'%' order by Reference_No";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code",pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                }

                // Acknowledgement lookups for the acknowledge screen and its invoice range
                // captions. Rows are scoped by POSCode, session and firm.
                if (Text == "Help for Acknowledge" || Text == "From Invoice Help for Acknowledge" || Text == "To Invoice Help for Acknowledge")
                {
                    if (rbtnCode.Checked == true)
                    {
                        // Acknowledgement-number search, with the invoice number as the second
                        // column.
                        str = "select distinct AcknowledgeNo,InvoiceNo from APOS_Acknowledge where POSCode=@POSCode and Session=@Session and Firm=@Firm and AcknowledgeNo like '%'+@Search+'%' order by AcknowledgeNo";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@POSCode",pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    else if (rbtnDesc.Checked == true)
                    {
                        // Invoice-number search, with InvoiceNo first and sorted on.
                        str = "select distinct InvoiceNo,AcknowledgeNo from APOS_Acknowledge where POSCode=@POSCode and Session=@Session and Firm=@Firm and InvoiceNo like '%'+@Search+'%' order by InvoiceNo";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@POSCode",pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }

                    else
                    {
                        // Default acknowledgement-number search.
                        str = "select distinct AcknowledgeNo,InvoiceNo from APOS_Acknowledge where POSCode=@POSCode and Session=@Session and Firm=@Firm and AcknowledgeNo like '%'+@Search+'%' order by AcknowledgeNo";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@POSCode",pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                }

                // Supplier range captions on the acknowledge screen. They read supplier codes from
                // the acknowledgement rows rather than from the supplier master, so only suppliers
                // that have acknowledgements in scope appear.
                if (Text == "From Supplier Help for Acknowledge" || Text == "To Supplier Help for Acknowledge")
                {
                    if (rbtnCode.Checked == true)
                    {
                        // Acknowledgement-number search that pairs each number with its supplier
                        // code. DISTINCT drops repeated pairs.
                        str = "select distinct AcknowledgeNo,SupplierCode from APOS_Acknowledge where POSCode=@POSCode and Session=@Session and Firm=@Firm and AcknowledgeNo like '%'+@Search+'%' order by AcknowledgeNo";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@POSCode",pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    else if (rbtnDesc.Checked == true)
                    {
                        // Supplier-code search, with SupplierCode first. One supplier can appear
                        // on several rows, once for each different acknowledgement number.
                        str = "select distinct SupplierCode,AcknowledgeNo from APOS_Acknowledge where POSCode=@POSCode and Session=@Session and Firm=@Firm and SupplierCode like '%'+@Search+'%' order by SupplierCode";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@POSCode",pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }

                    else
                    {
                        // Default acknowledgement-number search.
                        str = "select distinct AcknowledgeNo,SupplierCode from APOS_Acknowledge where POSCode=@POSCode and Session=@Session and Firm=@Firm and AcknowledgeNo like '%'+@Search+'%' order by AcknowledgeNo";
                        da = new SqlDataAdapter(str, con);
                        da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@POSCode",pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session",session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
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
                // Runs after a successful query, after a caught exception, and when no caption
                // matched. Fill has normally closed con already, so this call leaves the shared
                // connection closed for the next text change in every case.
                con.Close();
            }
        }
    }
}
