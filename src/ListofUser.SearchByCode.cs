/*
 * Fills the help grid dgvHELP with a two- or three-column lookup list when the code radio button
 * becomes checked, choosing the query by the form's caption (Text). Each caption group runs its
 * own SELECT on the form-level connection con and keeps the results in the shared fields cmd, da
 * and dt. The fields pos, firm, session, dbtype and searchcustid act as filter inputs and are read
 * but never set here. So the caller must set the caption and those fields before the button is
 * checked. A failure in any query is caught and shown as a message box titled with the caption.
 */
using ClosedXML.Excel;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.IO.Ports;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace POS
{
    public partial class ListofUser : Form
    {
        /// <summary>
        /// Runs on every change of rbtnCode's checked state, both when it is checked and when it is
        /// cleared, so the work is guarded by the Checked test below.
        /// </summary>
        private void rbtnCode_CheckedChanged(object sender, EventArgs e)
        {
            // The whole body is wrapped so that a failed query or a missing grid column shows a
            // message instead of escaping the event handler. When da.Fill throws, the lines after
            // it in that branch do not run, and the grid keeps its previous DataSource.
            try
            {
                
                    // Clearing the radio button also raises this event, and in that case nothing
                    // is reloaded.
                    if (rbtnCode.Checked)
                    {
                        // Focus moves to the search box before the list loads, so the user can
                        // type a filter at once.
                        this.ActiveControl = txtSearch;
                        // Caption groups are separate if blocks, not an else-if chain, so every
                        // block whose test matches runs in turn, and the last one to bind wins. A
                        // caption that matches no group leaves dgvHELP and dt as they were.
                        if (Text == "Order Booking" || Text == "Customer Code for Bill Modify" || Text == "Customer Code for Bill Operation" || Text == "Customer Code for Bill Cancellation"
                            || Text == "Customer Code help for Undo Bill" || Text == "From Customer Help" || Text == "To Customer Help" || Text == "Customer Ledger Help" || Text == "Cust Code Help For GC"
                            || Text == "Cust Code Help For ToGC" || Text == "Help CCBIR Cust Code" || Text == "Cust Code Help For FCUSTAMT" || Text == "Cust Code Help For TCUSTAMT" || Text == "SR CUST"
                            || Text == "Help CWOE From Cust Code" || Text == "Help CWOE To Cust Code")
                        {
                            // Cust_Status<>@Cust_Status also drops rows whose status is NULL,
                            // because a comparison with NULL is not true in SQL. Only rows with a
                            // non-NULL status other than "InActive" are listed.
                            string q = "select Cust_Code,Cust_Name from APOS_Customer where Cust_Status<>@Cust_Status Order By Cust_Code";
                            // The status literal goes in as a parameter rather than being written
                            // into the SQL text. The other customer queries use the same pattern.
                            da = new SqlDataAdapter(q, con); da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
                            // A fresh DataTable is made on each load, so rows from an earlier
                            // query never mix into the new list. Fill opens con itself if it is
                            // closed and returns it to its prior state afterwards.
                            dt = new DataTable(); da.Fill(dt);
                            // Columns are taken by index, so dgvHELP must already define at least
                            // two columns. With fewer, the index throws and the general catch
                            // reports it. DataPropertyName must match the SELECT column name
                            // exactly for the cell to show data.
                            dgvHELP.Columns[0].HeaderText = "Code"; dgvHELP.Columns[0].DataPropertyName = "Cust_Code";
                            dgvHELP.Columns[1].HeaderText = "Description"; dgvHELP.Columns[1].DataPropertyName = "Cust_Name";
                            // ClearSelection runs after binding, so no row starts highlighted.
                            // Binding by itself would normally select the first row.
                            dgvHELP.DataSource = dt; dgvHELP.ClearSelection();
                        }

                        // Lists employees whose designation equals the value held in pos, which in
                        // this branch serves as a designation name instead of a location.
                        if (Text == "Trainer in Customer Profile")
                        {
                            // Both an exact designation and the literal status 'Active' must
                            // match. An employee with any other status text, or with a NULL
                            // status, is left out.
                            string q = "select Employee_Id,Employee_Name from AUTO_Employee where Designation_Name=@Designation_Name and Status='Active' order by Employee_Id";
                            da = new SqlDataAdapter(q, con); da.SelectCommand.Parameters.AddWithValue("@Designation_Name", pos);
                            dt = new DataTable(); da.Fill(dt);
                            dgvHELP.Columns[0].HeaderText = "Code"; dgvHELP.Columns[0].DataPropertyName = "Employee_Id";
                            dgvHELP.Columns[1].HeaderText = "Description"; dgvHELP.Columns[1].DataPropertyName = "Employee_Name";
                            // Unlike most branches, this one and the party ledger branch do not
                            // call ClearSelection. Whatever row the binding selects stays
                            // highlighted.
                            dgvHELP.DataSource = dt;
                        }

                        // For these captions, searchcustid decides whether a third column with the
                        // customer identifier is filled.
                        if (Text == "POS Billing" || Text == "Customer Profile help for Member Id" || Text == "Customer Profile" || Text == "Customer Code Help for AR Settlement")
                        {
                            // The test is an exact, case-sensitive string comparison. "True" takes
                            // the three-column branch, while "true", "TRUE" or null fall through
                            // to the two-column else branch.
                            if (searchcustid == "True")
                            {
                                // Same active-customer filter as above, plus Cust_Identifier,
                                // which feeds the grid's third column.
                                string q = "select Cust_Code,Cust_Name,Cust_Identifier from APOS_Customer where Cust_Status<>@Cust_Status Order By Cust_Code";
                                da = new SqlDataAdapter(q, con); da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
                                dt = new DataTable(); da.Fill(dt);
                                dgvHELP.Columns[0].HeaderText = "Code"; dgvHELP.Columns[0].DataPropertyName = "Cust_Code";
                                dgvHELP.Columns[1].HeaderText = "Description"; dgvHELP.Columns[1].DataPropertyName = "Cust_Name";
                                // This third column is found by index rather than by name,
                                // because rbtnCustId_CheckedChanged assigns the name "Cust_ID" to
                                // column 0.
                                dgvHELP.Columns[2].HeaderText = "Cust. ID."; dgvHELP.Columns[2].DataPropertyName = "Cust_Identifier";
                                // The binding happens only after all three columns are mapped, so
                                // every column is already mapped when the rows arrive. This branch
                                // needs dgvHELP to have at least three columns.
                                dgvHELP.DataSource = dt; dgvHELP.ClearSelection();
                            }
                            else
                            {
                                // Plain code and name list, used when searchcustid is anything
                                // other than "True". Any third column in the grid keeps its
                                // previous DataPropertyName.
                                string q = "select Cust_Code,Cust_Name from APOS_Customer where Cust_Status<>@Cust_Status Order By Cust_Code";
                                da = new SqlDataAdapter(q, con); da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
                                dt = new DataTable(); da.Fill(dt);
                                dgvHELP.Columns[0].HeaderText = "Code"; dgvHELP.Columns[0].DataPropertyName = "Cust_Code";
                                dgvHELP.Columns[1].HeaderText = "Description"; dgvHELP.Columns[1].DataPropertyName = "Cust_Name";
                                dgvHELP.DataSource = dt; dgvHELP.ClearSelection();
                            }
                        }

                        // Customers are taken from settlement records rather than the customer
                        // master, so only customers that appear in APOS_AR_CustSettlement are
                        // listed.
                        if (Text == "PARTY LEDGER HELP")
                        {
                            // DISTINCT removes repeats of a code-and-name pair across settlement
                            // rows. A code stored with two different names still appears twice,
                            // once per name.
                            string q = "select distinct Cust_Code,Cust_Name from APOS_AR_CustSettlement order By Cust_Code";
                            da = new SqlDataAdapter(q, con);
                            dt = new DataTable(); da.Fill(dt);
                            dgvHELP.Columns[0].HeaderText = "Code"; dgvHELP.Columns[0].DataPropertyName = "Cust_Code";
                            dgvHELP.Columns[1].HeaderText = "Description"; dgvHELP.Columns[1].DataPropertyName = "Cust_Name";
                            // No ClearSelection here, so the first row can remain selected after
                            // the load.
                            dgvHELP.DataSource = dt;
                        }

                        // Item lists for the expired-item range lookups come from purchase records
                        // filtered by location and firm, not from the item master.
                        if (Text == "Help Expired From Item Code" || Text == "Help Expired To Item Code")
                        {
                            // pos is sent as @Location, so the list covers the current location
                            // only. Only rows with Active='Y' count. DISTINCT collapses repeated
                            // purchases of the same item into one row per code-and-description
                            // pair.
                            string q = "select distinct Item_Code,Item_Description from APOS_PurchaseMaster where Active='Y' and Location=@Location and Firm=@Firm  order by Item_Code";
                            cmd = new SqlCommand(q, con); cmd.Parameters.AddWithValue("@Location", pos); cmd.Parameters.AddWithValue("@Firm", firm);
                            // The command is built with its parameters first and then wrapped by
                            // the adapter. The result is the same as adding them through
                            // da.SelectCommand in other branches.
                            da = new SqlDataAdapter(cmd); dt = new DataTable(); da.Fill(dt);
                            dgvHELP.Columns[0].HeaderText = "Code"; dgvHELP.Columns[0].DataPropertyName = "Item_Code";
                            dgvHELP.Columns[1].HeaderText = "Description"; dgvHELP.Columns[1].DataPropertyName = "Item_Description";
                            dgvHELP.DataSource = dt; dgvHELP.ClearSelection();
                        }

                        // All these captions share one item-master list filtered by firm only. A
                        // new caption that needs the same list must be added to this condition
                        // word for word, including spacing and case.
                        if (Text == "Item Code Help" || Text == "Help on From Item Supplier Wise Code" || Text == "Help on To Item Supplier Wise Code" || Text == "Help on From Item Purchase Entry Code" || Text == "Help on To Item Purchase Entry Code"
                            || Text == "Help on From Item Supplier Wise Code(E)" || Text == "Help on To Item Supplier Wise Code(E)" || Text == "Item Code Help Combo" || Text == "Help for Change Item Code" || Text == "Help for Physical Stock"
                            || Text == "Help for MRN" || Text == "Help for Gate Entry" || Text == "Help for Wastage" || Text == "Help for Return" || Text == "Help for From Item Code" || Text == "Help for To Item Code" || Text == "Help for From Item Code CM"
                            || Text == "Help for To Item Code CM" || Text == "Help for From Item Code E" || Text == "Help for To Item Code E" || Text == "Help Purchase From Item Code" || Text == "Help Purchase To Item Code"
                            || Text == "Help Purchase From Item Code E" || Text == "Help Purchase To Item Code E" || Text == "Help RI From Item Code" || Text == "Help RI To Item Code" || Text == "Help BH From Item Code"
                            || Text == "Help BH To Item Code" || Text == "Help CCBIR Item Code" || Text == "Help for Bar Printing" || Text == "Help for Transfer Internal" || Text == "Help for Transfer Receipt" || Text == "Help for Transfer Issue"
                            || Text == "Item Help for Purchase Order" || Text == "From Item Help for PODIS" || Text == "To Item Help for PODIS" || Text == "Item Help for Purchase Entry" || Text == "Item Help for Purchase Non Entry"
                            || Text == "From Item Help for Stock Status" || Text == "To Item Help for Stock Status" || Text == "From Code Help for Quantity on Hand" || Text == "To Code Help for Quantity on Hand" || Text == "From Code Help for CMISR"
                            || Text == "To Code Help for CMISR" || Text == "From Code Help for Stock Status" || Text == "To Code Help for Stock Status" || Text == "From Code Help for Stock Register" || Text == "To Code Help for Stock Register"
                            || Text == "From Item Help for Item Quantity" || Text == "To Item Help for Item Quantity")
                        {
                            // Only active items for the current firm are listed. DISTINCT keeps
                            // one row per item code and description pair even if the master
                            // repeats them.
                            string q = "select distinct  Item_Code,Description from APOS_Item_Master where Active='Y' and Firm=@Firm  order by Item_Code";
                            cmd = new SqlCommand(q, con); cmd.Parameters.AddWithValue("@Firm", firm);
                            da = new SqlDataAdapter(cmd); dt = new DataTable(); da.Fill(dt);
                            dgvHELP.Columns[0].HeaderText = "Code"; dgvHELP.Columns[0].DataPropertyName = "Item_Code";
                            dgvHELP.Columns[1].HeaderText = "Description"; dgvHELP.Columns[1].DataPropertyName = "Description";
                            dgvHELP.DataSource = dt; dgvHELP.ClearSelection();
                        }

                        // This short caption group lists items by POS code rather than firm. It is
                        // the only branch that empties the search box before loading.
                        if (Text == "Code" || Text == "Item Code" || Text == "Item Code for Bill Modify" || Text == "Item Code for Bill Refund" || Text == "SR Code" || Text == "ICODE HELP"||Text== "IMCODE HELP")
                        {
                            // The search text is cleared only here. Other branches load their list
                            // while any previously typed text is still in the box.
                            txtSearch.Text = "";
                            string q = "select distinct Item_Code,Description from APOS_Item_Master where POS_Code=@POS_Code and Active='Y' order by Item_Code";
                            // pos ?? "" sends an empty string when pos is null. SqlClient treats a
                            // parameter whose value is null as not supplied and raises an error,
                            // whereas "" simply matches no POS code and yields an empty list.
                            cmd = new SqlCommand(q, con); cmd.Parameters.AddWithValue("@POS_Code", pos ?? "");
                            da = new SqlDataAdapter(cmd); dt = new DataTable(); da.Fill(dt);
                            dgvHELP.Columns[0].HeaderText = "Code"; dgvHELP.Columns[0].DataPropertyName = "Item_Code";
                            dgvHELP.Columns[1].HeaderText = "Description"; dgvHELP.Columns[1].DataPropertyName = "Description";
                            dgvHELP.DataSource = dt; dgvHELP.ClearSelection();
                        }

                        // Category codes come from a separate category master with no firm or
                        // location filter.
                        if (Text == "Category" || Text == "Help on Category Code" || Text == "Help for Category Code")
                        {
                            // The category table's key column is also named Item_Code. It
                            // therefore binds through the same DataPropertyName as the item lists,
                            // while the description column is Item_Description.
                            string q = "select distinct Item_Code,Item_Description from APOS_Item_Category_Master order by Item_Code";
                            cmd = new SqlCommand(q, con);
                            da = new SqlDataAdapter(cmd); dt = new DataTable(); da.Fill(dt);
                            dgvHELP.Columns[0].HeaderText = "Code"; dgvHELP.Columns[0].DataPropertyName = "Item_Code";
                            dgvHELP.Columns[1].HeaderText = "Description"; dgvHELP.Columns[1].DataPropertyName = "Item_Description";
                            dgvHELP.DataSource = dt; dgvHELP.ClearSelection();
                        }

                        // Settlement modes are listed unfiltered from their master, ordered by
                        // code.
                        if (Text == "Help on Settlement Mode")
                        {
                            string q = "select Settlement_Code,Description from APOS_Settlement_Master order by Settlement_Code";
                            cmd = new SqlCommand(q, con);
                            da = new SqlDataAdapter(cmd); dt = new DataTable(); da.Fill(dt);
                            dgvHELP.Columns[0].HeaderText = "Code"; dgvHELP.Columns[0].DataPropertyName = "Settlement_Code";
                            dgvHELP.Columns[1].HeaderText = "Description"; dgvHELP.Columns[1].DataPropertyName = "Description";
                            dgvHELP.DataSource = dt; dgvHELP.ClearSelection();
                        }

                        // Units of measure are listed unfiltered from AUTO_UOM, ordered by code.
                        if (Text == "Help on UOM Code")
                        {
                            string q = "select UOM_Code,Description from AUTO_UOM order by UOM_Code";
                            cmd = new SqlCommand(q, con);
                            da = new SqlDataAdapter(cmd); dt = new DataTable(); da.Fill(dt);
                            dgvHELP.Columns[0].HeaderText = "Code"; dgvHELP.Columns[0].DataPropertyName = "UOM_Code";
                            dgvHELP.Columns[1].HeaderText = "Description"; dgvHELP.Columns[1].DataPropertyName = "Description";
                            dgvHELP.DataSource = dt; dgvHELP.ClearSelection();
                        }

                        // These supplier captions all share one unfiltered supplier list. Any
                        // caption added to this condition must match the form's Text exactly.
                        if (Text == "Help on Supplier Code" || Text == "Supplier Code on Item Master" || Text == "Supplier Code Help for AR Settlement" || Text == "Help for Supplier" || Text == "Supplier Help for Purchase Order" || Text == "Supplier Help for Acknowledge"
                            || Text == "From Supplier Help for PODIS" || Text == "To Supplier Help for PODIS" || Text == "Supplier Help for Purchase Entry" || Text == "Supplier Help for Purchase Non Entry"
                            || Text == "Help on From Supplier Code" || Text == "Help on To Supplier Code" || Text == "Help on From Supplier Code(E)" || Text == "Help on To Supplier Code(E)"
                            || Text == "Help on From Goods Return Supplier Code" || Text == "Help on To Goods Return Supplier Code" || Text == "Help on From Supplier Wise Code" || Text == "Help on To Supplier Wise Code"
                            || Text == "Help for From Supplier Sale" || Text == "Help for To Supplier Sale" || Text == "Help on From Supplier Wise Code(E)" || Text == "Help on To Supplier Wise Code(E)")
                        {
                            // The suppliers are not filtered by firm, status or location, so every
                            // row in APOS_Supplier_Master is shown.
                            string q = "select Supplier_Code,Supplier_Name from APOS_Supplier_Master order by Supplier_Code";
                            cmd = new SqlCommand(q, con);
                            da = new SqlDataAdapter(cmd); dt = new DataTable(); da.Fill(dt);
                            dgvHELP.Columns[0].HeaderText = "Code"; dgvHELP.Columns[0].DataPropertyName = "Supplier_Code";
                            dgvHELP.Columns[1].HeaderText = "Description"; dgvHELP.Columns[1].DataPropertyName = "Supplier_Name";
                            dgvHELP.DataSource = dt; dgvHELP.ClearSelection();
                        }

                        // Lists day-book reference numbers with their dates, and the header texts
                        // change from Code and Description to Reference No. and Date.
                        if (Text == "Help for Reference No")
                        {
                            // All four filters must match. POS code, day-book type, session and
                            // firm come from pos, dbtype, session and firm. If any of these is
                            // null, SqlClient reports the parameter as not supplied, and the catch
                            // shows that error.
                            string q = "select Reference_No, Date from APOS_DayBook_Management where POS_Code=@POS_Code and DayBook_Type=@DayBook_Type and Session=@Session and Firm=@Firm order by Reference_No";
                            da = new SqlDataAdapter(q, con);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", pos); da.SelectCommand.Parameters.AddWithValue("@DayBook_Type", dbtype); da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            dt = new DataTable(); da.Fill(dt);
                            dgvHELP.Columns[0].HeaderText = "Reference No."; dgvHELP.Columns[0].DataPropertyName = "Reference_No";
                            dgvHELP.Columns[1].HeaderText = "Date"; dgvHELP.Columns[1].DataPropertyName = "Date";
                            dgvHELP.DataSource = dt; dgvHELP.ClearSelection();
                        }

                        // This employee caption lists every employee, active or not, unlike the
                        // group below.
                        if (Text == "Employee Id help for EM")
                        {
                            // There is no status filter, so inactive employees can be picked here.
                            string q = "select Employee_Id, Employee_Name from AUTO_Employee order by Employee_Id";
                            cmd = new SqlCommand(q, con);
                            da = new SqlDataAdapter(cmd); dt = new DataTable(); da.Fill(dt);
                            dgvHELP.Columns[0].HeaderText = "Code"; dgvHELP.Columns[0].DataPropertyName = "Employee_Id";
                            dgvHELP.Columns[1].HeaderText = "Description"; dgvHELP.Columns[1].DataPropertyName = "Employee_Name";
                            dgvHELP.DataSource = dt; dgvHELP.ClearSelection();
                        }

                        // These employee captions share one list of active employees only.
                        if (Text == "Help for Employee" || Text == "Employee Id help for From EmpSalary" || Text == "Employee Id help for To EmpSalary" || Text == "Employee Id help for From EmpAtt" || Text == "Employee Id help for To EmpAtt" 
                            || Text == "Employee Id help for EmpAtt" || Text == "Employee Help for Purchase Order" || Text == "Employee Help for Acknowledge" || Text == "Employee Help for Purchase Entry" || Text == "Employee Help for Purchase Non Entry" 
                            || Text== "Received Help for Transfer Internal")
                        {
                            // Only rows whose Status is exactly 'Active' appear, ordered by
                            // Employee_Id.
                            string q = "select Employee_Id, Employee_Name from AUTO_Employee where Status='Active' order by Employee_Id";
                            cmd = new SqlCommand(q, con);
                            da = new SqlDataAdapter(cmd); dt = new DataTable(); da.Fill(dt);
                            dgvHELP.Columns[0].HeaderText = "Code"; dgvHELP.Columns[0].DataPropertyName = "Employee_Id";
                            dgvHELP.Columns[1].HeaderText = "Description"; dgvHELP.Columns[1].DataPropertyName = "Employee_Name";
                            dgvHELP.DataSource = dt; dgvHELP.ClearSelection();
                        }

                        // Lists transfer issue references for the current location, session and
                        // firm, excluding rows marked 'Cancelled'.
                        if (Text == "Help Ref No for Transfer Issue")
                        {
                            // The first column joins three fields with commas under the alias
                            // Reference_No, so the grid shows, for example, R001,Box,Urgent for
                            // R001, Box and Urgent. With SQL Server's default + behaviour, a NULL
                            // in any of the three fields makes the whole value NULL. DISTINCT then
                            // applies to the joined text and the date.
                            string q = "select distinct Reference_No+','+Turn_UOM+','+Remark as Reference_No, Date from APOS_Transfer_Issue where Location=@Location and TISTATUS<>'Cancelled' and Session=@Session and Firm=@Firm order by Reference_No";
                            da = new SqlDataAdapter(q, con);
                            da.SelectCommand.Parameters.AddWithValue("@Location", pos); da.SelectCommand.Parameters.AddWithValue("@Session", session); da.SelectCommand.Parameters.AddWithValue("@Firm", firm); 
                            dt = new DataTable(); da.Fill(dt);
                            // The alias keeps the name Reference_No, so the same DataPropertyName
                            // binds the combined text.
                            dgvHELP.Columns[0].HeaderText = "Reference No."; dgvHELP.Columns[0].DataPropertyName = "Reference_No";
                            dgvHELP.Columns[1].HeaderText = "Date"; dgvHELP.Columns[1].DataPropertyName = "Date";
                            dgvHELP.DataSource = dt; dgvHELP.ClearSelection();
                        }

                        // Lists transfer receipt references for the current location, session and
                        // firm, excluding rows marked 'Cancelled'.
                        if (Text == "Help Ref No for Transfer Receipt")
                        {
                            // Unlike the issue list, the reference number here is shown alone,
                            // without the unit and remark.
                            string q = "select distinct Reference_No, Date from APOS_Transfer_Receipt where Location=@Location and TRSTATUS<>'Cancelled' and Session=@Session and Firm=@Firm order by Reference_No";
                            da = new SqlDataAdapter(q, con);
                            da.SelectCommand.Parameters.AddWithValue("@Location", pos); da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            dt = new DataTable(); da.Fill(dt);
                            dgvHELP.Columns[0].HeaderText = "Reference No."; dgvHELP.Columns[0].DataPropertyName = "Reference_No";
                            dgvHELP.Columns[1].HeaderText = "Date"; dgvHELP.Columns[1].DataPropertyName = "Date";
                            dgvHELP.DataSource = dt; dgvHELP.ClearSelection();
                        }

                        // Internal transfers are matched on From_Location, so only transfers sent
                        // from the current pos appear. There is no status filter.
                        if (Text == "Reference No Help for Transfer Internal")
                        {
                            // DISTINCT keeps one row per reference and date, even when a transfer
                            // has several rows in the table.
                            string q = "select distinct Reference_No, Date from APOS_Transfer_Internal where From_Location=@From_Location and Session=@Session and Firm=@Firm order by Reference_No";
                            da = new SqlDataAdapter(q, con);
                            da.SelectCommand.Parameters.AddWithValue("@From_Location", pos); da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            dt = new DataTable(); da.Fill(dt);
                            dgvHELP.Columns[0].HeaderText = "Reference No."; dgvHELP.Columns[0].DataPropertyName = "Reference_No";
                            dgvHELP.Columns[1].HeaderText = "Date"; dgvHELP.Columns[1].DataPropertyName = "Date";
                            dgvHELP.DataSource = dt; dgvHELP.ClearSelection();
                        }

                        // These three captions share the list of completed purchase entries for
                        // the current location, session and firm.
                        if (Text == "Reference No Help for Purchase Entry" || Text == "Reference No Help for Barcode" || Text == "Reference No Help for Purchase Entry Report")
                        {
                            // The second column joins the entry number and supplier name under the
                            // alias Pur_EntryNo. For example, PE10 and a supplier name give
                            // "PE10,<name>". With SQL Server's default + behaviour, a NULL
                            // supplier name makes this value NULL.
                            string q = "select distinct Reference_No, Pur_EntryNo+','+Supplier_Name as Pur_EntryNo from APOS_PurchaseEntry where Location=@Location and PESTATUS=@PESTATUS and Session=@Session and Firm=@Firm order by Reference_No";
                            da = new SqlDataAdapter(q, con);
                            // PESTATUS must equal "Completed" exactly, so entries in any other
                            // state are left out.
                            da.SelectCommand.Parameters.AddWithValue("@Location", pos); da.SelectCommand.Parameters.AddWithValue("@PESTATUS", "Completed");
                            da.SelectCommand.Parameters.AddWithValue("@Session", session); da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            dt = new DataTable(); da.Fill(dt);
                            dgvHELP.Columns[0].HeaderText = "Reference No."; dgvHELP.Columns[0].DataPropertyName = "Reference_No";
                            dgvHELP.Columns[1].HeaderText = "Purchase EntryNo."; dgvHELP.Columns[1].DataPropertyName = "Pur_EntryNo";
                            dgvHELP.DataSource = dt; dgvHELP.ClearSelection();
                        }

                        // Non-entry purchases are listed by reference and entry number, with no
                        // status filter.
                        if (Text == "Reference No Help for Purchase Non Entry")
                        {
                            // Only location, session and firm restrict the rows. DISTINCT drops
                            // repeated reference and entry pairs.
                            string q = "select distinct Reference_No, Pur_EntryNo from APOS_PurchaseNonEntry where Location=@Location and Session=@Session and Firm=@Firm order by Reference_No";
                            da = new SqlDataAdapter(q, con);
                            da.SelectCommand.Parameters.AddWithValue("@Location", pos); da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            dt = new DataTable(); da.Fill(dt);
                            dgvHELP.Columns[0].HeaderText = "Reference No."; dgvHELP.Columns[0].DataPropertyName = "Reference_No";
                            dgvHELP.Columns[1].HeaderText = "Purchase EntryNo."; dgvHELP.Columns[1].DataPropertyName = "Pur_EntryNo";
                            dgvHELP.DataSource = dt; dgvHELP.ClearSelection();
                        }

                        // Lists wastage references by POS code, session and firm, excluding rows
                        // whose status is 'Canceled'.
                        if (Text == "Reference No Help for Wastage")
                        {
                            // WSTATUS<>'Canceled' also drops rows with a NULL status, because a
                            // comparison with NULL is not true in SQL.
                            string q = "select distinct Reference_No,Date from APOS_Wastage where POS_Code=@POS_Code and WSTATUS<>'Canceled' and Session=@Session and Firm=@Firm order by Reference_No";
                            da = new SqlDataAdapter(q, con);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", pos);
                            da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            dt = new DataTable(); da.Fill(dt);
                            dgvHELP.Columns[0].HeaderText = "Reference No."; dgvHELP.Columns[0].DataPropertyName = "Reference_No";
                            dgvHELP.Columns[1].HeaderText = "Date"; dgvHELP.Columns[1].DataPropertyName = "Date";
                            dgvHELP.DataSource = dt; dgvHELP.ClearSelection();
                        }

                        // Both purchase order captions load the same list of reference numbers
                        // with their order numbers.
                        if (Text == "Reference No Help for Purchase Order" || Text=="Reference No Help for Purchase Order in Purchase Entry")
                        {
                            // Purchase orders are filtered by location, session and firm only, so
                            // orders in every state are listed.
                            string q = "select distinct Reference_No,Pur_OrderNo from APOS_PurchaseOrder where Location=@Location and Session=@Session and Firm=@Firm order by Reference_No";
                            da = new SqlDataAdapter(q, con);
                            da.SelectCommand.Parameters.AddWithValue("@Location", pos); da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            dt = new DataTable(); da.Fill(dt);
                            dgvHELP.Columns[0].HeaderText = "Reference No."; dgvHELP.Columns[0].DataPropertyName = "Reference_No";
                            dgvHELP.Columns[1].HeaderText = "Purchase OrderNo."; dgvHELP.Columns[1].DataPropertyName = "Pur_OrderNo";
                            dgvHELP.DataSource = dt; dgvHELP.ClearSelection();
                        }

                        // Lists return references joined with the supplier name, excluding rows
                        // whose status is 'Canceled'.
                        if (Text == "Reference No Help for Return")
                        {
                            // The first column becomes reference, comma, supplier name under the
                            // alias Reference_No. For example, RT5 and a supplier name give
                            // "RT5,<name>". With SQL Server's default + behaviour, a NULL name
                            // makes the value NULL.
                            string q = "select distinct Reference_No+','+Supplier_Name as Reference_No,Date from APOS_Return where POS_Code=@POS_Code and RISTATUS<>'Canceled' and Session=@Session and Firm=@Firm order by Reference_No";
                            da = new SqlDataAdapter(q, con);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", pos);
                            da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            dt = new DataTable(); da.Fill(dt);
                            dgvHELP.Columns[0].HeaderText = "Reference No."; dgvHELP.Columns[0].DataPropertyName = "Reference_No";
                            dgvHELP.Columns[1].HeaderText = "Date"; dgvHELP.Columns[1].DataPropertyName = "Date";
                            dgvHELP.DataSource = dt; dgvHELP.ClearSelection();
                        }

                        // The three acknowledge captions share a list of acknowledgement numbers
                        // paired with invoice numbers.
                        if (Text == "Help for Acknowledge" || Text=="From Invoice Help for Acknowledge" || Text=="To Invoice Help for Acknowledge")
                        {
                            // The POS code column here is POSCode, with no underscore, and the
                            // parameter name follows it. DISTINCT keeps one row per
                            // acknowledgement and invoice pair.
                            string q = "select distinct AcknowledgeNo,InvoiceNo from APOS_Acknowledge where POSCode=@POSCode and Session=@Session and Firm=@Firm order by AcknowledgeNo";
                            da = new SqlDataAdapter(q, con);
                            da.SelectCommand.Parameters.AddWithValue("@POSCode", pos); da.SelectCommand.Parameters.AddWithValue("@Session", session); da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            dt = new DataTable(); da.Fill(dt);
                            dgvHELP.Columns[0].HeaderText = "Acknowledge No."; dgvHELP.Columns[0].DataPropertyName = "AcknowledgeNo";
                            dgvHELP.Columns[1].HeaderText = "Invoice No"; dgvHELP.Columns[1].DataPropertyName = "InvoiceNo";
                            dgvHELP.DataSource = dt; dgvHELP.ClearSelection();
                        }

                        // The supplier-range acknowledge captions list acknowledgement numbers
                        // paired with supplier codes instead of invoices.
                        if (Text == "From Supplier Help for Acknowledge" || Text=="To Supplier Help for Acknowledge")
                        {
                            // Same filters as the invoice list above. Only the second column
                            // differs, so an acknowledgement with several supplier codes appears
                            // once per code.
                            string q = "select distinct AcknowledgeNo,SupplierCode from APOS_Acknowledge where POSCode=@POSCode and Session=@Session and Firm=@Firm order by AcknowledgeNo";
                            da = new SqlDataAdapter(q, con);
                            da.SelectCommand.Parameters.AddWithValue("@POSCode", pos); da.SelectCommand.Parameters.AddWithValue("@Session", session); da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            dt = new DataTable(); da.Fill(dt);
                            dgvHELP.Columns[0].HeaderText = "Acknowledge No."; dgvHELP.Columns[0].DataPropertyName = "AcknowledgeNo";
                            dgvHELP.Columns[1].HeaderText = "Supplier Code"; dgvHELP.Columns[1].DataPropertyName = "SupplierCode";
                            dgvHELP.DataSource = dt; dgvHELP.ClearSelection();
                        }

                    } // checked
            }
            catch (SqlException sqe)
            {
                // SqlException is caught first because it is more specific than Exception, and C#
                // requires this order. The error is shown with the form caption as the title.
                MessageBox.Show(sqe.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                // Any other failure, such as a missing grid column index or a closed form control,
                // lands here and is shown the same way. The grid then keeps whatever it last
                // displayed.
                MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
