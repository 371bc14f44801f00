using System.Data.SqlClient;

namespace POS
{
    /// <summary>
    /// Last sale prices of the item to the bill's customer (Ctrl+7 on the billing screen): the
    /// item's latest lines billed to the customer code on the screen.
    /// </summary>
    public class ITEMBLSP : ITEMLSP
    {
        public ITEMBLSP()
        {
            Text = "LAST SALE PRICE (CUSTOMER)";
        }

        protected override string Filter(SqlCommand cmd)
        {
            cmd.Parameters.AddWithValue("@Cust_Code", ccode.Text.Trim());
            return " and Cust_Code=@Cust_Code";
        }
    }
}
