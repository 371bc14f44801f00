using System;
using System.Data;
using System.Windows.Forms;

namespace POS
{
    public partial class ListofUser : Form
    {
        /// <summary>
        /// Fills the help grid for whichever caller opened this form, chosen only by the form
        /// title. Every block below compares this.Text with exact literal titles. A title that
        /// matches none leaves the grid unbound and txtNOR empty. The ifs are not chained with
        /// else, so a title listed in several blocks runs each one in turn, and the last one
        /// decides the grid rows, txtNOR and the radio button labels.
        /// </summary>
        private void ListofUser_Load(object sender, EventArgs e)
        {
            string StrQuery;
            string strCustcode;
            string strQuery;
            string strsearch;
            int cu;
            // This must run before any title test below, because every test reads this.Text rather
            // than set.
            this.Text = set;
            
            // The machine name is sent to ATTRIBUTESRECORD, so the Cust. ID. setting is looked up
            // per workstation as well as per firm.
            mname = Environment.MachineName;
            // Focus starts in the search box. Most blocks below set it again, and it does not move
            // after that.
            this.ActiveControl = txtSearch;
            dlac.CreateConnection(firm,session);
            // con is a separate SqlConnection built from dlac.SqlCon's connection string, so
            // opening and closing con here never changes dlac.SqlCon. Every query in this method
            // runs on con.
            con = new System.Data.SqlClient.SqlConnection(dlac.SqlCon.ConnectionString);
            try
            {
                // Hidden by default. Only the customer branches below show it, and only when the
                // Cust. ID. attribute reads "True".
                rbtnCustId.Visible = false;
                //Customer HELP
                StrQuery = "ATTRIBUTESRECORD";
                // The procedure name is sent as a stored procedure call, not as query text, so it
                // must match the database object's name.
                cmd = new System.Data.SqlClient.SqlCommand(StrQuery, con);
                // SelectCommand below is this same cmd, so parameters added through
                // da.SelectCommand go to the stored procedure call.
                cmd.CommandType = CommandType.StoredProcedure;
                da=new System.Data.SqlClient.SqlDataAdapter(cmd);
                // The parameter names must match the procedure's own. The attribute name is passed
                // as literal text, so its spelling decides which setting is read.
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Search Cust. Identifier Wise");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dsSEARCHCUST = new System.Data.DataSet();
                // As long as the procedure returns a result set, Fill adds the APOS_Attributes
                // table even with no rows, so the Rows.Count check handles the empty case. A
                // procedure returning no result set would leave the table missing and the indexer
                // null.
                da.Fill(dsSEARCHCUST, "APOS_Attributes");
                // Rows.Count is 0 when the procedure returns no matching attribute, which leads to
                // the "False" default.
                if (dsSEARCHCUST.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    // Only the first row is read. When Active is a bit column, ToString gives
                    // "True" or "False". A DBNull gives an empty string, which behaves as inactive
                    // because the checks below test only for "True".
                    searchcustid = dsSEARCHCUST.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    // With no matching attribute row, the extra Cust. ID. column and radio button
                    // stay off.
                    searchcustid = "False";
                }
                //USER SETTING HELP
                StrQuery = "select User_Help from APOS_UserHelp ";
                // This adapter builds its own text command on con, so it needs no separate cmd.
                da = new System.Data.SqlClient.SqlDataAdapter(StrQuery, con);
                dsHELP = new System.Data.DataSet();
                da.Fill(dsHELP,"APOS_UserHelp");
                // An empty APOS_UserHelp gives 0 rows and falls back to "Code".
                if (dsHELP.Tables["APOS_UserHelp"].Rows.Count > 0)
                {
                    // Only the first row is used. Anything other than the exact text
                    // "Description", including "Code", leaves the code-first layout.
                    usersrch = (dsHELP.Tables["APOS_UserHelp"].Rows[0]["User_Help"].ToString());
                }
                else
                {
                    // An empty table falls back to the code-first layout.
                    usersrch = "Code";
                }
                // This line can only turn rbtnDesc on. If the designer or an earlier call already
                // checked it, a stored value of "Code" does not clear it. Only the exact,
                // case-sensitive text "Description" switches the mode.
                if (usersrch == "Description") { rbtnDesc.Checked = true; }
                // Two parallel branches follow. When rbtnDesc is checked, each list shows the name
                // or description in column 0 and sorts by it. Otherwise the same list shows the
                // code in column 0 and sorts by code. A new title has to be added to both
                // branches, with the columns swapped, or it loads in one mode only.
                if (rbtnDesc.Checked)
                {
                    this.ActiveControl = txtSearch;

                    // Customer titles in description mode list non-InActive customers by name. The
                    // count and the list share one filter, so txtNOR equals the number of grid
                    // rows.
                    if (this.Text == "Order Booking" || this.Text == "Customer Code for Bill Modify" || this.Text == "Customer Code for Bill Operation" || this.Text == "Customer Code for Bill Cancellation" || this.Text == "Customer Code help for Undo Bill" || this.Text == "From Customer Help" || this.Text == "To Customer Help" || this.Text == "Customer Ledger Help" || this.Text == "Cust Code Help For GC" || this.Text == "Cust Code Help For ToGC" || this.Text == "Help CCBIR Cust Code" || this.Text == "Cust Code Help For FCUSTAMT" || this.Text == "Cust Code Help For TCUSTAMT" || this.Text == "SR CUST" || this.Text == "Help CWOE From Cust Code" || this.Text == "Help CWOE To Cust Code")
                    {
                        this.ActiveControl = txtSearch;
                        // Rows whose Cust_Status is NULL also fail the <> test, so they are
                        // neither counted nor listed. Apart from that, only rows equal to InActive
                        // under the column's collation are excluded.
                        strCustcode = "select count(*) from APOS_Customer where Cust_Status<>@Cust_Status";
                        // cmd is a field reused by every block. Each block replaces it with a new
                        // command, so parameters from an earlier block never carry over.
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@Cust_Status", "InActive");
                        // The connection is opened only around ExecuteScalar and closed again
                        // before Fill. SqlDataAdapter.Fill opens a closed connection and closes it
                        // afterwards, but it leaves an already open one open.
                        con.Open();
                        // count(*) always returns exactly one row, so the scalar is never null; it
                        // is 0 when nothing matches. SQL Server types count(*) as int, so the
                        // unboxing cast holds. A count_big would return a long, and the cast would
                        // throw InvalidCastException, which the general catch shows as a message.
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        // txtNOR shows the raw count; for example, 42 matching customers display
                        // as "42".
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        strQuery = "select Cust_Name,Cust_Code from APOS_Customer where Cust_Status<>@Cust_Status order by Cust_Name ";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
                        da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
                        dt = new DataTable();
                        da.Fill(dt);
                        // Columns 0 and 1 are reused by every list, so their header and
                        // DataPropertyName are reassigned each time. DataPropertyName must equal a
                        // column name or alias returned by the query, or that column gets no data.
                        dgvHELP.Columns[0].HeaderText = "Description";
                        dgvHELP.Columns[0].DataPropertyName = "Cust_Name";
                        dgvHELP.Columns[1].HeaderText = "Code";
                        dgvHELP.Columns[1].DataPropertyName = "Cust_Code";
                        // DataSource is assigned after the DataPropertyName values so the columns
                        // bind to the intended fields when the rows arrive.
                        dgvHELP.DataSource = dt;
                    }
                    // The trainer list passes pos as the designation to match, not as a location.
                    if (this.Text == "Trainer in Customer Profile")
                    {
                        this.ActiveControl = txtSearch;
                        // The status is compared with the literal 'Active', so rows with any other
                        // status text or NULL are left out of both the count and the list.
                        strCustcode = "select count(*) from AUTO_Employee where Designation_Name=@Designation_Name and Status='Active'";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@Designation_Name", pos);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        strQuery = "select Employee_Name,Employee_Id from AUTO_Employee where Designation_Name=@Designation_Name and Status='Active' order by Employee_Name";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
                        da.SelectCommand.Parameters.AddWithValue("@Designation_Name", pos);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Description";
                        dgvHELP.Columns[0].DataPropertyName = "Employee_Name";
                        dgvHELP.Columns[1].HeaderText = "Code";
                        dgvHELP.Columns[1].DataPropertyName = "Employee_Id";
                        dgvHELP.DataSource = dt;
                    }
                    // The customer list gains a third column only when the per-machine Cust. ID.
                    // attribute is active. Otherwise the two-column list is used.
                    if (this.Text == "POS Billing" || this.Text == "Customer Profile" || this.Text == "Customer Profile help for Member Id" || this.Text == "Customer Code Help for AR Settlement")
                    {
                        if (searchcustid == "True")
                        {
                            // Columns.Add appends, so Cust_ID lands after the designer columns.
                            // The code-first branch later reaches it as Columns[2], which is right
                            // only when the grid held exactly two columns before this call.
                            dgvHELP.Columns.Add("Cust_ID", "Cust. ID.");
                            rbtnCustId.Visible = true;
                            this.ActiveControl = txtSearch;
                            strCustcode = "select count(*) from APOS_Customer where Cust_Status<>@Cust_Status";
                            cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                            cmd.Parameters.AddWithValue("@Cust_Status", "InActive");
                            con.Open();
                            cu = (int)cmd.ExecuteScalar();
                            con.Close();
                            txtNOR.Text = cu.ToString();
                            strsearch = txtSearch.Text.Trim();
                            // Cust_Identifier is selected only in this branch, matching the extra
                            // column bound below.
                            strQuery = "select Cust_Name,Cust_Code,Cust_Identifier from APOS_Customer where Cust_Status<>@Cust_Status order By Cust_Name";
                            da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
                            dt = new DataTable();
                            da.Fill(dt);
                            dgvHELP.Columns[0].HeaderText = "Description";
                            dgvHELP.Columns[0].DataPropertyName = "Cust_Name";
                            dgvHELP.Columns[1].HeaderText = "Code";
                            dgvHELP.Columns[1].DataPropertyName = "Cust_Code";
                            // Addressed by name because the column was just added under that name.
                            // Its header was already set by Columns.Add.
                            dgvHELP.Columns["Cust_ID"].HeaderText = "Cust. ID.";
                            dgvHELP.Columns["Cust_ID"].DataPropertyName = "Cust_Identifier";
                            dgvHELP.DataSource = dt;
                        }
                        else
                        {
                            this.ActiveControl = txtSearch;
                            strCustcode = "select count(*) from APOS_Customer where Cust_Status<>@Cust_Status";
                            cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                            cmd.Parameters.AddWithValue("@Cust_Status", "InActive");
                            con.Open();
                            cu = (int)cmd.ExecuteScalar();
                            con.Close();
                            txtNOR.Text = cu.ToString();
                            strsearch = txtSearch.Text.Trim();
                            strQuery = "select Cust_Name,Cust_Code from APOS_Customer where Cust_Status<>@Cust_Status order By Cust_Name";
                            da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
                            dt = new DataTable();
                            da.Fill(dt);
                            dgvHELP.Columns[0].HeaderText = "Description";
                            dgvHELP.Columns[0].DataPropertyName = "Cust_Name";
                            dgvHELP.Columns[1].HeaderText = "Code";
                            dgvHELP.Columns[1].DataPropertyName = "Cust_Code";
                            dgvHELP.DataSource = dt;
                        }
                    }
                    // These customers come from settlement rows, not APOS_Customer, so only
                    // customers that have settlement entries appear, and the InActive filter does
                    // not apply.
                    if (this.Text == "PARTY LEDGER HELP")
                    {
                        this.ActiveControl = txtSearch;
                        // count(DISTINCT ...) counts codes, not rows. It is still typed int, so
                        // the cast below holds.
                        strCustcode = "select count(Distinct Cust_Code ) as CC from APOS_AR_CustSettlement";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        strQuery = "select distinct Cust_Name,Cust_Code from APOS_AR_CustSettlement order By Cust_Name";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Description";
                        dgvHELP.Columns[0].DataPropertyName = "Cust_Name";
                        dgvHELP.Columns[1].HeaderText = "Code";
                        dgvHELP.Columns[1].DataPropertyName = "Cust_Code";
                        dgvHELP.DataSource = dt;
                    }
                    //Expired Item Code Help

                    if (this.Text == "Help Expired From Item Code" || this.Text == "Help Expired To Item Code")
                    {
                        this.ActiveControl = txtSearch;
                        // Only purchase rows with Active 'Y' count. The filter is an exact match
                        // on that letter.
                        strCustcode = "select count(*) from APOS_PurchaseMaster where Active='Y' and Location=@Location and Firm=@Firm";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@Location", pos);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        // DISTINCT shows an item once even when it has several active purchase
                        // rows.
                        strQuery = "select distinct Item_Description,Item_Code from APOS_PurchaseMaster where Active='Y' and Location=@Location and Firm=@Firm order by Item_Description";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
                        da.SelectCommand.Parameters.AddWithValue("@Location", pos);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Description";
                        dgvHELP.Columns[0].DataPropertyName = "Item_Description";
                        dgvHELP.Columns[1].HeaderText = "Code";
                        dgvHELP.Columns[1].DataPropertyName = "Item_Code";
                        dgvHELP.DataSource = dt;
                    }
                    // Item titles in description mode list active items of the current firm by
                    // description.
                    if (this.Text == "Item Code Help" || this.Text == "Help on From Item Supplier Wise Code" || this.Text == "Help on To Item Supplier Wise Code" || this.Text == "Help on From Item Purchase Entry Code" || this.Text == "Help on To Item Purchase Entry Code" || this.Text == "Help on From Item Supplier Wise Code(E)" || this.Text == "Help on To Item Supplier Wise Code(E)" || this.Text == "Item Code Help Combo" || this.Text == "Help for Change Item Code" || this.Text == "Help for From Item" || this.Text == "Help for To Item" || this.Text == "Help for Physical Stock" || this.Text == "Help for MRN" || this.Text == "Help for Gate Entry" || this.Text == "Help for Wastage" || this.Text == "Help for Return" || this.Text == "Help for From Item Code" || this.Text == "Help for To Item Code" || this.Text == "Help for From Item Code CM" || this.Text == "Help for To Item Code CM" || this.Text == "Help for From Item Code E" || this.Text == "Help for To Item Code E" || this.Text == "Help Purchase From Item Code" || this.Text == "Help Purchase To Item Code" || this.Text == "Help Purchase From Item Code E" || this.Text == "Help Purchase To Item Code E" || this.Text == "Help RI From Item Code" || this.Text == "Help RI To Item Code" || this.Text == "Help BH From Item Code" || this.Text == "Help BH To Item Code" || this.Text == "Help CCBIR Item Code" || this.Text == "Help for Bar Printing" || this.Text == "Help for Transfer Internal" || this.Text == "Help for Transfer Receipt" || this.Text == "Help for Transfer Issue" || this.Text == "Item Help for Purchase Order" || this.Text == "From Item Help for PODIS" || this.Text == "To Item Help for PODIS" || this.Text == "Item Help for Purchase Entry" || this.Text == "Item Help for Purchase Non Entry" || this.Text == "Employee Help for Purchase Entry" || this.Text == "Employee Help for Purchase Non Entry" || this.Text == "From Item Help for Stock Status" || this.Text == "To Item Help for Stock Status" || this.Text == "From Code Help for Quantity on Hand" || this.Text == "To Code Help for Quantity on Hand" || this.Text == "From Code Help for CMISR" || this.Text == "To Code Help for CMISR" || this.Text == "From Code Help for Stock Status" || this.Text == "To Code Help for Stock Status" || this.Text == "From Code Help for Stock Register" || this.Text == "To Code Help for Stock Register" || this.Text == "From Item Help for Item Quantity" || this.Text == "To Item Help for Item Quantity" || this.Text == "From Code Help for Stock Item" || this.Text == "To Code Help for Stock Item" || this.Text == "From Code Help for Stock Ledger" || this.Text == "To Code Help for Stock Ledger" || this.Text == "From Code Help for Day Stock" || this.Text == "To Code Help for Day Stock")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_Item_Master where Active='Y' and Firm=@Firm";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        // DISTINCT removes rows whose description and code are both identical. Two
                        // codes sharing a description still show twice.
                        strQuery = "select distinct Description,Item_Code from APOS_Item_Master where Active='Y' and Firm=@Firm order by Description";
                        cmd = new System.Data.SqlClient.SqlCommand(strQuery, con);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        // The adapter runs this prepared command, so the @Firm parameter added to
                        // it is sent with the fill.
                        da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Description";
                        dgvHELP.Columns[0].DataPropertyName = "Description";
                        dgvHELP.Columns[1].HeaderText = "Code";
                        dgvHELP.Columns[1].DataPropertyName = "Item_Code";
                        dgvHELP.DataSource = dt;
                    }
                    // These item titles limit the list to the current POS code and active items.
                    // The count comes from a separate query.
                    if (this.Text == "Code" || this.Text == "Item Code" || this.Text == "Item Code for Bill Modify" || this.Text == "Item Code for Bill Refund" || this.Text == "SR Code" || this.Text == "ICODE HELP" || this.Text == "IMCODE HELP")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_Item_Master";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        strQuery = "select distinct Description,Item_Code from APOS_Item_Master where POS_Code=@POS_Code and Active='Y' order by Description";
                        cmd = new System.Data.SqlClient.SqlCommand(strQuery, con);
                        // A null pos would leave the parameter value null, which SqlClient treats
                        // as not supplied, and the query would fail. The cast and ?? send an empty
                        // string instead, which matches only rows whose POS_Code is empty.
                        cmd.Parameters.AddWithValue("@POS_Code", (object)pos ?? string.Empty);
                        da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Description";
                        dgvHELP.Columns[0].DataPropertyName = "Description";
                        dgvHELP.Columns[1].HeaderText = "Code";
                        dgvHELP.Columns[1].DataPropertyName = "Item_Code";
                        dgvHELP.DataSource = dt;
                    }
                    // Category help has no firm or active filter; every category row is listed.
                    if (this.Text == "Category" || this.Text == "Help on Category Code" || this.Text == "Help for Category Code")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_Item_Category_Master";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        strQuery = "select Item_Description,Item_Code from APOS_Item_Category_Master order by Item_Description";
                        cmd = new System.Data.SqlClient.SqlCommand(strQuery, con);
                        da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Description";
                        dgvHELP.Columns[0].DataPropertyName = "Item_Description";
                        dgvHELP.Columns[1].HeaderText = "Code";
                        dgvHELP.Columns[1].DataPropertyName = "Item_Code";
                        dgvHELP.DataSource = dt;
                    }
                    // Settlement modes are listed unfiltered, sorted by description.
                    if (this.Text == "Help on Settlement Mode")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_Settlement_Master";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        strQuery = "select Description,Settlement_Code from APOS_Settlement_Master order by Description ";
                        cmd = new System.Data.SqlClient.SqlCommand(strQuery, con);
                        da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Description";
                        dgvHELP.Columns[0].DataPropertyName = "Description";
                        dgvHELP.Columns[1].HeaderText = "Code";
                        dgvHELP.Columns[1].DataPropertyName = "Settlement_Code";
                        dgvHELP.DataSource = dt;
                        // Binding selects the first row by default. Clearing it means no row is
                        // picked until the user chooses one.
                        dgvHELP.ClearSelection();
                    }
                    // The UOM list is unfiltered, sorted by description.
                    if (this.Text == "Help on UOM Code")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from AUTO_UOM";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        strQuery = "select Description,UOM_Code from AUTO_UOM order by Description";
                        cmd = new System.Data.SqlClient.SqlCommand(strQuery, con);
                        da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Description";
                        dgvHELP.Columns[0].DataPropertyName = "Description";
                        dgvHELP.Columns[1].HeaderText = "Code";
                        dgvHELP.Columns[1].DataPropertyName = "UOM_Code";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Supplier titles list every supplier without a firm or status filter, sorted
                    // by name.
                    if (this.Text == "Help on Supplier Code" || this.Text == "Supplier Code on Item Master" || this.Text == "Supplier Code Help for AR Settlement" || this.Text == "Help for Supplier" || this.Text == "Supplier Help for Purchase Order" || this.Text == "Supplier Help for Acknowledge" || this.Text == "From Supplier Help for PODIS" || this.Text == "To Supplier Help for PODIS" || this.Text == "Supplier Help for Purchase Entry" || this.Text == "Supplier Help for Purchase Non Entry" || this.Text == "Help on From Supplier Code" || this.Text == "Help on To Supplier Code" || this.Text == "Help on From Supplier Code(E)" || this.Text == "Help on To Supplier Code(E)" || this.Text == "Help on From Goods Return Supplier Code" || this.Text == "Help on To Goods Return Supplier Code")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_Supplier_Master";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        strQuery = "select Supplier_Name,Supplier_Code from APOS_Supplier_Master order by Supplier_Name ";
                        cmd = new System.Data.SqlClient.SqlCommand(strQuery, con);
                        da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Description";
                        dgvHELP.Columns[0].DataPropertyName = "Supplier_Name";
                        dgvHELP.Columns[1].HeaderText = "Code";
                        dgvHELP.Columns[1].DataPropertyName = "Supplier_Code";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Day book references are limited to this POS, day book type, session and
                    // firm. The radio buttons are relabelled because the two columns here hold a
                    // reference and a date.
                    if (this.Text == "Help for Reference No")
                    {
                        rbtnCode.Text = "Reference No.";
                        rbtnDesc.Text = "Date";
                        // The four parameters must be added to each command separately, because
                        // the count command and the list command are separate objects.
                        strCustcode = "select count(*) from APOS_DayBook_Management where POS_Code=@POS_Code and DayBook_Type=@DayBook_Type and Session=@Session and Firm=@Firm";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@POS_Code", pos);
                        cmd.Parameters.AddWithValue("@DayBook_Type", dbtype);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        strQuery = "select Date,Reference_No from APOS_DayBook_Management where POS_Code=@POS_Code and DayBook_Type=@DayBook_Type and Session=@Session and Firm=@Firm order by Date";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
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
                        // Focus is set only at the end of this block, after the labels and grid
                        // have changed.
                        this.ActiveControl = txtSearch;
                    }
                    // This employee list has no status filter, so inactive employees appear as
                    // well.
                    if (this.Text == "Employee Id help for EM")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from AUTO_Employee";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        strQuery = "select Employee_Name,Employee_Id from AUTO_Employee order by Employee_Name";
                        cmd = new System.Data.SqlClient.SqlCommand(strQuery, con);
                        da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Description";
                        dgvHELP.Columns[0].DataPropertyName = "Employee_Name";
                        dgvHELP.Columns[1].HeaderText = "Code";
                        dgvHELP.Columns[1].DataPropertyName = "Employee_Id";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // These employee titles list only employees whose Status is exactly 'Active'.
                    if (this.Text == "Help for Employee" || this.Text == "Employee Id help for From EmpSalary" || this.Text == "Employee Id help for To EmpSalary" || this.Text == "Employee Id help for From EmpAtt" || this.Text == "Employee Id help for To EmpAtt" || this.Text == "Employee Id help for EmpAtt" || this.Text == "Employee Help for Purchase Order" || this.Text == "Employee Help for Acknowledge" || this.Text == "Employee Help for Purchase Entry" || this.Text == "Employee Help for Purchase Non Entry" || this.Text == "Received Help for Transfer Internal")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from AUTO_Employee where Status='Active'";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        strQuery = "select Employee_Name,Employee_Id from AUTO_Employee where Status='Active' order by Employee_Name";
                        cmd = new System.Data.SqlClient.SqlCommand(strQuery, con);
                        da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Description";
                        dgvHELP.Columns[0].DataPropertyName = "Employee_Name";
                        dgvHELP.Columns[1].HeaderText = "Code";
                        dgvHELP.Columns[1].DataPropertyName = "Employee_Id";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Transfer issues for this location, session and firm, leaving out rows whose
                    // TISTATUS is 'Cancelled'. Rows with a NULL status also fail the <> test.
                    if (this.Text == "Help Ref No for Transfer Issue")
                    {
                        this.ActiveControl = txtSearch;
                        // The status literal is spelled 'Cancelled' here. It must match the values
                        // stored in APOS_Transfer_Issue exactly, apart from collation.
                        strCustcode = "select count(*) from APOS_Transfer_Issue where Location=@Location and TISTATUS<>'Cancelled' and Session=@Session and Firm=@Firm ";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@Location", pos);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        rbtnCode.Text = "Reference No";
                        rbtnDesc.Text = "Date";
                        // The alias keeps the name Reference_No so the grid binding below still
                        // finds it. For example, "TI12", "BOX" and "damaged" give
                        // "TI12,BOX,damaged". With SQL Server's default null handling, a NULL in
                        // any part makes the whole cell NULL. DISTINCT applies to the combined
                        // text together with the date.
                        strQuery = "select distinct Date,Reference_No+','+Turn_UOM+','+Remark as Reference_No from APOS_Transfer_Issue where Location=@Location and TISTATUS<>'Cancelled' and Session=@Session and Firm=@Firm order by Date";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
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
                    // Transfer receipts use the same 'Cancelled' spelling, tested against
                    // TRSTATUS.
                    if (this.Text == "Help Ref No for Transfer Receipt")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_Transfer_Receipt where Location=@Location and TRSTATUS<>'Cancelled' and Session=@Session and Firm=@Firm";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@Location", pos);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        rbtnCode.Text = "Reference No";
                        rbtnDesc.Text = "Date";
                        strQuery = "select distinct Date,Reference_No from APOS_Transfer_Receipt where Location=@Location and TRSTATUS<>'Cancelled' and Session=@Session and Firm=@Firm order by Date";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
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
                    // Internal transfers are filtered by From_Location, so only transfers sent
                    // from this location are listed. There is no status filter.
                    if (this.Text == "Reference No Help for Transfer Internal")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_Transfer_Internal where From_Location=@From_Location and Session=@Session and Firm=@Firm";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@From_Location", pos);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        rbtnCode.Text = "Reference No";
                        rbtnDesc.Text = "Date";
                        strQuery = "select distinct Date,Reference_No from APOS_Transfer_Internal where From_Location=@From_Location and Session=@Session and Firm=@Firm order by Date";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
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
                    // Only purchase entries with PESTATUS "Completed" are counted and listed. The
                    // value is passed as a parameter to both commands.
                    if (this.Text == "Reference No Help for Purchase Entry" || this.Text == "Reference No Help for Barcode" || this.Text == "Reference No Help for Purchase Entry Report")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_PurchaseEntry where Location=@Location and PESTATUS=@PESTATUS and Session=@Session and Firm=@Firm";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@Location", pos);
                        cmd.Parameters.AddWithValue("@PESTATUS", "Completed");
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        rbtnCode.Text = "Reference No";
                        rbtnDesc.Text = "Pur. Entry No";
                        // The entry number and supplier name are joined into one column aliased
                        // Pur_EntryNo. For example, "PE07" and "Supplier A" give "PE07,Supplier
                        // A". ORDER BY resolves to the alias, so rows sort by the combined text.
                        strQuery = "select distinct Pur_EntryNo+','+Supplier_Name as Pur_EntryNo,Reference_No from APOS_PurchaseEntry where Location=@Location and PESTATUS=@PESTATUS and Session=@Session and Firm=@Firm order by Pur_EntryNo";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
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
                    // Purchase non-entries have no status filter; every row for this location,
                    // session and firm is listed.
                    if (this.Text == "Reference No Help for Purchase Non Entry")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_PurchaseNonEntry where Location=@Location and Session=@Session and Firm=@Firm";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@Location", pos);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        rbtnCode.Text = "Reference No";
                        rbtnDesc.Text = "Pur. Entry No";
                        strQuery = "select distinct Pur_EntryNo,Reference_No from APOS_PurchaseNonEntry where Location=@Location and Session=@Session and Firm=@Firm order by Pur_EntryNo";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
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
                    // Wastage is excluded with the spelling 'Canceled'. It must match what
                    // APOS_Wastage stores, which differs in spelling from the transfer tables.
                    if (this.Text == "Reference No Help for Wastage")
                    {
                        this.ActiveControl = txtSearch;
                        // POS_Code is matched to pos here, whereas the transfer tables use a
                        // Location column for the same value.
                        strCustcode = "select count(*) from APOS_Wastage where POS_Code=@POS_Code and WSTATUS<>'Canceled' and Session=@Session and Firm=@Firm";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@POS_Code", pos);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        rbtnCode.Text = "Reference No";
                        rbtnDesc.Text = "Date";
                        strQuery = "select distinct Date,Reference_No from APOS_Wastage where POS_Code=@POS_Code and WSTATUS<>'Canceled' and Session=@Session and Firm=@Firm order by Date";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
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
                    // Purchase orders for this location, session and firm, with no status filter.
                    // DISTINCT removes repeated order and reference pairs.
                    if (this.Text == "Reference No Help for Purchase Order" || this.Text == "Reference No Help for Purchase Order in Purchase Entry")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_PurchaseOrder where Location=@Location and Session=@Session and Firm=@Firm";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@Location", pos);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        rbtnCode.Text = "Reference No.";
                        rbtnDesc.Text = "Pur. OrderNo";
                        strQuery = "select distinct Pur_OrderNo,Reference_No from APOS_PurchaseOrder where Location=@Location and Session=@Session and Firm=@Firm order by Pur_OrderNo";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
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
                    // Returns use the 'Canceled' spelling against RISTATUS.
                    if (this.Text == "Reference No Help for Return")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_Return where POS_Code=@POS_Code and RISTATUS<>'Canceled' and Session=@Session and Firm=@Firm";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@POS_Code", pos);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        rbtnCode.Text = "Reference No";
                        rbtnDesc.Text = "Date";
                        // The supplier name is appended to the reference under the Reference_No
                        // alias. For example, "R05" and "Supplier B" give "R05,Supplier B". A NULL
                        // supplier name blanks the whole cell.
                        strQuery = "select distinct Date,Reference_No+','+Supplier_Name as Reference_No from APOS_Return where POS_Code=@POS_Code and RISTATUS<>'Canceled' and Session=@Session and Firm=@Firm order by Date";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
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
                    // The acknowledgement table names its POS column POSCode, without the
                    // underscore. The parameter name follows it.
                    if (this.Text == "Help for Acknowledge" || this.Text == "From Invoice Help for Acknowledge" || this.Text == "To Invoice Help for Acknowledge")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_Acknowledge where POSCode=@POSCode and Session=@Session and Firm=@Firm";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@POSCode", pos);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        rbtnCode.Text = "Acknowledge No";
                        rbtnDesc.Text = "Invoice No";
                        // One row per distinct invoice and acknowledgement pair. An invoice with
                        // two acknowledgements shows twice.
                        strQuery = "select distinct InvoiceNo,AcknowledgeNo from APOS_Acknowledge where POSCode=@POSCode and Session=@Session and Firm=@Firm order by InvoiceNo";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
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
                    // Same filter as the invoice list, but pairs supplier codes with
                    // acknowledgement numbers.
                    if (this.Text == "From Supplier Help for Acknowledge" || this.Text == "To Supplier Help for Acknowledge")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_Acknowledge where POSCode=@POSCode and Session=@Session and Firm=@Firm";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@POSCode", pos);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        rbtnCode.Text = "Acknowledge No";
                        rbtnDesc.Text = "Supplier Code";
                        strQuery = "select distinct SupplierCode,AcknowledgeNo from APOS_Acknowledge where POSCode=@POSCode and Session=@Session and Firm=@Firm order by SupplierCode";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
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
                        // No row is preselected, so the user must pick one.
                        dgvHELP.ClearSelection();
                    }
                }
                else
                {


                    // Customer titles in code mode list the same non-InActive customers, code
                    // first and sorted by Cust_Code. These blocks set only DataPropertyName, so
                    // column headers keep whatever text they already had.
                    if (this.Text == "Order Booking" || this.Text == "Customer Code for Bill Cancellation" || this.Text == "Customer Code help for Undo Bill" || this.Text == "From Customer Help" || this.Text == "To Customer Help" || this.Text == "Customer Ledger Help" || this.Text == "Cust Code Help For GC" || this.Text == "Cust Code Help For ToGC" || this.Text == "Help CCBIR Cust Code" || this.Text == "Cust Code Help For FCUSTAMT" || this.Text == "Cust Code Help For TCUSTAMT" || this.Text == "Help CWOE From Cust Code" || this.Text == "Help CWOE To Cust Code")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_Customer where Cust_Status<>@Cust_Status";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@Cust_Status", "InActive");
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        strQuery = "select Cust_Code,Cust_Name from APOS_Customer where Cust_Status<>@Cust_Status order by Cust_Code";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
                        da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
                        dt = new DataTable();
                        da.Fill(dt);
                        // Column 0 now carries the code and column 1 the name, the reverse of the
                        // description-first layout.
                        dgvHELP.Columns[0].DataPropertyName = "Cust_Code";
                        dgvHELP.Columns[1].DataPropertyName = "Cust_Name";                     
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Same designation match on pos as the description-first branch, sorted by
                    // Employee_Id.
                    if (this.Text == "Trainer in Customer Profile")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from AUTO_Employee where Designation_Name=@Designation_Name and Status='Active'";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@Designation_Name", pos);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        strQuery = "select Employee_Id,Employee_Name from AUTO_Employee where Designation_Name=@Designation_Name and Status='Active' order by Employee_Id";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
                        da.SelectCommand.Parameters.AddWithValue("@Designation_Name", pos);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].DataPropertyName = "Employee_Id";
                        dgvHELP.Columns[1].DataPropertyName = "Employee_Name";
                        dgvHELP.DataSource = dt;
                    }
                    // In code mode the extra Cust. ID. column is still added only when the
                    // attribute is "True".
                    if (this.Text == "Customer Profile" || this.Text == "Customer Profile help for Member Id" || this.Text == "POS Billing" || this.Text == "Customer Code Help for AR Settlement")
                    {
                        if (searchcustid == "True")
                        {
                            // Appended after the two designer columns, which is why it is reached
                            // by index 2 below.
                            dgvHELP.Columns.Add("Cust_ID", "Cust. ID.");
                            rbtnCustId.Visible = true;
                            this.ActiveControl = txtSearch;
                            strCustcode = "select count(*) from APOS_Customer where Cust_Status<>@Cust_Status";
                            cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                            cmd.Parameters.AddWithValue("@Cust_Status", "InActive");
                            con.Open();
                            cu = (int)cmd.ExecuteScalar();
                            con.Close();
                            txtNOR.Text = cu.ToString();
                            strsearch = txtSearch.Text.Trim();
                            // Cust_Identifier is selected here to feed the third column.
                            strQuery = "select Cust_Code,Cust_Name,Cust_Identifier from APOS_Customer where Cust_Status<>@Cust_Status order by Cust_Code";
                            da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
                            dt = new DataTable();
                            da.Fill(dt);
                            dgvHELP.Columns[0].DataPropertyName = "Cust_Code";
                            dgvHELP.Columns[1].DataPropertyName = "Cust_Name";
                            // Index 2 is the Cust_ID column added just above, because Add appends
                            // after the two designer columns. A third designer column would shift
                            // it and bind Cust_Identifier to the wrong column.
                            dgvHELP.Columns[2].DataPropertyName = "Cust_Identifier";
                            dgvHELP.DataSource = dt;
                            dgvHELP.ClearSelection();
                        }
                        else
                        {
                            this.ActiveControl = txtSearch;
                            strCustcode = "select count(*) from APOS_Customer where Cust_Status<>@Cust_Status";
                            cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                            cmd.Parameters.AddWithValue("@Cust_Status", "InActive");
                            con.Open();
                            cu = (int)cmd.ExecuteScalar();
                            con.Close();
                            txtNOR.Text = cu.ToString();
                            strsearch = txtSearch.Text.Trim();
                            strQuery = "select Cust_Code,Cust_Name from APOS_Customer where Cust_Status<>@Cust_Status order by Cust_Code";
                            da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
                            dt = new DataTable();
                            da.Fill(dt);
                            dgvHELP.Columns[0].DataPropertyName = "Cust_Code";
                            dgvHELP.Columns[1].DataPropertyName = "Cust_Name";
                            dgvHELP.DataSource = dt;
                            dgvHELP.ClearSelection();
                        }
                    }
                    // Settlement customers again, code first. The count is of distinct codes.
                    if (this.Text == "PARTY LEDGER HELP")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(Distinct Cust_Code ) as CC from APOS_AR_CustSettlement";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        strQuery = "select distinct Cust_Code,Cust_Name from APOS_AR_CustSettlement order By Cust_Code";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].DataPropertyName = "Cust_Code";
                        dgvHELP.Columns[1].DataPropertyName = "Cust_Name";
                        dgvHELP.DataSource = dt;
                    }
                    // These titles load the same non-InActive customer list as the first code-mode
                    // customer block.
                    if (this.Text == "Customer Code for Bill Modify" || this.Text == "Customer Code for Bill Operation" || this.Text == "SR CUST" || this.Text == "Help CWOE From Cust Code" || this.Text == "Help CWOE To Cust Code")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_Customer where Cust_Status<>@Cust_Status";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@Cust_Status", "InActive");
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        strQuery = "select Cust_Code,Cust_Name from APOS_Customer where Cust_Status<>@Cust_Status order by Cust_Code";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
                        da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].DataPropertyName = "Cust_Code";
                        dgvHELP.Columns[1].DataPropertyName = "Cust_Name";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Active items of the current firm, code first. The titles are spread over
                    // this block and the two that follow, and all three run the same query.
                    if (this.Text == "Help for Change Item Code" || this.Text == "Help for Physical Stock" || this.Text == "Help for MRN" || this.Text == "Help for Gate Entry" || this.Text == "Help for Wastage" || this.Text == "Help for Return" || this.Text == "From Code Help for Stock Register" || this.Text == "To Code Help for Stock Register" || this.Text == "From Item Code Help For Sale/Purchase" || this.Text == "To Item Code Help For Sale/Purchase" || this.Text == "From Item Code Help For CheckList" || this.Text == "To Item Code Help For CheckList" || this.Text == "From Code Help for Item Wise Ledger" || this.Text == "To Code Help for Item Wise Ledger" || this.Text == "From Code Help for Stock Status on Date" || this.Text == "To Code Help for Stock Status on Date" || this.Text == "From Item Help for Item Quantity" || this.Text == "To Item Help for Item Quantity")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_Item_Master where Active='Y' and Firm=@Firm";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        // DISTINCT on code and description together. Sorting by Item_Code follows
                        // the column's collation, so numeric-looking codes sort as text.
                        strQuery = "select distinct Item_Code,Description from APOS_Item_Master where Active='Y' and Firm=@Firm order by Item_Code ";
                        cmd = new System.Data.SqlClient.SqlCommand(strQuery, con);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].DataPropertyName = "Item_Code";
                        dgvHELP.Columns[1].DataPropertyName = "Description";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    //Expired Item Code Help

                    if (this.Text == "Help Expired From Item Code" || this.Text == "Help Expired To Item Code")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_PurchaseMaster where Active='Y' and Location=@Location and Firm=@Firm";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@Location", pos);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        strQuery = "select distinct Item_Code,Item_Description from APOS_PurchaseMaster where Active='Y' and Location=@Location and Firm=@Firm order by Item_Code";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
                        da.SelectCommand.Parameters.AddWithValue("@Location", pos);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].DataPropertyName = "Item_Code";
                        dgvHELP.Columns[1].DataPropertyName = "Item_Description";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Same item query as above for another set of titles.
                    if (this.Text == "Help for From Item Code" || this.Text == "Help for To Item Code" || this.Text == "Help for From Item Code CM" || this.Text == "Help for To Item Code CM" || this.Text == "Help for From Item Code E" || this.Text == "Help for To Item Code E" || this.Text == "Help Purchase From Item Code" || this.Text == "Help Purchase To Item Code" || this.Text == "Help Purchase From Item Code E" || this.Text == "Help Purchase To Item Code E" || this.Text == "Help RI From Item Code" || this.Text == "Help RI To Item Code" || this.Text == "Help BH From Item Code" || this.Text == "Help BH To Item Code" || this.Text == "Help CCBIR Item Code" || this.Text == "Help for Bar Printing" || this.Text == "Help for Transfer Internal" || this.Text == "From Code Help for Quantity on Hand" || this.Text == "To Code Help for Quantity on Hand" || this.Text == "From Code Help for CMISR" || this.Text == "To Code Help for CMISR" || this.Text == "From Code Help for Stock Item" || this.Text == "To Code Help for Stock Item" || this.Text == "From Code Help for Stock Ledger" || this.Text == "To Code Help for Stock Ledger" || this.Text == "From Code Help for Day Stock" || this.Text == "To Code Help for Day Stock")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_Item_Master where Active='Y' and Firm=@Firm ";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        strQuery = "select distinct Item_Code,Description from APOS_Item_Master where Active='Y' and Firm=@Firm order by Item_Code";
                        cmd = new System.Data.SqlClient.SqlCommand(strQuery, con);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].DataPropertyName = "Item_Code";
                        dgvHELP.Columns[1].DataPropertyName = "Description";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Same item query again for the remaining item titles.
                    if (this.Text == "Item Code Help" || this.Text == "Help on From Item Supplier Wise Code" || this.Text == "Help on To Item Supplier Wise Code" || this.Text == "Help on From Item Purchase Entry Code" || this.Text == "Help on To Item Purchase Entry Code" || this.Text == "Help on From Item Supplier Wise Code(E)" || this.Text == "Help on To Item Supplier Wise Code(E)" || this.Text == "Help for Transfer Receipt" || this.Text == "Help for Transfer Issue" || this.Text == "Item Help for Purchase Order" || this.Text == "From Item Help for PODIS" || this.Text == "To Item Help for PODIS" || this.Text == "Item Help for Purchase Entry" || this.Text == "Item Help for Purchase Non Entry" || this.Text == "From Item Help for Stock Status" || this.Text == "To Item Help for Stock Status")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_Item_Master where Active='Y' and Firm=@Firm";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        strQuery = "select distinct Item_Code,Description from APOS_Item_Master where Active='Y' and Firm=@Firm order by Item_Code";
                        cmd = new System.Data.SqlClient.SqlCommand(strQuery, con);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].DataPropertyName = "Item_Code";
                        dgvHELP.Columns[1].DataPropertyName = "Description";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // This code-mode combo list filters only on Active 'Y', with no firm
                    // condition.
                    if (this.Text == "Item Code Help Combo")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_Item_Master";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        // Only active items are listed, while the count above covers the whole
                        // table.
                        strQuery = "select distinct Item_Code,Description from APOS_Item_Master where Active='Y' order by Item_Code";
                        cmd = new System.Data.SqlClient.SqlCommand(strQuery, con);
                        da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].DataPropertyName = "Item_Code";
                        dgvHELP.Columns[1].DataPropertyName = "Description";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Item titles limited to this POS code, code first.
                    if (this.Text == "Item Code for Bill Modify" || this.Text == "Code" || this.Text == "Item Code" || this.Text == "Item Code for Bill Refund" || this.Text == "SR Code" || this.Text == "ICODE HELP" || this.Text == "IMCODE HELP")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_Item_Master";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        strQuery = "select distinct Item_Code,Description from APOS_Item_Master where Active='Y' and POS_Code=@POS_Code order by Item_Code";
                        cmd = new System.Data.SqlClient.SqlCommand(strQuery, con);
                        // As above, a null pos becomes an empty string so that @POS_Code is always
                        // supplied; the list is then limited to rows with an empty POS_Code.
                        cmd.Parameters.AddWithValue("@POS_Code", (object)pos ?? string.Empty);
                        da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].DataPropertyName = "Item_Code";
                        dgvHELP.Columns[1].DataPropertyName = "Description";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Each category title has its own block in code mode. All three run the same
                    // unfiltered category query.
                    if (this.Text == "Category")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_Item_Category_Master";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        strQuery = "select Item_Code,Item_Description from APOS_Item_Category_Master order by Item_Code";
                        cmd = new System.Data.SqlClient.SqlCommand(strQuery, con);
                        da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].DataPropertyName = "Item_Code";
                        dgvHELP.Columns[1].DataPropertyName = "Item_Description";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    if (this.Text == "Help on Category Code")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_Item_Category_Master";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        strQuery = "select Item_Code,Item_Description from APOS_Item_Category_Master order by Item_Code";
                        cmd = new System.Data.SqlClient.SqlCommand(strQuery, con);
                        da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].DataPropertyName = "Item_Code";
                        dgvHELP.Columns[1].DataPropertyName = "Item_Description";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    if (this.Text == "Help for Category Code")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_Item_Category_Master";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        strQuery = "select Item_Code,Item_Description from APOS_Item_Category_Master order by Item_Code";
                        cmd = new System.Data.SqlClient.SqlCommand(strQuery, con);
                        da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].DataPropertyName = "Item_Code";
                        dgvHELP.Columns[1].DataPropertyName = "Item_Description";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Supplier titles in code mode cover a longer set of titles than the
                    // description-first supplier block.
                    if (this.Text == "Help on Supplier Code" || this.Text == "Supplier Code on Item Master" || this.Text =="Supplier Code Help for AR Settlement" || this.Text == "Help for Supplier" || this.Text == "Supplier Help for Purchase Order" || this.Text == "Supplier Help for Acknowledge" || this.Text == "From Supplier Help for PODIS" || this.Text == "To Supplier Help for PODIS" || this.Text == "Supplier Help for Purchase Entry" || this.Text == "Supplier Help for Purchase Non Entry" || this.Text == "From Supplier Code Help For CheckList" || this.Text == "To Supplier Code Help For CheckList" || this.Text == "Help on From Supplier Code" || this.Text == "Help on To Supplier Code" || this.Text == "Help on From Supplier Code(E)" || this.Text == "Help on To Supplier Code(E)" || this.Text == "Help on From Goods Return Supplier Code" || this.Text == "Help on To Goods Return Supplier Code" || this.Text == "Help on From Supplier Wise Code" || this.Text == "Help on To Supplier Wise Code" || this.Text == "Help for From Supplier Sale" || this.Text == "Help for To Supplier Sale" || this.Text == "Help on From Supplier Wise Code(E)" || this.Text == "Help on To Supplier Wise Code(E)")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_Supplier_Master";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        // Every supplier, sorted by Supplier_Code.
                        strQuery = "select Supplier_Code,Supplier_Name from APOS_Supplier_Master order by Supplier_Code";
                        cmd = new System.Data.SqlClient.SqlCommand(strQuery, con);
                        da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].DataPropertyName = "Supplier_Code";
                        dgvHELP.Columns[1].DataPropertyName = "Supplier_Name";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    if (this.Text == "Help on Settlement Mode")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_Settlement_Master";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        // Settlement modes sorted by code.
                        strQuery = "select Settlement_Code,Description from APOS_Settlement_Master order by Settlement_Code";
                        cmd = new System.Data.SqlClient.SqlCommand(strQuery, con);
                        da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].DataPropertyName = "Settlement_Code";
                        dgvHELP.Columns[1].DataPropertyName = "Description";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    if (this.Text == "Help on UOM Code")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from AUTO_UOM";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        // UOM rows sorted by code.
                        strQuery = "select UOM_Code,Description from AUTO_UOM order by UOM_Code";
                        cmd = new System.Data.SqlClient.SqlCommand(strQuery, con);
                        da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].DataPropertyName = "UOM_Code";
                        dgvHELP.Columns[1].DataPropertyName = "Description";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // In code mode the reference number comes first, so both headers are set
                    // explicitly rather than left at their earlier text.
                    if (this.Text == "Help for Reference No")
                    {
                        rbtnCode.Text = "Reference No.";
                        rbtnDesc.Text = "Date";
                        strCustcode = "select count(*) from APOS_DayBook_Management where POS_Code=@POS_Code and DayBook_Type=@DayBook_Type and Session=@Session and Firm=@Firm";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@POS_Code", pos);
                        cmd.Parameters.AddWithValue("@DayBook_Type", dbtype);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        // Sorted by Reference_No as text under the column's collation.
                        strQuery = "select Reference_No,Date from APOS_DayBook_Management where POS_Code=@POS_Code and DayBook_Type=@DayBook_Type and Session=@Session and Firm=@Firm order by Reference_No";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", pos);
                        da.SelectCommand.Parameters.AddWithValue("@DayBook_Type", dbtype);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        // Headers are reassigned because the column order is swapped from the
                        // description-first layout.
                        dgvHELP.Columns[0].HeaderText = "Reference No.";
                        dgvHELP.Columns[0].DataPropertyName = "Reference_No";
                        dgvHELP.Columns[1].HeaderText = "Date";
                        dgvHELP.Columns[1].DataPropertyName = "Date";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                        this.ActiveControl = txtSearch;
                    }
                    // Every employee, including inactive ones, sorted by Employee_Id.
                    if (this.Text == "Employee Id help for EM")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from AUTO_Employee";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        strQuery = "select Employee_Id,Employee_Name from AUTO_Employee order by Employee_Id";
                        cmd = new System.Data.SqlClient.SqlCommand(strQuery, con);
                        da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].DataPropertyName = "Employee_Id";
                        dgvHELP.Columns[1].DataPropertyName = "Employee_Name";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Only employees whose Status is exactly 'Active'.
                    if (this.Text == "Help for Employee" || this.Text == "Employee Id help for From EmpSalary" || this.Text == "Employee Id help for To EmpSalary" || this.Text == "Employee Id help for From EmpAtt" || this.Text == "Employee Id help for To EmpAtt" || this.Text == "Employee Id help for EmpAtt" || this.Text == "Employee Help for Purchase Order" || this.Text == "Employee Help for Acknowledge" || this.Text == "Employee Help for Purchase Entry" || this.Text == "Employee Help for Purchase Non Entry" || this.Text == "Received Help for Transfer Internal")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from AUTO_Employee where Status='Active'";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        strQuery = "select Employee_Id,Employee_Name from AUTO_Employee where Status='Active' order by Employee_Id";
                        cmd = new System.Data.SqlClient.SqlCommand(strQuery, con);
                        da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].DataPropertyName = "Employee_Id";
                        dgvHELP.Columns[1].DataPropertyName = "Employee_Name";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Transfer issues in code mode, still excluding TISTATUS 'Cancelled'.
                    if (this.Text == "Help Ref No for Transfer Issue")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_Transfer_Issue where Location=@Location and TISTATUS<>'Cancelled' and Session=@Session and Firm=@Firm";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@Location", pos);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        rbtnCode.Text = "Reference No";
                        rbtnDesc.Text = "Date";
                        // The same combined Reference_No as in the description-first branch, with
                        // the date second. There is no ORDER BY, so row order is whatever the
                        // server returns.
                        strQuery = "select distinct Reference_No+','+Turn_UOM+','+Remark as Reference_No,Date from APOS_Transfer_Issue where Location=@Location and TISTATUS<>'Cancelled' and Session=@Session and Firm=@Firm";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
                        da.SelectCommand.Parameters.AddWithValue("@Location", pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Reference No";
                        dgvHELP.Columns[0].DataPropertyName = "Reference_No";
                        dgvHELP.Columns[1].HeaderText = "Date";
                        dgvHELP.Columns[1].DataPropertyName = "Date";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Transfer receipts in code mode, excluding TRSTATUS 'Cancelled'.
                    if (this.Text == "Help Ref No for Transfer Receipt")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_Transfer_Receipt where Location=@Location and TRSTATUS<>'Cancelled' and Session=@Session and Firm=@Firm";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@Location", pos);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        rbtnCode.Text = "Reference No";
                        rbtnDesc.Text = "Date";
                        // There is no ORDER BY, so rows are not sorted by reference.
                        strQuery = "select distinct Reference_No,Date from APOS_Transfer_Receipt where Location=@Location and TRSTATUS<>'Cancelled' and Session=@Session and Firm=@Firm";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
                        da.SelectCommand.Parameters.AddWithValue("@Location", pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Reference No";
                        dgvHELP.Columns[0].DataPropertyName = "Reference_No";
                        dgvHELP.Columns[1].HeaderText = "Date";
                        dgvHELP.Columns[1].DataPropertyName = "Date";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Internal transfers from this location, code first.
                    if (this.Text == "Reference No Help for Transfer Internal")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_Transfer_Internal where From_Location=@From_Location and Session=@Session and Firm=@Firm";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@From_Location", pos);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        rbtnCode.Text = "Reference No";
                        rbtnDesc.Text = "Date";
                        // There is no ORDER BY, so rows come in server order.
                        strQuery = "select distinct Reference_No,Date from APOS_Transfer_Internal where From_Location=@From_Location and Session=@Session and Firm=@Firm";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
                        da.SelectCommand.Parameters.AddWithValue("@From_Location", pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Reference No";
                        dgvHELP.Columns[0].DataPropertyName = "Reference_No";
                        dgvHELP.Columns[1].HeaderText = "Date";
                        dgvHELP.Columns[1].DataPropertyName = "Date";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Completed purchase entries only, with the reference number first.
                    if (this.Text == "Reference No Help for Purchase Entry" || this.Text == "Reference No Help for Barcode" || this.Text == "Reference No Help for Purchase Entry Report")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_PurchaseEntry where Location=@Location and PESTATUS=@PESTATUS and Session=@Session and Firm=@Firm";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@Location", pos);
                        cmd.Parameters.AddWithValue("@PESTATUS", "Completed");
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        rbtnCode.Text = "Reference No";
                        rbtnDesc.Text = "Pur. Entry No";
                        // The combined entry number sits in column 1 here. There is no ORDER BY,
                        // so rows arrive in server order rather than by reference number.
                        strQuery = "select distinct Reference_No,Pur_EntryNo+','+Supplier_Name as Pur_EntryNo from APOS_PurchaseEntry where Location=@Location and PESTATUS=@PESTATUS and Session=@Session and Firm=@Firm";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
                        da.SelectCommand.Parameters.AddWithValue("@Location", pos);
                        da.SelectCommand.Parameters.AddWithValue("@PESTATUS", "Completed");
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Reference No";
                        dgvHELP.Columns[0].DataPropertyName = "Reference_No";
                        dgvHELP.Columns[1].HeaderText = "PurchaseEntry No";
                        dgvHELP.Columns[1].DataPropertyName = "Pur_EntryNo";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Purchase non-entries have no status filter.
                    if (this.Text == "Reference No Help for Purchase Non Entry")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_PurchaseNonEntry where Location=@Location and Session=@Session and Firm=@Firm";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@Location", pos);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        rbtnCode.Text = "Reference No";
                        rbtnDesc.Text = "Pur. Entry No";
                        // There is no ORDER BY, so rows are not sorted.
                        strQuery = "select distinct Reference_No,Pur_EntryNo from APOS_PurchaseNonEntry where Location=@Location and Session=@Session and Firm=@Firm";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
                        da.SelectCommand.Parameters.AddWithValue("@Location", pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Reference No";
                        dgvHELP.Columns[0].DataPropertyName = "Reference_No";
                        dgvHELP.Columns[1].HeaderText = "PurchaseEntry No";
                        dgvHELP.Columns[1].DataPropertyName = "Pur_EntryNo";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Wastage excluding 'Canceled', sorted by reference number.
                    if (this.Text == "Reference No Help for Wastage")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_Wastage where POS_Code=@POS_Code and WSTATUS<>'Canceled' and Session=@Session and Firm=@Firm";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@POS_Code", pos);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        rbtnCode.Text = "Reference No";
                        rbtnDesc.Text = "Date";
                        strQuery = "select distinct Reference_No,Date from APOS_Wastage where POS_Code=@POS_Code and WSTATUS<>'Canceled' and Session=@Session and Firm=@Firm order by Reference_No";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Reference No";
                        dgvHELP.Columns[0].DataPropertyName = "Reference_No";
                        dgvHELP.Columns[1].HeaderText = "Date";
                        dgvHELP.Columns[1].DataPropertyName = "Date";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Purchase orders, reference number first.
                    if (this.Text == "Reference No Help for Purchase Order" || this.Text == "Reference No Help for Purchase Order in Purchase Entry")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_PurchaseOrder where Location=@Location and Session=@Session and Firm=@Firm";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@Location", pos);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        rbtnCode.Text = "Reference No.";
                        rbtnDesc.Text = "Pur. OrderNo";
                        // There is no ORDER BY, so rows come in server order.
                        strQuery = "select distinct Reference_No,Pur_OrderNo from APOS_PurchaseOrder where Location=@Location and Session=@Session and Firm=@Firm";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
                        da.SelectCommand.Parameters.AddWithValue("@Location", pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Reference No";
                        dgvHELP.Columns[0].DataPropertyName = "Reference_No";
                        dgvHELP.Columns[1].HeaderText = "PurchaseOrder No";
                        dgvHELP.Columns[1].DataPropertyName = "Pur_OrderNo";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Returns excluding 'Canceled', with the combined reference first.
                    if (this.Text == "Reference No Help for Return")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_Return where POS_Code=@POS_Code and RISTATUS<>'Canceled' and Session=@Session and Firm=@Firm";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@POS_Code", pos);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        rbtnCode.Text = "Reference No";
                        rbtnDesc.Text = "Date";
                        // Same combined reference as the description-first branch, with no ORDER
                        // BY.
                        strQuery = "select distinct Reference_No+','+Supplier_Name as Reference_No,Date from APOS_Return where POS_Code=@POS_Code and RISTATUS<>'Canceled' and Session=@Session and Firm=@Firm";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Reference No";
                        dgvHELP.Columns[0].DataPropertyName = "Reference_No";
                        dgvHELP.Columns[1].HeaderText = "Date";
                        dgvHELP.Columns[1].DataPropertyName = "Date";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Acknowledgements paired with invoice numbers, sorted by acknowledgement
                    // number.
                    if (this.Text == "Help for Acknowledge" || this.Text == "From Invoice Help for Acknowledge" || this.Text == "To Invoice Help for Acknowledge")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_Acknowledge where POSCode=@POSCode and Session=@Session and Firm=@Firm";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@POSCode", pos);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        rbtnCode.Text = "Acknowledge No";
                        rbtnDesc.Text = "Invoice No";
                        strQuery = "select distinct AcknowledgeNo,InvoiceNo from APOS_Acknowledge where POSCode=@POSCode and Session=@Session and Firm=@Firm order by AcknowledgeNo";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
                        da.SelectCommand.Parameters.AddWithValue("@POSCode", pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Acknowledge No";
                        dgvHELP.Columns[0].DataPropertyName = "AcknowledgeNo";
                        dgvHELP.Columns[1].HeaderText = "Invoice No";
                        dgvHELP.Columns[1].DataPropertyName = "InvoiceNo";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                    // Acknowledgements paired with supplier codes, sorted by acknowledgement
                    // number.
                    if (this.Text == "From Supplier Help for Acknowledge" || this.Text == "To Supplier Help for Acknowledge")
                    {
                        this.ActiveControl = txtSearch;
                        strCustcode = "select count(*) from APOS_Acknowledge where POSCode=@POSCode and Session=@Session and Firm=@Firm";
                        cmd = new System.Data.SqlClient.SqlCommand(strCustcode, con);
                        cmd.Parameters.AddWithValue("@POSCode", pos);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cu = (int)cmd.ExecuteScalar();
                        con.Close();
                        txtNOR.Text = cu.ToString();
                        strsearch = txtSearch.Text.Trim();
                        rbtnCode.Text = "Acknowledge No";
                        rbtnDesc.Text = "Supplier Code";
                        strQuery = "select distinct AcknowledgeNo,SupplierCode from APOS_Acknowledge where POSCode=@POSCode and Session=@Session and Firm=@Firm order by AcknowledgeNo";
                        da = new System.Data.SqlClient.SqlDataAdapter(strQuery, con);
                        da.SelectCommand.Parameters.AddWithValue("@POSCode", pos);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dgvHELP.Columns[0].HeaderText = "Acknowledge No";
                        dgvHELP.Columns[0].DataPropertyName = "AcknowledgeNo";
                        dgvHELP.Columns[1].HeaderText = "Supplier Code";
                        dgvHELP.Columns[1].DataPropertyName = "SupplierCode";
                        dgvHELP.DataSource = dt;
                        dgvHELP.ClearSelection();
                    }
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // SqlException is caught first because a catch for a derived type must come before
                // its base, or the compiler rejects the second catch as unreachable. Both catches
                // show the same message. The form stays open with whatever was bound before the
                // failure, and the remaining title blocks are skipped.
                MessageBox.Show(ex.Message.ToString(), "RunTime Error 40041", MessageBoxButtons.OK,
                                                MessageBoxIcon.Stop);
            }
            catch (Exception ex)
            {
                // Any other failure shows the same caption. Examples are a failed cast or a
                // missing column.
                MessageBox.Show(ex.Message.ToString(), "RunTime Error 40041", MessageBoxButtons.OK,
                                                MessageBoxIcon.Stop);
            }
            finally
            {
                // This covers a failure between an Open and its Close. Closing an already closed
                // connection does nothing, so the normal path is unaffected.
                con.Close();
            }
        }
    }
}
