using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// The payment QR window that billing and order booking close with themselves when its box
    /// (chkPaymentQR) is ticked; neither screen opens or fills it, so it holds nothing else.
    /// </summary>
    public class PAYMENTQRCODE : Form
    {
        public PAYMENTQRCODE()
        {
            Name = "PAYMENTQRCODE";
            Text = "PAYMENT QR";
        }
    }
}
