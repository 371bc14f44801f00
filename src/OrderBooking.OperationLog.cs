using System.Data.SqlClient;
using System.Windows.Forms;

namespace POS
{
    public partial class OrderBooking
    {
        /// <summary>Records who added, modified or cancelled which order, from which machine.</summary>
        private void CAPTUREOPERATIONALLOG(string operation)
        {
            try
            {
                ItemLine.Log(mcon, "OB-Order Booking", operation, txtOrderNo.Text.Trim(), operationaluid, mname, firm, session);
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
