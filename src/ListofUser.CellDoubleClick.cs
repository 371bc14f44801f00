/*
 * Turns a double-click in the list grid into a picked code and name, and hands them back to the
 * form that opened this list, chosen by the list's window title. The handler first copies cell1
 * and cell2 into id and nm when the title is in one of the known lookup groups. It then runs a
 * long chain of title tests: the matching test calls a pass method on one of the stored owner form
 * references, moves focus to a control on that form and closes the list. Two stock status titles
 * also read pos to choose between two owner forms. The grid event arguments are never read, so
 * cell1 and cell2 must already hold the chosen row's values when the double-click arrives.
 */
using System;
using System.Windows.Forms;

namespace POS
{
    public partial class ListofUser : Form
    {
        /// <summary>
        /// Runs for a double-click on any cell, header cells included. Because e is ignored, the
        /// row handed back is whatever cell1 and cell2 were last set to, and the title in Text
        /// alone decides which owner form receives it. No value is returned to the caller; results
        /// reach the owner only through its pass methods.
        /// </summary>
        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Every exception thrown while copying, passing or focusing is caught by the two
            // handlers at the end and discarded. A throw before Close, such as from an unassigned
            // owner reference or a failing pass method, therefore ends the handler with no message
            // and leaves this list open.
            try
            {
                // Customer code lookups take the first cell as the code (id) and the second as the
                // name (nm). When the title matches none of the copy groups in this handler, id
                // and nm keep whatever values they held before the double-click.
                if (Text == "Customer Profile" || Text == "Customer Profile help for Member Id" || Text == "Supplier Code Help for AR Settlement"
                || Text == "Customer Code Help for AR Settlement" || Text == "Customer Code for Bill Cancellation" || Text == "Customer Code help for Undo Bill" || Text == "From Customer Help" || Text == "To Customer Help"
                || Text == "Customer Ledger Help" || Text == "Cust Code Help For GC" || Text == "Cust Code Help For ToGC" || Text == "Help CCBIR Cust Code" || Text == "Cust Code Help For FCUSTAMT" || Text == "Cust Code Help For TCUSTAMT")
                {
                    id = cell1;
                    nm = cell2;
                }
                // Billing, party ledger, bill modify, bill operation, reference number, sale
                // return and CWOE customer lookups copy the same two cells. All the copy groups
                // perform the same assignment, so adding a new lookup title means listing it in
                // one of them and also adding its own dispatch test below.
                if (Text == "POS Billing" || Text == "PARTY LEDGER HELP" || Text == "Customer Code for Bill Modify" || Text == "Customer Code for Bill Operation" || Text == "Help for Reference No"
                    || Text == "SR CUST" || Text == "Help CWOE From Cust Code" || Text == "Help CWOE To Cust Code")
                {
                    id = cell1;
                    nm = cell2;
                }
                // Order booking and trainer lookups also read the code from cell1 and the name
                // from cell2.
                if (Text == "Order Booking" || Text == "Trainer in Customer Profile")
                {
                    id = cell1;
                    nm = cell2;
                }
                // Item code lookups. For example, with Text "Help for To Item Code", cell1 "I001"
                // and cell2 "Soap", this group sets id to "I001" and nm to "Soap". The test for
                // that title further down then calls ownerForm20.PassValue1("I001", "Soap"),
                // focuses cmbTICode and closes the list.
                if (Text == "Code" || Text == "Item Code" || Text == "Item Code Help" || Text == "Help on From Item Supplier Wise Code" || Text == "Help on To Item Supplier Wise Code"
                    || Text == "Help on From Item Purchase Entry Code" || Text == "Help on To Item Purchase Entry Code"
                    || Text == "Help on From Item Supplier Wise Code(E)" || Text == "Help on To Item Supplier Wise Code(E)"
                    || Text == "Item Code Help Combo" || Text == "Help on Settlement Mode" || Text == "Item Code for Bill Modify"
                    || Text == "Item Code for Bill Refund" || Text == "Help for Change Item Code"
                    || Text == "Help for From Item" || Text == "Help for To Item"
                    || Text == "Help for Physical Stock" || Text == "Help for MRN"
                    || Text == "Help for Gate Entry" || Text == "Help for Wastage"
                    || Text == "Help for Return" || Text == "Help for From Item Code" || Text == "Help for To Item Code"
                    || Text == "Help for From Item Code CM" || Text == "Help for To Item Code CM"
                    || Text == "Help for From Item Code E" || Text == "Help for To Item Code E"
                    || Text == "Help Purchase From Item Code" || Text == "Help Purchase To Item Code"
                    || Text == "Help Purchase From Item Code E" || Text == "Help Purchase To Item Code E"
                    || Text == "Help RI From Item Code" || Text == "Help RI To Item Code"
                    || Text == "Help BH From Item Code" || Text == "Help BH To Item Code"
                    || Text == "Help CCBIR Item Code"
                    || Text == "Help for Bar Printing"
                    || Text == "Help for Transfer Internal"
                    || Text == "Help for Transfer Receipt"
                    || Text == "Help for Transfer Issue"
                    || Text == "Item Help for Purchase Order"
                    || Text == "From Item Help for PODIS" || Text == "To Item Help for PODIS"
                    || Text == "Item Help for Purchase Entry" || Text == "Item Help for Purchase Non Entry"
                    || Text == "From Item Help for Stock Status" || Text == "To Item Help for Stock Status"
                    || Text == "From Code Help for Quantity on Hand" || Text == "To Code Help for Quantity on Hand"
                    || Text == "From Code Help for CMISR" || Text == "To Code Help for CMISR"
                    || Text == "From Code Help for Stock Item" || Text == "To Code Help for Stock Item"
                    || Text == "From Code Help for Stock Ledger" || Text == "To Code Help for Stock Ledger"
                    || Text == "From Code Help for Day Stock" || Text == "To Code Help for Day Stock"
                    || Text == "From Code Help for Stock Register" || Text == "To Code Help for Stock Register"
                    || Text == "From Item Code Help For Sale/Purchase" || Text == "To Item Code Help For Sale/Purchase"
                    || Text == "From Item Code Help For CheckList" || Text == "To Item Code Help For CheckList"
                    || Text == "From Code Help for Item Wise Ledger" || Text == "To Code Help for Item Wise Ledger"
                    || Text == "From Code Help for Stock Status on Date" || Text == "To Code Help for Stock Status on Date"
                    || Text == "From Item Help for Item Quantity" || Text == "To Item Help for Item Quantity"
                    || Text == "SR Code" || Text == "ICODE HELP" || Text == "IMCODE HELP"
                    || Text == "Help Expired From Item Code" || Text == "Help Expired To Item Code")
                {
                    id = cell1;
                    nm = cell2;
                }
                // Category, unit of measure and supplier lookups, including the from/to supplier
                // ranges used by reports, copy the same two cells.
                if (Text == "Category" || Text == "Help on Category Code" || Text == "Help on UOM Code" || Text == "Help for Category Code"
                    || Text == "Help on Supplier Code" || Text == "Supplier Code on Item Master" || Text == "Help for Supplier" || Text == "Supplier Help for Purchase Order"
                    || Text == "Supplier Help for Acknowledge" || Text == "From Supplier Help for PODIS" || Text == "To Supplier Help for PODIS" || Text == "Supplier Help for Purchase Entry"
                    || Text == "Supplier Help for Purchase Non Entry" || Text == "From Supplier Code Help For CheckList"
                    || Text == "To Supplier Code Help For CheckList" || Text == "Help on From Supplier Code"
                    || Text == "Help on To Supplier Code"
                    || Text == "Help on From Supplier Code(E)"
                    || Text == "Help on To Supplier Code(E)"
                    || Text == "Help on From Goods Return Supplier Code"
                    || Text == "Help on To Goods Return Supplier Code"
                    || Text == "Help on From Supplier Wise Code" || Text == "Help on To Supplier Wise Code"
                    || Text == "Help for From Supplier Sale" || Text == "Help for To Supplier Sale"
                    || Text == "Help on From Supplier Wise Code(E)" || Text == "Help on To Supplier Wise Code(E)")
                {
                    id = cell1;
                    nm = cell2;
                }
                // Employee lookups, plus the receiver field on internal transfer, take the
                // employee code and name from the two cells.
                if (Text == "Help for Employee" || Text == "Employee Id help for EM"
                    || Text == "Employee Id help for From EmpSalary" || Text == "Employee Id help for To EmpSalary"
                    || Text == "Employee Id help for From EmpAtt" || Text == "Employee Id help for To EmpAtt" || Text == "Employee Id help for EmpAtt"
                    || Text == "Employee Help for Purchase Order" || Text == "Employee Help for Acknowledge"
                    || Text == "Employee Help for Purchase Entry" || Text == "Employee Help for Purchase Non Entry"
                    || Text == "Received Help for Transfer Internal")
                {
                    id = cell1;
                    nm = cell2;
                }
                // Each reference number lookup for transfers, purchases, wastage and purchase
                // orders has its own test, but every one of them copies the same two cells as the
                // groups above.
                if (Text == "Help Ref No for Transfer Issue")
                {
                    id = cell1;
                    nm = cell2;
                }
                if (Text == "Help Ref No for Transfer Receipt")
                {
                    id = cell1;
                    nm = cell2;
                }
                if (Text == "Reference No Help for Transfer Internal")
                {
                    id = cell1;
                    nm = cell2;
                }
                if (Text == "Reference No Help for Purchase Entry" || Text == "Reference No Help for Barcode")
                {
                    id = cell1;
                    nm = cell2;
                }
                if (Text == "Reference No Help for Purchase Entry Report")
                {
                    id = cell1;
                    nm = cell2;
                }
                if (Text == "Reference No Help for Purchase Non Entry")
                {
                    id = cell1;
                    nm = cell2;
                }
                if (Text == "Reference No Help for Wastage")
                {
                    id = cell1;
                    nm = cell2;
                }
                if (Text == "Reference No Help for Purchase Order" || Text == "Reference No Help for Purchase Order in Purchase Entry")
                {
                    id = cell1;
                    nm = cell2;
                }
                // Return reference and acknowledgement lookups. The acknowledgement invoice titles
                // are copied here and, further down, go to the same owner calls as the supplier
                // acknowledgement titles.
                if (Text == "Reference No Help for Return" || Text == "Help for Acknowledge" || Text == "From Invoice Help for Acknowledge"
                    || Text == "To Invoice Help for Acknowledge" || Text == "From Supplier Help for Acknowledge" || Text == "To Supplier Help for Acknowledge")
                {
                    id = cell1;
                    nm = cell2;
                }
                // From here each test matches one title and sends the picked values to the form
                // that opened this list. The dispatch titles all differ, so at most one branch
                // hands values over. There is no return after Close, so execution still runs
                // through the remaining tests, which fail on the unchanged title.
                if (Text == "Customer Profile")
                {
                    // The customer profile owner receives only the code here; nm was set above but
                    // is not sent for this title.
                    ownerForm.PassValue(id);
                    ownerForm.cmbCustCode.Focus();
                    Close();
                }
                if (Text == "Customer Profile help for Member Id")
                {
                    // The same profile owner also opens this list for member ids and trainers. It
                    // tells the results apart only by which pass method is called, so each title
                    // must stay paired with its own method.
                    ownerForm.PassMemCode(id, nm);
                    ownerForm.txtMEMCODE.Focus();
                    Close();
                }
                // Billing passes the code alone through ownerForm1.PassValue. The item lookup
                // titled "Code" further down goes to the same billing owner through PassValue1
                // with both code and name.
                if (Text == "POS Billing")
                {
                    ownerForm1.PassValue(id);
                    ownerForm1.txtCode.Focus();
                    Close();
                }
                // The party ledger owner receives code and name together and takes focus on its
                // party box.
                if (Text == "PARTY LEDGER HELP")
                {
                    ownerForm50.PassValue(id, nm);
                    ownerForm50.txtPARTY.Focus();
                    Close();
                }
                // Bill modify uses ownerForm9 for both its customer lookup here and its item
                // lookup further down, with PassValue for the customer and PassValue1 for the
                // item.
                if (Text == "Customer Code for Bill Modify")
                {
                    ownerForm9.PassValue(id);
                    ownerForm9.txtCode.Focus();
                    Close();
                }
                // Order booking passes the customer code alone. Its item lookup, titled "Item
                // Code", uses PassValue1 on the same owner.
                if (Text == "Order Booking")
                {
                    ownerForm2.PassValue(id);
                    ownerForm2.txtCode.Focus();
                    Close();
                }
                // The trainer pick reuses the customer profile owner through PassValue2, passing
                // only the code.
                if (Text == "Trainer in Customer Profile")
                {
                    ownerForm.PassValue2(id);
                    ownerForm.txtTCODE.Focus();
                    Close();
                }
                // Unlike most branches, this one focuses no control on the owner before closing.
                if (Text == "Code")
                {
                    ownerForm1.PassValue1(id, nm);
                    Close();
                }
                if (Text == "Help for Change Item Code")
                {
                    ownerForm12.PassValue(id, nm);
                    ownerForm12.cmbICode.Focus();
                    Close();
                }
                // After an item is picked for order booking, focus moves to numericUpDown3 instead
                // of returning to the code box.
                if (Text == "Item Code")
                {
                    ownerForm2.PassValue1(id, nm);
                    ownerForm2.numericUpDown3.Focus();
                    Close();
                }
                // Bill modify item picks also move focus to numericUpDown3 on their owner after
                // the code and name are passed.
                if (Text == "Item Code for Bill Modify")
                {
                    ownerForm9.PassValue1(id, nm);
                    ownerForm9.numericUpDown3.Focus();
                    Close();
                }
                // The item master owner ownerForm3 serves three titles here and below: item code
                // through PassValue2, category through PassValue1 and supplier through PassValue3.
                if (Text == "Item Code Help")
                {
                    ownerForm3.PassValue2(id, nm);
                    ownerForm3.txtICode.Focus();
                    Close();
                }
                // ownerForm42 receives four supplier-wise values, chosen by title: the from item
                // (PassValue2), to item (PassValue4), from supplier (PassValue1) and to supplier
                // (PassValue5).
                if (Text == "Help on From Item Supplier Wise Code")
                {
                    ownerForm42.PassValue2(id, nm);
                    ownerForm42.txtFItem.Focus();
                    Close();
                }
                if (Text == "Help on To Item Supplier Wise Code")
                {
                    ownerForm42.PassValue4(id, nm);
                    ownerForm42.txtFItem.Focus();
                    Close();
                }
                // The purchase entry item range owner gets the from item through PassValue1 and
                // the to item through PassValue2, each with focus on the matching combo.
                if (Text == "Help on From Item Purchase Entry Code")
                {
                    ownerForm61.PassValue1(id, nm);
                    ownerForm61.cmbFrmItem.Focus();
                    Close();
                }
                if (Text == "Help on To Item Purchase Entry Code")
                {
                    ownerForm61.PassValue2(id, nm);
                    ownerForm61.cmbToItem.Focus();
                    Close();
                }
                // The combo lookup passes code and name to ownerForm4 and focuses cmbCCode.
                if (Text == "Item Code Help Combo")
                {
                    ownerForm4.PassValue(id, nm);
                    ownerForm4.cmbCCode.Focus();
                    Close();
                }
                if (Text == "Category")
                {
                    ownerForm3.PassValue1(id, nm);
                    ownerForm3.cmbICategory.Focus();
                    Close();
                }
                // The settlement mode lookup is listed with the item titles in the copy step
                // above, but it is sent to its own owner, ownerForm5.
                if (Text == "Help on Settlement Mode")
                {
                    ownerForm5.PassValue(id, nm);
                    ownerForm5.txtSCode.Focus();
                    Close();
                }
                if (Text == "Help on Category Code")
                {
                    ownerForm6.PassValue(id, nm);
                    ownerForm6.txtCode.Focus();
                    Close();
                }
                if (Text == "Help on UOM Code")
                {
                    ownerForm7.PassValue(id, nm);
                    ownerForm7.cmbUOMCode.Focus();
                    Close();
                }
                // ownerForm8 takes the category through PassValue and the supplier through
                // PassValue1, with focus on the matching field.
                if (Text == "Help for Category Code")
                {
                    ownerForm8.PassValue(id, nm);
                    ownerForm8.txtItemCategory.Focus();
                    Close();
                }
                if (Text == "Help on Supplier Code")
                {
                    ownerForm8.PassValue1(id, nm);
                    ownerForm8.cmbSCode.Focus();
                    Close();
                }
                if (Text == "Supplier Code on Item Master")
                {
                    ownerForm3.PassValue3(id, nm);
                    ownerForm3.txtSUPPCODE.Focus();
                    Close();
                }
                // The bill operation owner ownerForm10 takes three customer lookups, told apart by
                // method: PassValue, PassValue1 for cancellation and PassCustCode for undo.
                if (Text == "Customer Code for Bill Operation")
                {
                    ownerForm10.PassValue(id, nm);
                    ownerForm10.cmbCCode.Focus();
                    Close();
                }
                if (Text == "Customer Code for Bill Cancellation")
                {
                    ownerForm10.PassValue1(id, nm);
                    ownerForm10.txtBCId.Focus();
                    Close();
                }
                // The undo bill branch focuses nothing on the owner before closing.
                if (Text == "Customer Code help for Undo Bill")
                {
                    ownerForm10.PassCustCode(id, nm);
                    Close();
                }
                if (Text == "Item Code for Bill Refund")
                {
                    ownerForm11.PassValue(id, nm);
                    ownerForm11.txtCode.Focus();
                    Close();
                }
                if (Text == "Help for Reference No")
                {
                    ownerForm13.PassValue(id, nm);
                    ownerForm13.txtRefNo.Focus();
                    Close();
                }
                // The AR settlement owner ownerForm14 takes a supplier through PassValue and a
                // customer through PassValue1.
                if (Text == "Supplier Code Help for AR Settlement")
                {
                    ownerForm14.PassValue(id, nm);
                    ownerForm14.txtSCode.Focus();
                    Close();
                }
                if (Text == "Customer Code Help for AR Settlement")
                {
                    ownerForm14.PassValue1(id, nm);
                    ownerForm14.txtCCode.Focus();
                    Close();
                }
                // From/to range lookups follow one pattern: the "From" title calls PassValue, the
                // "To" title calls PassValue1 on the same owner, and focus goes to the matching
                // range box.
                if (Text == "Help for From Item Code")
                {
                    ownerForm20.PassValue(id, nm);
                    ownerForm20.cmbFICode.Focus();
                    Close();
                }
                if (Text == "Help for To Item Code")
                {
                    ownerForm20.PassValue1(id, nm);
                    ownerForm20.cmbTICode.Focus();
                    Close();
                }
                if (Text == "Help for From Item Code CM")
                {
                    ownerForm59.PassValue(id, nm);
                    ownerForm59.cmbFICode.Focus();
                    Close();
                }
                if (Text == "Help for To Item Code CM")
                {
                    ownerForm59.PassValue1(id, nm);
                    ownerForm59.cmbTICode.Focus();
                    Close();
                }
                if (Text == "Help for Physical Stock")
                {
                    ownerForm15.PassValue(id, nm);
                    ownerForm15.txtCode.Focus();
                    Close();
                }
                // The wastage owner ownerForm18 receives item picks (PassValue), employee picks
                // (PassValue1) and reference numbers (PassValue2), chosen by title.
                if (Text == "Help for Wastage")
                {
                    ownerForm18.PassValue(id, nm);
                    ownerForm18.txtMRP.Focus();
                    Close();
                }
                if (Text == "Reference No Help for Wastage")
                {
                    ownerForm18.PassValue2(id, nm);
                    ownerForm18.txtRefNo.Focus();
                    Close();
                }
                // The return owner ownerForm19 likewise takes item, supplier and reference number
                // picks through PassValue, PassValue1 and PassValue2.
                if (Text == "Help for Return")
                {
                    ownerForm19.PassValue(id, nm);
                    ownerForm19.txtMRP.Focus();
                    Close();
                }
                if (Text == "Help for Employee")
                {
                    ownerForm18.PassValue1(id, nm);
                    ownerForm18.cmbECode.Focus();
                    Close();
                }
                if (Text == "Help for Supplier")
                {
                    ownerForm19.PassValue1(id, nm);
                    ownerForm19.cmbSCode.Focus();
                    Close();
                }
                if (Text == "Reference No Help for Return")
                {
                    ownerForm19.PassValue2(id, nm);
                    ownerForm19.txtRefNo.Focus();
                    Close();
                }
                // The acknowledgement entry owner ownerForm57 takes the acknowledgement number
                // through PassValue3; its supplier and receiver lookups further down use PassValue
                // and PassValue1.
                if (Text == "Help for Acknowledge")
                {
                    ownerForm57.PassValue3(id, nm);
                    ownerForm57.cmbACKNOWLEDGENO.Focus();
                    Close();
                }
                // ownerForm58 receives both the supplier titles and the invoice titles through the
                // same two methods, so an invoice pick fills the same from/to boxes as a supplier
                // pick.
                if (Text == "From Supplier Help for Acknowledge")
                {
                    ownerForm58.PassValue(id, nm);
                    ownerForm58.txtFSUPPLIER.Focus();
                    Close();
                }
                if (Text == "To Supplier Help for Acknowledge")
                {
                    ownerForm58.PassValue1(id, nm);
                    ownerForm58.txtTSUPPLIER.Focus();
                    Close();
                }
                if (Text == "From Invoice Help for Acknowledge")
                {
                    ownerForm58.PassValue(id, nm);
                    ownerForm58.txtFSUPPLIER.Focus();
                    Close();
                }
                if (Text == "To Invoice Help for Acknowledge")
                {
                    ownerForm58.PassValue1(id, nm);
                    ownerForm58.txtTSUPPLIER.Focus();
                    Close();
                }
                // The bar printing owner ownerForm21 also receives purchase reference numbers,
                // through PassValue3 with focus on textBox2.
                if (Text == "Help for Bar Printing")
                {
                    ownerForm21.PassValue(id, nm);
                    ownerForm21.textBox1.Focus();
                    Close();
                }
                // The internal transfer owner ownerForm22 receives the item (PassValue), the
                // receiver (PassValue1) and the reference number (PassValue2).
                if (Text == "Help for Transfer Internal")
                {
                    ownerForm22.PassValue(id, nm);
                    ownerForm22.txtICode.Focus();
                    Close();
                }
                if (Text == "Received Help for Transfer Internal")
                {
                    ownerForm22.PassValue1(id, nm);
                    ownerForm22.txtReceived.Focus();
                    Close();
                }
                if (Text == "Reference No Help for Transfer Internal")
                {
                    ownerForm22.PassValue2(id, nm);
                    ownerForm22.txtRefNo.Focus();
                    Close();
                }
                // The transfer receipt owner takes the item through PassValue and the reference
                // number through PassValue1.
                if (Text == "Help for Transfer Receipt")
                {
                    ownerForm23.PassValue(id, nm);
                    ownerForm23.txtICode.Focus();
                    Close();
                }
                if (Text == "Help Ref No for Transfer Receipt")
                {
                    ownerForm23.PassValue1(id, nm);
                    ownerForm23.txtRefNo.Focus();
                    Close();
                }
                // Transfer issue item picks move focus to numericUpDown1 instead of a code box.
                if (Text == "Help for Transfer Issue")
                {
                    ownerForm24.PassValue(id, nm);
                    ownerForm24.numericUpDown1.Focus();
                    Close();
                }
                if (Text == "Help Ref No for Transfer Issue")
                {
                    ownerForm24.PassValue1(id, nm);
                    ownerForm24.txtRefNo.Focus();
                    Close();
                }
                if (Text == "From Customer Help")
                {
                    ownerForm25.PassValue(id, nm);
                    ownerForm25.txtFCust.Focus();
                    Close();
                }
                if (Text == "To Customer Help")
                {
                    ownerForm25.PassValue1(id, nm);
                    ownerForm25.txtTCust.Focus();
                    Close();
                }
                if (Text == "Customer Ledger Help")
                {
                    ownerForm26.PassValue(id, nm);
                    ownerForm26.txtCustCode.Focus();
                    Close();
                }
                // The purchase order owner ownerForm27 takes supplier, employee, item and
                // reference number through PassValue, PassValue1, PassValue2 and PassValue3.
                if (Text == "Supplier Help for Purchase Order")
                {
                    ownerForm27.PassValue(id, nm);
                    ownerForm27.txtSupplier.Focus();
                    Close();
                }
                if (Text == "Supplier Help for Acknowledge")
                {
                    ownerForm57.PassValue(id, nm);
                    ownerForm57.txtSUPPCODE.Focus();
                    Close();
                }
                if (Text == "Employee Help for Acknowledge")
                {
                    ownerForm57.PassValue1(id, nm);
                    ownerForm57.txtRECEIVEDBY.Focus();
                    Close();
                }
                // The PODIS report owner ownerForm51 takes from/to supplier through
                // PassValue/PassValue1 and from/to item through PassValue2/PassValue3.
                if (Text == "From Supplier Help for PODIS")
                {
                    ownerForm51.PassValue(id, nm);
                    ownerForm51.txtFSUPP.Focus();
                    Close();
                }
                if (Text == "To Supplier Help for PODIS")
                {
                    ownerForm51.PassValue1(id, nm);
                    ownerForm51.txtTSUPP.Focus();
                    Close();
                }
                if (Text == "Employee Help for Purchase Order")
                {
                    ownerForm27.PassValue1(id, nm);
                    ownerForm27.txtEmpCode.Focus();
                    Close();
                }
                if (Text == "Item Help for Purchase Order")
                {
                    ownerForm27.PassValue2(id, nm);
                    ownerForm27.txtMRP.Focus();
                    Close();
                }
                if (Text == "From Item Help for PODIS")
                {
                    ownerForm51.PassValue2(id, nm);
                    ownerForm51.txtFITEM.Focus();
                    Close();
                }
                if (Text == "To Item Help for PODIS")
                {
                    ownerForm51.PassValue3(id, nm);
                    ownerForm51.txtTITEM.Focus();
                    Close();
                }
                if (Text == "Reference No Help for Purchase Order")
                {
                    ownerForm27.PassValue3(id, nm);
                    ownerForm27.txtRefNo.Focus();
                    Close();
                }
                // A purchase order reference picked while on purchase entry goes to
                // ownerForm28.PassValue4, not to the purchase order owner.
                if (Text == "Reference No Help for Purchase Order in Purchase Entry")
                {
                    ownerForm28.PassValue4(id, nm);
                    ownerForm28.txtPONO.Focus();
                    Close();
                }
                // The purchase entry owner ownerForm28 takes supplier, item and its own reference
                // number through PassValue, PassValue2 and PassValue3.
                if (Text == "Supplier Help for Purchase Entry")
                {
                    ownerForm28.PassValue(id, nm);
                    ownerForm28.txtSupCode.Focus();
                    Close();
                }
                // The purchase non entry owner ownerForm44 uses the same numbering as purchase
                // entry, but after an item pick it focuses txtRate rather than txtMRP.
                if (Text == "Supplier Help for Purchase Non Entry")
                {
                    ownerForm44.PassValue(id, nm);
                    ownerForm44.txtSupCode.Focus();
                    Close();
                }
                if (Text == "Item Help for Purchase Entry")
                {
                    ownerForm28.PassValue2(id, nm);
                    ownerForm28.txtMRP.Focus();
                    Close();
                }
                if (Text == "Item Help for Purchase Non Entry")
                {
                    ownerForm44.PassValue2(id, nm);
                    ownerForm44.txtRate.Focus();
                    Close();
                }
                if (Text == "Reference No Help for Purchase Entry")
                {
                    ownerForm28.PassValue3(id, nm);
                    ownerForm28.txtRefNo.Focus();
                    Close();
                }
                if (Text == "Reference No Help for Barcode")
                {
                    ownerForm21.PassValue3(id, nm);
                    ownerForm21.textBox2.Focus();
                    Close();
                }
                // A purchase entry report reference goes to ownerForm46 and focuses its reference
                // combo.
                if (Text == "Reference No Help for Purchase Entry Report")
                {
                    ownerForm46.PassValue3(id, nm);
                    ownerForm46.cmbRefNo.Focus();
                    Close();
                }
                if (Text == "Reference No Help for Purchase Non Entry")
                {
                    ownerForm44.PassValue3(id, nm);
                    ownerForm44.txtRefNo.Focus();
                    Close();
                }
                // Here pos, not the title, chooses the owner: "Stock Status" sends to ownerForm29
                // and "Stock Status On Sale Rate" to ownerForm43, with the same method and control
                // names on both. If pos matches neither, nothing is passed and the list stays
                // open.
                if (Text == "From Item Help for Stock Status")
                {
                    if (pos == "Stock Status")
                    {
                        ownerForm29.PassValue1(id, nm);
                        ownerForm29.cmbFrmCode.Focus();
                        Close();
                    }
                    if (pos == "Stock Status On Sale Rate")
                    {
                        ownerForm43.PassValue1(id, nm);
                        ownerForm43.cmbFrmCode.Focus();
                        Close();
                    }
                }
                // Same choice by pos for the to-item end of the range, using PassValue2.
                if (Text == "To Item Help for Stock Status")
                {
                    if (pos == "Stock Status")
                    {
                        ownerForm29.PassValue2(id, nm);
                        ownerForm29.cmbtoCode.Focus();
                        Close();
                    }
                    if (pos == "Stock Status On Sale Rate")
                    {
                        ownerForm43.PassValue2(id, nm);
                        ownerForm43.cmbtoCode.Focus();
                        Close();
                    }
                }
                // From here to the employee lookups, most report ranges repeat the pattern with
                // PassValue for the from end and PassValue1 for the to end on one owner form.
                if (Text == "From Code Help for Quantity on Hand")
                {
                    ownerForm30.PassValue(id, nm);
                    ownerForm30.cmbfrmcode.Focus();
                    Close();
                }
                if (Text == "To Code Help for Quantity on Hand")
                {
                    ownerForm30.PassValue1(id, nm);
                    ownerForm30.cmbtocode.Focus();
                    Close();
                }
                if (Text == "From Code Help for Stock Item")
                {
                    ownerForm31.PassValue(id, nm);
                    ownerForm31.cmbfrmCode.Focus();
                    Close();
                }
                if (Text == "To Code Help for Stock Item")
                {
                    ownerForm31.PassValue1(id, nm);
                    ownerForm31.cmbtoCode.Focus();
                    Close();
                }
                if (Text == "From Code Help for Stock Register")
                {
                    ownerForm32.PassValue(id, nm);
                    ownerForm32.txtFCode.Focus();
                    Close();
                }
                if (Text == "To Code Help for Stock Register")
                {
                    ownerForm32.PassValue1(id, nm);
                    ownerForm32.txtTCode.Focus();
                    Close();
                }
                if (Text == "From Item Code Help For Sale/Purchase")
                {
                    ownerForm33.PassValue(id, nm);
                    ownerForm33.cmbfrmitem.Focus();
                    Close();
                }
                if (Text == "To Item Code Help For Sale/Purchase")
                {
                    ownerForm33.PassValue1(id, nm);
                    ownerForm33.cmbtoitem.Focus();
                    Close();
                }
                // The checklist owner ownerForm34 takes four range ends: suppliers through
                // PassValue/PassValue1 and items through PassValue2/PassValue3.
                if (Text == "From Supplier Code Help For CheckList")
                {
                    ownerForm34.PassValue(id, nm);
                    ownerForm34.txtfrmsupplier.Focus();
                    Close();
                }
                if (Text == "To Supplier Code Help For CheckList")
                {
                    ownerForm34.PassValue1(id, nm);
                    ownerForm34.txttoSupplier.Focus();
                    Close();
                }
                if (Text == "From Item Code Help For CheckList")
                {
                    ownerForm34.PassValue2(id, nm);
                    ownerForm34.txtfrmItem.Focus();
                    Close();
                }
                if (Text == "To Item Code Help For CheckList")
                {
                    ownerForm34.PassValue3(id, nm);
                    ownerForm34.txttoItem.Focus();
                    Close();
                }
                // The supplier range owner ownerForm35 numbers its methods PassValue1 for from and
                // PassValue2 for to, unlike the PassValue/PassValue1 pairs elsewhere.
                if (Text == "Help on From Supplier Code")
                {
                    ownerForm35.PassValue1(id, nm);
                    ownerForm35.txtFSCode.Focus();
                    Close();
                }
                if (Text == "Help on From Supplier Wise Code")
                {
                    ownerForm42.PassValue1(id, nm);
                    ownerForm42.cmbFSupp.Focus();
                    Close();
                }
                if (Text == "Help on To Supplier Wise Code")
                {
                    ownerForm42.PassValue5(id, nm);
                    ownerForm42.cmbTSupp.Focus();
                    Close();
                }
                if (Text == "Help on To Supplier Code")
                {
                    ownerForm35.PassValue2(id, nm);
                    ownerForm35.txtTSCode.Focus();
                    Close();
                }
                if (Text == "From Code Help for Item Wise Ledger")
                {
                    ownerForm36.PassValue(id, nm);
                    ownerForm36.cmbFrmCode.Focus();
                    Close();
                }
                if (Text == "To Code Help for Item Wise Ledger")
                {
                    ownerForm36.PassValue1(id, nm);
                    ownerForm36.cmbtoCode.Focus();
                    Close();
                }
                if (Text == "From Code Help for Stock Status on Date")
                {
                    ownerForm37.PassValue(id, nm);
                    ownerForm37.cmbFrmCode.Focus();
                    Close();
                }
                if (Text == "To Code Help for Stock Status on Date")
                {
                    ownerForm37.PassValue1(id, nm);
                    ownerForm37.cmbtoCode.Focus();
                    Close();
                }
                // The GC owner ownerForm38 takes the from customer through PassValue and the to
                // customer through PassValue1.
                if (Text == "Cust Code Help For GC")
                {
                    ownerForm38.PassValue(id, nm);
                    ownerForm38.cmbCustomer.Focus();
                    Close();
                }
                if (Text == "Cust Code Help For ToGC")
                {
                    ownerForm38.PassValue1(id, nm);
                    ownerForm38.cmbToCust.Focus();
                    Close();
                }
                if (Text == "From Item Help for Item Quantity")
                {
                    ownerForm39.PassValue(id, nm);
                    ownerForm39.cmbToItem.Focus();
                    Close();
                }
                if (Text == "To Item Help for Item Quantity")
                {
                    ownerForm39.PassValue1(id, nm);
                    ownerForm39.cmbToItem.Focus();
                    Close();
                }
                // The customer amount report owner ownerForm40 takes the from and to customers
                // through PassValue and PassValue1.
                if (Text == "Cust Code Help For FCUSTAMT")
                {
                    ownerForm40.PassValue(id, nm);
                    ownerForm40.cmbFrmCust.Focus();
                    Close();
                }
                if (Text == "Cust Code Help For TCUSTAMT")
                {
                    ownerForm40.PassValue1(id, nm);
                    ownerForm40.cmbToCust.Focus();
                    Close();
                }
                if (Text == "Help Purchase From Item Code")
                {
                    ownerForm47.PassValue(id, nm);
                    ownerForm47.cmbFICode.Focus();
                    Close();
                }
                if (Text == "Help Purchase To Item Code")
                {
                    ownerForm47.PassValue1(id, nm);
                    ownerForm47.cmbTICode.Focus();
                    Close();
                }
                if (Text == "Help RI From Item Code")
                {
                    ownerForm48.PassValue(id, nm);
                    ownerForm48.cmbfrmItem.Focus();
                    Close();
                }
                if (Text == "Help RI To Item Code")
                {
                    ownerForm48.PassValue1(id, nm);
                    ownerForm48.cmbtoItem.Focus();
                    Close();
                }
                if (Text == "Help BH From Item Code")
                {
                    ownerForm60.PassValue(id, nm);
                    ownerForm60.cmbFrmCode.Focus();
                    Close();
                }
                if (Text == "Help BH To Item Code")
                {
                    ownerForm60.PassValue1(id, nm);
                    ownerForm60.cmbToCode.Focus();
                    Close();
                }
                // Only this branch touches Owner: it re-enables the owning form before focusing
                // txtCustomer, because Focus on a control in a disabled form does not take effect.
                // If Owner is null, the resulting exception is swallowed and the list stays open.
                if (Text == "SR CUST")
                {
                    SALERETURN SR = new SALERETURN();
                    ownerForm49.PassValue(id);
                    Owner.Enabled = true;
                    ownerForm49.txtCustomer.Focus();
                    Close();
                }
                // Sale return item picks go to the same owner ownerForm49, with code and name
                // through PassValue1.
                if (Text == "SR Code")
                {
                    ownerForm49.PassValue1(id, nm);
                    ownerForm49.txtCode.Focus();
                    Close();
                }
                // The titles ending in "E" route to separate owners (ownerForm52 to ownerForm55).
                // Each uses the same method numbering as its counterpart above, including
                // PassValue1/2/4/5 on the supplier-wise owner.
                if (Text == "Help for From Item Code E")
                {
                    ownerForm52.PassValue(id, nm);
                    ownerForm52.cmbFICode.Focus();
                    Close();
                }
                if (Text == "Help for To Item Code E")
                {
                    ownerForm52.PassValue1(id, nm);
                    ownerForm52.cmbTICode.Focus();
                    Close();
                }
                if (Text == "Help Purchase From Item Code E")
                {
                    ownerForm53.PassValue(id, nm);
                    ownerForm53.cmbFICode.Focus();
                    Close();
                }
                if (Text == "Help Purchase To Item Code E")
                {
                    ownerForm53.PassValue1(id, nm);
                    ownerForm53.cmbTICode.Focus();
                    Close();
                }
                if (Text == "Help on From Supplier Code(E)")
                {
                    ownerForm54.PassValue1(id, nm);
                    ownerForm54.txtFSCode.Focus();
                    Close();
                }
                if (Text == "Help on To Supplier Code(E)")
                {
                    ownerForm54.PassValue2(id, nm);
                    ownerForm54.txtTSCode.Focus();
                    Close();
                }
                if (Text == "Help on From Supplier Wise Code(E)")
                {
                    ownerForm55.PassValue1(id, nm);
                    ownerForm55.cmbFSupp.Focus();
                    Close();
                }
                if (Text == "Help on To Supplier Wise Code(E)")
                {
                    ownerForm55.PassValue5(id, nm);
                    ownerForm55.cmbTSupp.Focus();
                    Close();
                }
                if (Text == "Help on From Item Supplier Wise Code(E)")
                {
                    ownerForm55.PassValue2(id, nm);
                    ownerForm55.txtFItem.Focus();
                    Close();
                }
                if (Text == "Help on To Item Supplier Wise Code(E)")
                {
                    ownerForm55.PassValue4(id, nm);
                    ownerForm55.txtTItem.Focus();
                    Close();
                }
                // The supplier sale owner ownerForm56 takes the from and to suppliers through
                // PassValue1 and PassValue2.
                if (Text == "Help for From Supplier Sale")
                {
                    ownerForm56.PassValue1(id, nm);
                    ownerForm56.cmbFSupp.Focus();
                    Close();
                }
                if (Text == "Help for To Supplier Sale")
                {
                    ownerForm56.PassValue2(id, nm);
                    ownerForm56.cmbTSupp.Focus();
                    Close();
                }
                // Employee owners use named methods, PassEmpId, PassFrmEmpId and PassToEmpId,
                // instead of numbered PassValue methods; the title picks between from and to.
                if (Text == "Employee Id help for EM")
                {
                    ownerForm62.PassEmpId(id, nm);
                    ownerForm62.cmbEMPID.Focus();
                    Close();
                }
                if (Text == "Employee Id help for From EmpSalary")
                {
                    ownerForm63.PassFrmEmpId(id, nm);
                    ownerForm63.txtfrmEMP.Focus();
                    Close();
                }
                if (Text == "Employee Id help for To EmpSalary")
                {
                    ownerForm63.PassToEmpId(id, nm);
                    ownerForm63.txttoEMP.Focus();
                    Close();
                }
                if (Text == "Employee Id help for From EmpAtt")
                {
                    ownerForm64.PassFrmEmpId(id, nm);
                    ownerForm64.cmbFrmCode.Focus();
                    Close();
                }
                if (Text == "Employee Id help for To EmpAtt")
                {
                    ownerForm64.PassToEmpId(id, nm);
                    ownerForm64.cmbToCode.Focus();
                    Close();
                }
                if (Text == "Employee Id help for EmpAtt")
                {
                    ownerForm65.PassEmpId(id, nm);
                    ownerForm65.txtEMPID.Focus();
                    Close();
                }
                // The CWOE customer range owner ownerForm66 takes the from and to customers
                // through PassValue and PassValue1.
                if (Text == "Help CWOE From Cust Code")
                {
                    ownerForm66.PassValue(id, nm);
                    ownerForm66.txtFCUST.Focus();
                    Close();
                }
                if (Text == "Help CWOE To Cust Code")
                {
                    ownerForm66.PassValue1(id, nm);
                    ownerForm66.txtTCUST.Focus();
                    Close();
                }
                // ownerForm67 takes two kinds of code from separate titles: ICODE through
                // PassValue and IMCODE through PassValue1.
                if (Text == "ICODE HELP")
                {
                    ownerForm67.PassValue(id, nm);
                    ownerForm67.txtICODE.Focus();
                    Close();
                }
                if (Text == "IMCODE HELP")
                {
                    ownerForm67.PassValue1(id, nm);
                    ownerForm67.txtIMCODE.Focus();
                    Close();
                }
                if (Text == "From Code Help for CMISR")
                {
                    ownerForm68.PassValue(id, nm);
                    ownerForm68.txtFRMCODE.Focus();
                    Close();
                }
                if (Text == "To Code Help for CMISR")
                {
                    ownerForm68.PassValue1(id, nm);
                    ownerForm68.txtTOCODE.Focus();
                    Close();
                }
                // The expired item range owner ownerForm69 follows the from/to pattern with
                // PassValue and PassValue1.
                if (Text == "Help Expired From Item Code")
                {
                    ownerForm69.PassValue(id, nm);
                    ownerForm69.txtFrmItem.Focus();
                    Close();
                }
                if (Text == "Help Expired To Item Code")
                {
                    ownerForm69.PassValue1(id, nm);
                    ownerForm69.txtToItem.Focus();
                    Close();
                }
                if (Text == "From Code Help for Stock Ledger")
                {
                    ownerForm70.PassValue(id, nm);
                    ownerForm70.txtFCode.Focus();
                    Close();
                }
                if (Text == "To Code Help for Stock Ledger")
                {
                    ownerForm70.PassValue1(id, nm);
                    ownerForm70.txtTCode.Focus();
                    Close();
                }
                if (Text == "From Code Help for Day Stock")
                {
                    ownerForm71.PassValue(id, nm);
                    ownerForm71.txtFCode.Focus();
                    Close();
                }
                if (Text == "To Code Help for Day Stock")
                {
                    ownerForm71.PassValue1(id, nm);
                    ownerForm71.txtTCode.Focus();
                    Close();
                }
                // The CCBIR owner ownerForm72 takes items through PassValueItem and customers
                // through PassValueCust.
                if (Text == "Help CCBIR Item Code")
                {
                    ownerForm72.PassValueItem(id, nm);
                    ownerForm72.txtItemCode.Focus();
                    Close();
                }
                if (Text == "Help CCBIR Cust Code")
                {
                    ownerForm72.PassValueCust(id, nm);
                    ownerForm72.txtCustCode.Focus();
                    Close();
                }
                // The goods return supplier range owner ownerForm73 uses PassValue1 for from and
                // PassValue2 for to, like the other supplier range owners.
                if (Text == "Help on From Goods Return Supplier Code")
                {
                    ownerForm73.PassValue1(id, nm);
                    ownerForm73.txtFSCode.Focus();
                    Close();
                }
                if (Text == "Help on To Goods Return Supplier Code")
                {
                    ownerForm73.PassValue2(id, nm);
                    ownerForm73.txtTSCode.Focus();
                    Close();
                }
            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                // SQL errors raised inside an owner's pass method land here. The message text is
                // built and dropped, so nothing is shown, logged or rethrown.
                sqlEx.ToString();
            }
            catch (Exception ex)
            {
                // Every other exception is handled the same way: the text is built and discarded,
                // and the list stays open if Close was not reached.
                ex.ToString();
            }
        }
    }
}
