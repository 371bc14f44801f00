/*
 * Hands a value picked in a shared lookup list back to the form that opened it, using the list
 * window's caption to decide where it goes. A first switch copies the static cell1 and cell2 into
 * the static id and nm for a fixed set of captions. A second switch on the same caption then picks
 * one of many ownerFormN references, calls one of that form's Pass methods with id (and usually
 * nm), moves focus to a control on it and closes the list. Because id, nm, cell1, cell2 and pos
 * are static, every ListofUser instance shares them, and they keep their values after the list
 * closes. Any exception during the handoff is caught and shown as a prompt to select a code.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Windows.Forms;
using POS;

namespace POS
{
    public partial class ListofUser : Form
    {
        /// <summary>
        /// Runs when the select button is pressed. Before that, cell1 and cell2 must already hold
        /// the pair to hand back, and the ownerFormN field that matches this.Text must be set,
        /// because the second switch uses it with no null check. Each case calls Close last, so if
        /// anything fails partway the list stays open and the user can pick again.
        /// </summary>
        private void btnSelect_Click(object sender, EventArgs e)
        {
            // The try covers both switches. A null owner reference, a Pass method that throws or a
            // failing Focus call all end in the catch below instead of escaping the click handler
            // and stopping the application's message loop.
            try
            {
                // The caption is the routing key. A C# switch on a string compares whole strings
                // ordinally and with case, so "Item Code" does not match "ITEM CODE" or "Item Code
                // Help". If a caption is changed where the list is opened, the same text must be
                // changed in both switches here.
                switch (this.Text)
                {
                    // Every caption in this group shares one body: the first value goes to id and
                    // the second to nm. Copying them first means the second switch reads one
                    // settled pair whichever target it picks. A caption left out of this group
                    // would keep id and nm from the previous pick, because both fields are static
                    // and outlive each list window.
                    case "Customer Profile":
                    case "Customer Profile help for Member Id":
                    case "Supplier Code Help for AR Settlement":
                    case "Customer Code Help for AR Settlement":
                    case "Customer Code for Bill Cancellation":
                    case "Customer Code help for Undo Bill":
                    case "From Customer Help":
                    case "To Customer Help":
                    case "Customer Ledger Help":
                    case "From Supplier Code Help For CheckList":
                    case "To Supplier Code Help For CheckList":
                    case "Cust Code Help For GC":
                    case "Cust Code Help For ToGC":
                    case "Help CCBIR Cust Code":
                    case "Cust Code Help For FCUSTAMT":
                    case "Cust Code Help For TCUSTAMT":
                    case "POS Billing":
                    case "PARTY LEDGER HELP":
                    case "Customer Code for Bill Modify":
                    case "Customer Code for Bill Operation":
                    case "Help for Reference No":
                    case "SR CUST":
                    case "Help CWOE From Cust Code":
                    case "Help CWOE To Cust Code":
                    case "Order Booking":
                    case "Trainer in Customer Profile":
                    // Short captions such as "Code", "Category" or "Item Code" match only when the
                    // whole caption equals them. They never catch longer captions that merely
                    // begin with the same words, so each longer caption needs its own label.
                    case "Code":
                    case "Item Code":
                    case "Item Code Help":
                    case "Item Code Help Combo":
                    case "Help on Settlement Mode":
                    case "Item Code for Bill Modify":
                    case "Item Code for Bill Refund":
                    case "Help for Change Item Code":
                    case "Help for From Item":
                    case "Help for To Item":
                    case "Help for Physical Stock":
                    case "Help for MRN":
                    case "Help for Gate Entry":
                    case "Help for Wastage":
                    case "Help for Return":
                    case "Help for From Item Code":
                    case "Help for To Item Code":
                    case "Help for From Item Code CM":
                    case "Help for To Item Code CM":
                    case "Help for From Item Code E":
                    case "Help for To Item Code E":
                    case "Help Purchase From Item Code":
                    case "Help Purchase To Item Code":
                    case "Help Purchase From Item Code E":
                    case "Help Purchase To Item Code E":
                    case "Help RI From Item Code":
                    case "Help RI To Item Code":
                    case "Help BH From Item Code":
                    case "Help BH To Item Code":
                    case "Help CCBIR Item Code":
                    case "Help for Bar Printing":
                    case "Help for Transfer Internal":
                    case "Help for Transfer Receipt":
                    case "Help for Transfer Issue":
                    case "Item Help for Purchase Order":
                    case "From Item Help for PODIS":
                    case "To Item Help for PODIS":
                    case "Item Help for Purchase Entry":
                    case "Item Help for Purchase Non Entry":
                    case "From Item Help for Stock Status":
                    case "To Item Help for Stock Status":
                    case "From Code Help for Quantity on Hand":
                    case "To Code Help for Quantity on Hand":
                    case "From Code Help for CMISR":
                    case "To Code Help for CMISR":
                    case "From Code Help for Stock Item":
                    case "To Code Help for Stock Item":
                    case "From Code Help for Stock Ledger":
                    case "To Code Help for Stock Ledger":
                    case "From Code Help for Day Stock":
                    case "To Code Help for Day Stock":
                    case "From Code Help for Stock Register":
                    case "To Code Help for Stock Register":
                    case "From Item Code Help For Sale/Purchase":
                    case "To Item Code Help For Sale/Purchase":
                    case "From Item Code Help For CheckList":
                    case "To Item Code Help For CheckList":
                    case "From Code Help for Item Wise Ledger":
                    case "To Code Help for Item Wise Ledger":
                    case "From Code Help for Stock Status on Date":
                    case "To Code Help for Stock Status on Date":
                    case "From Item Help for Item Quantity":
                    case "To Item Help for Item Quantity":
                    case "Help on From Item Supplier Wise Code":
                    case "Help on To Item Supplier Wise Code":
                    case "Help on From Item Purchase Entry Code":
                    case "Help on To Item Purchase Entry Code":
                    case "Help on From Item Supplier Wise Code(E)":
                    case "Help on To Item Supplier Wise Code(E)":
                    case "SR Code":
                    case "ICODE HELP":
                    case "IMCODE HELP":
                    case "Help Expired From Item Code":
                    case "Help Expired To Item Code":
                    case "Category":
                    case "Help on Category Code":
                    case "Help on UOM Code":
                    case "Help for Category Code":
                    case "Help on Supplier Code":
                    case "Supplier Code on Item Master":
                    case "Help for Supplier":
                    case "Supplier Help for Purchase Order":
                    case "Supplier Help for Acknowledge":
                    case "From Supplier Help for PODIS":
                    case "To Supplier Help for PODIS":
                    case "Supplier Help for Purchase Entry":
                    case "Supplier Help for Purchase Non Entry":
                    case "Help on From Supplier Code":
                    case "Help on To Supplier Code":
                    case "Help on From Supplier Code(E)":
                    case "Help on To Supplier Code(E)":
                    case "Help on From Goods Return Supplier Code":
                    case "Help on To Goods Return Supplier Code":
                    case "Help on From Supplier Wise Code":
                    case "Help on To Supplier Wise Code":
                    case "Help for From Supplier Sale":
                    case "Help for To Supplier Sale":
                    case "Help on From Supplier Wise Code(E)":
                    case "Help on To Supplier Wise Code(E)":
                    case "Help for Employee":
                    case "Employee Id help for EM":
                    case "Employee Id help for From EmpSalary":
                    case "Employee Id help for To EmpSalary":
                    case "Employee Id help for From EmpAtt":
                    case "Employee Id help for To EmpAtt":
                    case "Employee Id help for EmpAtt":
                    case "Employee Help for Purchase Order":
                    case "Employee Help for Acknowledge":
                    case "Employee Help for Purchase Entry":
                    case "Employee Help for Purchase Non Entry":
                    case "Received Help for Transfer Internal":
                    case "Help Ref No for Transfer Issue":
                    case "Help Ref No for Transfer Receipt":
                    case "Reference No Help for Transfer Internal":
                    case "Reference No Help for Purchase Entry":
                    case "Reference No Help for Barcode":
                    case "Reference No Help for Purchase Entry Report":
                    case "Reference No Help for Purchase Non Entry":
                    case "Reference No Help for Wastage":
                    case "Reference No Help for Purchase Order":
                    case "Reference No Help for Purchase Order in Purchase Entry":
                    case "Reference No Help for Return":
                    case "Help for Acknowledge":
                    case "From Invoice Help for Acknowledge":
                    case "To Invoice Help for Acknowledge":
                    case "From Supplier Help for Acknowledge":
                    case "To Supplier Help for Acknowledge":
                        // These are reference copies: if cell1 or cell2 is null, id or nm simply
                        // becomes null here with no error. Whether a null is rejected is then up
                        // to the receiving Pass method. If that method throws, the catch below
                        // shows the prompt.
                        ListofUser.id = ListofUser.cell1;
                        ListofUser.nm = ListofUser.cell2;
                        break;
                }
                // Second pass, choosing the target. Most cases follow the same three steps: pass
                // the value into the owner form, focus the owner's next input control, then close
                // this list. Case order has no effect, because C# rejects duplicate labels and so
                // each caption reaches at most one case. A caption with no case here does nothing
                // further and the list stays open.
                switch (this.Text)
                {
                    // Three captions go to ownerForm, and the called method tells them apart.
                    // "Customer Profile" and "Trainer in Customer Profile" pass only id, through
                    // PassValue and PassValue2. "Customer Profile help for Member Id" passes id
                    // and nm through PassMemCode. Each case also focuses a different control on
                    // that form.
                    case "Customer Profile":
                        // Only the code is handed over here; nm was set above but this case leaves
                        // it unused.
                        this.ownerForm.PassValue(ListofUser.id);
                        this.ownerForm.cmbCustCode.Focus();
                        // Close is reached only if the two calls before it succeed. If PassValue
                        // or Focus throws, control jumps to the catch and the list stays open for
                        // another try.
                        base.Close();
                        break;
                    case "Customer Profile help for Member Id":
                        this.ownerForm.PassMemCode(ListofUser.id, ListofUser.nm);
                        this.ownerForm.txtMEMCODE.Focus();
                        base.Close();
                        break;
                    // ownerForm1 is shared with the "Code" caption further down. This case passes
                    // only id through a one-argument PassValue and focuses txtCode. "Code" passes
                    // id and nm through PassValue1 and moves focus nowhere.
                    case "POS Billing":
                        this.ownerForm1.PassValue(ListofUser.id);
                        this.ownerForm1.txtCode.Focus();
                        base.Close();
                        break;
                    // PassValue here takes two arguments, unlike the one-argument PassValue calls
                    // above. Each owner type therefore has its own PassValue signature, and
                    // changing a case means checking the owner's own method rather than going by
                    // the shared name.
                    case "PARTY LEDGER HELP":
                        this.ownerForm50.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm50.txtPARTY.Focus();
                        base.Close();
                        break;
                    // ownerForm9 also serves "Item Code for Bill Modify". The customer code goes
                    // through the one-argument PassValue with focus on txtCode. The item code goes
                    // through PassValue1 together with its name, and focus moves to
                    // numericUpDown3.
                    case "Customer Code for Bill Modify":
                        this.ownerForm9.PassValue(ListofUser.id);
                        this.ownerForm9.txtCode.Focus();
                        base.Close();
                        break;
                    // ownerForm2 pairs with the "Item Code" caption below in the same way as
                    // ownerForm9 above. The code alone goes through PassValue here, while code and
                    // name go through PassValue1 there.
                    case "Order Booking":
                        this.ownerForm2.PassValue(ListofUser.id);
                        this.ownerForm2.txtCode.Focus();
                        base.Close();
                        break;
                    // Same owner as "Customer Profile", but PassValue2 is called, so the owner
                    // form decides from the method which of its fields receives the code, and
                    // focus goes to txtTCODE instead of cmbCustCode.
                    case "Trainer in Customer Profile":
                        this.ownerForm.PassValue2(ListofUser.id);
                        this.ownerForm.txtTCODE.Focus();
                        base.Close();
                        break;
                    // This case changes no focus. After Close, Windows Forms activates whichever
                    // window is next in line, and no particular control on ownerForm1 is chosen.
                    case "Code":
                        this.ownerForm1.PassValue1(ListofUser.id, ListofUser.nm);
                        base.Close();
                        break;
                    case "Help for Change Item Code":
                        this.ownerForm12.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm12.cmbICode.Focus();
                        base.Close();
                        break;
                    // Focus skips past the code field to numericUpDown3 on ownerForm2. Once an
                    // item is chosen, the next input the user meets is that numeric control, not
                    // the code again.
                    case "Item Code":
                        this.ownerForm2.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm2.numericUpDown3.Focus();
                        base.Close();
                        break;
                    // Mirrors the "Item Code" case on a different owner: the name travels with the
                    // code, and the numeric control named numericUpDown3 on ownerForm9 gets focus.
                    case "Item Code for Bill Modify":
                        this.ownerForm9.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm9.numericUpDown3.Focus();
                        base.Close();
                        break;
                    // ownerForm3 takes three captions, and the method number alone routes the
                    // value. "Item Code Help" uses PassValue2 and txtICode, "Category" uses
                    // PassValue1 and cmbICategory, and "Supplier Code on Item Master" uses
                    // PassValue3 and txtSUPPCODE.
                    case "Item Code Help":
                        this.ownerForm3.PassValue2(ListofUser.id, ListofUser.nm);
                        this.ownerForm3.txtICode.Focus();
                        base.Close();
                        break;
                    // ownerForm42 takes four captions through PassValue1, 2, 4 and 5, and the
                    // numbers do not follow caption order. From supplier goes to PassValue1, from
                    // item to PassValue2, to item to PassValue4, and to supplier to PassValue5, so
                    // each mapping must be read case by case.
                    case "Help on From Item Supplier Wise Code":
                        this.ownerForm42.PassValue2(ListofUser.id, ListofUser.nm);
                        this.ownerForm42.txtFItem.Focus();
                        base.Close();
                        break;
                    case "Help on To Item Supplier Wise Code":
                        this.ownerForm42.PassValue4(ListofUser.id, ListofUser.nm);
                        this.ownerForm42.txtFItem.Focus();
                        base.Close();
                        break;
                    // ownerForm61 takes a from/to pair: the "From" caption calls PassValue1 and
                    // focuses cmbFrmItem, the "To" caption calls PassValue2 and focuses cmbToItem.
                    case "Help on From Item Purchase Entry Code":
                        this.ownerForm61.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm61.cmbFrmItem.Focus();
                        base.Close();
                        break;
                    case "Help on To Item Purchase Entry Code":
                        this.ownerForm61.PassValue2(ListofUser.id, ListofUser.nm);
                        this.ownerForm61.cmbToItem.Focus();
                        base.Close();
                        break;
                    // The "Combo" caption differs from "Item Code Help" by one word but goes to a
                    // different owner. It calls ownerForm4 and focuses cmbCCode, not ownerForm3's
                    // txtICode.
                    case "Item Code Help Combo":
                        this.ownerForm4.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm4.cmbCCode.Focus();
                        base.Close();
                        break;
                    case "Category":
                        this.ownerForm3.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm3.cmbICategory.Focus();
                        base.Close();
                        break;
                    // ownerForm5 has only this caption here, so plain PassValue carries both the
                    // code and its name, and focus goes to txtSCode.
                    case "Help on Settlement Mode":
                        this.ownerForm5.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm5.txtSCode.Focus();
                        base.Close();
                        break;
                    // "Help on Category Code" goes to ownerForm6, while "Help for Category Code"
                    // below goes to ownerForm8. The single word "on" or "for" in the caption
                    // decides which form receives the category.
                    case "Help on Category Code":
                        this.ownerForm6.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm6.txtCode.Focus();
                        base.Close();
                        break;
                    case "Help on UOM Code":
                        this.ownerForm7.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm7.cmbUOMCode.Focus();
                        base.Close();
                        break;
                    case "Help for Category Code":
                        this.ownerForm8.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm8.txtItemCategory.Focus();
                        base.Close();
                        break;
                    // The second ownerForm8 caption uses PassValue1 instead of PassValue, so the
                    // supplier pair reaches a different handler on the same form and focus goes to
                    // cmbSCode.
                    case "Help on Supplier Code":
                        this.ownerForm8.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm8.cmbSCode.Focus();
                        base.Close();
                        break;
                    case "Supplier Code on Item Master":
                        this.ownerForm3.PassValue3(ListofUser.id, ListofUser.nm);
                        this.ownerForm3.txtSUPPCODE.Focus();
                        base.Close();
                        break;
                    // ownerForm10 takes three captions. "Bill Operation" calls PassValue and
                    // focuses cmbCCode, "Bill Cancellation" calls PassValue1 and focuses txtBCId,
                    // and "Undo Bill" calls PassCustCode with no focus change.
                    case "Customer Code for Bill Operation":
                        this.ownerForm10.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm10.cmbCCode.Focus();
                        base.Close();
                        break;
                    case "Customer Code for Bill Cancellation":
                        this.ownerForm10.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm10.txtBCId.Focus();
                        base.Close();
                        break;
                    // Like "Code" above, this case closes without focusing any control on the
                    // owner.
                    case "Customer Code help for Undo Bill":
                        this.ownerForm10.PassCustCode(ListofUser.id, ListofUser.nm);
                        base.Close();
                        break;
                    // ownerForm11 is reached only from this caption; PassValue gets the item code
                    // and name, and txtCode is focused.
                    case "Item Code for Bill Refund":
                        this.ownerForm11.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm11.txtCode.Focus();
                        base.Close();
                        break;
                    // The reference number and its second column go to ownerForm13 through
                    // PassValue, and focus moves to txtRefNo.
                    case "Help for Reference No":
                        this.ownerForm13.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm13.txtRefNo.Focus();
                        base.Close();
                        break;
                    // ownerForm14 takes both AR Settlement captions. The supplier pair goes
                    // through PassValue to txtSCode, and the customer pair through PassValue1 to
                    // txtCCode.
                    case "Supplier Code Help for AR Settlement":
                        this.ownerForm14.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm14.txtSCode.Focus();
                        base.Close();
                        break;
                    case "Customer Code Help for AR Settlement":
                        this.ownerForm14.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm14.txtCCode.Focus();
                        base.Close();
                        break;
                    // Range captions often come in From/To pairs on one form. Here ownerForm20
                    // gets PassValue with cmbFICode for the lower code and PassValue1 with
                    // cmbTICode for the upper one. The "CM" pair below repeats this on
                    // ownerForm59.
                    case "Help for From Item Code":
                        this.ownerForm20.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm20.cmbFICode.Focus();
                        base.Close();
                        break;
                    case "Help for To Item Code":
                        this.ownerForm20.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm20.cmbTICode.Focus();
                        base.Close();
                        break;
                    case "Help for From Item Code CM":
                        this.ownerForm59.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm59.cmbFICode.Focus();
                        base.Close();
                        break;
                    case "Help for To Item Code CM":
                        this.ownerForm59.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm59.cmbTICode.Focus();
                        base.Close();
                        break;
                    // ownerForm15 is reached only from this caption; the code and name go through
                    // PassValue, and txtCode is focused.
                    case "Help for Physical Stock":
                        this.ownerForm15.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm15.txtCode.Focus();
                        base.Close();
                        break;
                    // ownerForm18 takes three captions: "Help for Wastage" with PassValue,
                    // "Reference No Help for Wastage" with PassValue2, and "Help for Employee"
                    // further down with PassValue1. After an item pick, focus goes to txtMRP
                    // rather than to a code field.
                    case "Help for Wastage":
                        this.ownerForm18.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm18.txtMRP.Focus();
                        base.Close();
                        break;
                    case "Reference No Help for Wastage":
                        this.ownerForm18.PassValue2(ListofUser.id, ListofUser.nm);
                        this.ownerForm18.txtRefNo.Focus();
                        base.Close();
                        break;
                    // ownerForm19 has the same three-way layout as ownerForm18. The item pick
                    // calls PassValue and focuses txtMRP, the supplier pick calls PassValue1, and
                    // the reference number calls PassValue2.
                    case "Help for Return":
                        this.ownerForm19.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm19.txtMRP.Focus();
                        base.Close();
                        break;
                    case "Help for Employee":
                        this.ownerForm18.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm18.cmbECode.Focus();
                        base.Close();
                        break;
                    case "Help for Supplier":
                        this.ownerForm19.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm19.cmbSCode.Focus();
                        base.Close();
                        break;
                    case "Reference No Help for Return":
                        this.ownerForm19.PassValue2(ListofUser.id, ListofUser.nm);
                        this.ownerForm19.txtRefNo.Focus();
                        base.Close();
                        break;
                    // ownerForm57 takes three captions: this one calls PassValue3, "Supplier Help
                    // for Acknowledge" calls PassValue and "Employee Help for Acknowledge" calls
                    // PassValue1. Each one focuses its own control.
                    case "Help for Acknowledge":
                        this.ownerForm57.PassValue3(ListofUser.id, ListofUser.nm);
                        this.ownerForm57.cmbACKNOWLEDGENO.Focus();
                        base.Close();
                        break;
                    // ownerForm58 takes four captions. "From Supplier" and "From Invoice" both
                    // call PassValue and focus txtFSUPPLIER. "To Supplier" and "To Invoice" both
                    // call PassValue1 and focus txtTSUPPLIER.
                    case "From Supplier Help for Acknowledge":
                        this.ownerForm58.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm58.txtFSUPPLIER.Focus();
                        base.Close();
                        break;
                    case "To Supplier Help for Acknowledge":
                        this.ownerForm58.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm58.txtTSUPPLIER.Focus();
                        base.Close();
                        break;
                    case "From Invoice Help for Acknowledge":
                        this.ownerForm58.PassValue(ListofUser.id, ListofUser.nm);
                        // Owner is the window that was set as this list's owner. It is enabled
                        // again before Focus because a control on a disabled form cannot take
                        // focus. If no owner was set, this line throws, the catch shows the prompt
                        // and the list stays open.
                        base.Owner.Enabled = true;
                        this.ownerForm58.txtFSUPPLIER.Focus();
                        base.Close();
                        break;
                    // Unlike its "From" counterpart, this case leaves base.Owner.Enabled as it is.
                    // Only the value call and the focus change run before Close.
                    case "To Invoice Help for Acknowledge":
                        this.ownerForm58.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm58.txtTSUPPLIER.Focus();
                        base.Close();
                        break;
                    // ownerForm21 takes two captions. The bar printing pick calls PassValue and
                    // focuses textBox1. "Reference No Help for Barcode" calls PassValue3 and
                    // focuses textBox2.
                    case "Help for Bar Printing":
                        this.ownerForm21.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm21.textBox1.Focus();
                        base.Close();
                        break;
                    // ownerForm22 takes three captions by method number: the item goes to
                    // PassValue with txtICode, the received value to PassValue1 with txtReceived,
                    // and the reference number to PassValue2 with txtRefNo.
                    case "Help for Transfer Internal":
                        this.ownerForm22.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm22.txtICode.Focus();
                        base.Close();
                        break;
                    case "Received Help for Transfer Internal":
                        this.ownerForm22.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm22.txtReceived.Focus();
                        base.Close();
                        break;
                    case "Reference No Help for Transfer Internal":
                        this.ownerForm22.PassValue2(ListofUser.id, ListofUser.nm);
                        this.ownerForm22.txtRefNo.Focus();
                        base.Close();
                        break;
                    // ownerForm23 takes two captions: the item goes through PassValue to txtICode,
                    // and the reference number through PassValue1 to txtRefNo.
                    case "Help for Transfer Receipt":
                        this.ownerForm23.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm23.txtICode.Focus();
                        base.Close();
                        break;
                    case "Help Ref No for Transfer Receipt":
                        this.ownerForm23.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm23.txtRefNo.Focus();
                        base.Close();
                        break;
                    // ownerForm24 follows the same item/reference split, except that after an item
                    // pick, focus goes to numericUpDown1 instead of a code box.
                    case "Help for Transfer Issue":
                        this.ownerForm24.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm24.numericUpDown1.Focus();
                        base.Close();
                        break;
                    case "Help Ref No for Transfer Issue":
                        this.ownerForm24.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm24.txtRefNo.Focus();
                        base.Close();
                        break;
                    // ownerForm25 takes a customer range: PassValue with txtFCust for "From",
                    // PassValue1 with txtTCust for "To".
                    case "From Customer Help":
                        this.ownerForm25.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm25.txtFCust.Focus();
                        base.Close();
                        break;
                    case "To Customer Help":
                        this.ownerForm25.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm25.txtTCust.Focus();
                        base.Close();
                        break;
                    // ownerForm26 has a single caption, so the customer code and name go through
                    // plain PassValue to txtCustCode.
                    case "Customer Ledger Help":
                        this.ownerForm26.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm26.txtCustCode.Focus();
                        base.Close();
                        break;
                    // ownerForm27 takes four captions spread through this switch: supplier through
                    // PassValue, employee through PassValue1, item through PassValue2 with focus
                    // on txtMRP, and reference number through PassValue3.
                    case "Supplier Help for Purchase Order":
                        this.ownerForm27.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm27.txtSupplier.Focus();
                        base.Close();
                        break;
                    case "Supplier Help for Acknowledge":
                        this.ownerForm57.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm57.txtSUPPCODE.Focus();
                        base.Close();
                        break;
                    case "Employee Help for Acknowledge":
                        this.ownerForm57.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm57.txtRECEIVEDBY.Focus();
                        base.Close();
                        break;
                    // ownerForm51 takes four captions: the supplier range uses PassValue and
                    // PassValue1, and the item range uses PassValue2 and PassValue3. Each one
                    // focuses the matching from/to box.
                    case "From Supplier Help for PODIS":
                        this.ownerForm51.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm51.txtFSUPP.Focus();
                        base.Close();
                        break;
                    case "To Supplier Help for PODIS":
                        this.ownerForm51.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm51.txtTSUPP.Focus();
                        base.Close();
                        break;
                    case "Employee Help for Purchase Order":
                        this.ownerForm27.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm27.txtEmpCode.Focus();
                        base.Close();
                        break;
                    case "Item Help for Purchase Order":
                        this.ownerForm27.PassValue2(ListofUser.id, ListofUser.nm);
                        this.ownerForm27.txtMRP.Focus();
                        base.Close();
                        break;
                    case "From Item Help for PODIS":
                        this.ownerForm51.PassValue2(ListofUser.id, ListofUser.nm);
                        this.ownerForm51.txtFITEM.Focus();
                        base.Close();
                        break;
                    case "To Item Help for PODIS":
                        this.ownerForm51.PassValue3(ListofUser.id, ListofUser.nm);
                        this.ownerForm51.txtTITEM.Focus();
                        base.Close();
                        break;
                    case "Reference No Help for Purchase Order":
                        this.ownerForm27.PassValue3(ListofUser.id, ListofUser.nm);
                        this.ownerForm27.txtRefNo.Focus();
                        base.Close();
                        break;
                    // ownerForm28 takes four captions: supplier through PassValue, item through
                    // PassValue2 with focus on txtMRP, reference number through PassValue3, and
                    // the purchase order reference through PassValue4 to txtPONO.
                    case "Reference No Help for Purchase Order in Purchase Entry":
                        this.ownerForm28.PassValue4(ListofUser.id, ListofUser.nm);
                        this.ownerForm28.txtPONO.Focus();
                        base.Close();
                        break;
                    case "Supplier Help for Purchase Entry":
                        this.ownerForm28.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm28.txtSupCode.Focus();
                        base.Close();
                        break;
                    case "Item Help for Purchase Entry":
                        this.ownerForm28.PassValue2(ListofUser.id, ListofUser.nm);
                        this.ownerForm28.txtMRP.Focus();
                        base.Close();
                        break;
                    // ownerForm44 uses the same method numbers as ownerForm28 for supplier, item
                    // and reference number. After an item pick, focus goes to txtRate instead of
                    // txtMRP.
                    case "Item Help for Purchase Non Entry":
                        this.ownerForm44.PassValue2(ListofUser.id, ListofUser.nm);
                        this.ownerForm44.txtRate.Focus();
                        base.Close();
                        break;
                    case "Reference No Help for Purchase Entry":
                        this.ownerForm28.PassValue3(ListofUser.id, ListofUser.nm);
                        this.ownerForm28.txtRefNo.Focus();
                        base.Close();
                        break;
                    case "Reference No Help for Barcode":
                        this.ownerForm21.PassValue3(ListofUser.id, ListofUser.nm);
                        this.ownerForm21.textBox2.Focus();
                        base.Close();
                        break;
                    // ownerForm46 is reached only through PassValue3, so its reference number
                    // takes the same method number as the reference cases on ownerForm28 and
                    // ownerForm44.
                    case "Reference No Help for Purchase Entry Report":
                        this.ownerForm46.PassValue3(ListofUser.id, ListofUser.nm);
                        this.ownerForm46.cmbRefNo.Focus();
                        base.Close();
                        break;
                    case "Reference No Help for Purchase Non Entry":
                        this.ownerForm44.PassValue3(ListofUser.id, ListofUser.nm);
                        this.ownerForm44.txtRefNo.Focus();
                        base.Close();
                        break;
                    // One caption serves two forms, and the static pos decides between them. It
                    // must equal one of the two exact strings. Any other value, including null,
                    // matches neither branch without an error, so no value is passed and the list
                    // stays open.
                    case "From Item Help for Stock Status":
                        // Example: if pos is "Stock Status", ownerForm29.PassValue1 runs. If pos
                        // is "Stock Status On Sale Rate", ownerForm43.PassValue1 runs. Both forms
                        // use the same method and control names, so pos is the only thing that
                        // tells them apart.
                        if (ListofUser.pos == "Stock Status")
                        {
                            this.ownerForm29.PassValue1(ListofUser.id, ListofUser.nm);
                            this.ownerForm29.cmbFrmCode.Focus();
                            base.Close();
                        }
                        else if (ListofUser.pos == "Stock Status On Sale Rate")
                        {
                            this.ownerForm43.PassValue1(ListofUser.id, ListofUser.nm);
                            this.ownerForm43.cmbFrmCode.Focus();
                            base.Close();
                        }
                        // The break sits outside the if chain, so the case ends whether or not a
                        // branch ran.
                        break;
                    // Same pos test as the "From" case, with PassValue2 and cmbtoCode. Because pos
                    // is static, it must be set before the list is used, and it keeps its value
                    // for later lists.
                    case "To Item Help for Stock Status":
                        if (ListofUser.pos == "Stock Status")
                        {
                            this.ownerForm29.PassValue2(ListofUser.id, ListofUser.nm);
                            this.ownerForm29.cmbtoCode.Focus();
                            base.Close();
                        }
                        else if (ListofUser.pos == "Stock Status On Sale Rate")
                        {
                            this.ownerForm43.PassValue2(ListofUser.id, ListofUser.nm);
                            this.ownerForm43.cmbtoCode.Focus();
                            base.Close();
                        }
                        break;
                    // ownerForm30 and ownerForm31 follow the common range rule on this form group:
                    // PassValue carries the "From" pick and PassValue1 the "To" pick, each
                    // focusing its own combo box.
                    case "From Code Help for Quantity on Hand":
                        this.ownerForm30.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm30.cmbfrmcode.Focus();
                        base.Close();
                        break;
                    case "To Code Help for Quantity on Hand":
                        this.ownerForm30.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm30.cmbtocode.Focus();
                        base.Close();
                        break;
                    case "From Code Help for Stock Item":
                        this.ownerForm31.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm31.cmbfrmCode.Focus();
                        base.Close();
                        break;
                    case "To Code Help for Stock Item":
                        this.ownerForm31.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm31.cmbtoCode.Focus();
                        base.Close();
                        break;
                    // ownerForm32 and ownerForm33 apply the same PassValue/PassValue1 split,
                    // focusing the from/to text boxes on ownerForm32 and the from/to combos on
                    // ownerForm33.
                    case "From Code Help for Stock Register":
                        this.ownerForm32.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm32.txtFCode.Focus();
                        base.Close();
                        break;
                    case "To Code Help for Stock Register":
                        this.ownerForm32.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm32.txtTCode.Focus();
                        base.Close();
                        break;
                    case "From Item Code Help For Sale/Purchase":
                        this.ownerForm33.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm33.cmbfrmitem.Focus();
                        base.Close();
                        break;
                    case "To Item Code Help For Sale/Purchase":
                        this.ownerForm33.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm33.cmbtoitem.Focus();
                        base.Close();
                        break;
                    // ownerForm34 takes four captions: the supplier range through PassValue and
                    // PassValue1, and the item range through PassValue2 and PassValue3.
                    case "From Supplier Code Help For CheckList":
                        this.ownerForm34.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm34.txtfrmsupplier.Focus();
                        base.Close();
                        break;
                    case "To Supplier Code Help For CheckList":
                        this.ownerForm34.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm34.txttoSupplier.Focus();
                        base.Close();
                        break;
                    case "From Item Code Help For CheckList":
                        this.ownerForm34.PassValue2(ListofUser.id, ListofUser.nm);
                        this.ownerForm34.txtfrmItem.Focus();
                        base.Close();
                        break;
                    case "To Item Code Help For CheckList":
                        this.ownerForm34.PassValue3(ListofUser.id, ListofUser.nm);
                        this.ownerForm34.txttoItem.Focus();
                        base.Close();
                        break;
                    // ownerForm35 has no plain PassValue call here. Its range starts at PassValue1
                    // for "From" and PassValue2 for "To", interleaved in this switch with the
                    // ownerForm42 supplier cases.
                    case "Help on From Supplier Code":
                        this.ownerForm35.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm35.txtFSCode.Focus();
                        base.Close();
                        break;
                    case "Help on From Supplier Wise Code":
                        this.ownerForm42.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm42.cmbFSupp.Focus();
                        base.Close();
                        break;
                    case "Help on To Supplier Wise Code":
                        this.ownerForm42.PassValue5(ListofUser.id, ListofUser.nm);
                        this.ownerForm42.cmbTSupp.Focus();
                        base.Close();
                        break;
                    case "Help on To Supplier Code":
                        this.ownerForm35.PassValue2(ListofUser.id, ListofUser.nm);
                        this.ownerForm35.txtTSCode.Focus();
                        base.Close();
                        break;
                    // ownerForm36 and ownerForm37 use the plain PassValue/PassValue1 range
                    // pattern, each focusing cmbFrmCode or cmbtoCode.
                    case "From Code Help for Item Wise Ledger":
                        this.ownerForm36.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm36.cmbFrmCode.Focus();
                        base.Close();
                        break;
                    case "To Code Help for Item Wise Ledger":
                        this.ownerForm36.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm36.cmbtoCode.Focus();
                        base.Close();
                        break;
                    case "From Code Help for Stock Status on Date":
                        this.ownerForm37.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm37.cmbFrmCode.Focus();
                        base.Close();
                        break;
                    case "To Code Help for Stock Status on Date":
                        this.ownerForm37.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm37.cmbtoCode.Focus();
                        base.Close();
                        break;
                    // ownerForm38 takes the customer range: PassValue with cmbCustomer for the
                    // first pick, PassValue1 with cmbToCust for the second.
                    case "Cust Code Help For GC":
                        this.ownerForm38.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm38.cmbCustomer.Focus();
                        base.Close();
                        break;
                    case "Cust Code Help For ToGC":
                        this.ownerForm38.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm38.cmbToCust.Focus();
                        base.Close();
                        break;
                    // ownerForm39 takes the item-quantity range through PassValue for "From" and
                    // PassValue1 for "To".
                    case "From Item Help for Item Quantity":
                        this.ownerForm39.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm39.cmbToItem.Focus();
                        base.Close();
                        break;
                    case "To Item Help for Item Quantity":
                        this.ownerForm39.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm39.cmbToItem.Focus();
                        base.Close();
                        break;
                    // ownerForm40 follows the PassValue/PassValue1 pattern for its customer range,
                    // focusing cmbFrmCust and cmbToCust.
                    case "Cust Code Help For FCUSTAMT":
                        this.ownerForm40.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm40.cmbFrmCust.Focus();
                        base.Close();
                        break;
                    case "Cust Code Help For TCUSTAMT":
                        this.ownerForm40.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm40.cmbToCust.Focus();
                        base.Close();
                        break;
                    // The supplier pick for ownerForm44 sits here, apart from its item and
                    // reference cases above. It uses plain PassValue and focuses txtSupCode.
                    case "Supplier Help for Purchase Non Entry":
                        this.ownerForm44.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm44.txtSupCode.Focus();
                        base.Close();
                        break;
                    // ownerForm47, ownerForm48 and ownerForm60 each take a From/To item pair
                    // through PassValue and PassValue1, focusing the from/to combo on each form.
                    case "Help Purchase From Item Code":
                        this.ownerForm47.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm47.cmbFICode.Focus();
                        base.Close();
                        break;
                    case "Help Purchase To Item Code":
                        this.ownerForm47.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm47.cmbTICode.Focus();
                        base.Close();
                        break;
                    case "Help RI From Item Code":
                        this.ownerForm48.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm48.cmbfrmItem.Focus();
                        base.Close();
                        break;
                    case "Help RI To Item Code":
                        this.ownerForm48.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm48.cmbtoItem.Focus();
                        base.Close();
                        break;
                    case "Help BH From Item Code":
                        this.ownerForm60.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm60.cmbFrmCode.Focus();
                        base.Close();
                        break;
                    case "Help BH To Item Code":
                        this.ownerForm60.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm60.cmbToCode.Focus();
                        base.Close();
                        break;
                    // ownerForm49 takes two captions: "SR CUST" passes only id through a
                    // one-argument PassValue, while "SR Code" passes id and nm through PassValue1.
                    case "SR CUST":
                        this.ownerForm49.PassValue(ListofUser.id);
                        this.ownerForm49.txtCustomer.Focus();
                        base.Close();
                        break;
                    case "SR Code":
                        this.ownerForm49.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm49.txtCode.Focus();
                        base.Close();
                        break;
                    // Captions ending in " E" go to owner forms of their own. ownerForm52 mirrors
                    // ownerForm20 and ownerForm53 mirrors ownerForm47, with the same method
                    // numbers and combo names.
                    case "Help for From Item Code E":
                        this.ownerForm52.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm52.cmbFICode.Focus();
                        base.Close();
                        break;
                    case "Help for To Item Code E":
                        this.ownerForm52.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm52.cmbTICode.Focus();
                        base.Close();
                        break;
                    case "Help Purchase From Item Code E":
                        this.ownerForm53.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm53.cmbFICode.Focus();
                        base.Close();
                        break;
                    case "Help Purchase To Item Code E":
                        this.ownerForm53.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm53.cmbTICode.Focus();
                        base.Close();
                        break;
                    // The "(E)" supplier captions repeat ownerForm35's numbering on ownerForm54,
                    // with PassValue1 for "From" and PassValue2 for "To".
                    case "Help on From Supplier Code(E)":
                        this.ownerForm54.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm54.txtFSCode.Focus();
                        base.Close();
                        break;
                    case "Help on To Supplier Code(E)":
                        this.ownerForm54.PassValue2(ListofUser.id, ListofUser.nm);
                        this.ownerForm54.txtTSCode.Focus();
                        base.Close();
                        break;
                    // ownerForm55 repeats ownerForm42's mapping: from supplier to PassValue1, from
                    // item to PassValue2, to item to PassValue4, to supplier to PassValue5.
                    case "Help on From Supplier Wise Code(E)":
                        this.ownerForm55.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm55.cmbFSupp.Focus();
                        base.Close();
                        break;
                    case "Help on To Supplier Wise Code(E)":
                        this.ownerForm55.PassValue5(ListofUser.id, ListofUser.nm);
                        this.ownerForm55.cmbTSupp.Focus();
                        base.Close();
                        break;
                    case "Help on From Item Supplier Wise Code(E)":
                        this.ownerForm55.PassValue2(ListofUser.id, ListofUser.nm);
                        this.ownerForm55.txtFItem.Focus();
                        base.Close();
                        break;
                    case "Help on To Item Supplier Wise Code(E)":
                        this.ownerForm55.PassValue4(ListofUser.id, ListofUser.nm);
                        this.ownerForm55.txtTItem.Focus();
                        base.Close();
                        break;
                    // ownerForm56 starts its range at PassValue1, like ownerForm35, with
                    // PassValue2 for the "To" supplier.
                    case "Help for From Supplier Sale":
                        this.ownerForm56.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm56.cmbFSupp.Focus();
                        base.Close();
                        break;
                    case "Help for To Supplier Sale":
                        this.ownerForm56.PassValue2(ListofUser.id, ListofUser.nm);
                        this.ownerForm56.cmbTSupp.Focus();
                        base.Close();
                        break;
                    // The employee captions use methods named by role instead of by number:
                    // PassEmpId on ownerForm62 and ownerForm65, and PassFrmEmpId/PassToEmpId on
                    // ownerForm63 and ownerForm64.
                    case "Employee Id help for EM":
                        this.ownerForm62.PassEmpId(ListofUser.id, ListofUser.nm);
                        this.ownerForm62.cmbEMPID.Focus();
                        base.Close();
                        break;
                    case "Employee Id help for From EmpSalary":
                        this.ownerForm63.PassFrmEmpId(ListofUser.id, ListofUser.nm);
                        this.ownerForm63.txtfrmEMP.Focus();
                        base.Close();
                        break;
                    case "Employee Id help for To EmpSalary":
                        this.ownerForm63.PassToEmpId(ListofUser.id, ListofUser.nm);
                        this.ownerForm63.txttoEMP.Focus();
                        base.Close();
                        break;
                    case "Employee Id help for From EmpAtt":
                        this.ownerForm64.PassFrmEmpId(ListofUser.id, ListofUser.nm);
                        this.ownerForm64.cmbFrmCode.Focus();
                        base.Close();
                        break;
                    case "Employee Id help for To EmpAtt":
                        this.ownerForm64.PassToEmpId(ListofUser.id, ListofUser.nm);
                        this.ownerForm64.cmbToCode.Focus();
                        base.Close();
                        break;
                    case "Employee Id help for EmpAtt":
                        this.ownerForm65.PassEmpId(ListofUser.id, ListofUser.nm);
                        this.ownerForm65.txtEMPID.Focus();
                        base.Close();
                        break;
                    // ownerForm66 takes the customer range through PassValue for "From" and
                    // PassValue1 for "To".
                    case "Help CWOE From Cust Code":
                        this.ownerForm66.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm66.txtFCUST.Focus();
                        base.Close();
                        break;
                    case "Help CWOE To Cust Code":
                        this.ownerForm66.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm66.txtTCUST.Focus();
                        base.Close();
                        break;
                    // ownerForm67 takes two captions that differ only in their first letters:
                    // "ICODE HELP" calls PassValue and focuses txtICODE, "IMCODE HELP" calls
                    // PassValue1 and focuses txtIMCODE.
                    case "ICODE HELP":
                        this.ownerForm67.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm67.txtICODE.Focus();
                        base.Close();
                        break;
                    case "IMCODE HELP":
                        this.ownerForm67.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm67.txtIMCODE.Focus();
                        base.Close();
                        break;
                    // ownerForm68, ownerForm69, ownerForm70 and ownerForm71 each take a From/To
                    // pair through PassValue and PassValue1, focusing the from/to text box on each
                    // form.
                    case "From Code Help for CMISR":
                        this.ownerForm68.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm68.txtFRMCODE.Focus();
                        base.Close();
                        break;
                    case "To Code Help for CMISR":
                        this.ownerForm68.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm68.txtTOCODE.Focus();
                        base.Close();
                        break;
                    case "Help Expired From Item Code":
                        this.ownerForm69.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm69.txtFrmItem.Focus();
                        base.Close();
                        break;
                    case "Help Expired To Item Code":
                        this.ownerForm69.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm69.txtToItem.Focus();
                        base.Close();
                        break;
                    case "From Code Help for Stock Ledger":
                        this.ownerForm70.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm70.txtFCode.Focus();
                        base.Close();
                        break;
                    case "To Code Help for Stock Ledger":
                        this.ownerForm70.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm70.txtTCode.Focus();
                        base.Close();
                        break;
                    case "From Code Help for Day Stock":
                        this.ownerForm71.PassValue(ListofUser.id, ListofUser.nm);
                        this.ownerForm71.txtFCode.Focus();
                        base.Close();
                        break;
                    case "To Code Help for Day Stock":
                        this.ownerForm71.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm71.txtTCode.Focus();
                        base.Close();
                        break;
                    // ownerForm72 takes one item caption and one customer caption, told apart by
                    // the method names PassValueItem and PassValueCust instead of by number.
                    case "Help CCBIR Item Code":
                        this.ownerForm72.PassValueItem(ListofUser.id, ListofUser.nm);
                        this.ownerForm72.txtItemCode.Focus();
                        base.Close();
                        break;
                    case "Help CCBIR Cust Code":
                        this.ownerForm72.PassValueCust(ListofUser.id, ListofUser.nm);
                        this.ownerForm72.txtCustCode.Focus();
                        base.Close();
                        break;
                    // ownerForm73 starts its supplier range at PassValue1, like ownerForm35 and
                    // ownerForm54, with PassValue2 for "To".
                    case "Help on From Goods Return Supplier Code":
                        this.ownerForm73.PassValue1(ListofUser.id, ListofUser.nm);
                        this.ownerForm73.txtFSCode.Focus();
                        base.Close();
                        break;
                    case "Help on To Goods Return Supplier Code":
                        this.ownerForm73.PassValue2(ListofUser.id, ListofUser.nm);
                        this.ownerForm73.txtTSCode.Focus();
                        base.Close();
                        break;
                }
            }
            catch (Exception ex)
            {
                // The exception text is built and then thrown away, so a failure inside a Pass
                // method, a null owner field or a failing Focus all look to the user exactly like
                // having no code selected.
                ex.ToString();
                // No Close runs on this path, so the list stays open for another choice, and id
                // and nm keep whatever the first switch already assigned.
                MessageBox.Show("Please Select Code");
            }
        }
    }
}
