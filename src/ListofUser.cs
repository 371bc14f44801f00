/*
 * Handles the window and keyboard behaviour of a list form that sits over an owner form. It drops
 * the move system command so the window cannot be dragged, makes Enter step to the next control,
 * and lets F1 and F2 select rbtnCode or rbtnDesc and then focus txtSearch. Escape is dispatched on
 * the form's caption, this.Text, which acts as the mode each caller sets. The matching branch
 * re-enables Owner, focuses one input reached through an ownerForm field, and closes the form. The
 * stock-status captions also read the pos field to choose between two owner forms.
 */
using System;


using System.Windows.Forms;
using System.Data.SqlClient;

namespace POS
{
    public partial class ListofUser : System.Windows.Forms.Form
    {
        /// <summary>
        /// Filters window messages before normal processing. Message 0x112 carries a command code
        /// in WParam, and when that code is SC_MOVE the method returns without calling
        /// base.WndProc, so the form stays where it was placed. Every other message, and every
        /// other command under 0x112, goes on to base.WndProc unchanged.
        /// </summary>
        protected override void WndProc( ref System.Windows.Forms.Message m )
        {
            // The switch has a single case and no default, so any other message number goes
            // straight to base.WndProc.
            switch(m.Msg)
            {
                case 0x112:
                    // The low four bits of the command value are masked off before the comparison,
                    // so variants of the move command still match. For example, 0xF012 & 0xFFF0
                    // gives 0xF010, which equals SC_MOVE.
                    int command = m.WParam.ToInt32() & 0xfff0;
                    const int SC_MOVE = 0xF010;
                    if ( command == SC_MOVE )
                    {
                        // Returning here skips base.WndProc, and that is what cancels the move.
                        // Without this early return, default handling would move the window as
                        // usual.
                        return;
                    }
                    // Break leaves the switch so that commands other than the move reach
                    // base.WndProc below.
                    break;
            }
            // Messages not swallowed above get default handling, which includes painting, input
            // and closing. Skipping this call for them would stop the form from working.
            base.WndProc( ref m );
        }
        /// <summary>
        /// Re-enables the owner form after this form closes, which covers closes that do not go
        /// through the Escape branches. Owner must be non-null here, because reading Enabled
        /// through a null Owner throws a NullReferenceException. On the Escape path Owner.Enabled
        /// is already true, so this sets the same value again.
        /// </summary>
        private void ListofUser_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            Owner.Enabled=true;
        }

        /// <summary>
        /// Runs four independent checks, one per key. Return moves through the controls, Escape
        /// dispatches on the caption and closes, and F1 and F2 choose a search option. A key press
        /// has a single KeyCode, so at most one of these blocks does anything.
        /// </summary>
        private void ListofUser_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
             if (e.KeyCode==Keys.Return)
            {
                // SuppressKeyPress stops the Enter from also reaching the focused control as a
                // KeyPress, so it is not taken as a typed character on top of the focus move.
                e.SuppressKeyPress=true;
                  // The arguments mean: move forward, visit tab-stop controls only, include nested
                  // containers, and wrap around. Enter on the last tab stop therefore goes back to
                  // the first instead of stopping, so Enter behaves like Tab across the form.
                  this.SelectNextControl(this.ActiveControl,true,true,true,true);
            }

