using System;
using System.Drawing;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// Changes the rate of the billing line that is selected: it shows the line's MRP, rate and
    /// quantity, takes a new rate, and hands the line back to the billing screen's PassValueQOVER,
    /// which prices the line again. An empty, non-numeric or zero rate is refused.
    /// </summary>
    public class PRICEOVERRIDE : Form
    {
        protected readonly dynamic ownerForm;
        protected readonly Label lblITEM = new Label();
        protected readonly TextBox txtVALUE = new TextBox();
        protected readonly Button btnOK = new Button();
        protected int index;
        protected decimal passqty, uc;
        protected string qty, taxcode, mrp, rate, disc, cess, utype, samemrp, cqoh, icode, pcode, loc, session, firm;

        public PRICEOVERRIDE(Form owner)
        {
            ownerForm = owner;
            Name = GetType().Name;
            Text = "PRICE OVERRIDE";
            ClientSize = new Size(360, 120);
            StartPosition = FormStartPosition.CenterScreen;
            KeyPreview = true;
            lblITEM.Name = "lblITEM";
            lblITEM.SetBounds(12, 12, 336, 40);
            txtVALUE.Name = "txtVALUE";
            txtVALUE.SetBounds(12, 60, 200, 24);
            btnOK.Name = "btnOK";
            btnOK.Text = "OK";
            btnOK.SetBounds(228, 58, 120, 28);
            btnOK.Click += btnOK_Click;
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Return) { e.SuppressKeyPress = true; btnOK.PerformClick(); }
                if (e.KeyCode == Keys.Escape) Close();
            };
            Controls.AddRange(new Control[] { lblITEM, txtVALUE, btnOK });
        }

        public void DATA(int index, decimal passqty, string qty, string taxcode, string mrp, string rate, string disc, string cess, string suom, string muom, decimal uc, string utype, string samemrp, string cqoh, string icode, string pcode, string loc, string ssn, string fm, string type)
        {
            this.index = index;
            this.passqty = passqty;
            this.qty = qty;
            this.taxcode = taxcode;
            this.mrp = mrp;
            this.rate = rate;
            this.disc = disc;
            this.cess = cess;
            this.uc = uc;
            this.utype = utype;
            this.samemrp = samemrp;
            this.cqoh = cqoh;
            this.icode = icode;
            this.pcode = pcode;
            this.loc = loc;
            session = ssn;
            firm = fm;
            lblITEM.Text = icode + "  MRP " + mrp + "  RATE " + rate + "  QTY " + qty + " " + suom;
            txtVALUE.Text = Value();
        }

        /// <summary>The value the box starts with and edits: the rate here.</summary>
        protected virtual string Value()
        {
            return rate;
        }

        /// <summary>Null when the typed value may be used, else the reason it is refused.</summary>
        protected virtual string Refusal(decimal value)
        {
            return value <= 0 ? "Rate should be greater than 0" : null;
        }

        protected virtual void Pass(decimal value)
        {
            ownerForm.PassValueQOVER(index, qty, taxcode, value.ToString(), disc, cess, uc, utype);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            decimal value;
            string refusal = decimal.TryParse(txtVALUE.Text.Trim(), out value) ? Refusal(value) : "Enter a number";
            if (refusal != null)
            {
                MessageBox.Show(refusal, "Wrong Input", MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtVALUE.Focus();
                return;
            }
            Close();
            Pass(value);
        }
    }
}
