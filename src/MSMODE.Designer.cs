using System.Drawing;
using System.Windows.Forms;

namespace POS
{
    public partial class MSMODE
    {
        private TextBox txtCash, txtCheque, txtCard, txtCustCredit, txtACR, txtMemberCredit, txtMemPartyCredit, txtStaffCredit,
            txtPaidCoupon, txtLoyalityCard, txtTransferAmt, txtPaytm, txtGPay, txtPhonePe, txtUPI, txtAmazonPay, txtBharatPe;
        private TextBox txtChequeNo, txtChqBankName, txtCouponCode, txtTransactionNo, txtTBankName, txtPaymentDue,
            txtPaymentDueDate, txtBuyerOrderNo, txtBuyerOrderDate;
        private TextBox[] amounts;
        private Label lblTotal, lblBalance;
        private Button btnOK;

        /// <summary>A labelled text box in row <paramref name="row"/> of column <paramref name="col"/>.</summary>
        private TextBox Box(string name, string caption, int col, int row)
        {
            Label label = new Label { Name = "lbl" + name.Substring(3), Text = caption, Location = new Point(12 + col * 300, 15 + row * 28), Size = new Size(130, 20) };
            TextBox box = new TextBox { Name = name, Location = new Point(145 + col * 300, 12 + row * 28), Size = new Size(140, 22) };
            Controls.Add(label);
            Controls.Add(box);
            return box;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.txtCash = Box("txtCash", "Cash", 0, 0);
            this.txtCheque = Box("txtCheque", "Cheque", 0, 1);
            this.txtCard = Box("txtCard", "Credit Card", 0, 2);
            this.txtCustCredit = Box("txtCustCredit", "Customer Credit", 0, 3);
            this.txtACR = Box("txtACR", "A/C Receivable", 0, 4);
            this.txtMemberCredit = Box("txtMemberCredit", "Member Credit", 0, 5);
            this.txtMemPartyCredit = Box("txtMemPartyCredit", "Member Party Credit", 0, 6);
            this.txtStaffCredit = Box("txtStaffCredit", "Staff Credit", 0, 7);
            this.txtPaidCoupon = Box("txtPaidCoupon", "Paid Coupon", 0, 8);
            this.txtLoyalityCard = Box("txtLoyalityCard", "Loyality Card", 0, 9);
            this.txtTransferAmt = Box("txtTransferAmt", "Transfer", 0, 10);
            this.txtPaytm = Box("txtPaytm", "Paytm", 0, 11);
            this.txtGPay = Box("txtGPay", "GPay", 0, 12);
            this.txtPhonePe = Box("txtPhonePe", "PhonePe", 0, 13);
            this.txtUPI = Box("txtUPI", "UPI", 0, 14);
            this.txtAmazonPay = Box("txtAmazonPay", "Amazon Pay", 0, 15);
            this.txtBharatPe = Box("txtBharatPe", "BharatPe", 0, 16);
            this.txtChequeNo = Box("txtChequeNo", "Cheque No.", 1, 1);
            this.txtChqBankName = Box("txtChqBankName", "Cheque Bank", 1, 2);
            this.txtCouponCode = Box("txtCouponCode", "Coupon Code", 1, 8);
            this.txtTransactionNo = Box("txtTransactionNo", "Transaction No.", 1, 10);
            this.txtTBankName = Box("txtTBankName", "Transfer Bank", 1, 11);
            this.txtPaymentDue = Box("txtPaymentDue", "Payment Due", 1, 13);
            this.txtPaymentDueDate = Box("txtPaymentDueDate", "Payment Due Date", 1, 14);
            this.txtBuyerOrderNo = Box("txtBuyerOrderNo", "Buyer Order No.", 1, 15);
            this.txtBuyerOrderDate = Box("txtBuyerOrderDate", "Buyer Order Date", 1, 16);
            this.amounts = new TextBox[] { txtCash, txtCheque, txtCard, txtCustCredit, txtACR, txtMemberCredit, txtMemPartyCredit, txtStaffCredit,
                txtPaidCoupon, txtLoyalityCard, txtTransferAmt, txtPaytm, txtGPay, txtPhonePe, txtUPI, txtAmazonPay, txtBharatPe };
            foreach (TextBox t in amounts)
            {
                t.TextChanged += new System.EventHandler(this.txtAmount_TextChanged);
            }
            this.Controls.Add(new Label { Name = "lblTotalCaption", Text = "Bill Amount", Location = new Point(312, 127), Size = new Size(130, 20) });
            this.lblTotal = new Label { Name = "lblTotal", Location = new Point(445, 127), Size = new Size(140, 20) };
            this.lblBalance = new Label { Name = "lblBalance", Location = new Point(445, 155), Size = new Size(140, 20) };
            this.Controls.Add(new Label { Name = "lblBalanceCaption", Text = "Balance", Location = new Point(312, 155), Size = new Size(130, 20) });
            this.Controls.Add(this.lblTotal);
            this.Controls.Add(this.lblBalance);
            this.btnOK = new Button { Name = "btnOK", Text = "OK", Location = new Point(445, 190), Size = new Size(80, 28) };
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.Controls.Add(this.btnOK);
            this.ClientSize = new Size(612, 500);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MSMODE";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.MSMODE_Load);
            this.KeyDown += new KeyEventHandler(this.MSMODE_KeyDown);
            this.FormClosed += new FormClosedEventHandler(this.MSMODE_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
