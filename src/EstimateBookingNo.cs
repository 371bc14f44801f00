using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// The pending estimates of a POS and location (Order_Type "E-Estimate", which billing hands to
    /// POSDATA), for billing: the list of OrderBookingNo under its own name and title.
    /// </summary>
    public class EstimateBookingNo : OrderBookingNo
    {
        public EstimateBookingNo(Form owner) : base(owner)
        {
            Name = "EstimateBookingNo";
            Text = "PENDING ESTIMATES";
        }
    }
}
