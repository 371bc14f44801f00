/*
 * Reloads the help grid dgvHELP when one of two search-mode radio buttons is checked, choosing the
 * query from the form's title text. rbtnDesc_CheckedChanged tests a run of independent if blocks
 * against this.Text. Each matching block fills a new DataTable through the form's shared da, cmd
 * and dt fields over con, points grid columns 0 and 1 (and column 2 for customer-ID views) at the
 * result columns, and binds the table. rbtnCustId_CheckedChanged handles only four customer titles
 * and lays out three columns identifier-first, renaming them. Both handlers read filter values
 * from the form fields pos, firm, session, dbtype and searchcustid, and close con in finally.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace POS
{
    public partial class ListofUser : Form
    {
        /// <summary>
        /// Picks one or more queries by exact, case-sensitive match on the form title. The blocks
        /// are plain ifs, not else-ifs, so a title listed in two blocks runs both queries, and the
        /// grid shows whichever binding ran last.
        /// </summary>
        private void rbtnDesc_CheckedChanged(object sender, EventArgs e)
        {
            // Both catch blocks end the handler without rethrowing. If Fill or a column lookup
            // fails, DataSource is never reassigned, so the grid keeps its previous rows.
            try
            {
                // WinForms raises CheckedChanged both on the radio being checked and on the one
                // being unchecked in the same group. This guard stops the unchecking event from
                // reloading the grid.
                if (rbtnDesc.Checked)
                {
                    // Focus moves to the search box only when this radio becomes checked.
                    this.ActiveControl = txtSearch;
                    // These titles get the basic customer list of name and code, with no POS, firm
                    // or session filter.
                    if (this.Text == "Order Booking" || this.Text == "Customer Code for Bill Modify" || this.Text == "Customer Code for Bill Operation" || this.Text == "Customer Code for Bill Cancellation" || this.Text == "Customer Code help for Undo Bill" || this.Text == "From Customer Help" || this.Text == "To Customer Help" || this.Text == "Customer Ledger Help" || this.Text == "Cust Code Help For GC" || this.Text == "Cust Code Help For ToGC" || this.Text == "Help CCBIR Cust Code" || this.Text == "Cust Code Help For FCUSTAMT" || this.Text == "Cust Code Help For TCUSTAMT" || this.Text == "SR CUST")
                    {
                        // Clears the search box so the new list starts with no search text.
                        txtSearch.Text = "";
                        // Cust_Status<>@Cust_Status also drops rows whose status is NULL, because
                        // a SQL comparison with NULL is never true. A customer therefore needs a
                        // non-null status other than InActive to appear.
                        string usercredential = "select Cust_Name,Cust_Code from APOS_Customer where Cust_Status<>@Cust_Status order by Cust_Name ";
                        // The adapter builds its SelectCommand from the SQL text and con. The
                        // parameter is added to that command afterwards, before Fill runs.
                        da = new SqlDataAdapter(usercredential, con);
                        da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
                        // A new table is created for every query, so rows from an earlier query
                        // never mix with the new ones.
                        dt = new DataTable();
                        da.Fill(dt);
                        // Each branch repoints the same grid columns. DataPropertyName must equal
                        // a SELECT column name or alias exactly, or that column has no matching
                        // field and shows empty cells.
                        dgvHELP.Columns[0].HeaderText = "Description";
                        dgvHELP.Columns[0].DataPropertyName = "Cust_Name";
                        dgvHELP.Columns[1].HeaderText = "Code";
                        dgvHELP.Columns[1].DataPropertyName = "Cust_Code";
                        dgvHELP.DataSource = dt;
                        // Binding can leave a cell selected, so the selection is cleared. No row
                        // is highlighted until the user picks one.
                        dgvHELP.ClearSelection();
                    }
                    // Here pos is bound to @Designation_Name, while other branches bind pos to
                    // location or POS-code columns. For this title pos must hold a designation
                    // name. This branch leaves txtSearch and the grid selection as they were.
                    if (this.Text == "Trainer in Customer Profile")
                    {
                        string usercredential = "select Employee_Name,Employee_Id from AUTO_Employee where Designation_Name=@Designation_Name and Status='Active' order by Employee_Name";
                        da = new SqlDataAdapter(usercredential, con);
                        da.SelectCommand.Parameters.AddWithValue("@Designation_Name", pos);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Description";
                        dgvHELP.Columns[0].DataPropertyName = "Employee_Name";
                        dgvHELP.Columns[1].HeaderText = "Code";
                        dgvHELP.Columns[1].DataPropertyName = "Employee_Id";
                        dgvHELP.DataSource = dt;
                    }
                    // For these four titles a customer-ID column is added only when searchcustid
                    // allows it.
                    if (this.Text == "POS Billing" || this.Text == "Customer Profile" || this.Text == "Customer Profile help for Member Id" || this.Text == "Customer Code Help for AR Settlement")
                    {
                        // searchcustid is a string compared against the exact text "True". Values
                        // such as "true" or "TRUE" fall through to the two-column else branch.
                        if (searchcustid == "True")
                        {
                            // Column 2 receives Cust_Identifier, so the grid must already have at
                            // least three columns. A missing index 2 throws, and the general catch
                            // ends the handler before DataSource is set.
                            string usercredential = "select Cust_Name,Cust_Code,Cust_Identifier from APOS_Customer where Cust_Status<>@Cust_Status order By Cust_Name";
                            da = new SqlDataAdapter(usercredential, con);
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
                            dt = new DataTable();
                            da.Fill(dt);
                            dgvHELP.Columns[0].HeaderText = "Description";
                            dgvHELP.Columns[0].DataPropertyName = "Cust_Name";
                            dgvHELP.Columns[1].HeaderText = "Code";
                            dgvHELP.Columns[1].DataPropertyName = "Cust_Code";
                            // This column is found by index rather than by name, because
                            // rbtnCustId_CheckedChanged assigns the name "Cust_ID" to column 0.
                            dgvHELP.Columns[2].HeaderText = "Cust. ID.";
                            dgvHELP.Columns[2].DataPropertyName = "Cust_Identifier";
                            dgvHELP.DataSource = dt;
                            dgvHELP.ClearSelection();
                        }
                        else
                        {
                            // Only columns 0 and 1 are repointed here. A column 2 left over from
                            // the ID branch keeps DataPropertyName Cust_Identifier, which this
                            // table lacks, so its cells stay empty.
                            string usercredential = "select Cust_Name,Cust_Code from APOS_Customer where Cust_Status<>@Cust_Status order By Cust_Name";
                            da = new SqlDataAdapter(usercredential, con);
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
                            dt = new DataTable();
                            da.Fill(dt);
                            dgvHELP.Columns[0].HeaderText = "Description";
                            dgvHELP.Columns[0].DataPropertyName = "Cust_Name";
                            dgvHELP.Columns[1].HeaderText = "Code";
                            dgvHELP.Columns[1].DataPropertyName = "Cust_Code";
                            dgvHELP.DataSource = dt;
                            dgvHELP.ClearSelection();
                        }
                    }
                    // Customers come from settlement rows rather than the customer master, so only
                    // customers with settlement history appear.
                    if (this.Text == "PARTY LEDGER HELP")
                    {
                        txtSearch.Text = "";
                        // DISTINCT works on the name/code pair. One code stored under two name
                        // spellings gives two rows, for example ("A Ltd", "C1") and ("A Ltd.",
                        // "C1").
                        string usercredential = "select distinct Cust_Name,Cust_Code from APOS_AR_CustSettlement order By Cust_Name";
                        da = new SqlDataAdapter(usercredential, con);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Description";
                        dgvHELP.Columns[0].DataPropertyName = "Cust_Name";
                        dgvHELP.Columns[1].HeaderText = "Code";
                        dgvHELP.Columns[1].DataPropertyName = "Cust_Code";
                        dgvHELP.DataSource = dt;
                    }
                    // Expired-item help lists items from purchase records, not from the item
                    // master.
                    if (this.Text == "Help Expired From Item Code" || this.Text == "Help Expired To Item Code")
                    {
                        txtSearch.Text = "";
                        // Only active purchase rows for the current location (pos) and firm are
                        // included. DISTINCT collapses repeated purchases of the same item into
                        // one row.
                        string usercredential = "select distinct Item_Description,Item_Code from APOS_PurchaseMaster where Active='Y' and Location=@Location and Firm=@Firm order by Item_Description";
                        cmd = new SqlCommand(usercredential, con);
                        cmd.Parameters.AddWithValue("@Location", pos);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Description";
                        dgvHELP.Columns[0].DataPropertyName = "Item_Description";
                        dgvHELP.Columns[1].HeaderText = "Code";
                        dgvHELP.Columns[1].DataPropertyName = "Item_Code";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Item help filtered by firm only. The titles "Employee Help for Purchase
                    // Entry" and "Employee Help for Purchase Non Entry" also match the employee
                    // block further down. That block runs later and replaces this item binding
                    // with the employee list.
                    if (this.Text == "Item Code Help" || this.Text == "Help on From Item Supplier Wise Code" || this.Text == "Help on To Item Supplier Wise Code" || this.Text == "Help on From Item Purchase Entry Code" || this.Text == "Help on To Item Purchase Entry Code" || this.Text == "Help on From Item Supplier Wise Code(E)" || this.Text == "Help on To Item Supplier Wise Code(E)" || this.Text == "Item Code Help Combo" || this.Text == "Help for Change Item Code" || this.Text == "Help for From Item" || this.Text == "Help for To Item" || this.Text == "Help for Physical Stock" || this.Text == "Help for MRN" || this.Text == "Help for Gate Entry" || this.Text == "Help for Wastage" || this.Text == "Help for Return" || this.Text == "Help for From Item Code" || this.Text == "Help for To Item Code" || this.Text == "Help for From Item Code CM" || this.Text == "Help for To Item Code CM" || this.Text == "Help for From Item Code E" || this.Text == "Help for To Item Code E" || this.Text == "Help Purchase From Item Code" || this.Text == "Help Purchase To Item Code" || this.Text == "Help Purchase From Item Code E" || this.Text == "Help Purchase To Item Code E" || this.Text == "Help RI From Item Code" || this.Text == "Help RI To Item Code" || this.Text == "Help BH From Item Code" || this.Text == "Help BH To Item Code" || this.Text == "Help CCBIR Item Code" || this.Text == "Help for Bar Printing" || this.Text == "Help for Transfer Internal" || this.Text == "Help for Transfer Receipt" || this.Text == "Help for Transfer Issue" || this.Text == "Item Help for Purchase Order" || this.Text == "From Item Help for PODIS" || this.Text == "To Item Help for PODIS" || this.Text == "Item Help for Purchase Entry" || this.Text == "Item Help for Purchase Non Entry" || this.Text == "Employee Help for Purchase Entry" || this.Text == "Employee Help for Purchase Non Entry" || this.Text == "From Item Help for Stock Status" || this.Text == "To Item Help for Stock Status" || this.Text == "From Code Help for Quantity on Hand" || this.Text == "To Code Help for Quantity on Hand" || this.Text == "From Code Help for CMISR" || this.Text == "To Code Help for CMISR" || this.Text == "From Code Help for Stock Status" || this.Text == "To Code Help for Stock Status" || this.Text == "From Code Help for Stock Register" || this.Text == "To Code Help for Stock Register" || this.Text == "From Item Help for Item Quantity" || this.Text == "To Item Help for Item Quantity")
                    {
                        txtSearch.Text = "";
                        string usercredential = "select distinct Description,Item_Code from APOS_Item_Master where Active='Y' and Firm=@Firm order by Description";
                        cmd = new SqlCommand(usercredential, con);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Description";
                        dgvHELP.Columns[0].DataPropertyName = "Description";
                        dgvHELP.Columns[1].HeaderText = "Code";
                        dgvHELP.Columns[1].DataPropertyName = "Item_Code";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // This item help filters by POS_Code instead of firm.
                    if (this.Text == "Code" || this.Text == "Item Code" || this.Text == "Item Code for Bill Modify" || this.Text == "Item Code for Bill Refund" || this.Text == "SR Code" || this.Text == "ICODE HELP" || this.Text == "IMCODE HELP")
                    {
                        txtSearch.Text = "";
                        string usercredential = "select distinct Description,Item_Code from APOS_Item_Master where POS_Code=@POS_Code and Active='Y' order by Description";
                        cmd = new SqlCommand(usercredential, con);
                        // pos ?? "" sends an empty string when pos is null. The query still runs,
                        // but it then matches only items whose POS_Code is the empty string.
                        cmd.Parameters.AddWithValue("@POS_Code", pos ?? "");
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Description";
                        dgvHELP.Columns[0].DataPropertyName = "Description";
                        dgvHELP.Columns[1].HeaderText = "Code";
                        dgvHELP.Columns[1].DataPropertyName = "Item_Code";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Category help reads the whole category master, with no active, firm or POS
                    // filter.
                    if (this.Text == "Category" || this.Text == "Help on Category Code" || this.Text == "Help for Category Code")
                    {
                        txtSearch.Text = "";
                        string usercredential = "select distinct Item_Description,Item_Code from APOS_Item_Category_Master order by Item_Description";
                        cmd = new SqlCommand(usercredential, con);
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Description";
                        dgvHELP.Columns[0].DataPropertyName = "Item_Description";
                        dgvHELP.Columns[1].HeaderText = "Code";
                        dgvHELP.Columns[1].DataPropertyName = "Item_Code";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Settlement modes are listed unfiltered from the whole master table.
                    if (this.Text == "Help on Settlement Mode")
                    {
                        txtSearch.Text = "";
                        string usercredential = "select Description,Settlement_Code from APOS_Settlement_Master order by Description ";
                        cmd = new SqlCommand(usercredential, con);
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Description";
                        dgvHELP.Columns[0].DataPropertyName = "Description";
                        dgvHELP.Columns[1].HeaderText = "Code";
                        dgvHELP.Columns[1].DataPropertyName = "Settlement_Code";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Units of measure are listed unfiltered, sorted by description.
                    if (this.Text == "Help on UOM Code")
                    {
                        txtSearch.Text = "";
                        string usercredential = "select Description,UOM_Code from AUTO_UOM order by Description";
                        cmd = new SqlCommand(usercredential, con);
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Description";
                        dgvHELP.Columns[0].DataPropertyName = "Description";
                        dgvHELP.Columns[1].HeaderText = "Code";
                        dgvHELP.Columns[1].DataPropertyName = "UOM_Code";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // All these supplier titles share one unfiltered supplier list.
                    if (this.Text == "Help on Supplier Code" || this.Text == "Supplier Code on Item Master" || this.Text == "Supplier Code Help for AR Settlement" || this.Text == "Help for Supplier" || this.Text == "Supplier Help for Purchase Order" || this.Text == "Supplier Help for Acknowledge" || this.Text == "From Supplier Help for PODIS" || this.Text == "To Supplier Help for PODIS" || this.Text == "Supplier Help for Purchase Entry" || this.Text == "Supplier Help for Purchase Non Entry" || this.Text == "Help on From Supplier Code" || this.Text == "Help on To Supplier Code" || this.Text == "Help on From Supplier Code(E)" || this.Text == "Help on To Supplier Code(E)" || this.Text == "Help on From Goods Return Supplier Code" || this.Text == "Help on To Goods Return Supplier Code" || this.Text == "Help on From Supplier Wise Code" || this.Text == "Help on To Supplier Wise Code" || this.Text == "Help for From Supplier Sale" || this.Text == "Help for To Supplier Sale" || this.Text == "Help on From Supplier Wise Code(E)" || this.Text == "Help on To Supplier Wise Code(E)")
                    {
                        txtSearch.Text = "";
                        string usercredential = "select Supplier_Name,Supplier_Code from APOS_Supplier_Master order by Supplier_Name ";
                        cmd = new SqlCommand(usercredential, con);
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Description";
                        dgvHELP.Columns[0].DataPropertyName = "Supplier_Name";
                        dgvHELP.Columns[1].HeaderText = "Code";
                        dgvHELP.Columns[1].DataPropertyName = "Supplier_Code";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // The first column holds a date instead of a description, so both headers
                    // change. dbtype is used only by this query.
                    if (this.Text == "Help for Reference No")
                    {
                        txtSearch.Text = "";
                        // All four filters must match: POS code, daybook type, session and firm.
                        // If any of the values is null, the query fails and the catch leaves the
                        // grid unchanged.
                        string usercredential = "select Date,Reference_No from APOS_DayBook_Management where POS_Code=@POS_Code and DayBook_Type=@DayBook_Type and Session=@Session and Firm=@Firm order by Date";
                        da = new SqlDataAdapter(usercredential, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", pos);
                        da.SelectCommand.Parameters.AddWithValue("@DayBook_Type", dbtype);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Date";
                        dgvHELP.Columns[0].DataPropertyName = "Date";
                        dgvHELP.Columns[1].HeaderText = "Reference No.";
                        dgvHELP.Columns[1].DataPropertyName = "Reference_No";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // This title lists every employee, including inactive ones. The block below
                    // filters on Status='Active'.
                    if (this.Text == "Employee Id help for EM")
                    {
                        txtSearch.Text = "";
                        string usercredential = "select Employee_Name,Employee_Id from AUTO_Employee order by Employee_Name";
                        cmd = new SqlCommand(usercredential, con);
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Description";
                        dgvHELP.Columns[0].DataPropertyName = "Employee_Name";
                        dgvHELP.Columns[1].HeaderText = "Code";
                        dgvHELP.Columns[1].DataPropertyName = "Employee_Id";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Active employees only, for the listed titles.
                    if (this.Text == "Help for Employee" || this.Text == "Employee Id help for From EmpSalary" || this.Text == "Employee Id help for To EmpSalary" || this.Text == "Employee Id help for From EmpAtt" || this.Text == "Employee Id help for To EmpAtt" || this.Text == "Employee Id help for EmpAtt" || this.Text == "Employee Help for Purchase Order" || this.Text == "Employee Help for Acknowledge" || this.Text == "Employee Help for Purchase Entry" || this.Text == "Employee Help for Purchase Non Entry" || this.Text == "Received Help for Transfer Internal")
                    {
                        txtSearch.Text = "";
                        string usercredential = "select Employee_Name,Employee_Id from AUTO_Employee where Status='Active' order by Employee_Name";
                        cmd = new SqlCommand(usercredential, con);
                        da = new SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Description";
                        dgvHELP.Columns[0].DataPropertyName = "Employee_Name";
                        dgvHELP.Columns[1].HeaderText = "Code";
                        dgvHELP.Columns[1].DataPropertyName = "Employee_Id";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Transfer-issue references are scoped to location, session and firm, and
                    // exclude cancelled issues.
                    if (this.Text == "Help Ref No for Transfer Issue")
                    {
                        txtSearch.Text = "";
                        // The reference, unit and remark are joined into one string aliased back
                        // to Reference_No, so the column binding below still finds it. For
                        // example, R1, KG and ok become "R1,KG,ok". If any part is NULL, SQL
                        // Server's default concatenation makes the whole value NULL.
                        string usercredential = "select distinct Date,Reference_No+','+Turn_UOM+','+Remark as Reference_No from APOS_Transfer_Issue where Location=@Location and TISTATUS<>'Cancelled' and Session=@Session and Firm=@Firm order by Date";
                        da = new SqlDataAdapter(usercredential, con);
                        da.SelectCommand.Parameters.AddWithValue("@Location", pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Date";
                        dgvHELP.Columns[0].DataPropertyName = "Date";
                        dgvHELP.Columns[1].HeaderText = "Reference No.";
                        dgvHELP.Columns[1].DataPropertyName = "Reference_No";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Same scoping as the issue query, but the reference is shown without extra
                    // fields.
                    if (this.Text == "Help Ref No for Transfer Receipt")
                    {
                        txtSearch.Text = "";
                        string usercredential = "select distinct Date,Reference_No from APOS_Transfer_Receipt where Location=@Location and TRSTATUS<>'Cancelled' and Session=@Session and Firm=@Firm order by Date";
                        da = new SqlDataAdapter(usercredential, con);
                        da.SelectCommand.Parameters.AddWithValue("@Location", pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Date";
                        dgvHELP.Columns[0].DataPropertyName = "Date";
                        dgvHELP.Columns[1].HeaderText = "Reference No.";
                        dgvHELP.Columns[1].DataPropertyName = "Reference_No";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Internal transfers are matched on From_Location and have no status filter,
                    // so every transfer row's reference is listed.
                    if (this.Text == "Reference No Help for Transfer Internal")
                    {
                        txtSearch.Text = "";
                        string usercredential = "select distinct Date,Reference_No from APOS_Transfer_Internal where From_Location=@From_Location and Session=@Session and Firm=@Firm order by Date";
                        da = new SqlDataAdapter(usercredential, con);
                        da.SelectCommand.Parameters.AddWithValue("@From_Location", pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Date";
                        dgvHELP.Columns[0].DataPropertyName = "Date";
                        dgvHELP.Columns[1].HeaderText = "Reference No.";
                        dgvHELP.Columns[1].DataPropertyName = "Reference_No";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Purchase-entry references: column 0 shows the entry number joined with the
                    // supplier name.
                    if (this.Text == "Reference No Help for Purchase Entry" || this.Text == "Reference No Help for Barcode" || this.Text == "Reference No Help for Purchase Entry Report")
                    {
                        txtSearch.Text = "";
                        // ORDER BY Pur_EntryNo resolves to the aliased combined string, so
                        // ordering is textual. For example, "PE10,X" sorts before "PE2,Y". Only
                        // entries whose status is exactly Completed are listed.
                        string usercredential = "select distinct Pur_EntryNo+','+Supplier_Name as Pur_EntryNo,Reference_No from APOS_PurchaseEntry where Location=@Location and PESTATUS=@PESTATUS and Session=@Session and Firm=@Firm order by Pur_EntryNo";
                        da = new SqlDataAdapter(usercredential, con);
                        da.SelectCommand.Parameters.AddWithValue("@Location", pos);
                        da.SelectCommand.Parameters.AddWithValue("@PESTATUS", "Completed");
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Purchase EntryNo.";
                        dgvHELP.Columns[0].DataPropertyName = "Pur_EntryNo";
                        dgvHELP.Columns[1].HeaderText = "Reference No.";
                        dgvHELP.Columns[1].DataPropertyName = "Reference_No";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Non-entry purchases have no status filter, and the entry number is shown
                    // without the supplier.
                    if (this.Text == "Reference No Help for Purchase Non Entry")
                    {
                        txtSearch.Text = "";
                        string usercredential = "select distinct Pur_EntryNo,Reference_No from APOS_PurchaseNonEntry where Location=@Location and Session=@Session and Firm=@Firm order by Pur_EntryNo";
                        da = new SqlDataAdapter(usercredential, con);
                        da.SelectCommand.Parameters.AddWithValue("@Location", pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Purchase EntryNo.";
                        dgvHELP.Columns[0].DataPropertyName = "Pur_EntryNo";
                        dgvHELP.Columns[1].HeaderText = "Reference No.";
                        dgvHELP.Columns[1].DataPropertyName = "Reference_No";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Wastage references for the current POS code, session and firm.
                    if (this.Text == "Reference No Help for Wastage")
                    {
                        txtSearch.Text = "";
                        // The excluded status literal differs per table: 'Cancelled' for
                        // transfers, 'Canceled' for wastage and returns. Keep each literal as the
                        // matching table stores it.
                        string usercredential = "select distinct Date,Reference_No from APOS_Wastage where POS_Code=@POS_Code and WSTATUS<>'Canceled' and Session=@Session and Firm=@Firm order by Date";
                        da = new SqlDataAdapter(usercredential, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Date";
                        dgvHELP.Columns[0].DataPropertyName = "Date";
                        dgvHELP.Columns[1].HeaderText = "Reference No.";
                        dgvHELP.Columns[1].DataPropertyName = "Reference_No";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Purchase-order references with no status filter. Both titles get the same
                    // list.
                    if (this.Text == "Reference No Help for Purchase Order" || this.Text == "Reference No Help for Purchase Order in Purchase Entry")
                    {
                        txtSearch.Text = "";
                        string usercredential = "select distinct Pur_OrderNo,Reference_No from APOS_PurchaseOrder where Location=@Location and Session=@Session and Firm=@Firm order by Pur_OrderNo";
                        da = new SqlDataAdapter(usercredential, con);
                        da.SelectCommand.Parameters.AddWithValue("@Location", pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Purchase OrderNo.";
                        dgvHELP.Columns[0].DataPropertyName = "Pur_OrderNo";
                        dgvHELP.Columns[1].HeaderText = "Reference No.";
                        dgvHELP.Columns[1].DataPropertyName = "Reference_No";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Return references exclude canceled returns and carry the supplier name.
                    if (this.Text == "Reference No Help for Return")
                    {
                        txtSearch.Text = "";
                        // The reference is joined with the supplier name and aliased to
                        // Reference_No, for example "RT5,Acme". A NULL part makes the whole value
                        // NULL.
                        string usercredential = "select distinct Date,Reference_No+','+Supplier_Name as Reference_No from APOS_Return where POS_Code=@POS_Code and RISTATUS<>'Canceled' and Session=@Session and Firm=@Firm order by Date";
                        da = new SqlDataAdapter(usercredential, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Date";
                        dgvHELP.Columns[0].DataPropertyName = "Date";
                        dgvHELP.Columns[1].HeaderText = "Reference No.";
                        dgvHELP.Columns[1].DataPropertyName = "Reference_No";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Acknowledgement help keyed by invoice number. This table's column is
                    // POSCode, without the underscore used elsewhere.
                    if (this.Text == "Help for Acknowledge" || this.Text == "From Invoice Help for Acknowledge" || this.Text == "To Invoice Help for Acknowledge")
                    {
                        txtSearch.Text = "";
                        // DISTINCT over invoice and acknowledgement numbers means one invoice
                        // shows once per acknowledgement it appears in.
                        string usercredential = "select distinct InvoiceNo,AcknowledgeNo from APOS_Acknowledge where POSCode=@POSCode and Session=@Session and Firm=@Firm order by InvoiceNo";
                        da = new SqlDataAdapter(usercredential, con);
                        da.SelectCommand.Parameters.AddWithValue("@POSCode", pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Invoice No";
                        dgvHELP.Columns[0].DataPropertyName = "InvoiceNo";
                        dgvHELP.Columns[1].HeaderText = "Acknowledge No.";
                        dgvHELP.Columns[1].DataPropertyName = "AcknowledgeNo";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Here column 0 holds a supplier code rather than a description, and the
                    // headers are changed to match.
                    if (this.Text == "From Supplier Help for Acknowledge" || this.Text == "To Supplier Help for Acknowledge")
                    {
                        txtSearch.Text = "";
                        // Pairs are distinct by supplier and acknowledgement, so a supplier with
                        // three acknowledgements appears on three rows.
                        string usercredential = "select distinct SupplierCode,AcknowledgeNo from APOS_Acknowledge where POSCode=@POSCode and Session=@Session and Firm=@Firm order by SupplierCode";
                        da = new SqlDataAdapter(usercredential, con);
                        da.SelectCommand.Parameters.AddWithValue("@POSCode", pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Supplier Code";
                        dgvHELP.Columns[0].DataPropertyName = "SupplierCode";
                        dgvHELP.Columns[1].HeaderText = "Acknowledge No.";
                        dgvHELP.Columns[1].DataPropertyName = "AcknowledgeNo";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                }
            }
            catch (SqlException ex)
            {
                // The string from ToString is discarded, so no message is shown for a failed
                // query.
                ex.ToString();
            }
            catch (Exception ex)
            {
                // Also catches non-SQL failures such as a missing grid column index.
                ex.ToString();
            }
            finally
            {
                // Fill opens and closes a closed connection by itself. Close here also closes con
                // if it was already open before the handler, and calling Close on a closed
                // connection does nothing.
                con.Close();
            }
        }

        /// <summary>
        /// Switches the customer help to an identifier-first layout. Titles other than the four
        /// listed do nothing except move focus.
        /// </summary>
        private void rbtnCustId_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // This runs before the Checked test, so the unchecking event also moves focus to
                // txtSearch.
                this.ActiveControl = txtSearch;
                if (rbtnCustId.Checked)
                {
                    if (this.Text == "POS Billing" || this.Text == "Customer Profile" || this.Text == "Customer Profile help for Member Id" || this.Text == "Customer Code Help for AR Settlement")
                    {
                        // Same active-status rule as the description view, including the exclusion
                        // of NULL statuses, but sorted by identifier. Customers with equal
                        // identifiers keep no defined order among themselves.
                        string usercredential = "select Cust_Identifier,Cust_Code,Cust_Name from APOS_Customer where Cust_Status<>@Cust_Status order By Cust_Identifier";
                        da = new SqlDataAdapter(usercredential, con);
                        da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
                        dt = new DataTable();
                        da.Fill(dt);
                        // These Name values stay after rbtnDesc rebinds, because that handler
                        // changes only HeaderText and DataPropertyName. Code that finds columns by
                        // name sees these names from then on.
                        dgvHELP.Columns[0].Name = "Cust_ID";
                        dgvHELP.Columns[0].HeaderText = "Cust. ID.";
                        dgvHELP.Columns[0].DataPropertyName = "Cust_Identifier";
                        dgvHELP.Columns[1].Name = "Code";
                        dgvHELP.Columns[1].HeaderText = "Code";
                        dgvHELP.Columns[1].DataPropertyName = "Cust_Code";
                        dgvHELP.Columns[2].Name = "Description";
                        dgvHELP.Columns[2].HeaderText = "Description";
                        dgvHELP.Columns[2].DataPropertyName = "Cust_Name";
                        // Binding comes after all three columns are repointed, so the grid matches
                        // the new table's fields when it fills.
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                }
            }
            catch (SqlException ex)
            {
                // As in the description handler, the exception text is discarded and the grid
                // keeps its earlier rows.
                ex.ToString();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            finally
            {
                // Closes con whether or not the query ran or threw.
                con.Close();
            }
        }
    }
}
