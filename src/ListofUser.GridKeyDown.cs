/*
 * Handles the Enter key in a lookup grid window that many other screens reuse, and uses the
 * window's title text to decide which screen and field get the chosen row. A first set of title
 * checks copies cell1 into id and cell2 into nm. A second set hands those two fields to one of the
 * ownerForm references through that form's PassValue-style method, moves focus to a control there
 * and closes this window. The copy checks must run before the hand-off checks, because every
 * hand-off call reads id and nm, not the grid. For the two Stock Status titles, the pos field also
 * picks between ownerForm29 and ownerForm43. Any exception inside the handler is caught and not
 * rethrown.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace POS
{
    public partial class ListofUser : Form
    {
        /// <summary>
        /// Runs for every key press on dataGridView1 but acts only on Enter; other keys fall
        /// through untouched, so the grid keeps its normal arrow and paging moves. Titles are
        /// matched by exact, case-sensitive string equality on this.Text. A title that differs from
        /// every list here by even one space or letter does nothing except swallow Enter. Example:
        /// with Text "Help on UOM Code", the category and supplier list sets id and nm, and then
        /// only the ownerForm7 branch fires.
        /// </summary>
        private void dataGridView1_KeyDown(object sender, KeyEventArgs e)
        {
            // One try covers both phases. If anything in the copy phase throws, every hand-off
            // branch is skipped and this window stays open, because Close is only reached inside a
            // branch.
            try
            {
                // Keys.Return and Keys.Enter are the same enum value, so the main Enter key and
                // the keypad Enter both arrive here as this code.
                if (e.KeyCode == Keys.Return)
                {
                    // Marking the key as handled stops the DataGridView from running its own Enter
                    // step after the event returns, which would move the current cell down one
                    // row. The grid then stays where the user pressed Enter.
                    e.Handled = true;

                    // Copy phase. Every group below makes the same two assignments, so which group
                    // a title sits in has no effect on the values; it only decides whether id and
                    // nm are refreshed on this key press. A title found in none of the groups
                    // leaves id and nm holding whatever they held before.
                    if (this.Text == "Customer Profile" || this.Text == "Customer Profile help for Member Id" ||
                        this.Text == "Supplier Code Help for AR Settlement" || this.Text == "Customer Code Help for AR Settlement"
                        || this.Text == "Customer Code for Bill Cancellation" || this.Text == "Customer Code help for Undo Bill" ||
                        this.Text == "From Customer Help" || this.Text == "To Customer Help" || this.Text == "Customer Ledger Help" || this.Text == "Cust Code Help For GC" ||
                        this.Text == "Cust Code Help For ToGC" || this.Text == "Help CCBIR Cust Code"
                        || this.Text == "Cust Code Help For FCUSTAMT" || this.Text == "Cust Code Help For TCUSTAMT")
                    {
                        // The values handed on later are whatever cell1 and cell2 hold at this
                        // moment. This handler never reads the grid's current row itself.
                        id = cell1;
                        nm = cell2;
                    }
                    // These customer-code titles are for billing, ledger and reference screens.
                    // Several of them hand off id alone later (POS Billing, Customer Code for Bill
                    // Modify, SR CUST), so for those nm is set here but not sent.
                    if (this.Text == "POS Billing" || this.Text == "PARTY LEDGER HELP" || this.Text == "Customer Code for Bill Modify" || this.Text == "Customer Code for Bill Operation"
                        || this.Text == "Help for Reference No" || this.Text == "SR CUST" || this.Text == "Help CWOE From Cust Code" || this.Text == "Help CWOE To Cust Code")
                    {
                        id = cell1;
                        nm = cell2;
                    }

                    // Both titles in this group hand off id alone: Order Booking to
                    // ownerForm2.PassValue, and the trainer title to ownerForm.PassValue2.
                    if (this.Text == "Order Booking" || this.Text == "Trainer in Customer Profile")
                    {
                        id = cell1;
                        nm = cell2;
                    }
                    // This is the largest group: item-code lookups, including both ends of many
                    // From/To range pickers on report screens, plus "Code" and "Help on Settlement
                    // Mode". Each end of a range has its own title, so the hand-off phase can send
                    // the same id and nm pair to a different method and control on the same owner
                    // form.
                    if (this.Text == "Code" || this.Text == "Item Code" || this.Text == "Item Code Help" || this.Text == "Item Code Help Combo" || this.Text == "Help on Settlement Mode" ||
                        this.Text == "Item Code for Bill Modify" || this.Text == "Item Code for Bill Refund" || this.Text == "Help for Change Item Code" || this.Text == "Help for From Item"
                        || this.Text == "Help for To Item" || this.Text == "Help for Physical Stock" || this.Text == "Help for MRN" || this.Text == "Help for Gate Entry"
                        || this.Text == "Help for Wastage" || this.Text == "Help for Return" || this.Text == "Help for From Item Code" || this.Text == "Help for To Item Code"
                        || this.Text == "Help for From Item Code CM" || this.Text == "Help for To Item Code CM" || this.Text == "Help for From Item Code E"
                        || this.Text == "Help for To Item Code E" || this.Text == "Help Purchase From Item Code" || this.Text == "Help Purchase To Item Code"
                        || this.Text == "Help Purchase From Item Code E" || this.Text == "Help Purchase To Item Code E"
                        || this.Text == "Help RI From Item Code" || this.Text == "Help RI To Item Code"
                        || this.Text == "Help BH From Item Code" || this.Text == "Help BH To Item Code"
                        || this.Text == "Help CCBIR Item Code" || this.Text == "Help for Bar Printing" || this.Text == "Help for Transfer Internal" || this.Text == "Help for Transfer Receipt"
                        || this.Text == "Help for Transfer Issue" || this.Text == "Item Help for Purchase Order" || this.Text == "From Item Help for PODIS" || this.Text == "To Item Help for PODIS"
                        || this.Text == "Item Help for Purchase Entry" || this.Text == "Item Help for Purchase Non Entry" || this.Text == "From Item Help for Stock Status" || this.Text == "To Item Help for Stock Status"
                        || this.Text == "From Code Help for Quantity on Hand" || this.Text == "To Code Help for Quantity on Hand" || this.Text == "From Code Help for CMISR" || this.Text == "To Code Help for CMISR"
                        || this.Text == "From Code Help for Stock Status" || this.Text == "To Code Help for Stock Status" || this.Text == "From Code Help for Stock Register"
                        || this.Text == "To Code Help for Stock Register" || this.Text == "From Item Code Help For Sale/Purchase" || this.Text == "To Item Code Help For Sale/Purchase"
                        || this.Text == "From Item Code Help For CheckList" || this.Text == "To Item Code Help For CheckList" || this.Text == "From Code Help for Item Wise Ledger" || this.Text == "To Code Help for Item Wise Ledger"
                        || this.Text == "From Code Help for Stock Status on Date" || this.Text == "To Code Help for Stock Status on Date" || this.Text == "From Item Help for Item Quantity"
                        || this.Text == "To Item Help for Item Quantity" || this.Text == "Help on From Item Supplier Wise Code" || this.Text == "Help on To Item Supplier Wise Code"
                        || this.Text == "Help on From Item Purchase Entry Code" || this.Text == "Help on To Item Purchase Entry Code"
                        || this.Text == "Help on From Item Supplier Wise Code(E)" || this.Text == "Help on To Item Supplier Wise Code(E)"
                        || this.Text == "SR Code" || this.Text == "ICODE HELP" || this.Text == "IMCODE HELP" || this.Text == "Help Expired From Item Code" || this.Text == "Help Expired To Item Code"
                        || this.Text == "From Code Help for Stock Item" || this.Text == "To Code Help for Stock Item" || this.Text == "From Code Help for Stock Ledger" || this.Text == "To Code Help for Stock Ledger"
                        || this.Text == "From Code Help for Day Stock" || this.Text == "To Code Help for Day Stock")
                    {
                        id = cell1;
                        nm = cell2;
                    }
                    // Category, UOM and supplier titles, including the supplier ends of the
                    // CheckList, Goods Return, Supplier Wise and Supplier Sale ranges. "Help on
                    // UOM Code" sits here, not with the item codes, but the assignments are
                    // identical, so the grouping changes nothing.
                    if (this.Text == "Category" || this.Text == "Help on Category Code" || this.Text == "Help on UOM Code" || this.Text == "Help for Category Code"
                        || this.Text == "Help on Supplier Code" || this.Text == "Supplier Code on Item Master" || this.Text == "Help for Supplier"
                        || this.Text == "Supplier Help for Purchase Order" || this.Text == "Supplier Help for Acknowledge"
                        || this.Text == "From Supplier Help for PODIS" || this.Text == "To Supplier Help for PODIS"
                        || this.Text == "Supplier Help for Purchase Entry" || this.Text == "Supplier Help for Purchase Non Entry" || this.Text == "From Supplier Code Help For CheckList"
                        || this.Text == "To Supplier Code Help For CheckList" || this.Text == "Help on From Supplier Code" || this.Text == "Help on To Supplier Code"
                        || this.Text == "Help on From Supplier Code(E)" || this.Text == "Help on To Supplier Code(E)"
                        || this.Text == "Help on From Goods Return Supplier Code" || this.Text == "Help on To Goods Return Supplier Code"
                        || this.Text == "Help on From Supplier Wise Code" || this.Text == "Help on To Supplier Wise Code"
                        || this.Text == "Help for From Supplier Sale" || this.Text == "Help for To Supplier Sale"
                        || this.Text == "Help on From Supplier Wise Code(E)" || this.Text == "Help on To Supplier Wise Code(E)")
                    {
                        id = cell1;
                        nm = cell2;
                    }
                    // Employee titles, plus "Received Help for Transfer Internal", which later
                    // goes to ownerForm22.PassValue1 with focus on txtReceived.
                    if (this.Text == "Help for Employee" || this.Text == "Employee Id help for EM" || this.Text == "Employee Id help for From EmpSalary" || this.Text == "Employee Id help for To EmpSalary" || this.Text == "Employee Id help for From EmpAtt" || this.Text == "Employee Id help for To EmpAtt"
                        || this.Text == "Employee Id help for EmpAtt" || this.Text == "Employee Help for Purchase Order" || this.Text == "Employee Help for Acknowledge"
                        || this.Text == "Employee Help for Purchase Entry" || this.Text == "Employee Help for Purchase Non Entry" || this.Text == "Received Help for Transfer Internal")
                    {
                        id = cell1;
                        nm = cell2;
                    }
                    // From here down, each reference-number title has its own block, yet every
                    // block makes the same two assignments. Adding a new title to any existing
                    // list would have exactly the same effect as adding a new block.
                    if (this.Text == "Help Ref No for Transfer Issue")
                    {
                        id = cell1;
                        nm = cell2;
                    }
                    if (this.Text == "Help Ref No for Transfer Receipt")
                    {
                        id = cell1;
                        nm = cell2;
                    }
                    if (this.Text == "Reference No Help for Transfer Internal")
                    {
                        id = cell1;
                        nm = cell2;
                    }

                    // These two titles share a block but hand off to different forms: Purchase
                    // Entry goes to ownerForm28.PassValue3, and Barcode goes to
                    // ownerForm21.PassValue3.
                    if (this.Text == "Reference No Help for Purchase Entry" || this.Text == "Reference No Help for Barcode")
                    {
                        id = cell1;
                        nm = cell2;
                    }
                    if (this.Text == "Reference No Help for Purchase Entry Report")
                    {
                        id = cell1;
                        nm = cell2;
                    }
                    if (this.Text == "Reference No Help for Purchase Non Entry")
                    {
                        id = cell1;
                        nm = cell2;
                    }

                    if (this.Text == "Reference No Help for Wastage")
                    {
                        id = cell1;
                        nm = cell2;
                    }
                    // Both purchase-order reference titles are refreshed here. The first goes to
                    // ownerForm27 and the second to ownerForm28, the purchase entry form.
                    if (this.Text == "Reference No Help for Purchase Order" || this.Text == "Reference No Help for Purchase Order in Purchase Entry")
                    {
                        id = cell1;
                        nm = cell2;
                    }
                    // Acknowledge titles, including the four From/To Invoice and From/To Supplier
                    // titles that ownerForm58 receives further down.
                    if (this.Text == "Reference No Help for Return" || this.Text == "Help for Acknowledge" ||
                        this.Text == "From Invoice Help for Acknowledge" || this.Text == "To Invoice Help for Acknowledge"
                        || this.Text == "From Supplier Help for Acknowledge" || this.Text == "To Supplier Help for Acknowledge")
                    {
                        id = cell1;
                        nm = cell2;
                    }
                    // Hand-off phase. Each branch compares the full title again and, on a match,
                    // passes id (usually with nm) to one owner form, focuses a control there and
                    // closes this window. The titles in these branches all differ from one
                    // another, so at most one branch hands off per Enter. The checks after a Close
                    // still run, but none of them match.
                    if (this.Text == "Customer Profile")
                    {
                        // Only id reaches this form; nm was copied above but is not passed.
                        // ownerForm is also used by the member-id and trainer titles below, each
                        // through a different method.
                        ownerForm.PassValue(id);
                        ownerForm.cmbCustCode.Focus();
                        // Close comes after Focus, so the focus request is made while this window
                        // is still open.
                        this.Close();
                    }
                    // This uses the same owner reference as the Customer Profile branch, but
                    // PassMemCode takes both values and focus goes to txtMEMCODE. Only the title
                    // tells the two cases apart on one form.
                    if (this.Text == "Customer Profile help for Member Id")
                    {
                        ownerForm.PassMemCode(id, nm);
                        ownerForm.txtMEMCODE.Focus();
                        this.Close();
                    }
                    // ownerForm1 also serves the "Code" title further down through PassValue1.
                    // This branch sends id alone and focuses txtCode.
                    if (this.Text == "POS Billing")
                    {
                        ownerForm1.PassValue(id);
                        ownerForm1.txtCode.Focus();
                        this.Close();
                    }

                    // The party ledger form gets both values, and focus lands on txtPARTY.
                    if (this.Text == "PARTY LEDGER HELP")
                    {
                        ownerForm50.PassValue(id, nm);
                        ownerForm50.txtPARTY.Focus();
                        this.Close();
                    }
                    // ownerForm9 is shared with "Item Code for Bill Modify", which calls
                    // PassValue1 with both values and focuses numericUpDown3. This customer branch
                    // sends id alone to PassValue.
                    if (this.Text == "Customer Code for Bill Modify")
                    {
                        ownerForm9.PassValue(id);
                        ownerForm9.txtCode.Focus();
                        this.Close();
                    }
                    // ownerForm2 is shared with the "Item Code" title. Here only id goes to
                    // PassValue, and focus returns to txtCode.
                    if (this.Text == "Order Booking")
                    {
                        ownerForm2.PassValue(id);
                        ownerForm2.txtCode.Focus();
                        this.Close();
                    }
                    // This is the third method this handler calls on ownerForm: PassValue2 with id
                    // alone, then focus on txtTCODE.
                    if (this.Text == "Trainer in Customer Profile")
                    {
                        ownerForm.PassValue2(id);
                        ownerForm.txtTCODE.Focus();
                        this.Close();

                    }
                    // This is one of two branches that close without calling Focus; the other is
                    // the Undo Bill branch. Both values go to ownerForm1.PassValue1.
                    if (this.Text == "Code")
                    {
                        ownerForm1.PassValue1(id, nm);
                        this.Close();
                    }

                    // ownerForm12 takes the item through PassValue, and focus goes to cmbICode.
                    if (this.Text == "Help for Change Item Code")
                    {
                        ownerForm12.PassValue(id, nm);
                        ownerForm12.cmbICode.Focus();
                        this.Close();
                    }
                    // After the item is passed, focus goes to numericUpDown3 rather than back to a
                    // code box, so the user's next input on ownerForm2 goes to that control.
                    if (this.Text == "Item Code")
                    {
                        ownerForm2.PassValue1(id, nm);
                        ownerForm2.numericUpDown3.Focus();
                        this.Close();
                    }
                    if (this.Text == "Item Code for Bill Modify")
                    {
                        ownerForm9.PassValue1(id, nm);
                        ownerForm9.numericUpDown3.Focus();
                        this.Close();
                    }
                    // ownerForm3 takes item values through PassValue2. Its PassValue1 and
                    // PassValue3 are called by the Category and "Supplier Code on Item Master"
                    // titles below.
                    if (this.Text == "Item Code Help")
                    {
                        ownerForm3.PassValue2(id, nm);
                        ownerForm3.txtICode.Focus();
                        this.Close();
                    }
                    // On ownerForm42 the item range uses PassValue2 for the From end and
                    // PassValue4 for the To end. PassValue1 and PassValue5 on the same form take
                    // the supplier range further down.
                    if (this.Text == "Help on From Item Supplier Wise Code")
                    {
                        ownerForm42.PassValue2(id, nm);
                        ownerForm42.txtFItem.Focus();
                        this.Close();
                    }

                    if (this.Text == "Help on To Item Supplier Wise Code")
                    {
                        ownerForm42.PassValue4(id, nm);
                        ownerForm42.txtFItem.Focus();
                        this.Close();
                    }

                    // ownerForm61 takes the From item through PassValue1, focusing cmbFrmItem, and
                    // the To item through PassValue2, focusing cmbToItem.
                    if (this.Text == "Help on From Item Purchase Entry Code")
                    {
                        ownerForm61.PassValue1(id, nm);
                        ownerForm61.cmbFrmItem.Focus();
                        this.Close();
                    }

                    if (this.Text == "Help on To Item Purchase Entry Code")
                    {
                        ownerForm61.PassValue2(id, nm);
                        ownerForm61.cmbToItem.Focus();
                        this.Close();
                    }
                    // The combo variant of the item help sends both values to ownerForm4.PassValue
                    // and focuses cmbCCode.
                    if (this.Text == "Item Code Help Combo")
                    {
                        ownerForm4.PassValue(id, nm);
                        ownerForm4.cmbCCode.Focus();
                        this.Close();
                    }
                    // The category title reuses ownerForm3, the same form as "Item Code Help", but
                    // calls PassValue1 and focuses cmbICategory.
                    if (this.Text == "Category")
                    {
                        ownerForm3.PassValue1(id, nm);
                        ownerForm3.cmbICategory.Focus();
                        this.Close();
                    }
                    // Although this is not an item code, "Help on Settlement Mode" gets its id and
                    // nm from the item-code list above before reaching ownerForm5.
                    if (this.Text == "Help on Settlement Mode")
                    {
                        ownerForm5.PassValue(id, nm);
                        ownerForm5.txtSCode.Focus();
                        this.Close();
                    }
                    // Category codes for ownerForm6 go through PassValue, with focus on txtCode.
                    if (this.Text == "Help on Category Code")
                    {
                        ownerForm6.PassValue(id, nm);
                        ownerForm6.txtCode.Focus();
                        this.Close();
                    }
                    // The UOM title hands off to ownerForm7 and focuses cmbUOMCode.
                    if (this.Text == "Help on UOM Code")
                    {
                        ownerForm7.PassValue(id, nm);
                        ownerForm7.cmbUOMCode.Focus();
                        this.Close();
                    }
                    // ownerForm8 takes a category through PassValue here and a supplier through
                    // PassValue1 in the next branch, each with its own focus target.
                    if (this.Text == "Help for Category Code")
                    {
                        ownerForm8.PassValue(id, nm);
                        ownerForm8.txtItemCategory.Focus();
                        this.Close();
                    }
                    if (this.Text == "Help on Supplier Code")
                    {
                        ownerForm8.PassValue1(id, nm);
                        ownerForm8.cmbSCode.Focus();
                        this.Close();
                    }
                    // This is the third title that feeds ownerForm3. It calls PassValue3 and
                    // focuses txtSUPPCODE.
                    if (this.Text == "Supplier Code on Item Master")
                    {
                        ownerForm3.PassValue3(id, nm);
                        ownerForm3.txtSUPPCODE.Focus();
                        this.Close();
                    }
                    // ownerForm10 serves three titles: PassValue for Bill Operation, PassValue1
                    // for Bill Cancellation with focus on txtBCId, and PassCustCode for Undo Bill.
                    if (this.Text == "Customer Code for Bill Operation")
                    {
                        ownerForm10.PassValue(id, nm);
                        ownerForm10.cmbCCode.Focus();
                        this.Close();
                    }
                    if (this.Text == "Customer Code for Bill Cancellation")
                    {
                        ownerForm10.PassValue1(id, nm);
                        ownerForm10.txtBCId.Focus();
                        this.Close();
                    }
                    // PassCustCode is called and the window closes with no Focus call, so this
                    // handler places focus on no control of ownerForm10.
                    if (this.Text == "Customer Code help for Undo Bill")
                    {
                        ownerForm10.PassCustCode(id, nm);
                        this.Close();
                    }
                    // The refund item goes to ownerForm11.PassValue, and focus moves to txtCode.
                    if (this.Text == "Item Code for Bill Refund")
                    {
                        ownerForm11.PassValue(id, nm);
                        ownerForm11.txtCode.Focus();
                        this.Close();
                    }
                    // The reference number for ownerForm13 is passed with both values, and
                    // txtRefNo takes focus.
                    if (this.Text == "Help for Reference No")
                    {
                        ownerForm13.PassValue(id, nm);
                        ownerForm13.txtRefNo.Focus();
                        this.Close();
                    }
                    // The supplier and customer AR settlement titles share ownerForm14. Supplier
                    // uses PassValue and txtSCode; customer uses PassValue1 and txtCCode.
                    if (this.Text == "Supplier Code Help for AR Settlement")
                    {
                        ownerForm14.PassValue(id, nm);
                        ownerForm14.txtSCode.Focus();
                        this.Close();
                    }
                    if (this.Text == "Customer Code Help for AR Settlement")
                    {
                        ownerForm14.PassValue1(id, nm);
                        ownerForm14.txtCCode.Focus();
                        this.Close();
                    }
                    // ownerForm20 range pair: the From end goes to PassValue and cmbFICode, the To
                    // end to PassValue1 and cmbTICode. The CM, E and Purchase variants below
                    // repeat this exact pair of methods and controls on ownerForm59, ownerForm52,
                    // ownerForm47 and ownerForm53.
                    if (this.Text == "Help for From Item Code")
                    {
                        ownerForm20.PassValue(id, nm);
                        ownerForm20.cmbFICode.Focus();
                        this.Close();
                    }
                    if (this.Text == "Help for To Item Code")
                    {
                        ownerForm20.PassValue1(id, nm);
                        ownerForm20.cmbTICode.Focus();
                        this.Close();
                    }
                    if (this.Text == "Help for From Item Code CM")
                    {
                        ownerForm59.PassValue(id, nm);
                        ownerForm59.cmbFICode.Focus();
                        this.Close();
                    }
                    if (this.Text == "Help for To Item Code CM")
                    {
                        ownerForm59.PassValue1(id, nm);
                        ownerForm59.cmbTICode.Focus();
                        this.Close();
                    }
                    // The physical stock item goes to ownerForm15.PassValue, with focus on
                    // txtCode.
                    if (this.Text == "Help for Physical Stock")
                    {
                        ownerForm15.PassValue(id, nm);
                        ownerForm15.txtCode.Focus();
                        this.Close();
                    }
                    // ownerForm18 serves three titles: the item through PassValue with focus on
                    // txtMRP, the reference number through PassValue2, and the employee through
                    // PassValue1.
                    if (this.Text == "Help for Wastage")
                    {
                        ownerForm18.PassValue(id, nm);
                        ownerForm18.txtMRP.Focus();
                        this.Close();
                    }
                    if (this.Text == "Reference No Help for Wastage")
                    {
                        ownerForm18.PassValue2(id, nm);
                        ownerForm18.txtRefNo.Focus();
                        this.Close();
                    }
                    // ownerForm19 follows the same shape for returns. The item goes through
                    // PassValue with focus on txtMRP, the supplier through PassValue1, and the
                    // reference number through PassValue2.
                    if (this.Text == "Help for Return")
                    {
                        ownerForm19.PassValue(id, nm);
                        ownerForm19.txtMRP.Focus();
                        this.Close();
                    }
                    if (this.Text == "Help for Employee")
                    {
                        ownerForm18.PassValue1(id, nm);
                        ownerForm18.cmbECode.Focus();
                        this.Close();
                    }
                    if (this.Text == "Help for Supplier")
                    {
                        ownerForm19.PassValue1(id, nm);
                        ownerForm19.cmbSCode.Focus();
                        this.Close();
                    }
                    if (this.Text == "Reference No Help for Return")
                    {
                        ownerForm19.PassValue2(id, nm);
                        ownerForm19.txtRefNo.Focus();
                        this.Close();
                    }
                    // ownerForm57 also receives a supplier through PassValue and an employee
                    // through PassValue1 further down. This title uses PassValue3 and focuses
                    // cmbACKNOWLEDGENO.
                    if (this.Text == "Help for Acknowledge")
                    {
                        ownerForm57.PassValue3(id, nm);
                        ownerForm57.cmbACKNOWLEDGENO.Focus();
                        this.Close();
                    }
                    // This title is in the acknowledge id/nm copy list above, so this branch sends
                    // the selected row.
                    if (this.Text == "From Supplier Help for Acknowledge")
                    {
                        ownerForm58.PassValue(id, nm);
                        ownerForm58.txtFSUPPLIER.Focus();
                        this.Close();
                    }

                    // The To end of the acknowledge supplier range goes to ownerForm58.PassValue1
                    // and focuses txtTSUPPLIER.
                    if (this.Text == "To Supplier Help for Acknowledge")
                    {
                        ownerForm58.PassValue1(id, nm);
                        ownerForm58.txtTSUPPLIER.Focus();
                        this.Close();
                    }

                    // The invoice titles call the same PassValue and PassValue1 on ownerForm58,
                    // and focus the same txtFSUPPLIER and txtTSUPPLIER controls, as the supplier
                    // titles just above. Both title pairs therefore fill the same two places.
                    if (this.Text == "From Invoice Help for Acknowledge")
                    {
                        ownerForm58.PassValue(id, nm);
                        ownerForm58.txtFSUPPLIER.Focus();
                        this.Close();
                    }

                    if (this.Text == "To Invoice Help for Acknowledge")
                    {
                        ownerForm58.PassValue1(id, nm);
                        ownerForm58.txtTSUPPLIER.Focus();
                        this.Close();
                    }


                    // ownerForm21 also takes "Reference No Help for Barcode" through PassValue3,
                    // with focus on textBox2. This item title uses PassValue and textBox1.
                    if (this.Text == "Help for Bar Printing")
                    {
                        ownerForm21.PassValue(id, nm);
                        ownerForm21.textBox1.Focus();
                        this.Close();
                    }
                    // ownerForm22 has three entry points: the item (PassValue, txtICode), the
                    // received-by value (PassValue1, txtReceived) and the reference number
                    // (PassValue2, txtRefNo).
                    if (this.Text == "Help for Transfer Internal")
                    {
                        ownerForm22.PassValue(id, nm);
                        ownerForm22.txtICode.Focus();
                        this.Close();
                    }
                    if (this.Text == "Received Help for Transfer Internal")
                    {
                        ownerForm22.PassValue1(id, nm);
                        ownerForm22.txtReceived.Focus();
                        this.Close();
                    }
                    if (this.Text == "Reference No Help for Transfer Internal")
                    {
                        ownerForm22.PassValue2(id, nm);
                        ownerForm22.txtRefNo.Focus();
                        this.Close();
                    }
                    // ownerForm23 takes the item through PassValue and the reference number
                    // through PassValue1 in the branch after next.
                    if (this.Text == "Help for Transfer Receipt")
                    {
                        ownerForm23.PassValue(id, nm);
                        ownerForm23.txtICode.Focus();
                        this.Close();
                    }
                    if (this.Text == "Help Ref No for Transfer Receipt")
                    {
                        ownerForm23.PassValue1(id, nm);
                        ownerForm23.txtRefNo.Focus();
                        this.Close();
                    }
                    // After the item is passed, the transfer issue form gets focus on
                    // numericUpDown1. Its reference number comes through PassValue1 just below.
                    if (this.Text == "Help for Transfer Issue")
                    {
                        ownerForm24.PassValue(id, nm);
                        ownerForm24.numericUpDown1.Focus();
                        this.Close();
                    }
                    if (this.Text == "Help Ref No for Transfer Issue")
                    {
                        ownerForm24.PassValue1(id, nm);
                        ownerForm24.txtRefNo.Focus();
                        this.Close();
                    }
                    // ownerForm25 takes a customer range: the From end goes to PassValue and
                    // txtFCust, the To end to PassValue1 and txtTCust.
                    if (this.Text == "From Customer Help")
                    {
                        ownerForm25.PassValue(id, nm);
                        ownerForm25.txtFCust.Focus();
                        this.Close();
                    }
                    if (this.Text == "To Customer Help")
                    {
                        ownerForm25.PassValue1(id, nm);
                        ownerForm25.txtTCust.Focus();
                        this.Close();
                    }
                    // The customer ledger title passes both values to ownerForm26 and focuses
                    // txtCustCode.
                    if (this.Text == "Customer Ledger Help")
                    {
                        ownerForm26.PassValue(id, nm);
                        ownerForm26.txtCustCode.Focus();
                        this.Close();
                    }



                    // ownerForm27 takes four titles: supplier through PassValue, employee through
                    // PassValue1, item through PassValue2 with focus on txtMRP, and reference
                    // number through PassValue3.
                    if (this.Text == "Supplier Help for Purchase Order")
                    {
                        ownerForm27.PassValue(id, nm);
                        ownerForm27.txtSupplier.Focus();
                        this.Close();
                    }
                    if (this.Text == "Supplier Help for Acknowledge")
                    {
                        ownerForm57.PassValue(id, nm);
                        ownerForm57.txtSUPPCODE.Focus();
                        this.Close();
                    }
                    if (this.Text == "Employee Help for Acknowledge")
                    {
                        ownerForm57.PassValue1(id, nm);
                        ownerForm57.txtRECEIVEDBY.Focus();
                        this.Close();
                    }
                    // The PODIS form ownerForm51 takes a supplier range through PassValue and
                    // PassValue1, and an item range through PassValue2 and PassValue3.
                    if (this.Text == "From Supplier Help for PODIS")
                    {
                        ownerForm51.PassValue(id, nm);
                        ownerForm51.txtFSUPP.Focus();
                        this.Close();
                    }
                    if (this.Text == "To Supplier Help for PODIS")
                    {
                        ownerForm51.PassValue1(id, nm);
                        // This turns this window's Form.Owner back on before the focus call. Focus
                        // only works on a control whose parent chain is enabled, so if the owner
                        // was disabled while this window was up, this is what lets the control
                        // take focus. If no owner was set, Owner is null and this line throws. The
                        // general catch then ends the handler before Close, leaving this window
                        // open.
                        Owner.Enabled = true;
                        ownerForm51.txtTSUPP.Focus();
                        this.Close();
                    }
                    if (this.Text == "Employee Help for Purchase Order")
                    {
                        ownerForm27.PassValue1(id, nm);
                        ownerForm27.txtEmpCode.Focus();
                        this.Close();
                    }
                    if (this.Text == "Item Help for Purchase Order")
                    {
                        ownerForm27.PassValue2(id, nm);
                        ownerForm27.txtMRP.Focus();
                        this.Close();
                    }
                    if (this.Text == "From Item Help for PODIS")
                    {
                        ownerForm51.PassValue2(id, nm);
                        ownerForm51.txtFITEM.Focus();
                        this.Close();
                    }
                    if (this.Text == "To Item Help for PODIS")
                    {
                        ownerForm51.PassValue3(id, nm);
                        ownerForm51.txtTITEM.Focus();
                        this.Close();
                    }
                    if (this.Text == "Reference No Help for Purchase Order")
                    {
                        ownerForm27.PassValue3(id, nm);
                        ownerForm27.txtRefNo.Focus();
                        this.Close();
                    }
                    // This reference-number title feeds ownerForm28, the purchase entry form,
                    // through PassValue4 with focus on txtPONO, and not ownerForm27.
                    if (this.Text == "Reference No Help for Purchase Order in Purchase Entry")
                    {
                        ownerForm28.PassValue4(id, nm);
                        ownerForm28.txtPONO.Focus();
                        this.Close();
                    }
                    // ownerForm28 takes the supplier through PassValue, the item through
                    // PassValue2 with focus on txtMRP, and its own reference number through
                    // PassValue3.
                    if (this.Text == "Supplier Help for Purchase Entry")
                    {
                        ownerForm28.PassValue(id, nm);
                        ownerForm28.txtSupCode.Focus();
                        this.Close();
                    }
                    // The non-entry purchase form ownerForm44 uses the same method numbers as
                    // ownerForm28 (PassValue, PassValue2, PassValue3). The item branch focuses
                    // txtRate instead of txtMRP.
                    if (this.Text == "Supplier Help for Purchase Non Entry")
                    {
                        ownerForm44.PassValue(id, nm);
                        ownerForm44.txtSupCode.Focus();
                        this.Close();
                    }
                    if (this.Text == "Item Help for Purchase Entry")
                    {
                        ownerForm28.PassValue2(id, nm);
                        ownerForm28.txtMRP.Focus();
                        this.Close();
                    }
                    if (this.Text == "Item Help for Purchase Non Entry")
                    {
                        ownerForm44.PassValue2(id, nm);
                        ownerForm44.txtRate.Focus();
                        this.Close();
                    }
                    if (this.Text == "Reference No Help for Purchase Entry")
                    {
                        ownerForm28.PassValue3(id, nm);
                        ownerForm28.txtRefNo.Focus();
                        this.Close();
                    }
                    if (this.Text == "Reference No Help for Barcode")
                    {
                        ownerForm21.PassValue3(id, nm);
                        ownerForm21.textBox2.Focus();
                        this.Close();
                    }
                    // The purchase entry report's reference number goes to ownerForm46.PassValue3
                    // and cmbRefNo.
                    if (this.Text == "Reference No Help for Purchase Entry Report")
                    {
                        ownerForm46.PassValue3(id, nm);
                        ownerForm46.cmbRefNo.Focus();
                        this.Close();
                    }
                    if (this.Text == "Reference No Help for Purchase Non Entry")
                    {
                        ownerForm44.PassValue3(id, nm);
                        ownerForm44.txtRefNo.Focus();
                        this.Close();
                    }
                    // One title serves two report screens, and pos chooses the target. "Stock
                    // Status" sends to ownerForm29 and "Stock Status On Sale Rate" to ownerForm43,
                    // with the same method numbers and control names on both.
                    if (this.Text == "From Item Help for Stock Status")
                    {
                        // The comparison is exact. If pos matches neither string, this title
                        // passes nothing and the window stays open after Enter.
                        if (pos == "Stock Status")
                        {
                            ownerForm29.PassValue1(id, nm);
                            ownerForm29.cmbFrmCode.Focus();
                            this.Close();
                        }
                        // This is a separate if, not an else. Since pos cannot equal both strings,
                        // at most one of the two sub-branches runs.
                        if (pos == "Stock Status On Sale Rate")
                        {
                            ownerForm43.PassValue1(id, nm);
                            ownerForm43.cmbFrmCode.Focus();
                            this.Close();
                        }
                    }
                    // The To end follows the same pos split as the From end. PassValue2 and
                    // cmbtoCode are used on whichever form pos selects.
                    if (this.Text == "To Item Help for Stock Status")
                    {
                        if (pos == "Stock Status")
                        {
                            ownerForm29.PassValue2(id, nm);
                            ownerForm29.cmbtoCode.Focus();
                            this.Close();
                        }
                        if (pos == "Stock Status On Sale Rate")
                        {
                            ownerForm43.PassValue2(id, nm);
                            ownerForm43.cmbtoCode.Focus();
                            this.Close();
                        }
                    }
                    // ownerForm30 takes the quantity-on-hand range: PassValue with cmbfrmcode,
                    // then PassValue1 with cmbtocode.
                    if (this.Text == "From Code Help for Quantity on Hand")
                    {
                        ownerForm30.PassValue(id, nm);
                        ownerForm30.cmbfrmcode.Focus();
                        this.Close();
                    }
                    if (this.Text == "To Code Help for Quantity on Hand")
                    {
                        ownerForm30.PassValue1(id, nm);
                        ownerForm30.cmbtocode.Focus();
                        this.Close();
                    }
                    // The Stock Item, Stock Ledger and Day Stock titles take their id/nm from the
                    // item-code copy list above.
                    if (this.Text == "From Code Help for Stock Item")
                    {
                        // ownerForm31 uses PassValue and PassValue1 for its From and To ends,
                        // focusing cmbfrmCode and cmbtoCode.
                        ownerForm31.PassValue(id, nm);
                        ownerForm31.cmbfrmCode.Focus();
                        this.Close();
                    }
                    if (this.Text == "To Code Help for Stock Item")
                    {
                        ownerForm31.PassValue1(id, nm);
                        ownerForm31.cmbtoCode.Focus();
                        this.Close();
                    }
                    // The stock register range on ownerForm32 focuses text boxes, txtFCode and
                    // txtTCode, rather than combo boxes.
                    if (this.Text == "From Code Help for Stock Register")
                    {
                        ownerForm32.PassValue(id, nm);
                        ownerForm32.txtFCode.Focus();
                        this.Close();
                    }
                    if (this.Text == "To Code Help for Stock Register")
                    {
                        ownerForm32.PassValue1(id, nm);
                        ownerForm32.txtTCode.Focus();
                        this.Close();
                    }
                    // The sale/purchase item range goes to ownerForm33, focusing cmbfrmitem and
                    // then cmbtoitem.
                    if (this.Text == "From Item Code Help For Sale/Purchase")
                    {
                        ownerForm33.PassValue(id, nm);
                        ownerForm33.cmbfrmitem.Focus();
                        this.Close();
                    }
                    if (this.Text == "To Item Code Help For Sale/Purchase")
                    {
                        ownerForm33.PassValue1(id, nm);
                        ownerForm33.cmbtoitem.Focus();
                        this.Close();
                    }
                    // ownerForm34 holds two ranges. Suppliers go through PassValue and PassValue1,
                    // and items through PassValue2 and PassValue3 in the two branches after these.
                    if (this.Text == "From Supplier Code Help For CheckList")
                    {
                        ownerForm34.PassValue(id, nm);
                        ownerForm34.txtfrmsupplier.Focus();
                        this.Close();
                    }
                    if (this.Text == "To Supplier Code Help For CheckList")
                    {
                        ownerForm34.PassValue1(id, nm);
                        ownerForm34.txttoSupplier.Focus();
                        this.Close();
                    }

                    if (this.Text == "From Item Code Help For CheckList")
                    {
                        ownerForm34.PassValue2(id, nm);
                        ownerForm34.txtfrmItem.Focus();
                        this.Close();
                    }
                    if (this.Text == "To Item Code Help For CheckList")
                    {
                        ownerForm34.PassValue3(id, nm);
                        ownerForm34.txttoItem.Focus();
                        this.Close();
                    }
                    // ownerForm35's supplier range uses PassValue1 and PassValue2, not PassValue.
                    // The ownerForm42 supplier-wise branches sit between its From and To titles,
                    // but the order does not matter because the titles differ.
                    if (this.Text == "Help on From Supplier Code")
                    {
                        ownerForm35.PassValue1(id, nm);
                        ownerForm35.txtFSCode.Focus();
                        this.Close();
                    }
                    // On ownerForm42 the supplier range uses PassValue1 and PassValue5, the two
                    // method numbers not taken by its item range.
                    if (this.Text == "Help on From Supplier Wise Code")
                    {
                        ownerForm42.PassValue1(id, nm);
                        ownerForm42.cmbFSupp.Focus();
                        this.Close();
                    }
                    if (this.Text == "Help on To Supplier Wise Code")
                    {
                        ownerForm42.PassValue5(id, nm);
                        ownerForm42.cmbTSupp.Focus();
                        this.Close();
                    }
                    if (this.Text == "Help on To Supplier Code")
                    {
                        ownerForm35.PassValue2(id, nm);
                        ownerForm35.txtTSCode.Focus();
                        this.Close();
                    }
                    // ownerForm36's item-wise ledger range focuses cmbFrmCode for the From end and
                    // cmbtoCode for the To end.
                    if (this.Text == "From Code Help for Item Wise Ledger")
                    {
                        ownerForm36.PassValue(id, nm);
                        ownerForm36.cmbFrmCode.Focus();
                        this.Close();
                    }
                    if (this.Text == "To Code Help for Item Wise Ledger")
                    {
                        ownerForm36.PassValue1(id, nm);
                        ownerForm36.cmbtoCode.Focus();
                        this.Close();
                    }
                    // ownerForm37 follows the same From and To pattern for stock status on a date.
                    if (this.Text == "From Code Help for Stock Status on Date")
                    {
                        ownerForm37.PassValue(id, nm);
                        ownerForm37.cmbFrmCode.Focus();
                        this.Close();
                    }
                    if (this.Text == "To Code Help for Stock Status on Date")
                    {
                        ownerForm37.PassValue1(id, nm);
                        ownerForm37.cmbtoCode.Focus();
                        this.Close();
                    }
                    // ownerForm38 takes a customer range: "For GC" goes to PassValue and
                    // cmbCustomer, "For ToGC" to PassValue1 and cmbToCust.
                    if (this.Text == "Cust Code Help For GC")
                    {
                        ownerForm38.PassValue(id, nm);
                        ownerForm38.cmbCustomer.Focus();
                        this.Close();
                    }
                    if (this.Text == "Cust Code Help For ToGC")
                    {
                        ownerForm38.PassValue1(id, nm);
                        ownerForm38.cmbToCust.Focus();
                        this.Close();
                    }
                    // ownerForm39 takes its item range through PassValue and PassValue1. Both
                    // branches focus cmbToItem.
                    if (this.Text == "From Item Help for Item Quantity")
                    {
                        ownerForm39.PassValue(id, nm);
                        ownerForm39.cmbToItem.Focus();
                        this.Close();
                    }
                    if (this.Text == "To Item Help for Item Quantity")
                    {
                        ownerForm39.PassValue1(id, nm);
                        ownerForm39.cmbToItem.Focus();
                        this.Close();
                    }
                    // ownerForm40's customer amount range uses PassValue with cmbFrmCust and
                    // PassValue1 with cmbToCust.
                    if (this.Text == "Cust Code Help For FCUSTAMT")
                    {
                        ownerForm40.PassValue(id, nm);
                        ownerForm40.cmbFrmCust.Focus();
                        this.Close();
                    }
                    if (this.Text == "Cust Code Help For TCUSTAMT")
                    {
                        ownerForm40.PassValue1(id, nm);
                        ownerForm40.cmbToCust.Focus();
                        this.Close();
                    }
                    if (this.Text == "Help Purchase From Item Code")
                    {
                        ownerForm47.PassValue(id, nm);
                        ownerForm47.cmbFICode.Focus();
                        this.Close();
                    }
                    if (this.Text == "Help Purchase To Item Code")
                    {
                        ownerForm47.PassValue1(id, nm);
                        ownerForm47.cmbTICode.Focus();
                        this.Close();
                    }
                    // The From end here also turns Owner back on before focusing, like the PODIS
                    // To-supplier branch, with the same null-owner outcome if no owner was set.
                    // The To end just below does not touch Owner.
                    if (this.Text == "Help RI From Item Code")
                    {
                        ownerForm48.PassValue(id, nm);
                        Owner.Enabled = true;
                        ownerForm48.cmbfrmItem.Focus();
                        this.Close();
                    }

                    if (this.Text == "Help RI To Item Code")
                    {
                        ownerForm48.PassValue1(id, nm);
                        ownerForm48.cmbtoItem.Focus();
                        this.Close();
                    }
                    // ownerForm60 takes its item range through PassValue and PassValue1, focusing
                    // cmbFrmCode and cmbToCode.
                    if (this.Text == "Help BH From Item Code")
                    {
                        ownerForm60.PassValue(id, nm);
                        ownerForm60.cmbFrmCode.Focus();
                        this.Close();
                    }
                    if (this.Text == "Help BH To Item Code")
                    {
                        ownerForm60.PassValue1(id, nm);
                        ownerForm60.cmbToCode.Focus();
                        this.Close();
                    }
                    // ownerForm49 takes two titles: SR CUST with id alone through PassValue, and
                    // SR Code with both values through PassValue1 and focus on txtCode.
                    if (this.Text == "SR CUST")
                    {
                        ownerForm49.PassValue(id);
                        ownerForm49.txtCustomer.Focus();
                        this.Close();
                    }
                    if (this.Text == "SR Code")
                    {
                        ownerForm49.PassValue1(id, nm);
                        ownerForm49.txtCode.Focus();
                        this.Close();
                    }
                    if (this.Text == "Help for From Item Code E")
                    {
                        ownerForm52.PassValue(id, nm);
                        ownerForm52.cmbFICode.Focus();
                        this.Close();
                    }
                    if (this.Text == "Help for To Item Code E")
                    {
                        ownerForm52.PassValue1(id, nm);
                        ownerForm52.cmbTICode.Focus();
                        this.Close();
                    }
                    if (this.Text == "Help Purchase From Item Code E")
                    {
                        ownerForm53.PassValue(id, nm);
                        ownerForm53.cmbFICode.Focus();
                        this.Close();
                    }
                    if (this.Text == "Help Purchase To Item Code E")
                    {
                        ownerForm53.PassValue1(id, nm);
                        ownerForm53.cmbTICode.Focus();
                        this.Close();
                    }
                    // The (E) supplier range on ownerForm54 uses PassValue1 and PassValue2, the
                    // same numbering as ownerForm35.
                    if (this.Text == "Help on From Supplier Code(E)")
                    {
                        ownerForm54.PassValue1(id, nm);
                        ownerForm54.txtFSCode.Focus();
                        this.Close();
                    }
                    if (this.Text == "Help on To Supplier Code(E)")
                    {
                        ownerForm54.PassValue2(id, nm);
                        ownerForm54.txtTSCode.Focus();
                        this.Close();
                    }
                    // ownerForm55 matches ownerForm42's numbering. The supplier range uses
                    // PassValue1 and PassValue5, and the item range uses PassValue2 and
                    // PassValue4.
                    if (this.Text == "Help on From Supplier Wise Code(E)")
                    {
                        ownerForm55.PassValue1(id, nm);
                        ownerForm55.cmbFSupp.Focus();
                        this.Close();
                    }
                    if (this.Text == "Help on To Supplier Wise Code(E)")
                    {
                        ownerForm55.PassValue5(id, nm);
                        ownerForm55.cmbTSupp.Focus();
                        this.Close();
                    }
                    if (this.Text == "Help on From Item Supplier Wise Code(E)")
                    {
                        ownerForm55.PassValue2(id, nm);
                        ownerForm55.txtFItem.Focus();
                        this.Close();
                    }

                    if (this.Text == "Help on To Item Supplier Wise Code(E)")
                    {
                        ownerForm55.PassValue4(id, nm);
                        ownerForm55.txtTItem.Focus();
                        this.Close();
                    }

                    // ownerForm56 takes its supplier sale range through PassValue1 and PassValue2,
                    // focusing cmbFSupp and cmbTSupp.
                    if (this.Text == "Help for From Supplier Sale")
                    {
                        ownerForm56.PassValue1(id, nm);
                        ownerForm56.cmbFSupp.Focus();
                        this.Close();
                    }

                    if (this.Text == "Help for To Supplier Sale")
                    {
                        ownerForm56.PassValue2(id, nm);
                        ownerForm56.cmbTSupp.Focus();
                        this.Close();
                    }



                    // The employee titles call differently named methods, PassEmpId, PassFrmEmpId
                    // and PassToEmpId, across ownerForm62, ownerForm63, ownerForm64 and
                    // ownerForm65. Each still receives the same id and nm pair.
                    if (this.Text == "Employee Id help for EM")
                    {
                        ownerForm62.PassEmpId(id, nm);
                        ownerForm62.cmbEMPID.Focus();
                        this.Close();
                    }
                    // The salary range on ownerForm63 focuses txtfrmEMP and txttoEMP.
                    if (this.Text == "Employee Id help for From EmpSalary")
                    {
                        ownerForm63.PassFrmEmpId(id, nm);
                        ownerForm63.txtfrmEMP.Focus();
                        this.Close();
                    }
                    if (this.Text == "Employee Id help for To EmpSalary")
                    {
                        ownerForm63.PassToEmpId(id, nm);
                        ownerForm63.txttoEMP.Focus();
                        this.Close();
                    }
                    // The attendance range on ownerForm64 focuses cmbFrmCode and cmbToCode.
                    if (this.Text == "Employee Id help for From EmpAtt")
                    {
                        ownerForm64.PassFrmEmpId(id, nm);
                        ownerForm64.cmbFrmCode.Focus();
                        this.Close();
                    }
                    if (this.Text == "Employee Id help for To EmpAtt")
                    {
                        ownerForm64.PassToEmpId(id, nm);
                        ownerForm64.cmbToCode.Focus();
                        this.Close();
                    }
                    if (this.Text == "Employee Id help for EmpAtt")
                    {
                        ownerForm65.PassEmpId(id, nm);
                        ownerForm65.txtEMPID.Focus();
                        this.Close();
                    }
                    // ownerForm66 takes the CWOE customer range through PassValue and PassValue1.
                    if (this.Text == "Help CWOE From Cust Code")
                    {
                        ownerForm66.PassValue(id, nm);
                        ownerForm66.txtFCUST.Focus();
                        this.Close();
                    }
                    if (this.Text == "Help CWOE To Cust Code")
                    {
                        ownerForm66.PassValue1(id, nm);
                        ownerForm66.txtTCUST.Focus();
                        this.Close();
                    }
                    // ownerForm67 takes two separate item fields: ICODE through PassValue with
                    // focus on txtICODE, and IMCODE through PassValue1 with focus on txtIMCODE.
                    if (this.Text == "ICODE HELP")
                    {
                        ownerForm67.PassValue(id, nm);
                        ownerForm67.txtICODE.Focus();
                        this.Close();
                    }
                    if (this.Text == "IMCODE HELP")
                    {
                        ownerForm67.PassValue1(id, nm);
                        ownerForm67.txtIMCODE.Focus();
                        this.Close();
                    }
                    // ownerForm68's CMISR range focuses txtFRMCODE and then txtTOCODE.
                    if (this.Text == "From Code Help for CMISR")
                    {
                        ownerForm68.PassValue(id, nm);
                        ownerForm68.txtFRMCODE.Focus();
                        this.Close();
                    }
                    if (this.Text == "To Code Help for CMISR")
                    {
                        ownerForm68.PassValue1(id, nm);
                        ownerForm68.txtTOCODE.Focus();
                        this.Close();
                    }
                    // ownerForm69's expired-item range focuses txtFrmItem and txtToItem.
                    if (this.Text == "Help Expired From Item Code")
                    {
                        ownerForm69.PassValue(id, nm);
                        ownerForm69.txtFrmItem.Focus();
                        this.Close();
                    }
                    if (this.Text == "Help Expired To Item Code")
                    {
                        ownerForm69.PassValue1(id, nm);
                        ownerForm69.txtToItem.Focus();
                        this.Close();
                    }
                    // The stock ledger range on ownerForm70 and the day stock range on ownerForm71
                    // both use PassValue and PassValue1 with txtFCode and txtTCode.
                    if (this.Text == "From Code Help for Stock Ledger")
                    {
                        ownerForm70.PassValue(id, nm);
                        ownerForm70.txtFCode.Focus();
                        this.Close();
                    }
                    if (this.Text == "To Code Help for Stock Ledger")
                    {
                        ownerForm70.PassValue1(id, nm);
                        ownerForm70.txtTCode.Focus();
                        this.Close();
                    }
                    if (this.Text == "From Code Help for Day Stock")
                    {
                        ownerForm71.PassValue(id, nm);
                        ownerForm71.txtFCode.Focus();
                        this.Close();
                    }
                    if (this.Text == "To Code Help for Day Stock")
                    {
                        ownerForm71.PassValue1(id, nm);
                        ownerForm71.txtTCode.Focus();
                        this.Close();
                    }
                    // ownerForm72 tells item from customer by method name, PassValueItem or
                    // PassValueCust, not by a number suffix.
                    if (this.Text == "Help CCBIR Item Code")
                    {
                        ownerForm72.PassValueItem(id, nm);
                        ownerForm72.txtItemCode.Focus();
                        this.Close();
                    }
                    if (this.Text == "Help CCBIR Cust Code")
                    {
                        ownerForm72.PassValueCust(id, nm);
                        ownerForm72.txtCustCode.Focus();
                        this.Close();
                    }
                    // ownerForm73's goods return supplier range uses PassValue1 and PassValue2,
                    // focusing txtFSCode and txtTSCode.
                    if (this.Text == "Help on From Goods Return Supplier Code")
                    {
                        ownerForm73.PassValue1(id, nm);
                        ownerForm73.txtFSCode.Focus();
                        this.Close();
                    }
                    if (this.Text == "Help on To Goods Return Supplier Code")
                    {
                        ownerForm73.PassValue2(id, nm);
                        ownerForm73.txtTSCode.Focus();
                        this.Close();
                    }
                }

            }
            catch (SqlException excep)
            {
                // An SqlException raised by any call in the try block ends the handler here
                // without rethrowing. If the failure came before a branch's Close, this window
                // stays open and the owner form may hold only part of the hand-off.
                excep.ToString();
            }
            catch (Exception ex)
            {
                // Every other exception lands here. That includes a NullReferenceException when
                // the ownerForm reference a branch uses, or Owner, is null. The handler returns
                // quietly, so the user sees nothing except the window staying open.
                ex.ToString();
            }
        }
    }
}
