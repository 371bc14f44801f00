using System;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// The multi-settlement window that billing, order, modify and return screens open when their
    /// "MS Mode" box is ticked: the bill amount is split over the tenders, and OK hands every
    /// amount and reference to the opener's PassMS. It then only hides, since the opener closes it
    /// through Application.OpenForms["MSMODE"] when it closes itself. The opener is disabled while
    /// it is shown.
    /// </summary>
    public partial class MSMODE : Form
    {
        private readonly dynamic ownerForm;
        private string bform, tamt;
        private TextBox bno;

        public MSMODE(Form owner)
        {
            InitializeComponent();
            ownerForm = owner;
        }

        public void DATA(string bfm, TextBox bno, string tamt, TextBox LCARD, TextBox contactno, Label value, string mst, string cdactive, string qrdisplay, int scrnno, string pcode, string dloc, string ssn, string fm, string cnamt)
        {
            bform = bfm;
            this.bno = bno;
            this.tamt = tamt;
        }

        private void MSMODE_Load(object sender, EventArgs e)
        {
            Owner.Enabled = false;
            Text = "Multi Settlement " + bform + " " + bno.Text.Trim();
            lblTotal.Text = tamt;
            txtAmount_TextChanged(sender, e);
            ActiveControl = txtCash;
        }

        private static double Amount(TextBox t)
        {
            double d;
            return double.TryParse(t.Text.Trim(), out d) ? d : 0;
        }

        private void txtAmount_TextChanged(object sender, EventArgs e)
        {
            double paid = 0;
            foreach (TextBox t in amounts)
            {
                paid += Amount(t);
            }
            lblBalance.Text = (Convert.ToDouble(tamt) - paid).ToString("0.00");
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            foreach (TextBox t in amounts)
            {
                t.Text = Amount(t).ToString("0.00");
            }
            Owner.Enabled = true;
            ownerForm.PassMS(txtCash.Text, txtCheque.Text, txtChequeNo.Text.Trim(), txtChqBankName.Text.Trim(), txtCard.Text,
                txtCustCredit.Text, txtACR.Text, txtMemberCredit.Text, txtMemPartyCredit.Text, txtStaffCredit.Text,
                txtPaidCoupon.Text, txtCouponCode.Text.Trim(), txtLoyalityCard.Text, txtTransferAmt.Text, txtTransactionNo.Text.Trim(),
                txtTBankName.Text.Trim(), txtPaytm.Text, txtGPay.Text, txtPhonePe.Text, txtUPI.Text, txtAmazonPay.Text,
                txtBharatPe.Text, txtPaymentDue.Text.Trim(), txtPaymentDueDate.Text.Trim(), txtBuyerOrderNo.Text.Trim(), txtBuyerOrderDate.Text.Trim());
            Hide();
        }

        private void MSMODE_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.SuppressKeyPress = true;
                SelectNextControl(ActiveControl, true, true, true, true);
            }
            if (e.KeyCode == Keys.Escape)
            {
                Owner.Enabled = true;
                Hide();
            }
        }

        private void MSMODE_FormClosed(object sender, FormClosedEventArgs e)
        {
            Owner.Enabled = true;
        }
    }
}
