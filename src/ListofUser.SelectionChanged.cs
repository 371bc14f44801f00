/*
 * Copies the Code and Description of one selected row of the dgvHELP grid into the form's cell1
 * and cell2 fields when the selection changes. The form's title (this.Text) acts as the key: the
 * fields are written only when the title exactly matches an entry in one of the title lists.
 * Otherwise they keep their previous values. The rbtnDesc radio button sets the order. When it is
 * checked, cell1 gets the Description and cell2 the Code. When it is not, cell1 gets the Code and
 * cell2 the Description. Any exception thrown inside the handler is caught there and does not
 * reach the caller.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace POS
{
    public partial class ListofUser : Form
    {
        /// <summary>
        /// Reads the selection of dgvHELP whatever control raised the event, and uses neither
        /// sender nor e. Each call rebuilds cell1 and cell2 from the row selected now and does not
        /// combine them with earlier values. Two cases leave earlier values in place: a title that
        /// matches no list, and an exception thrown before both assignments finish.
        /// </summary>
        private void dataGridView1_SelectionChanged(object sender, EventArgs e)
        {           
            // Everything that can throw is inside this block. The Cells indexer throws when the
            // grid has no column named "Code" or "Description". ToString throws when a cell's
            // Value is a null reference. Either case jumps to the catch blocks at the end, which
            // return from the handler normally.
            try
            {
                //Implement radiobutton to change the sequence of cell1 and cell2 in result.
                if (rbtnDesc.Checked)
                {
                    // Titles are compared with the string == operator, which is ordinal and
                    // case-sensitive, and compares whole strings. So "customer profile", or a
                    // title with a trailing space, matches none of these lists and leaves cell1
                    // and cell2 untouched. The tests are separate if statements, not an else-if
                    // chain, so every list is checked on every call. A title found in more than
                    // one list would just repeat the same assignments.
                    if (this.Text == "Customer Profile" || this.Text == "Customer Profile help for Member Id" || this.Text == "Customer Code Help for AR Settlement" || this.Text == "Customer Code for Bill Cancellation" || this.Text == "Customer Code help for Undo Bill" || this.Text == "From Customer Help" || this.Text == "To Customer Help" || this.Text == "Customer Ledger Help" || this.Text == "Cust Code Help For GC" || this.Text == "Cust Code Help For ToGC" || this.Text == "Help CCBIR Cust Code" || this.Text == "Cust Code Help For FCUSTAMT" || this.Text == "Cust Code Help For TCUSTAMT")
                    {
                        // Holds the first selected cell, or stays null when the grid has no
                        // selection, for example right after its rows are cleared.
                        DataGridViewCell cell = null;
                        // Takes whichever cell the collection yields first. With one full row
                        // selected, every cell belongs to that row, so the choice does not matter.
                        // With cells from several rows selected, the row that gets read is the one
                        // owning that first cell.
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            // Only one cell is needed, because the values come from its owning row
                            // and not from the cell itself. The break stops the enumeration
                            // straight after it.
                            cell = dgvCell;
                            break;
                        }
                        // An empty selection skips the reads, so cell1 and cell2 keep whatever
                        // they held for the previous selection.
                        if (cell != null)
                        {
                            // Going through OwningRow lets the code read both columns by name,
                            // whatever column the selected cell is in. For example, a click on the
                            // Description cell of a row with Code "A10" and Description "Apple"
                            // still yields both values.
                            DataGridViewRow row = cell.OwningRow;
                            // With rbtnDesc checked, the Description goes first, so for that row
                            // cell1 becomes "Apple". A DBNull Value becomes an empty string,
                            // because DBNull.ToString returns String.Empty. A null reference makes
                            // ToString throw, and cell1 is left as it was.
                            cell1 = row.Cells["Description"].Value.ToString();
                            // Read after cell1. If the Code Value is a null reference, the
                            // exception leaves cell1 already holding the new Description while
                            // cell2 still holds the old value. In the example, cell2 becomes
                            // "A10".
                            cell2 = row.Cells["Code"].Value.ToString();
                        }
                    }
                    // A second title list with exactly the same Description-then-Code extraction.
                    // Adding a title here or to the list above has the same effect on cell1 and
                    // cell2.
                    if (this.Text == "POS Billing" || this.Text == "PARTY LEDGER HELP" || this.Text == "Customer Code for Bill Modify" || this.Text == "Customer Code for Bill Operation" || this.Text == "SR CUST" || this.Text == "Help CWOE From Cust Code" || this.Text == "Help CWOE To Cust Code")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Description"].Value.ToString();
                            cell2 = row.Cells["Code"].Value.ToString();
                        }
                    }
                    // The body is identical in every block of this branch. The grouping only sorts
                    // titles. What reaches cell1 and cell2 depends only on whether the title is in
                    // some list and on rbtnDesc.
                    if (this.Text == "Order Booking" || this.Text == "Trainer in Customer Profile")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Description"].Value.ToString();
                            cell2 = row.Cells["Code"].Value.ToString();
                        }
                    }
                    // The longest list. A title must match one entry character for character,
                    // including the slash in "From Item Code Help For Sale/Purchase" and the "(E)"
                    // suffixes. "Help for From Item Code" and "Help for From Item Code CM" are
                    // separate entries because == compares whole strings, not prefixes. The ||
                    // chain stops at the first entry that matches.
                    if (this.Text == "Code" || this.Text == "Item Code" || this.Text == "Item Code Help" || this.Text == "Item Code Help Combo" || this.Text == "Item Code for Bill Modify" || this.Text == "Item Code for Bill Refund" || this.Text == "Help for Change Item Code" || this.Text == "Help for From Item" || this.Text == "Help for To Item" || this.Text == "Help for Physical Stock" || this.Text == "Help for MRN" || this.Text == "Help for Gate Entry" || this.Text == "Help for Wastage" || this.Text == "Help for Return" || this.Text == "Help for From Item Code" || this.Text == "Help for To Item Code" || this.Text == "Help for From Item Code CM" || this.Text == "Help for To Item Code CM" || this.Text == "Help for From Item Code E" || this.Text == "Help for To Item Code E" || this.Text == "Help Purchase From Item Code" || this.Text == "Help Purchase To Item Code" || this.Text == "Help Purchase From Item Code E" || this.Text == "Help Purchase To Item Code E" || this.Text == "Help RI From Item Code" || this.Text == "Help RI To Item Code" || this.Text == "Help BH From Item Code" || this.Text == "Help BH To Item Code" || this.Text == "Help CCBIR Item Code" || this.Text == "Help for Bar Printing" || this.Text == "Help for Transfer Internal" || this.Text == "Help for Transfer Receipt" || this.Text == "Help for Transfer Issue" || this.Text == "Item Help for Purchase Order" || this.Text == "From Item Help for PODIS" || this.Text == "To Item Help for PODIS" || this.Text == "Item Help for Purchase Entry" || this.Text == "Item Help for Purchase Non Entry" || this.Text == "From Item Help for Item Code" || this.Text == "To Item Help for Item Code" || this.Text == "From Item Help for Stock Status" || this.Text == "To Item Help for Stock Status" || this.Text == "From Code Help for Quantity on Hand" || this.Text == "To Code Help for Quantity on Hand" || this.Text == "From Code Help for CMISR" || this.Text == "To Code Help for CMISR" || this.Text == "From Code Help for Stock Item" || this.Text == "To Code Help for Stock Item" || this.Text == "From Code Help for Stock Ledger" || this.Text == "To Code Help for Stock Ledger" || this.Text == "From Code Help for Day Stock" || this.Text == "To Code Help for Day Stock" || this.Text == "From Code Help for Stock Register" || this.Text == "To Code Help for Stock Register" || this.Text == "From Item Code Help For Sale/Purchase" || this.Text == "To Item Code Help For Sale/Purchase" || this.Text == "From Item Code Help For CheckList" || this.Text == "To Item Code Help For CheckList" || this.Text == "From Code Help for Item Wise Ledger" || this.Text == "To Code Help for Item Wise Ledger" || this.Text == "From Code Help for Stock Status on Date" || this.Text == "To Code Help for Stock Status on Date" || this.Text == "From Item Help for Item Quantity" || this.Text == "To Item Help for Item Quantity" || this.Text == "Help on From Item Supplier Wise Code" || this.Text == "Help on To Item Supplier Wise Code" || this.Text == "Help on From Item Purchase Entry Code" || this.Text == "Help on To Item Purchase Entry Code" || this.Text == "Help on From Item Supplier Wise Code(E)" || this.Text == "Help on To Item Supplier Wise Code(E)" || this.Text == "SR Code" || this.Text == "ICODE HELP" || this.Text == "IMCODE HELP" || this.Text == "Help Expired From Item Code" || this.Text == "Help Expired To Item Code")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Description"].Value.ToString();
                            cell2 = row.Cells["Code"].Value.ToString();
                        }
                    }
                    // Category titles. With rbtnDesc checked, a row with Code "07" and Description
                    // "Dairy" sets cell1 to "Dairy" and cell2 to "07".
                    if (this.Text == "Category" || this.Text == "Help on Category Code" || this.Text == "Help for Category Code")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Description"].Value.ToString();
                            cell2 = row.Cells["Code"].Value.ToString();
                        }
                    }
                    // A list with one title. Like every block in this handler, it reads columns
                    // named "Code" and "Description". Any grid shown under this title must have
                    // columns with exactly those names, or the indexer throws and the catch at the
                    // end returns from the handler with neither field changed.
                    if (this.Text == "Help on Settlement Mode")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Description"].Value.ToString();
                            cell2 = row.Cells["Code"].Value.ToString();
                        }
                    }
                    // Value is the cell's underlying value, not the formatted text the grid
                    // displays. A display format set on the column therefore does not change what
                    // lands in cell1 or cell2. A numeric Code such as 12 arrives as "12" through
                    // ToString.
                    if (this.Text == "Help on UOM Code")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Description"].Value.ToString();
                            cell2 = row.Cells["Code"].Value.ToString();
                        }
                    }
                    // Supplier titles, including the "(E)" variants and the From/To pairs. Each
                    // entry is a separate exact comparison, evaluated left to right until one
                    // succeeds.
                    if (this.Text == "Help on Supplier Code" || this.Text == "Supplier Code on Item Master" || this.Text == "Supplier Code Help for AR Settlement" || this.Text == "Help for Supplier" || this.Text == "Supplier Help for Purchase Order" || this.Text == "Supplier Help for Acknowledge" || this.Text == "From Supplier Help for PODIS" || this.Text == "To Supplier Help for PODIS" || this.Text == "Supplier Help for Purchase Entry" || this.Text == "Supplier Help for Purchase Non Entry" || this.Text == "From Supplier Code Help For CheckList" || this.Text == "To Supplier Code Help For CheckList" || this.Text == "Help on From Supplier Code" || this.Text == "Help on To Supplier Code" || this.Text == "Help on From Supplier Code(E)" || this.Text == "Help on To Supplier Code(E)" || this.Text == "Help on From Goods Return Supplier Code" || this.Text == "Help on To Goods Return Supplier Code" || this.Text == "Help on From Supplier Wise Code" || this.Text == "Help on To Supplier Wise Code" || this.Text == "Help for From Supplier Sale" || this.Text == "Help for To Supplier Sale" || this.Text == "Help on From Supplier Wise Code(E)" || this.Text == "Help on To Supplier Wise Code(E)")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Description"].Value.ToString();
                            cell2 = row.Cells["Code"].Value.ToString();
                        }
                    }
                    // Reference number title. Nothing here checks that the Code is unique or
                    // non-empty. An empty database cell that arrives as DBNull gives an empty
                    // string in cell2.
                    if (this.Text == "Help for Reference No")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Description"].Value.ToString();
                            cell2 = row.Cells["Code"].Value.ToString();
                        }
                    }
                    // Employee titles. "Received Help for Transfer Internal" is in this list, not
                    // with the transfer titles, and gets the same extraction as the employee
                    // lookups.
                    if (this.Text == "Help for Employee" || this.Text == "Employee Id help for EM" || this.Text == "Employee Id help for From EmpSalary" || this.Text == "Employee Id help for To EmpSalary" || this.Text == "Employee Id help for From EmpAtt" || this.Text == "Employee Id help for To EmpAtt" || this.Text == "Employee Id help for EmpAtt" || this.Text == "Employee Help for Purchase Order" || this.Text == "Employee Help for Acknowledge" || this.Text == "Employee Help for Purchase Entry" || this.Text == "Employee Help for Purchase Non Entry" || this.Text == "Received Help for Transfer Internal")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Description"].Value.ToString();
                            cell2 = row.Cells["Code"].Value.ToString();
                        }
                    }
                    // Example: the title "Help Ref No for Transfer Issue" with rbtnDesc checked
                    // and a selected row with Code "TI9" and Description "Outlet 2". Only this
                    // block's test succeeds, and it gives cell1 "Outlet 2" and cell2 "TI9".
                    if (this.Text == "Help Ref No for Transfer Issue")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Description"].Value.ToString();
                            cell2 = row.Cells["Code"].Value.ToString();
                        }
                    }
                    // Each block declares its own local cell variable, starting at null. Nothing
                    // carries over from a block tested earlier, so this block does its own search
                    // of SelectedCells.
                    if (this.Text == "Help Ref No for Transfer Receipt")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Description"].Value.ToString();
                            cell2 = row.Cells["Code"].Value.ToString();
                        }
                    }
                    // Example: a row with Code "INT-3" and Description "Main to Outlet" gives
                    // cell1 "Main to Outlet" and cell2 "INT-3" while rbtnDesc is checked.
                    if (this.Text == "Reference No Help for Transfer Internal")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Description"].Value.ToString();
                            cell2 = row.Cells["Code"].Value.ToString();
                        }
                    }
                    // Two titles share this block, so "Reference No Help for Barcode" is handled
                    // exactly like the purchase entry reference lookup.
                    if (this.Text == "Reference No Help for Purchase Entry" || this.Text == "Reference No Help for Barcode")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Description"].Value.ToString();
                            cell2 = row.Cells["Code"].Value.ToString();
                        }
                    }
                    // This title differs from one in the block above only by the trailing "
                    // Report". Since == compares whole strings, neither title ever matches the
                    // other's block.
                    if (this.Text == "Reference No Help for Purchase Entry Report")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Description"].Value.ToString();
                            cell2 = row.Cells["Code"].Value.ToString();
                        }
                    }
                    // If this row's Description Value is a null reference, ToString throws before
                    // cell1 is assigned. In that case neither field changes for this selection.
                    if (this.Text == "Reference No Help for Purchase Non Entry")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Description"].Value.ToString();
                            cell2 = row.Cells["Code"].Value.ToString();
                        }
                    }
                    // Moving from one row to another raises the event again and overwrites both
                    // fields. So cell1 and cell2 follow the latest selection, not the first.
                    if (this.Text == "Reference No Help for Wastage")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Description"].Value.ToString();
                            cell2 = row.Cells["Code"].Value.ToString();
                        }
                    }
                    // Two purchase order reference titles share this block. Both read the same two
                    // columns in the same Description-then-Code order.
                    if (this.Text == "Reference No Help for Purchase Order" || this.Text == "Reference No Help for Purchase Order in Purchase Entry")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Description"].Value.ToString();
                            cell2 = row.Cells["Code"].Value.ToString();
                        }
                    }
                    // The last list of the checked branch. If the title is in none of the lists
                    // above and not in this one, the branch ends with cell1 and cell2 exactly as
                    // they were before the event.
                    if (this.Text == "Reference No Help for Return" || this.Text == "Help for Acknowledge" || this.Text == "From Invoice Help for Acknowledge" || this.Text == "To Invoice Help for Acknowledge" || this.Text == "From Supplier Help for Acknowledge" || this.Text == "To Supplier Help for Acknowledge")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Description"].Value.ToString();
                            cell2 = row.Cells["Code"].Value.ToString();
                        }
                    }
                }
                else
                {
                    // Taken when rbtnDesc is not checked. The title lists here repeat those of the
                    // first branch in the same order, and only the two assignments swap their
                    // columns. A title added to one branch must also be added to the matching list
                    // in the other, or it fills the fields in one order only.
                    if (this.Text == "Customer Profile" || this.Text == "Customer Profile help for Member Id" || this.Text == "Customer Code Help for AR Settlement" || this.Text == "Customer Code for Bill Cancellation" || this.Text == "Customer Code help for Undo Bill" || this.Text == "From Customer Help" || this.Text == "To Customer Help" || this.Text == "Customer Ledger Help" || this.Text == "Cust Code Help For GC" || this.Text == "Cust Code Help For ToGC" || this.Text == "Help CCBIR Cust Code" || this.Text == "Cust Code Help For FCUSTAMT" || this.Text == "Cust Code Help For TCUSTAMT")
                    {
                        // Starts null, so an empty selection leaves both fields unchanged in this
                        // order too.
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        // Guards the reads when SelectedCells yielded nothing.
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            // Code goes first here. For a row with Code "A10" and Description
                            // "Apple", cell1 becomes "A10" and cell2 "Apple", the reverse of the
                            // checked case.
                            cell1 = row.Cells["Code"].Value.ToString();
                            // Read after the Code. A null-reference Description therefore leaves
                            // cell1 holding the new Code and cell2 holding the previous value.
                            cell2 = row.Cells["Description"].Value.ToString();
                        }
                    }
                    // The radio button's state is read when this handler runs. Values written
                    // earlier keep the order that was in force then, until the handler runs again.
                    if (this.Text == "POS Billing" || this.Text == "PARTY LEDGER HELP" || this.Text == "Customer Code for Bill Modify" || this.Text == "Customer Code for Bill Operation" || this.Text == "SR CUST" || this.Text == "Help CWOE From Cust Code" || this.Text == "Help CWOE To Cust Code")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Code"].Value.ToString();
                            cell2 = row.Cells["Description"].Value.ToString();
                        }
                    }
                    // Example for this order: title "Order Booking" with a row whose Code is "OB2"
                    // and Description "Table 4" gives cell1 "OB2" and cell2 "Table 4".
                    if (this.Text == "Order Booking" || this.Text == "Trainer in Customer Profile")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Code"].Value.ToString();
                            cell2 = row.Cells["Description"].Value.ToString();
                        }
                    }
                    // Item titles in Code-first order. A row with Code "1001" and Description
                    // "Rice 5kg" gives cell1 "1001" and cell2 "Rice 5kg".
                    if (this.Text == "Code" || this.Text == "Item Code" || this.Text == "Item Code Help" || this.Text == "Item Code Help Combo" || this.Text == "Item Code for Bill Modify" || this.Text == "Item Code for Bill Refund" || this.Text == "Help for Change Item Code" || this.Text == "Help for From Item" || this.Text == "Help for To Item" || this.Text == "Help for Physical Stock" || this.Text == "Help for MRN" || this.Text == "Help for Gate Entry" || this.Text == "Help for Wastage" || this.Text == "Help for Return" || this.Text == "Help for From Item Code" || this.Text == "Help for To Item Code" || this.Text == "Help for From Item Code CM" || this.Text == "Help for To Item Code CM" || this.Text == "Help for From Item Code E" || this.Text == "Help for To Item Code E" || this.Text == "Help Purchase From Item Code" || this.Text == "Help Purchase To Item Code" || this.Text == "Help Purchase From Item Code E" || this.Text == "Help Purchase To Item Code E" || this.Text == "Help RI From Item Code" || this.Text == "Help RI To Item Code" || this.Text == "Help BH From Item Code" || this.Text == "Help BH To Item Code" || this.Text == "Help CCBIR Item Code" || this.Text == "Help for Bar Printing" || this.Text == "Help for Transfer Internal" || this.Text == "Help for Transfer Receipt" || this.Text == "Help for Transfer Issue" || this.Text == "Item Help for Purchase Order" || this.Text == "From Item Help for PODIS" || this.Text == "To Item Help for PODIS" || this.Text == "Item Help for Purchase Entry" || this.Text == "Item Help for Purchase Non Entry" || this.Text == "From Item Help for Item Code" || this.Text == "To Item Help for Item Code" || this.Text == "From Item Help for Stock Status" || this.Text == "To Item Help for Stock Status" || this.Text == "From Code Help for Quantity on Hand" || this.Text == "To Code Help for Quantity on Hand" || this.Text == "From Code Help for CMISR" || this.Text == "To Code Help for CMISR" || this.Text == "From Code Help for Stock Item" || this.Text == "To Code Help for Stock Item" || this.Text == "From Code Help for Stock Ledger" || this.Text == "To Code Help for Stock Ledger" || this.Text == "From Code Help for Day Stock" || this.Text == "To Code Help for Day Stock" || this.Text == "From Code Help for Stock Register" || this.Text == "To Code Help for Stock Register" || this.Text == "From Item Code Help For Sale/Purchase" || this.Text == "To Item Code Help For Sale/Purchase" || this.Text == "From Item Code Help For CheckList" || this.Text == "To Item Code Help For CheckList" || this.Text == "From Code Help for Item Wise Ledger" || this.Text == "To Code Help for Item Wise Ledger" || this.Text == "From Code Help for Stock Status on Date" || this.Text == "To Code Help for Stock Status on Date" || this.Text == "From Item Help for Item Quantity" || this.Text == "To Item Help for Item Quantity" || this.Text == "Help on From Item Supplier Wise Code" || this.Text == "Help on To Item Supplier Wise Code" || this.Text == "Help on From Item Purchase Entry Code" || this.Text == "Help on To Item Purchase Entry Code" || this.Text == "Help on From Item Supplier Wise Code(E)" || this.Text == "Help on To Item Supplier Wise Code(E)" || this.Text == "SR Code" || this.Text == "ICODE HELP" || this.Text == "IMCODE HELP" || this.Text == "Help Expired From Item Code" || this.Text == "Help Expired To Item Code")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Code"].Value.ToString();
                            cell2 = row.Cells["Description"].Value.ToString();
                        }
                    }
                    // Category titles. The row with Code "07" and Description "Dairy" now gives
                    // cell1 "07" and cell2 "Dairy", the reverse of the checked branch.
                    if (this.Text == "Category" || this.Text == "Help on Category Code" || this.Text == "Help for Category Code")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Code"].Value.ToString();
                            cell2 = row.Cells["Description"].Value.ToString();
                        }
                    }
                    // Single settlement mode title. A grid with no rows has no selected cell, and
                    // the null check below then skips the reads.
                    if (this.Text == "Help on Settlement Mode")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Code"].Value.ToString();
                            cell2 = row.Cells["Description"].Value.ToString();
                        }
                    }
                    // As in the checked branch, the raw Value is read, so cell1 holds the
                    // underlying Code even when the column shows it formatted.
                    if (this.Text == "Help on UOM Code")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Code"].Value.ToString();
                            cell2 = row.Cells["Description"].Value.ToString();
                        }
                    }
                    // Supplier titles in Code-first order. The match rules are unchanged: exact,
                    // case-sensitive, whole-string.
                    if (this.Text == "Help on Supplier Code" || this.Text == "Supplier Code on Item Master" || this.Text == "Supplier Code Help for AR Settlement" || this.Text == "Help for Supplier" || this.Text == "Supplier Help for Purchase Order" || this.Text == "Supplier Help for Acknowledge" || this.Text == "From Supplier Help for PODIS" || this.Text == "To Supplier Help for PODIS" || this.Text == "Supplier Help for Purchase Entry" || this.Text == "Supplier Help for Purchase Non Entry" || this.Text == "From Supplier Code Help For CheckList" || this.Text == "To Supplier Code Help For CheckList" || this.Text == "Help on From Supplier Code" || this.Text == "Help on To Supplier Code" || this.Text == "Help on From Supplier Code(E)" || this.Text == "Help on To Supplier Code(E)" || this.Text == "Help on From Goods Return Supplier Code" || this.Text == "Help on To Goods Return Supplier Code" || this.Text == "Help on From Supplier Wise Code" || this.Text == "Help on To Supplier Wise Code" || this.Text == "Help for From Supplier Sale" || this.Text == "Help for To Supplier Sale" || this.Text == "Help on From Supplier Wise Code(E)" || this.Text == "Help on To Supplier Wise Code(E)")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Code"].Value.ToString();
                            cell2 = row.Cells["Description"].Value.ToString();
                        }
                    }
                    // Reference number title. A DBNull Code gives an empty cell1, and the
                    // Description still lands in cell2.
                    if (this.Text == "Help for Reference No")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Code"].Value.ToString();
                            cell2 = row.Cells["Description"].Value.ToString();
                        }
                    }
                    // Employee titles. A row with Code "E15" and Description "Clerk" gives cell1
                    // "E15" and cell2 "Clerk".
                    if (this.Text == "Help for Employee" || this.Text == "Employee Id help for EM" || this.Text == "Employee Id help for From EmpSalary" || this.Text == "Employee Id help for To EmpSalary" || this.Text == "Employee Id help for From EmpAtt" || this.Text == "Employee Id help for To EmpAtt" || this.Text == "Employee Id help for EmpAtt" || this.Text == "Employee Help for Purchase Order" || this.Text == "Employee Help for Acknowledge" || this.Text == "Employee Help for Purchase Entry" || this.Text == "Employee Help for Purchase Non Entry" || this.Text == "Received Help for Transfer Internal")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Code"].Value.ToString();
                            cell2 = row.Cells["Description"].Value.ToString();
                        }
                    }
                    // Transfer issue reference number, read in Code-then-Description order.
                    if (this.Text == "Help Ref No for Transfer Issue")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Code"].Value.ToString();
                            cell2 = row.Cells["Description"].Value.ToString();
                        }
                    }
                    // Transfer receipt reference number. If several rows are selected, the row
                    // read is the owner of the first cell the collection yields.
                    if (this.Text == "Help Ref No for Transfer Receipt")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Code"].Value.ToString();
                            cell2 = row.Cells["Description"].Value.ToString();
                        }
                    }
                    // Transfer internal reference number. A missing "Code" column throws before
                    // either field is written.
                    if (this.Text == "Reference No Help for Transfer Internal")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Code"].Value.ToString();
                            cell2 = row.Cells["Description"].Value.ToString();
                        }
                    }
                    // Purchase entry and barcode reference titles share this block, as they do in
                    // the checked branch.
                    if (this.Text == "Reference No Help for Purchase Entry" || this.Text == "Reference No Help for Barcode")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Code"].Value.ToString();
                            cell2 = row.Cells["Description"].Value.ToString();
                        }
                    }
                    // This title matches only itself, not the purchase entry title above, because
                    // the comparison covers the whole string.
                    if (this.Text == "Reference No Help for Purchase Entry Report")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Code"].Value.ToString();
                            cell2 = row.Cells["Description"].Value.ToString();
                        }
                    }
                    // Purchase non entry reference number. Same null and DBNull behaviour as the
                    // other blocks: DBNull gives an empty string, and a null reference throws.
                    if (this.Text == "Reference No Help for Purchase Non Entry")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Code"].Value.ToString();
                            cell2 = row.Cells["Description"].Value.ToString();
                        }
                    }
                    // Wastage reference number. Each selection change overwrites both fields with
                    // the new row's values.
                    if (this.Text == "Reference No Help for Wastage")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Code"].Value.ToString();
                            cell2 = row.Cells["Description"].Value.ToString();
                        }
                    }
                    // Two purchase order reference titles. With Code "PO7" and Description "Vendor
                    // X", cell1 becomes "PO7" and cell2 "Vendor X".
                    if (this.Text == "Reference No Help for Purchase Order" || this.Text == "Reference No Help for Purchase Order in Purchase Entry")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Code"].Value.ToString();
                            cell2 = row.Cells["Description"].Value.ToString();
                        }
                    }
                    // The last list of this branch. A title found nowhere leaves cell1 and cell2
                    // as they were, just as in the checked branch.
                    if (this.Text == "Reference No Help for Return" || this.Text == "Help for Acknowledge" || this.Text == "From Invoice Help for Acknowledge" || this.Text == "To Invoice Help for Acknowledge" || this.Text == "From Supplier Help for Acknowledge" || this.Text == "To Supplier Help for Acknowledge")
                    {
                        DataGridViewCell cell = null;
                        foreach (DataGridViewCell dgvCell in dgvHELP.SelectedCells)
                        {
                            cell = dgvCell;
                            break;
                        }
                        if (cell != null)
                        {
                            DataGridViewRow row = cell.OwningRow;
                            cell1 = row.Cells["Code"].Value.ToString();
                            cell2 = row.Cells["Description"].Value.ToString();
                        }
                    }
                }

            }
            catch (SqlException sqlException)
            {
                // C# requires this more specific catch to come before the catch for Exception,
                // because SqlException derives from Exception. The string that ToString builds is
                // not kept, so control leaves the handler normally.
                sqlException.ToString();
            }
            catch (Exception Ex)
            {
                // Catches everything else, such as the ArgumentException from a missing column
                // name or the NullReferenceException from a null Value. The handler returns
                // normally, and cell1 and cell2 keep whatever was assigned before the throw.
                Ex.ToString();
            }
        }
    }
}
