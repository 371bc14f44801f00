using System;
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
                cmd = new SqlCommand("insert into APOS_OperationalLog(Form_Name,Operation,Reference_No,User_Id,Machine_Name,Log_Date,Firm,Session)values(@Form_Name,@Operation,@Reference_No,@User_Id,@Machine_Name,@Log_Date,@Firm,@Session)", mcon);
                cmd.Parameters.AddWithValue("@Form_Name", "OB-Order Booking");
                cmd.Parameters.AddWithValue("@Operation", operation);
                cmd.Parameters.AddWithValue("@Reference_No", txtOrderNo.Text.Trim());
                cmd.Parameters.AddWithValue("@User_Id", operationaluid);
                cmd.Parameters.AddWithValue("@Machine_Name", mname);
                cmd.Parameters.AddWithValue("@Log_Date", DateTime.Now);
                cmd.Parameters.AddWithValue("@Firm", firm);
                cmd.Parameters.AddWithValue("@Session", session);
                mcon.Open();
                cmd.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                mcon.Close();
            }
        }
    }
}
