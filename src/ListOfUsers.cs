/*
 * Closes this window and returns control to the form that opened it, choosing what to do purely by
 * the window's title text. btnClose_Click compares Text against a long run of fixed titles. The
 * matching branch re-enables the owner window, in most cases puts focus on one input field reached
 * through a particular owner-form reference, and then closes this window. Whoever opens this
 * window with a given title must also have set the owner-form reference tied to that title,
 * because only that reference is read. For two titles the field pos also picks between two owner
 * forms, and any exception raised on the way is caught at the end of the method.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using ExcelDataReader;

namespace POS
{
    public partial class ListofUser : Form
    {
        /// <summary>
        /// The sender and e arguments are ignored; the outcome depends only on the current Text.
        /// The tests are separate if statements, not an else-if chain, so every test is still
        /// evaluated after a branch has called Close. Because all the titles are distinct strings,
        /// at most one branch acts on a click. If Text matches none of them, nothing happens: the
        /// owner's Enabled is left as it was and this window stays open.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            // The try wraps every branch, so any failure ends up in the two catches below and goes
            // no further. That includes a null Owner, a null owner-form reference, or an exception
            // from event handlers that Focus or Close set off on other forms.
            try
            {
                // The comparisons use string ==, which is ordinal and case-sensitive, so a title
                // of "customer profile" or one with a trailing space matches no branch. Inside a
                // branch the order matters: Owner.Enabled is set back to true before Focus,
                // because a control on a disabled form cannot take focus and Focus would simply
                // return false.
                if (Text == "Customer Profile")
                {
                    // If no owner was assigned, reading base.Owner here throws a
                    // NullReferenceException. The general catch takes it, Close is never reached,
                    // and this window stays open.
                    base.Owner.Enabled = true;
                    // The reference ownerForm serves three titles: this one, "Customer Profile
                    // help for Member Id" and "Trainer in Customer Profile". Each lands on a
                    // different field: cmbCustCode, txtMEMCODE and txtTCODE.
                    ownerForm.cmbCustCode.Focus();
                    // Close does not end this method. Control comes back here and the remaining
                    // title tests still run against the same Text, but none of them can match once
                    // this one has.
                    Close();
                }
                if (Text == "Customer Profile help for Member Id")
                {
                    base.Owner.Enabled = true;
                    ownerForm.txtMEMCODE.Focus();
                    Close();
                }
                // "POS Billing" and the later title "Code" both return the user to
                // ownerForm1.txtCode, so either title reaches the same field.
                if (Text == "POS Billing")
                {
                    base.Owner.Enabled = true;
                    ownerForm1.txtCode.Focus();
                    Close();
                }
                // This is one of the few all-capitals titles. Because matching is case-sensitive,
                // the opener must use exactly this casing.
                if (Text == "PARTY LEDGER HELP")
                {
                    base.Owner.Enabled = true;
                    ownerForm50.txtPARTY.Focus();
                    Close();
                }
                // "Customer Code for Bill Modify" and "Item Code for Bill Modify" both land on
                // ownerForm9.txtCode. The title must still be one of these two exact strings.
                if (Text == "Customer Code for Bill Modify")
                {
                    base.Owner.Enabled = true;
                    ownerForm9.txtCode.Focus();
                    Close();
                }
                // "Order Booking" and the later "Item Code" share ownerForm2.txtCode.
                if (Text == "Order Booking")
                {
                    base.Owner.Enabled = true;
                    ownerForm2.txtCode.Focus();
                    Close();
                }
                if (Text == "Trainer in Customer Profile")
                {
                    base.Owner.Enabled = true;
                    ownerForm.txtTCODE.Focus();
                    Close();
                }
                // "Code" matches only when it is the entire title. Longer titles that contain the
                // word, such as "Item Code", go to their own branches because == compares whole
                // strings.
                if (Text == "Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm1.txtCode.Focus();
                    Close();
                }
                if (Text == "Help for Change Item Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm12.cmbICode.Focus();
                    Close();
                }
                // "Item Code", "Item Code Help" and "Item Code Help Combo" are three separate
                // titles. They reach three different references: ownerForm2, ownerForm3 and
                // ownerForm4.
                if (Text == "Item Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm2.txtCode.Focus();
                    Close();
                }
                if (Text == "Item Code for Bill Modify")
                {
                    base.Owner.Enabled = true;
                    ownerForm9.txtCode.Focus();
                    Close();
                }
                // ownerForm3 is reached through three titles: this one, "Category" and "Supplier
                // Code on Item Master". They choose txtICode, cmbICategory or txtSUPPCODE.
                if (Text == "Item Code Help")
                {
                    base.Owner.Enabled = true;
                    ownerForm3.txtICode.Focus();
                    Close();
                }
                // ownerForm42 is shared by the supplier-wise titles. These are the From/To item
                // pair here and the From/To supplier pair further down, which land on cmbFSupp and
                // cmbTSupp.
                if (Text == "Help on From Item Supplier Wise Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm42.txtFItem.Focus();
                    Close();
                }
                if (Text == "Help on To Item Supplier Wise Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm42.txtFItem.Focus();
                    Close();
                }
                // The From and To titles for one owner form differ only in which field takes
                // focus, here cmbFrmItem versus cmbToItem. The opener picks the end of the range
                // by the title it sets.
                if (Text == "Help on From Item Purchase Entry Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm61.cmbFrmItem.Focus();
                    Close();
                }
                if (Text == "Help on To Item Purchase Entry Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm61.cmbToItem.Focus();
                    Close();
                }
                if (Text == "Item Code Help Combo")
                {
                    base.Owner.Enabled = true;
                    ownerForm4.cmbCCode.Focus();
                    Close();
                }
                if (Text == "Category")
                {
                    base.Owner.Enabled = true;
                    ownerForm3.cmbICategory.Focus();
                    Close();
                }
                // ownerForm5 has only this one title, so txtSCode is the only field this window
                // can return to on that form.
                if (Text == "Help on Settlement Mode")
                {
                    base.Owner.Enabled = true;
                    ownerForm5.txtSCode.Focus();
                    Close();
                }
                // "Help on Category Code" and "Help for Category Code" differ by a single word but
                // reach different references, ownerForm6 and ownerForm8. The exact preposition in
                // the title decides the target.
                if (Text == "Help on Category Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm6.txtCode.Focus();
                    Close();
                }
                if (Text == "Help on UOM Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm7.cmbUOMCode.Focus();
                    Close();
                }
                if (Text == "Help for Category Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm8.txtItemCategory.Focus();
                    Close();
                }
                // This is the second title that reaches ownerForm8; it lands on cmbSCode instead
                // of txtItemCategory.
                if (Text == "Help on Supplier Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm8.cmbSCode.Focus();
                    Close();
                }
                if (Text == "Supplier Code on Item Master")
                {
                    base.Owner.Enabled = true;
                    ownerForm3.txtSUPPCODE.Focus();
                    Close();
                }
                // The Bill Operation and Bill Cancellation titles both use ownerForm10. They split
                // between cmbCCode and txtBCId.
                if (Text == "Customer Code for Bill Operation")
                {
                    base.Owner.Enabled = true;
                    ownerForm10.cmbCCode.Focus();
                    Close();
                }
                if (Text == "Customer Code for Bill Cancellation")
                {
                    base.Owner.Enabled = true;
                    ownerForm10.txtBCId.Focus();
                    Close();
                }
                // This title, like "Help for MRN" and "Help for Gate Entry" below, only re-enables
                // the owner and closes. No owner-form reference is read, so these branches cannot
                // fail on a null one.
                if (Text == "Customer Code help for Undo Bill")
                {
                    base.Owner.Enabled = true;
                    Close();
                }
                // ownerForm11 is reached only through this title.
                if (Text == "Item Code for Bill Refund")
                {
                    base.Owner.Enabled = true;
                    ownerForm11.txtCode.Focus();
                    Close();
                }
                // ownerForm13 is reached only through this title, which returns to its
                // reference-number field.
                if (Text == "Help for Reference No")
                {
                    base.Owner.Enabled = true;
                    ownerForm13.txtRefNo.Focus();
                    Close();
                }
                // Both AR Settlement titles use ownerForm14. They split between txtSCode for the
                // supplier title and txtCCode for the customer title.
                if (Text == "Supplier Code Help for AR Settlement")
                {
                    base.Owner.Enabled = true;
                    ownerForm14.txtSCode.Focus();
                    Close();
                }
                if (Text == "Customer Code Help for AR Settlement")
                {
                    base.Owner.Enabled = true;
                    ownerForm14.txtCCode.Focus();
                    Close();
                }
                // The From/To item-code pairs come in variants that differ by a suffix: plain
                // (ownerForm20), "CM" (ownerForm59) and "E" (ownerForm52). Each variant is a
                // separate title with its own reference, so the suffix must be part of the title
                // exactly.
                if (Text == "Help for From Item Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm20.cmbFICode.Focus();
                    Close();
                }
                if (Text == "Help for To Item Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm20.cmbTICode.Focus();
                    Close();
                }
                if (Text == "Help for From Item Code CM")
                {
                    base.Owner.Enabled = true;
                    ownerForm59.cmbFICode.Focus();
                    Close();
                }
                if (Text == "Help for To Item Code CM")
                {
                    base.Owner.Enabled = true;
                    ownerForm59.cmbTICode.Focus();
                    Close();
                }
                // ownerForm15 is reached only through this title.
                if (Text == "Help for Physical Stock")
                {
                    base.Owner.Enabled = true;
                    ownerForm15.txtCode.Focus();
                    Close();
                }
                // This branch, like the next one, reads no owner-form reference. It only
                // re-enables the owner and closes.
                if (Text == "Help for MRN")
                {
                    base.Owner.Enabled = true;
                    Close();
                }
                if (Text == "Help for Gate Entry")
                {
                    base.Owner.Enabled = true;
                    Close();
                }
                // The two Wastage titles and "Help for Employee" all go through ownerForm18. They
                // pick txtCode, txtRefNo or cmbECode.
                if (Text == "Help for Wastage")
                {
                    base.Owner.Enabled = true;
                    ownerForm18.txtCode.Focus();
                    Close();
                }
                if (Text == "Reference No Help for Wastage")
                {
                    base.Owner.Enabled = true;
                    ownerForm18.txtRefNo.Focus();
                    Close();
                }
                // The two Return titles and "Help for Supplier" all go through ownerForm19. They
                // pick txtCode, txtRefNo or cmbSCode.
                if (Text == "Help for Return")
                {
                    base.Owner.Enabled = true;
                    ownerForm19.txtCode.Focus();
                    Close();
                }
                if (Text == "Help for Employee")
                {
                    base.Owner.Enabled = true;
                    ownerForm18.cmbECode.Focus();
                    Close();
                }
                if (Text == "Help for Supplier")
                {
                    base.Owner.Enabled = true;
                    ownerForm19.cmbSCode.Focus();
                    Close();
                }
                if (Text == "Reference No Help for Return")
                {
                    base.Owner.Enabled = true;
                    ownerForm19.txtRefNo.Focus();
                    Close();
                }
                // The Acknowledge titles use two references. ownerForm57 serves "Help for
                // Acknowledge", "Supplier Help for Acknowledge" and "Employee Help for
                // Acknowledge", while ownerForm58 serves the From/To supplier and invoice titles.
                if (Text == "Help for Acknowledge")
                {
                    base.Owner.Enabled = true;
                    ownerForm57.cmbACKNOWLEDGENO.Focus();
                    Close();
                }
                if (Text == "From Supplier Help for Acknowledge")
                {
                    base.Owner.Enabled = true;
                    ownerForm58.txtFSUPPLIER.Focus();
                    Close();
                }
                if (Text == "To Supplier Help for Acknowledge")
                {
                    base.Owner.Enabled = true;
                    ownerForm58.txtTSUPPLIER.Focus();
                    Close();
                }
                if (Text == "From Invoice Help for Acknowledge")
                {
                    base.Owner.Enabled = true;
                    ownerForm58.txtFSUPPLIER.Focus();
                    Close();
                }
                if (Text == "To Invoice Help for Acknowledge")
                {
                    base.Owner.Enabled = true;
                    ownerForm58.txtTSUPPLIER.Focus();
                    Close();
                }
                // "Help for Bar Printing" and "Reference No Help for Barcode" both use
                // ownerForm21. They land on textBox1 and textBox2.
                if (Text == "Help for Bar Printing")
                {
                    base.Owner.Enabled = true;
                    ownerForm21.textBox1.Focus();
                    Close();
                }
                // All three Transfer Internal titles use ownerForm22. The item, received and
                // reference-number titles pick txtICode, txtReceived or txtRefNo.
                if (Text == "Help for Transfer Internal")
                {
                    base.Owner.Enabled = true;
                    ownerForm22.txtICode.Focus();
                    Close();
                }
                if (Text == "Received Help for Transfer Internal")
                {
                    base.Owner.Enabled = true;
                    ownerForm22.txtReceived.Focus();
                    Close();
                }
                if (Text == "Reference No Help for Transfer Internal")
                {
                    base.Owner.Enabled = true;
                    ownerForm22.txtRefNo.Focus();
                    Close();
                }
                // Transfer Receipt (ownerForm23) and Transfer Issue (ownerForm24) use the same
                // field names, txtICode and txtRefNo, on different references. Only the title
                // tells them apart.
                if (Text == "Help for Transfer Receipt")
                {
                    base.Owner.Enabled = true;
                    ownerForm23.txtICode.Focus();
                    Close();
                }
                if (Text == "Help Ref No for Transfer Receipt")
                {
                    base.Owner.Enabled = true;
                    ownerForm23.txtRefNo.Focus();
                    Close();
                }
                if (Text == "Help for Transfer Issue")
                {
                    base.Owner.Enabled = true;
                    ownerForm24.txtICode.Focus();
                    Close();
                }
                if (Text == "Help Ref No for Transfer Issue")
                {
                    base.Owner.Enabled = true;
                    ownerForm24.txtRefNo.Focus();
                    Close();
                }
                // The From/To customer pair on ownerForm25 chooses txtFCust or txtTCust.
                if (Text == "From Customer Help")
                {
                    base.Owner.Enabled = true;
                    ownerForm25.txtFCust.Focus();
                    Close();
                }
                if (Text == "To Customer Help")
                {
                    base.Owner.Enabled = true;
                    ownerForm25.txtTCust.Focus();
                    Close();
                }
                // ownerForm26 is reached only through this title.
                if (Text == "Customer Ledger Help")
                {
                    base.Owner.Enabled = true;
                    ownerForm26.txtCustCode.Focus();
                    Close();
                }
                // ownerForm27 has four titles: supplier, employee, item and reference number. They
                // land on txtSupplier, txtEmpCode, txtCode and txtRefNo.
                if (Text == "Supplier Help for Purchase Order")
                {
                    base.Owner.Enabled = true;
                    ownerForm27.txtSupplier.Focus();
                    Close();
                }
                if (Text == "Supplier Help for Acknowledge")
                {
                    base.Owner.Enabled = true;
                    ownerForm57.txtSUPPCODE.Focus();
                    Close();
                }
                if (Text == "Employee Help for Acknowledge")
                {
                    base.Owner.Enabled = true;
                    ownerForm57.txtRECEIVEDBY.Focus();
                    Close();
                }
                // The four PODIS titles all use ownerForm51, with supplier and item fields for
                // each end of the range.
                if (Text == "From Supplier Help for PODIS")
                {
                    base.Owner.Enabled = true;
                    ownerForm51.txtFSUPP.Focus();
                    Close();
                }
                if (Text == "To Supplier Help for PODIS")
                {
                    base.Owner.Enabled = true;
                    ownerForm51.txtTSUPP.Focus();
                    Close();
                }
                if (Text == "Employee Help for Purchase Order")
                {
                    base.Owner.Enabled = true;
                    ownerForm27.txtEmpCode.Focus();
                    Close();
                }
                if (Text == "Item Help for Purchase Order")
                {
                    base.Owner.Enabled = true;
                    ownerForm27.txtCode.Focus();
                    Close();
                }
                if (Text == "From Item Help for PODIS")
                {
                    base.Owner.Enabled = true;
                    ownerForm51.txtFITEM.Focus();
                    Close();
                }
                if (Text == "To Item Help for PODIS")
                {
                    base.Owner.Enabled = true;
                    ownerForm51.txtTITEM.Focus();
                    Close();
                }
                if (Text == "Reference No Help for Purchase Order")
                {
                    base.Owner.Enabled = true;
                    ownerForm27.txtRefNo.Focus();
                    Close();
                }
                // This longer title is not the same as "Reference No Help for Purchase Order". It
                // goes to ownerForm28.txtPONO, while the shorter one goes to ownerForm27.txtRefNo.
                if (Text == "Reference No Help for Purchase Order in Purchase Entry")
                {
                    base.Owner.Enabled = true;
                    ownerForm28.txtPONO.Focus();
                    Close();
                }
                // Purchase Entry titles use ownerForm28 and Purchase Non Entry titles use
                // ownerForm44. Each pair of titles differs only by the word "Non", which decides
                // the target.
                if (Text == "Supplier Help for Purchase Entry")
                {
                    base.Owner.Enabled = true;
                    ownerForm28.txtSupCode.Focus();
                    Close();
                }
                if (Text == "Supplier Help for Purchase Non Entry")
                {
                    base.Owner.Enabled = true;
                    ownerForm44.txtSupCode.Focus();
                    Close();
                }
                if (Text == "Item Help for Purchase Entry")
                {
                    base.Owner.Enabled = true;
                    ownerForm28.txtCode.Focus();
                    Close();
                }
                if (Text == "Item Help for Purchase Non Entry")
                {
                    base.Owner.Enabled = true;
                    ownerForm44.txtCode.Focus();
                    Close();
                }
                if (Text == "Reference No Help for Purchase Entry")
                {
                    base.Owner.Enabled = true;
                    ownerForm28.txtRefNo.Focus();
                    Close();
                }
                if (Text == "Reference No Help for Barcode")
                {
                    base.Owner.Enabled = true;
                    ownerForm21.textBox2.Focus();
                    Close();
                }
                // ownerForm46 is reached only through this title.
                if (Text == "Reference No Help for Purchase Entry Report")
                {
                    base.Owner.Enabled = true;
                    ownerForm46.cmbRefNo.Focus();
                    Close();
                }
                if (Text == "Reference No Help for Purchase Non Entry")
                {
                    base.Owner.Enabled = true;
                    ownerForm44.txtRefNo.Focus();
                    Close();
                }
                // This title and the next one also depend on pos. "Stock Status" leads to
                // ownerForm29 and "Stock Status On Sale Rate" leads to ownerForm43. If pos holds
                // any other value, including null (== on a null string just yields false), neither
                // inner branch runs and the window stays open.
                if (Text == "From Item Help for Stock Status")
                {
                    if (pos == "Stock Status")
                    {
                        base.Owner.Enabled = true;
                        ownerForm29.cmbFrmCode.Focus();
                        Close();
                    }
                    if (pos == "Stock Status On Sale Rate")
                    {
                        base.Owner.Enabled = true;
                        ownerForm43.cmbFrmCode.Focus();
                        Close();
                    }
                }
                // The same pos switch applies for the To end of the range, targeting cmbtoCode on
                // whichever form pos selects.
                if (Text == "To Item Help for Stock Status")
                {
                    if (pos == "Stock Status")
                    {
                        base.Owner.Enabled = true;
                        ownerForm29.cmbtoCode.Focus();
                        Close();
                    }
                    if (pos == "Stock Status On Sale Rate")
                    {
                        base.Owner.Enabled = true;
                        ownerForm43.cmbtoCode.Focus();
                        Close();
                    }
                }
                // ownerForm30 holds the From/To pair for this title group, on cmbfrmcode and
                // cmbtocode.
                if (Text == "From Code Help for Quantity on Hand")
                {
                    base.Owner.Enabled = true;
                    ownerForm30.cmbfrmcode.Focus();
                    Close();
                }
                if (Text == "To Code Help for Quantity on Hand")
                {
                    base.Owner.Enabled = true;
                    ownerForm30.cmbtocode.Focus();
                    Close();
                }
                // ownerForm31 holds the From/To pair for this title group.
                if (Text == "From Code Help for Stock Item")
                {
                    base.Owner.Enabled = true;
                    ownerForm31.cmbfrmCode.Focus();
                    Close();
                }
                if (Text == "To Code Help for Stock Item")
                {
                    base.Owner.Enabled = true;
                    ownerForm31.cmbtoCode.Focus();
                    Close();
                }
                // ownerForm32 uses txtFCode and txtTCode. The same field names also appear on
                // ownerForm70 and ownerForm71 further down, so the title alone chooses the form.
                if (Text == "From Code Help for Stock Register")
                {
                    base.Owner.Enabled = true;
                    ownerForm32.txtFCode.Focus();
                    Close();
                }
                if (Text == "To Code Help for Stock Register")
                {
                    base.Owner.Enabled = true;
                    ownerForm32.txtTCode.Focus();
                    Close();
                }
                // ownerForm33 holds this From/To pair. The slash in "Sale/Purchase" is part of the
                // exact title.
                if (Text == "From Item Code Help For Sale/Purchase")
                {
                    base.Owner.Enabled = true;
                    ownerForm33.cmbfrmitem.Focus();
                    Close();
                }
                if (Text == "To Item Code Help For Sale/Purchase")
                {
                    base.Owner.Enabled = true;
                    ownerForm33.cmbtoitem.Focus();
                    Close();
                }
                // The four CheckList titles all use ownerForm34: a supplier range and an item
                // range.
                if (Text == "From Supplier Code Help For CheckList")
                {
                    base.Owner.Enabled = true;
                    ownerForm34.txtfrmsupplier.Focus();
                    Close();
                }
                if (Text == "To Supplier Code Help For CheckList")
                {
                    base.Owner.Enabled = true;
                    ownerForm34.txttoSupplier.Focus();
                    Close();
                }
                if (Text == "From Item Code Help For CheckList")
                {
                    base.Owner.Enabled = true;
                    ownerForm34.txtfrmItem.Focus();
                    Close();
                }
                if (Text == "To Item Code Help For CheckList")
                {
                    base.Owner.Enabled = true;
                    ownerForm34.txttoItem.Focus();
                    Close();
                }
                // This From/To supplier pair uses ownerForm35. The "(E)" variants further down use
                // ownerForm54, and the parentheses are part of those titles.
                if (Text == "Help on From Supplier Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm35.txtFSCode.Focus();
                    Close();
                }
                if (Text == "Help on From Supplier Wise Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm42.cmbFSupp.Focus();
                    Close();
                }
                if (Text == "Help on To Supplier Wise Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm42.cmbTSupp.Focus();
                    Close();
                }
                if (Text == "Help on To Supplier Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm35.txtTSCode.Focus();
                    Close();
                }
                // ownerForm36 holds the From/To pair for this title group.
                if (Text == "From Code Help for Item Wise Ledger")
                {
                    base.Owner.Enabled = true;
                    ownerForm36.cmbFrmCode.Focus();
                    Close();
                }
                if (Text == "To Code Help for Item Wise Ledger")
                {
                    base.Owner.Enabled = true;
                    ownerForm36.cmbtoCode.Focus();
                    Close();
                }
                // ownerForm37 holds the From/To pair for this title group.
                if (Text == "From Code Help for Stock Status on Date")
                {
                    base.Owner.Enabled = true;
                    ownerForm37.cmbFrmCode.Focus();
                    Close();
                }
                if (Text == "To Code Help for Stock Status on Date")
                {
                    base.Owner.Enabled = true;
                    ownerForm37.cmbtoCode.Focus();
                    Close();
                }
                // This is the only branch that accepts two titles, joined by ||. Both the GC and
                // ToGC titles land on the single field ownerForm38.cmbCustomer.
                if (Text == "Cust Code Help For GC" || Text == "Cust Code Help For ToGC")
                {
                    base.Owner.Enabled = true;
                    ownerForm38.cmbCustomer.Focus();
                    Close();
                }
                // ownerForm39 holds the From/To pair for this title group.
                if (Text == "From Item Help for Item Quantity")
                {
                    base.Owner.Enabled = true;
                    ownerForm39.cmbFrmItem.Focus();
                    Close();
                }
                if (Text == "To Item Help for Item Quantity")
                {
                    base.Owner.Enabled = true;
                    ownerForm39.cmbToItem.Focus();
                    Close();
                }
                // The FCUSTAMT and TCUSTAMT titles both go to ownerForm40, choosing cmbFrmCust or
                // cmbToCust.
                if (Text == "Cust Code Help For FCUSTAMT")
                {
                    base.Owner.Enabled = true;
                    ownerForm40.cmbFrmCust.Focus();
                    Close();
                }
                if (Text == "Cust Code Help For TCUSTAMT")
                {
                    base.Owner.Enabled = true;
                    ownerForm40.cmbToCust.Focus();
                    Close();
                }
                // The plain Purchase From/To item titles use ownerForm47, while their "E" variants
                // further down use ownerForm53.
                if (Text == "Help Purchase From Item Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm47.cmbFICode.Focus();
                    Close();
                }
                if (Text == "Help Purchase To Item Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm47.cmbTICode.Focus();
                    Close();
                }
                // ownerForm48 holds this From/To pair.
                if (Text == "Help RI From Item Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm48.cmbfrmItem.Focus();
                    Close();
                }
                if (Text == "Help RI To Item Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm48.cmbtoItem.Focus();
                    Close();
                }
                // ownerForm60 holds this From/To pair.
                if (Text == "Help BH From Item Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm60.cmbFrmCode.Focus();
                    Close();
                }
                if (Text == "Help BH To Item Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm60.cmbToCode.Focus();
                    Close();
                }
                // Both SR titles use ownerForm49. They split between txtCustomer and txtCode.
                if (Text == "SR CUST")
                {
                    base.Owner.Enabled = true;
                    ownerForm49.txtCustomer.Focus();
                    Close();
                }
                if (Text == "SR Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm49.txtCode.Focus();
                    Close();
                }
                // The "E" suffix after a space is what separates these titles from "Help for From
                // Item Code" and "Help for To Item Code" above.
                if (Text == "Help for From Item Code E")
                {
                    base.Owner.Enabled = true;
                    ownerForm52.cmbFICode.Focus();
                    Close();
                }
                if (Text == "Help for To Item Code E")
                {
                    base.Owner.Enabled = true;
                    ownerForm52.cmbTICode.Focus();
                    Close();
                }
                if (Text == "Help Purchase From Item Code E")
                {
                    base.Owner.Enabled = true;
                    ownerForm53.cmbFICode.Focus();
                    Close();
                }
                if (Text == "Help Purchase To Item Code E")
                {
                    base.Owner.Enabled = true;
                    ownerForm53.cmbTICode.Focus();
                    Close();
                }
                if (Text == "Help on From Supplier Code(E)")
                {
                    base.Owner.Enabled = true;
                    ownerForm54.txtFSCode.Focus();
                    Close();
                }
                if (Text == "Help on To Supplier Code(E)")
                {
                    base.Owner.Enabled = true;
                    ownerForm54.txtTSCode.Focus();
                    Close();
                }
                // All four supplier-wise "(E)" titles go to ownerForm55. Two land on the supplier
                // range and two on the item range.
                if (Text == "Help on From Supplier Wise Code(E)")
                {
                    base.Owner.Enabled = true;
                    ownerForm55.cmbFSupp.Focus();
                    Close();
                }
                if (Text == "Help on To Supplier Wise Code(E)")
                {
                    base.Owner.Enabled = true;
                    ownerForm55.cmbTSupp.Focus();
                    Close();
                }
                if (Text == "Help on From Item Supplier Wise Code(E)")
                {
                    base.Owner.Enabled = true;
                    ownerForm55.txtFItem.Focus();
                    Close();
                }
                if (Text == "Help on To Item Supplier Wise Code(E)")
                {
                    base.Owner.Enabled = true;
                    ownerForm55.txtTItem.Focus();
                    Close();
                }
                // ownerForm56 holds this From/To pair.
                if (Text == "Help for From Supplier Sale")
                {
                    base.Owner.Enabled = true;
                    ownerForm56.cmbFSupp.Focus();
                    Close();
                }
                if (Text == "Help for To Supplier Sale")
                {
                    base.Owner.Enabled = true;
                    ownerForm56.cmbTSupp.Focus();
                    Close();
                }
                // ownerForm62 is reached only through this title.
                if (Text == "Employee Id help for EM")
                {
                    base.Owner.Enabled = true;
                    ownerForm62.cmbEMPID.Focus();
                    Close();
                }
                // ownerForm63 holds the From/To employee pair for EmpSalary.
                if (Text == "Employee Id help for From EmpSalary")
                {
                    base.Owner.Enabled = true;
                    ownerForm63.txtfrmEMP.Focus();
                    Close();
                }
                if (Text == "Employee Id help for To EmpSalary")
                {
                    base.Owner.Enabled = true;
                    ownerForm63.txttoEMP.Focus();
                    Close();
                }
                // ownerForm64 holds the From/To pair for EmpAtt.
                if (Text == "Employee Id help for From EmpAtt")
                {
                    base.Owner.Enabled = true;
                    ownerForm64.cmbFrmCode.Focus();
                    Close();
                }
                if (Text == "Employee Id help for To EmpAtt")
                {
                    base.Owner.Enabled = true;
                    ownerForm64.cmbToCode.Focus();
                    Close();
                }
                // Without From or To in the title, this EmpAtt branch goes to ownerForm65, which
                // is a different reference from the From/To pair on ownerForm64.
                if (Text == "Employee Id help for EmpAtt")
                {
                    base.Owner.Enabled = true;
                    ownerForm65.txtEMPID.Focus();
                    Close();
                }
                // ownerForm66 holds this From/To customer pair.
                if (Text == "Help CWOE From Cust Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm66.txtFCUST.Focus();
                    Close();
                }
                if (Text == "Help CWOE To Cust Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm66.txtTCUST.Focus();
                    Close();
                }
                // "ICODE HELP" and "IMCODE HELP" both use ownerForm67. Because matching is
                // case-sensitive, these titles must be in capitals.
                if (Text == "ICODE HELP")
                {
                    base.Owner.Enabled = true;
                    ownerForm67.txtICODE.Focus();
                    Close();
                }
                if (Text == "IMCODE HELP")
                {
                    base.Owner.Enabled = true;
                    ownerForm67.txtIMCODE.Focus();
                    Close();
                }
                // ownerForm68 holds this From/To pair.
                if (Text == "From Code Help for CMISR")
                {
                    base.Owner.Enabled = true;
                    ownerForm68.txtFRMCODE.Focus();
                    Close();
                }
                if (Text == "To Code Help for CMISR")
                {
                    base.Owner.Enabled = true;
                    ownerForm68.txtTOCODE.Focus();
                    Close();
                }
                // ownerForm69 holds this From/To pair.
                if (Text == "Help Expired From Item Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm69.txtFrmItem.Focus();
                    Close();
                }
                if (Text == "Help Expired To Item Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm69.txtToItem.Focus();
                    Close();
                }
                // ownerForm70 holds the Stock Ledger pair, using the same field names as the Day
                // Stock pair on ownerForm71.
                if (Text == "From Code Help for Stock Ledger")
                {
                    base.Owner.Enabled = true;
                    ownerForm70.txtFCode.Focus();
                    Close();
                }
                if (Text == "To Code Help for Stock Ledger")
                {
                    base.Owner.Enabled = true;
                    ownerForm70.txtTCode.Focus();
                    Close();
                }
                if (Text == "From Code Help for Day Stock")
                {
                    base.Owner.Enabled = true;
                    ownerForm71.txtFCode.Focus();
                    Close();
                }
                if (Text == "To Code Help for Day Stock")
                {
                    base.Owner.Enabled = true;
                    ownerForm71.txtTCode.Focus();
                    Close();
                }
                // Both CCBIR titles use ownerForm72. They split between txtItemCode and
                // txtCustCode.
                if (Text == "Help CCBIR Item Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm72.txtItemCode.Focus();
                    Close();
                }
                if (Text == "Help CCBIR Cust Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm72.txtCustCode.Focus();
                    Close();
                }
                // This is the last title tested. If Text matched nothing up to here, the try block
                // ends normally with nothing changed.
                if (Text == "Help on From Goods Return Supplier Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm73.txtFSCode.Focus();
                    Close();
                }
                if (Text == "Help on To Goods Return Supplier Code")
                {
                    base.Owner.Enabled = true;
                    ownerForm73.txtTSCode.Focus();
                    Close();
                }
            }
            catch (SqlException ex)
            {
                // A SqlException is caught ahead of the general handler because catch clauses are
                // tried in order and SqlException derives from Exception. After it, the method
                // returns, and if the failure came before Close the window remains open.
                ex.ToString();
            }
            catch (Exception ex2)
            {
                // This handler catches everything else, such as a NullReferenceException from an
                // unset Owner or owner-form reference. If the throw happened after Owner.Enabled
                // was set but before Close, the owner is already enabled while this window stays
                // open.
                ex2.ToString();
            }
        }
    }
}
