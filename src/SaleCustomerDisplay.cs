/*
 * Mirrors the billing screen on a borderless white form. It copies the billing grid's lines into
 * its own grid and its totals into four labels, and it never calculates amounts of its own.
 * pOSBilling has to be set before either load method is called, because both read the billing grid
 * and text boxes through it. The opener calls the two methods to refresh the view.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// The customer-facing screen of the billing counter (on the display that PDSELECT names): the
    /// bill's lines and its totals, read from the billing screen whenever a line or total changes.
    /// </summary>
    public class SaleCustomerDisplay : Form
    {
        /// <summary>
        /// Set by the opener. Both load methods dereference it, so it must not be null when they
        /// run.
        /// </summary>
        public POSBilling pOSBilling;
        private readonly DataGridView dgvITEMS = new DataGridView();
        private readonly Label lblQuantity = new Label();
        private readonly Label lblDiscount = new Label();
        private readonly Label lblTax = new Label();
        private readonly Label lblNetAmount = new Label();

        public SaleCustomerDisplay()
        {
            Name = "SaleCustomerDisplay";
            Text = "WELCOME";
            FormBorderStyle = FormBorderStyle.None;
            BackColor = Color.White;
            dgvITEMS.Name = "dgvITEMS";
            dgvITEMS.Dock = DockStyle.Fill;
            dgvITEMS.ReadOnly = true;
            dgvITEMS.AllowUserToAddRows = false;
            dgvITEMS.RowHeadersVisible = false;
            dgvITEMS.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // The column names repeat the billing grid's columns; only the headers are shown.
            dgvITEMS.Columns.Add("Item_Description", "ITEM");
            dgvITEMS.Columns.Add("Item_Qty", "QTY");
            dgvITEMS.Columns.Add("Item_Rate", "RATE");
            dgvITEMS.Columns.Add("NetAmount", "AMOUNT");
            FlowLayoutPanel totals = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 60 };
            foreach (Label l in new[] { lblQuantity, lblDiscount, lblTax, lblNetAmount })
            {
                l.AutoSize = true;
                l.Font = new Font(FontFamily.GenericSansSerif, 16F, FontStyle.Bold);
                l.Margin = new Padding(20, 10, 20, 10);
                totals.Controls.Add(l);
            }
            lblQuantity.Name = "lblQuantity";
            lblDiscount.Name = "lblDiscount";
            lblTax.Name = "lblTax";
            lblNetAmount.Name = "lblNetAmount";
            Controls.Add(dgvITEMS);
            Controls.Add(totals);
        }

        /// <summary>The bill's lines, as the billing grid holds them.</summary>
        public void LOADITEMLISTVALUE()
        {
            // The grid is rebuilt from scratch, so lines removed from the bill disappear here too.
            dgvITEMS.Rows.Clear();
            foreach (DataGridViewRow r in pOSBilling.dgvBILL.Rows)
            {
                // Skips the billing grid's blank new-entry row.
                if (!r.IsNewRow)
                {
                    // Formatted values copy the text exactly as the billing grid shows it.
                    dgvITEMS.Rows.Add(r.Cells["Item_Description"].FormattedValue, r.Cells["Item_Qty"].FormattedValue, r.Cells["Item_Rate"].FormattedValue, r.Cells["NetAmount"].FormattedValue);
                }
            }
        }

        /// <summary>The bill's totals, as the billing screen shows them.</summary>
        public void LOADVALUE()
        {
            double quantity = 0;
            foreach (DataGridViewRow r in pOSBilling.dgvBILL.Rows)
            {
                // Sums the displayed quantities: lines of 2 and 1.5 show "QTY : 3.5".
                quantity += r.IsNewRow ? 0 : Convert.ToDouble(r.Cells["Item_Qty"].FormattedValue);
            }
            lblQuantity.Text = "QTY : " + quantity;
            // The discount, tax and net amount are copied as text, not recalculated, so they match
            // the billing screen exactly.
            lblDiscount.Text = "DISCOUNT : " + pOSBilling.txtDiscount.Text;
            lblTax.Text = "TAX : " + pOSBilling.txtVAT.Text;
            lblNetAmount.Text = "NET AMOUNT : " + pOSBilling.txtNAmount.Text;
        }
    }
}
