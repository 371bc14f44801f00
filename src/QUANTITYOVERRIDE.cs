using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// Changes the quantity of the billing line that is selected and hands the line back to the
    /// billing screen's PassValueQOVER. An empty, non-numeric or zero quantity is refused; with
    /// "Do Not Allow Negative Entity on Hand" (cqoh "True") so is a quantity that takes the item's
    /// bill total, in main units, past its stock at the POS and location (at this MRP, or at any
    /// MRP with "Same MRP").
    /// </summary>
    public class QUANTITYOVERRIDE : PRICEOVERRIDE
    {
        private readonly DataLAccess dlac = new DataLAccess();

        public QUANTITYOVERRIDE(Form owner) : base(owner)
        {
            Text = "QUANTITY OVERRIDE";
        }

        protected override string Value()
        {
            return qty;
        }

        protected override string Refusal(decimal value)
        {
            if (value <= 0)
            {
                return "Quantity should be greater than 0";
            }
            if (cqoh != "True")
            {
                return null;
            }
            Func<decimal, decimal> main = q => utype == "MU" || uc == 0 ? q : q / uc;
            decimal billed = passqty - main(Convert.ToDecimal(qty)) + main(value);
            dlac.CreateConnection(firm, session);
            SqlCommand cmd = new SqlCommand("select isnull(sum(QOH),0) from APOS_TempRate where Item_Code=@Item_Code and POS_Code=@POS_Code and Location=@Location and Firm=@Firm" + (samemrp == "True" ? "" : " and MRP=@MRP"), new SqlConnection(dlac.SqlCon.ConnectionString));
            cmd.Parameters.AddWithValue("@Item_Code", icode);
            cmd.Parameters.AddWithValue("@POS_Code", pcode ?? "");
            cmd.Parameters.AddWithValue("@Location", loc ?? "");
            cmd.Parameters.AddWithValue("@Firm", firm);
            cmd.Parameters.AddWithValue("@MRP", Convert.ToDecimal(mrp));
            cmd.Connection.Open();
            try
            {
                decimal stock = Convert.ToDecimal(cmd.ExecuteScalar());
                return billed > stock ? "Quantity should be less than or equal to Curr. QOH" : null;
            }
            finally
            {
                cmd.Connection.Close();
            }
        }

        protected override void Pass(decimal value)
        {
            ownerForm.PassValueQOVER(index, value.ToString(), taxcode, rate, disc, cess, uc, utype);
        }
    }
}