            if (e.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                  // The try wraps the whole dispatch, and any exception from a branch is caught
                  // below and discarded. Escape then leaves the form in whatever state that branch
                  // had reached. For example, if an ownerForm field is null, Owner.Enabled has
                  // already been set to true when Focus throws, and Close is never reached.
                  try
                {
                    // Each caption is matched by exact, case-sensitive equality with this.Text, so
                    // the caller must set the caption to one of these literals before showing the
                    // form. A caption that matches none of them makes Escape do nothing, and the
                    // form stays open. These are separate ifs, not else-ifs, so every comparison
                    // runs, but the captions are all distinct, so at most one branch acts.
                    if(this.Text == "Customer Profile")
                    {
                        // Each branch enables the owner first, then focuses the input, then
                        // closes. If the focused input belongs to Owner, it cannot take focus
                        // while Owner is still disabled, so swapping the first two steps would
                        // leave the cursor where it was.
                        Owner.Enabled=true;
                        ownerForm.cmbCustCode.Focus();
                        // After Close the remaining ifs still run, but this.Text keeps its value
                        // and no later caption equals it, so none of them acts.
                        Close();
                    }
                    // This branch uses the same ownerForm field as the Customer Profile caption
                    // but returns to txtMEMCODE. One owner form can open the list from several
                    // inputs, and the caption records which input gets the cursor back.
                    if (this.Text == "Customer Profile help for Member Id")
                    {
                        Owner.Enabled = true;
                        ownerForm.txtMEMCODE.Focus();
                        Close();
                    }

                    // POS Billing and the later plain Code caption both return focus to
                    // ownerForm1.txtCode, so either caption gives the same Escape result for that
                    // caller.
                    if (this.Text == "POS Billing")
                    {
                        Owner.Enabled = true;
                        ownerForm1.txtCode.Focus();
                        Close();
                    }
                    if (this.Text == "PARTY LEDGER HELP")
                    {
                        Owner.Enabled = true;
                        ownerForm50.txtPARTY.Focus();
                        Close();
                    }

                    // The two Bill Modify captions, one for customer codes and one for item codes
                    // further down, both end on ownerForm9.txtCode.
                    if (this.Text == "Customer Code for Bill Modify")
                    {
                        Owner.Enabled = true;
                        ownerForm9.txtCode.Focus();
                        Close();
                    }

                    // Order Booking and the later Item Code caption both return to
                    // ownerForm2.txtCode.
                    if (this.Text == "Order Booking")
                    {
                        Owner.Enabled = true;
                        ownerForm2.txtCode.Focus();
                        Close();
                    }

                    // This is the third caption served by ownerForm, after Customer Profile and
                    // the member id help, and each of the three focuses a different input.
                    if (this.Text == "Trainer in Customer Profile")
                    {
                        Owner.Enabled = true;
                        ownerForm.txtTCODE.Focus();
                        Close();
                    }

                    if (this.Text == "Code")
                    {
                        Owner.Enabled = true;
                        ownerForm1.txtCode.Focus();
                        Close();
                    }

                    if (this.Text == "Help for Change Item Code")
                    {
                        Owner.Enabled = true;
                        ownerForm12.cmbICode.Focus();
                        Close();
                    }

                    if (this.Text == "Item Code")
                    {
                        Owner.Enabled = true;
                        ownerForm2.txtCode.Focus();
                        Close();
                    }

                    if (this.Text == "Item Code for Bill Modify")
                    {
                        Owner.Enabled = true;
                        ownerForm9.txtCode.Focus();
                        Close();
                    }

                    if (this.Text == "Item Code Help")
                    {
                        Owner.Enabled = true;
                        ownerForm3.txtICode.Focus();
                        Close();
                    }

                    if (this.Text == "Help on From Item Supplier Wise Code")
                    {
                        Owner.Enabled = true;
                        ownerForm42.txtFItem.Focus();
                        Close();
                    }
                    if (this.Text == "Help on To Item Supplier Wise Code")
                    {
                        Owner.Enabled = true;
                        ownerForm42.txtFItem.Focus();
                        Close();
                    }

                    // From and To captions serve the two bounds of a range on one owner form. The
                    // list is opened once per bound, and the caption decides which bound field
                    // regains focus: cmbFrmItem or cmbToItem on ownerForm61.
                    if (this.Text == "Help on From Item Purchase Entry Code")
                    {
                        Owner.Enabled = true;
                        ownerForm61.cmbFrmItem.Focus();
                        Close();
                    }
                     if (this.Text == "Help on To Item Purchase Entry Code")
                    {
                        Owner.Enabled = true;
                        ownerForm61.cmbToItem.Focus();
                        Close();
                    }

                        // This branch targets a combo box on ownerForm4 rather than a text box,
                        // and Focus is called the same way for both kinds of control.
                        if (this.Text == "Item Code Help Combo")
                    {
                        Owner.Enabled = true;
                        ownerForm4.cmbCCode.Focus();
                        Close();
                    }

                    // Category returns to ownerForm3, the same owner field used by Item Code Help
                    // and by the item master supplier caption below, each with its own input.
                    if (this.Text == "Category")
                    {
                        Owner.Enabled = true;
                        ownerForm3.cmbICategory.Focus();
                        Close();
                    }

                    if (this.Text == "Help on Settlement Mode")
                    {
                        Owner.Enabled = true;
                        ownerForm5.txtSCode.Focus();
                        Close();
                    }

                    if (this.Text == "Help on Category Code")
                    {
                        Owner.Enabled = true;
                        ownerForm6.txtCode.Focus();
                        Close();
                    }

                    if (this.Text == "Help on UOM Code")
                    {
                        Owner.Enabled = true;
                        ownerForm7.cmbUOMCode.Focus();
                        Close();
                    }

                    if (this.Text == "Help for Category Code")
                    {
                        Owner.Enabled = true;
                        ownerForm8.txtItemCategory.Focus();
                        Close();
                    }
                    if (this.Text == "Help on Supplier Code")
                    {
                        Owner.Enabled = true;
                        ownerForm8.cmbSCode.Focus();
                        Close();
                    }

                    if (this.Text == "Supplier Code on Item Master")
                    {
                        Owner.Enabled = true;
                        ownerForm3.txtSUPPCODE.Focus();
                        Close();
                    }

                    // The bill operation and bill cancellation captions share ownerForm10 but
                    // return to different inputs, cmbCCode and txtBCId.
                    if (this.Text == "Customer Code for Bill Operation")
                    {
                        Owner.Enabled = true;
                        ownerForm10.cmbCCode.Focus();
                        Close();
                    }
                    if (this.Text == "Customer Code for Bill Cancellation")
                    {
                        Owner.Enabled = true;
                        ownerForm10.txtBCId.Focus();
                        Close();
                    }

                    // This branch closes without focusing any input on the owner, so no caller
                    // input is chosen for the cursor. The MRN and Gate Entry captions below behave
                    // the same way.
                    if (this.Text == "Customer Code help for Undo Bill")
                    {
                        Owner.Enabled = true;
                        Close();
                    }
                    if (this.Text == "Item Code for Bill Refund")
                    {
                        Owner.Enabled = true;
                        ownerForm11.txtCode.Focus();
                        Close();
                    }

                    if (this.Text == "Help for Reference No")
                    {
                        Owner.Enabled = true;
                        ownerForm13.txtRefNo.Focus();
                        Close();
                    }

                    if (this.Text == "Supplier Code Help for AR Settlement")
                    {
                        Owner.Enabled = true;
                        ownerForm14.txtSCode.Focus();
                        Close();
                    }
                    if (this.Text == "Customer Code Help for AR Settlement")
                    {
                        Owner.Enabled = true;
                        ownerForm14.txtCCode.Focus();
                        Close();
                    }

                    // Item code captions come in sets with suffixes such as CM and E. Each set is
                    // bound to its own owner field (ownerForm20, ownerForm59, ownerForm52), so the
                    // suffix alone selects a different owner form.
                    if (this.Text == "Help for From Item Code")
                    {
                        Owner.Enabled=true;
                        ownerForm20.cmbFICode.Focus();
                        Close();
                    }
                    if (this.Text == "Help for To Item Code")
                    {
                        Owner.Enabled=true;
                        ownerForm20.cmbTICode.Focus();
                        Close();
                    }
                    if (this.Text == "Help for From Item Code CM")
                    {
                        Owner.Enabled = true;
                        ownerForm59.cmbFICode.Focus();
                        Close();
                    }
                    if (this.Text == "Help for To Item Code CM")
                    {
                        Owner.Enabled = true;
                        ownerForm59.cmbTICode.Focus();
                        Close();
                    }

                    if (this.Text == "Help for Physical Stock")
                    {
                        Owner.Enabled=true;
                        ownerForm15.txtCode.Focus();
                        Close();
                    }

                    if (this.Text == "Help for MRN")
                    {
                        Owner.Enabled=true;

                        Close();
                    }
                    if (this.Text == "Help for Gate Entry")
                    {
                        Owner.Enabled=true;
                       
                        Close();
                    }
                    // ownerForm18 is served by three captions: item code, reference number, and
                    // the Help for Employee caption further down.
                    if (this.Text == "Help for Wastage")
                    {
                        Owner.Enabled=true;
                        ownerForm18.txtCode.Focus();
                        Close();
                    }
                    if (this.Text == "Reference No Help for Wastage")
                    {
                        Owner.Enabled=true;
                        ownerForm18.txtRefNo.Focus();
                        Close();
                    }

                    // ownerForm19 likewise serves the return item code, the supplier caption and
                    // the return reference number, each through its own caption.
                    if (this.Text == "Help for Return")
                    {
                        Owner.Enabled=true;
                        ownerForm19.txtCode.Focus();
                        Close();
                    }
                    if (this.Text == "Help for Employee")
                    {
                        Owner.Enabled=true;
                        ownerForm18.cmbECode.Focus();
                        Close();
                    }
                    if (this.Text == "Help for Supplier")
                    {
                        Owner.Enabled=true;
                        ownerForm19.cmbSCode.Focus();
                        Close();
                    }
                    if (this.Text == "Reference No Help for Return")
                    {
                        Owner.Enabled=true;
                        ownerForm19.txtRefNo.Focus();
                        Close();
                    }

                    if (this.Text == "Help for Bar Printing")
                    {
                        Owner.Enabled=true;
                        ownerForm21.textBox1.Focus();
                        Close();
                    }
                    if (this.Text == "Reference No Help for Barcode")
                    {
                        Owner.Enabled=true;
                        ownerForm21.textBox2.Focus();
                        Close();
                    }

                    // Transfer Internal has three captions on ownerForm22, for item code, received
                    // and reference number, and each caption maps to exactly one input.
                    if (this.Text == "Help for Transfer Internal")
                    {
                        Owner.Enabled=true;
                        ownerForm22.txtICode.Focus();
                        Close();
                    }
                    if (this.Text == "Received Help for Transfer Internal")
                    {
                        Owner.Enabled=true;
                        ownerForm22.txtReceived.Focus();
                        Close();
                    }
                    if (this.Text == "Reference No Help for Transfer Internal")
                    {
                        Owner.Enabled=true;
                        ownerForm22.txtRefNo.Focus();
                        Close();
                    }

                    if (this.Text == "Help for Transfer Receipt")
                    {
                        Owner.Enabled=true;
                        ownerForm23.txtICode.Focus();
                        Close();
                    }
                    if (this.Text == "Help Ref No for Transfer Receipt")
                    {
                        Owner.Enabled=true;
                        ownerForm23.txtRefNo.Focus();
                        Close();
                    }

                    if (this.Text == "Help for Transfer Issue")
                    {
                        Owner.Enabled=true;
                        ownerForm24.txtICode.Focus();
                        Close();
                    }
                    if (this.Text == "Help Ref No for Transfer Issue")
                    {
                        Owner.Enabled=true;
                        ownerForm24.txtRefNo.Focus();
                        Close();
                    }

                    if (this.Text == "From Customer Help")
                    {
                        Owner.Enabled=true;
                        ownerForm25.txtFCust.Focus();
                        Close();
                    }
                    if (this.Text == "To Customer Help")
                    {
                        Owner.Enabled=true;
                        ownerForm25.txtTCust.Focus();
                        Close();
                    }

                    if (this.Text == "Customer Ledger Help")
                    {
                        Owner.Enabled=true;
                        ownerForm26.txtCustCode.Focus();
                        Close();
                    }

                    // The four Purchase Order captions, for supplier, employee, item and reference
                    // number, all land on ownerForm27, one input each.
                    if (this.Text == "Supplier Help for Purchase Order")
                    {
                        Owner.Enabled=true;
                        ownerForm27.txtSupplier.Focus();
                        Close();
                    }
                    if (this.Text == "Employee Help for Purchase Order")
                    {
                        Owner.Enabled=true;
                        ownerForm27.txtEmpCode.Focus();
                        Close();
                    }
                    if (this.Text == "Item Help for Purchase Order")
                    {
                        Owner.Enabled=true;
                        ownerForm27.txtCode.Focus();
                        Close();
                    }
                    if (this.Text == "Reference No Help for Purchase Order")
                    {
                        Owner.Enabled=true;
                        ownerForm27.txtRefNo.Focus();
                        Close();
                    }

                    if (this.Text == "Supplier Help for Purchase Entry")
                    {
                        Owner.Enabled=true;
                        ownerForm28.txtSupCode.Focus();
                        Close();
                    }
                    // The purchase-order reference caption used inside Purchase Entry lands on
                    // ownerForm28.txtPONO, while the separate Purchase Entry reference caption
                    // below uses ownerForm28.txtRefNo.
                    if (this.Text == "Reference No Help for Purchase Order in Purchase Entry")
                    {
                        Owner.Enabled=true;
                        ownerForm28.txtPONO.Focus();
                        Close();
                    }
                    if (this.Text == "Item Help for Purchase Entry")
                    {
                        Owner.Enabled=true;
                        ownerForm28.txtCode.Focus();
                        Close();
                    }
                    // Although it sits among the Purchase Entry captions, this one targets
                    // ownerForm44, the same owner as the Purchase Non Entry reference and supplier
                    // captions further down.
                    if (this.Text == "Item Help for Purchase Non Entry")
                    {
                        Owner.Enabled = true;
                        ownerForm44.txtCode.Focus();
                        Close();
                    }
                    if (this.Text == "Reference No Help for Purchase Entry")
                    {
                        Owner.Enabled=true;
                        ownerForm28.txtRefNo.Focus();
                        Close();
                    }

                    // Two callers share this caption, so the pos field decides which owner form
                    // gets focus: Stock Status goes to ownerForm29, and Stock Status On Sale Rate
                    // goes to ownerForm43. If pos equals neither string, nothing in this block
                    // runs, Owner is not re-enabled and the form stays open.
                    if (this.Text == "From Item Help for Stock Status")
                    {
                        if(pos=="Stock Status")
                        {
                            Owner.Enabled=true;
                            ownerForm29.cmbFrmCode.Focus();
                            Close();
                        }
                        if(pos=="Stock Status On Sale Rate")
                        {
                            Owner.Enabled=true;
                            ownerForm43.cmbFrmCode.Focus();
                            Close();
                        }

                    }
                    // This makes the same pos-based choice as the From caption above, but for the
                    // upper-bound combo cmbtoCode on whichever owner pos selects.
                    if (this.Text == "To Item Help for Stock Status")
                    {
                        if(pos=="Stock Status")
                        {
                            Owner.Enabled=true;
                            ownerForm29.cmbtoCode.Focus();
                            Close();
                        }
                        if(pos=="Stock Status On Sale Rate")
                        {
                            Owner.Enabled=true;
                            ownerForm43.cmbtoCode.Focus();
                            Close();
                        }

                    }

                    // The report captions from here on mostly come in From/To pairs. The list is
                    // opened once per bound of a range, and each caption sends focus back to the
                    // matching bound field on that report's owner form.
                    if (this.Text == "From Code Help for Quantity on Hand")
                    {
                        Owner.Enabled=true;
                        ownerForm30.cmbfrmcode.Focus();
                        Close();
                    }
                    if (this.Text == "To Code Help for Quantity on Hand")
                    {
                        Owner.Enabled=true;
                        ownerForm30.cmbtocode.Focus();
                        Close();
                    }

                    if (this.Text == "From Code Help for Stock Item")
                    {
                        Owner.Enabled=true;
                        ownerForm31.cmbfrmCode.Focus();
                        Close();
                    }
                    if (this.Text == "To Code Help for Stock Item")
                    {
                        Owner.Enabled=true;
                        ownerForm31.cmbtoCode.Focus();
                        Close();
                    }

                    if (this.Text == "From Code Help for Stock Register")
                    {
                        Owner.Enabled=true;
                        ownerForm32.txtFCode.Focus();
                        Close();
                    }
                    if (this.Text == "To Code Help for Stock Register")
                    {
                        Owner.Enabled=true;
                        ownerForm32.txtTCode.Focus();
                        Close();
                    }

                    if (this.Text == "From Item Code Help For Sale/Purchase")
                    {
                        Owner.Enabled=true;
                        ownerForm33.cmbfrmitem.Focus();
                        Close();
                    }
                    if (this.Text == "To Item Code Help For Sale/Purchase")
                    {
                        Owner.Enabled=true;
                        ownerForm33.cmbtoitem.Focus();
                        Close();
                    }

                    if (this.Text == "From Supplier Code Help For CheckList")
                    {
                        Owner.Enabled=true;
                        ownerForm34.txtfrmsupplier.Focus();
                        Close();
                    }
                    if (this.Text == "To Supplier Code Help For CheckList")
                    {
                        Owner.Enabled=true;
                        ownerForm34.txttoSupplier.Focus();
                        Close();
                    }
                    if (this.Text == "From Item Code Help For CheckList")
                    {
                        Owner.Enabled=true;
                        ownerForm34.txtfrmItem.Focus();
                        Close();
                    }
                    if (this.Text == "To Item Code Help For CheckList")
                    {
                        Owner.Enabled=true;
                        ownerForm34.txttoItem.Focus();
                        Close();
                    }

                    if (this.Text == "Help on From Supplier Code")
                    {
                        Owner.Enabled=true;
                        ownerForm35.txtFSCode.Focus();
                        Close();
                    }
                    if (this.Text == "Help on To Supplier Code")
                    {
                        Owner.Enabled=true;
                        ownerForm35.txtTSCode.Focus();
                        Close();
                    }

                    if (this.Text == "From Code Help for Item Wise Ledger")
                    {
                        Owner.Enabled=true;
                        ownerForm36.cmbFrmCode.Focus();
                        Close();
                    }
                    if (this.Text == "To Code Help for Item Wise Ledger")
                    {
                        Owner.Enabled=true;
                        ownerForm36.cmbtoCode.Focus();
                        Close();
                    }

                    if (this.Text == "From Code Help for Stock Status on Date")
                    {
                        Owner.Enabled=true;
                        ownerForm37.cmbFrmCode.Focus();
                        Close();
                    }
                    if (this.Text == "To Code Help for Stock Status on Date")
                    {
                        Owner.Enabled=true;
                        ownerForm37.cmbtoCode.Focus();
                        Close();
                    }

                    // The two captions joined with || share one target. Whether the list was
                    // opened for GC or for ToGC, Escape returns to ownerForm38.cmbCustomer.
                    if (this.Text == "Cust Code Help For GC" || this.Text == "Cust Code Help For ToGC")
                    {
                        Owner.Enabled = true;
                        ownerForm38.cmbCustomer.Focus();
                        Close();
                    }

                    if (this.Text == "From Item Help for Item Quantity")
                    {
                        Owner.Enabled = true;
                        ownerForm39.cmbFrmItem.Focus();
                        Close();
                    }
                    if (this.Text == "To Item Help for Item Quantity")
                    {
                        Owner.Enabled = true;
                        ownerForm39.cmbToItem.Focus();
                        Close();
                    }

                    if (this.Text == "Cust Code Help For FCUSTAMT")
                    {
                        Owner.Enabled = true;
                        ownerForm40.cmbFrmCust.Focus();
                        Close();
                    }
                    if (this.Text == "Cust Code Help For TCUSTAMT")
                    {
                        Owner.Enabled = true;
                        ownerForm40.cmbToCust.Focus();
                        Close();
                    }

                    
                    if (this.Text == "Help on From Supplier Wise Code")
                    {
                        Owner.Enabled = true;
                        ownerForm42.cmbFSupp.Focus();
                        Close();
                    }
                    if (this.Text == "Help on To Supplier Wise Code")
                    {
                        Owner.Enabled = true;
                        ownerForm42.cmbTSupp.Focus();
                        Close();
                    }

                    if (this.Text == "Reference No Help for Purchase Non Entry")
                    {
                        Owner.Enabled = true;
                        ownerForm44.txtRefNo.Focus();
                        Close();
                    }
                    if (this.Text == "Supplier Help for Purchase Non Entry")
                    {
                        Owner.Enabled = true;
                        ownerForm44.txtSupCode.Focus();
                        Close();
                    }

                    if (this.Text == "Reference No Help for Purchase Entry Report")
                    {
                        Owner.Enabled = true;
                        ownerForm46.cmbRefNo.Focus();
                        Close();
                    }

                    if (this.Text == "Help Purchase From Item Code")
                    {
                        Owner.Enabled = true;
                        ownerForm47.cmbFICode.Focus();
                        Close();
                    }
                    if (this.Text == "Help Purchase To Item Code")
                    {
                        Owner.Enabled = true;
                        ownerForm47.cmbTICode.Focus();
                        Close();
                    }

                    if (this.Text == "Help RI From Item Code")
                    {
                        Owner.Enabled = true;
                        ownerForm48.cmbfrmItem.Focus();
                        Close();
                    }
                    if (this.Text == "Help RI To Item Code")
                    {
                        Owner.Enabled = true;
                        ownerForm48.cmbtoItem.Focus();
                        Close();
                    }

                   

                    // Short captions such as SR CUST and SR Code are matched as exact strings like
                    // all the others, so spacing and letter case must agree with what the caller
                    // sets.
                    if (this.Text == "SR CUST")
                    {
                        Owner.Enabled = true;
                        ownerForm49.txtCustomer.Focus();
                        Close();
                    }
                    if (this.Text == "SR Code")
                    {
                        Owner.Enabled = true;
                        ownerForm49.txtCode.Focus();
                        Close();
                    }

                    if (this.Text == "From Item Help for PODIS")
                    {
                        Owner.Enabled = true;
                        ownerForm51.txtFITEM.Focus();
                        Close();
                    }
                    if (this.Text == "To Item Help for PODIS")
                    {
                        Owner.Enabled = true;
                        ownerForm51.txtTITEM.Focus();
                        Close();
                    }

                    if (this.Text == "From Supplier Help for PODIS")
                    {
                        Owner.Enabled = true;
                        ownerForm51.txtFSUPP.Focus();
                        Close();
                    }
                    if (this.Text == "To Supplier Help for PODIS")
                    {
                        Owner.Enabled = true;
                        ownerForm51.txtTSUPP.Focus();
                        Close();
                    }

                    if (this.Text == "Help for From Item Code E")
                    {
                        Owner.Enabled = true;
                        ownerForm52.cmbFICode.Focus();
                        Close();
                    }
                    if (this.Text == "Help for To Item Code E")
                    {
                        Owner.Enabled = true;
                        ownerForm52.cmbTICode.Focus();
                        Close();
                    }
                    if (this.Text == "Help Purchase From Item Code E")
                    {
                        Owner.Enabled = true;
                        ownerForm53.cmbFICode.Focus();
                        Close();
                    }
                    if (this.Text == "Help Purchase To Item Code E")
                    {
                        Owner.Enabled = true;
                        ownerForm53.cmbTICode.Focus();
                        Close();
                    }
                    if (this.Text == "Help on From Supplier Code(E)")
                    {
                        Owner.Enabled = true;
                        ownerForm54.txtFSCode.Focus();
                        Close();
                    }
                    if (this.Text == "Help on To Supplier Code(E)")
                    {
                        Owner.Enabled = true;
                        ownerForm54.txtTSCode.Focus();
                        Close();
                    }
                    if (this.Text == "Help on From Supplier Wise Code(E)")
                    {
                        Owner.Enabled = true;
                        ownerForm55.cmbFSupp.Focus();
                        Close();
                    }
                    if (this.Text == "Help on To Supplier Wise Code(E)")
                    {
                        Owner.Enabled = true;
                        ownerForm55.cmbTSupp.Focus();
                        Close();
                    }
                    if (this.Text == "Help on From Item Supplier Wise Code(E)")
                    {
                        Owner.Enabled = true;
                        ownerForm55.txtFItem.Focus();
                        Close();
                    }
                    if (this.Text == "Help on To Item Supplier Wise Code(E)")
                    {
                        Owner.Enabled = true;
                        ownerForm55.txtTItem.Focus();
                        Close();
                    }
                    if (this.Text == "Help for From Supplier Sale")
                    {
                        Owner.Enabled = true;
                        ownerForm56.cmbFSupp.Focus();
                        Close();
                    }
                    if (this.Text == "Help for To Supplier Sale")
                    {
                        Owner.Enabled = true;
                        ownerForm56.cmbTSupp.Focus();
                        Close();
                    }
                    if (this.Text == "Help for Acknowledge")
                    {
                        Owner.Enabled = true;
                        ownerForm57.cmbACKNOWLEDGENO.Focus();
                        Close();
                    }
                    if (this.Text == "Supplier Help for Acknowledge")
                    {
                        Owner.Enabled = true;
                        ownerForm57.txtSUPPCODE.Focus();
                        Close();
                    }
                    if (this.Text == "Employee Help for Acknowledge")
                    {
                        Owner.Enabled = true;
                        ownerForm57.txtRECEIVEDBY.Focus();
                        Close();
                    }
                    if (this.Text == "From Supplier Help for Acknowledge")
                    {
                        Owner.Enabled = true;
                        ownerForm58.txtFSUPPLIER.Focus();
                        Close();
                    }
                    if (this.Text == "To Supplier Help for Acknowledge")
                    {
                        Owner.Enabled = true;
                        ownerForm58.txtTSUPPLIER.Focus();
                        Close();
                    }
                    if (this.Text == "From Invoice Help for Acknowledge")
                    {
                        Owner.Enabled = true;
                        ownerForm58.txtFSUPPLIER.Focus();
                        Close();
                    }
                    if (this.Text == "To Invoice Help for Acknowledge")
                    {
                        Owner.Enabled = true;
                        ownerForm58.txtTSUPPLIER.Focus();
                        Close();
                    }
                    if (this.Text == "Help BH From Item Code")
                    {
                        Owner.Enabled = true;
                        ownerForm60.cmbFrmCode.Focus();
                        Close();
                    }
                    if (this.Text == "Help BH To Item Code")
                    {
                        Owner.Enabled = true;
                        ownerForm60.cmbToCode.Focus();
                        Close();
                    }
                    // Employee id captions are spread over four owner fields: ownerForm62,
                    // ownerForm63 for the From/To salary pair, ownerForm64 for the From/To
                    // attendance pair, and ownerForm65.
                    if (this.Text == "Employee Id help for EM")
                    {
                        Owner.Enabled = true;
                        ownerForm62.cmbEMPID.Focus();
                        Close();
                    }
                    if (this.Text == "Employee Id help for From EmpSalary")
                    {
                        Owner.Enabled = true;
                        ownerForm63.txtfrmEMP.Focus();
                        Close();
                    }
                    if (this.Text == "Employee Id help for To EmpSalary")
                    {
                        Owner.Enabled = true;
                        ownerForm63.txttoEMP.Focus();
                        Close();
                    }
                    if (this.Text == "Employee Id help for From EmpAtt")
                    {
                        Owner.Enabled = true;
                        ownerForm64.cmbFrmCode.Focus();
                        Close();
                    }
                    if (this.Text == "Employee Id help for To EmpAtt")
                    {
                        Owner.Enabled = true;
                        ownerForm64.cmbToCode.Focus();
                        Close();
                    }
                    if (this.Text == "Employee Id help for EmpAtt")
                    {
                        Owner.Enabled = true;
                        ownerForm65.txtEMPID.Focus();
                        Close();
                    }
                    if (this.Text == "Help CWOE From Cust Code")
                    {
                        Owner.Enabled = true;
                        ownerForm66.txtFCUST.Focus();
                        Close();
                    }
                    if (this.Text == "Help CWOE To Cust Code")
                    {
                        Owner.Enabled = true;
                        ownerForm66.txtTCUST.Focus();
                        Close();
                    }
                    // These two captions are in upper case. Because matching is case-sensitive, a
                    // caller that set the same words in different case would reach no branch.
                    if (this.Text == "ICODE HELP")
                    {
                        Owner.Enabled = true;
                        ownerForm67.txtICODE.Focus();
                        Close();
                    }
                    if (this.Text == "IMCODE HELP")
                    {
                        Owner.Enabled = true;
                        ownerForm67.txtIMCODE.Focus();
                        Close();
                    }
                    if (this.Text == "From Code Help for CMISR")
                    {
                        Owner.Enabled = true;
                        ownerForm68.txtFRMCODE.Focus();
                        Close();
                    }
                    if (this.Text == "To Code Help for CMISR")
                    {
                        Owner.Enabled = true;
                        ownerForm68.txtTOCODE.Focus();
                        Close();
                    }

                    if (this.Text == "Help Expired From Item Code")
                    {
                        Owner.Enabled = true;
                        ownerForm69.txtFrmItem.Focus();
                        Close();
                    }
                    if (this.Text == "Help Expired To Item Code")
                    {
                        Owner.Enabled = true;
                        ownerForm69.txtToItem.Focus();
                        Close();
                    }
                    if (this.Text == "From Code Help for Stock Ledger")
                    {
                        Owner.Enabled = true;
                        ownerForm70.txtFCode.Focus();
                        Close();
                    }
                    if (this.Text == "To Code Help for Stock Ledger")
                    {
                        Owner.Enabled = true;
                        ownerForm70.txtTCode.Focus();
                        Close();
                    }
                    if (this.Text == "From Code Help for Day Stock")
                    {
                        Owner.Enabled = true;
                        ownerForm71.txtFCode.Focus();
                        Close();
                    }
                    if (this.Text == "To Code Help for Day Stock")
                    {
                        Owner.Enabled = true;
                        ownerForm71.txtTCode.Focus();
                        Close();
                    }
                    if (this.Text == "Help CCBIR Item Code")
                    {
                        Owner.Enabled = true;
                        ownerForm72.txtItemCode.Focus();
                        Close();
                    }
                    if (this.Text == "Help CCBIR Cust Code")
                    {
                        Owner.Enabled = true;
                        ownerForm72.txtCustCode.Focus();
                        Close();
                    }
                    // The Goods Return supplier pair is the last one checked. A caption not listed
                    // anywhere in this chain leaves Escape with no effect.
                    if (this.Text == "Help on From Goods Return Supplier Code")
                    {
                        Owner.Enabled = true;
                        ownerForm73.txtFSCode.Focus();
                        Close();
                    }
                    if (this.Text == "Help on To Goods Return Supplier Code")
                    {
                        Owner.Enabled = true;
                        ownerForm73.txtTSCode.Focus();
                        Close();
                    }
                }
                catch (SqlException sx)
                {
                    // Both handlers call ToString and discard the result, so nothing is shown or
                    // logged and key handling ends normally. SqlException comes first because it
                    // derives from Exception, and C# requires the more specific catch to precede
                    // the general one.
                    sx.ToString();
                }
                catch (System.Exception ex)
                {
                    // Any other exception, such as a NullReferenceException from a null Owner or a
                    // null ownerForm field, ends here with the same discarded result.
                    ex.ToString();
                }

            }

            // F1 checks rbtnCode and F2 checks rbtnDesc, and each then moves the cursor to
            // txtSearch. The user can switch the selected option and start typing without the
            // mouse.
            if (e.KeyCode == System.Windows.Forms.Keys.F1)
            {
                rbtnCode.Checked=true;
                // Focusing txtSearch after setting the radio button means the next keystrokes go
                // into the search box under the option just chosen.
                txtSearch.Focus();
            }
            if (e.KeyCode == System.Windows.Forms.Keys.F2)
            {
                // This mirrors the F1 branch with rbtnDesc, so the two keys toggle between the two
                // radio buttons while keeping the cursor in txtSearch.
                rbtnDesc.Checked=true;
                txtSearch.Focus();
            }
        }

    }

}
