using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// What the transfer and wastage forms share to fill their item line: the item's stock row at a
    /// location (APOS_PurchaseMaster, with the sale tax of APOS_Item_Master), and the record of who
    /// added, modified or deleted a document (APOS_OperationalLog of the login database).
    /// </summary>
    internal static class ItemLine
    {
        /// <summary>The item's row at the location; null, after a message, when the location does not stock it.</summary>
        public static DataRow Find(SqlConnection con, string code, string location, string firm)
        {
            SqlDataAdapter da = new SqlDataAdapter("select p.*, i.Tax from APOS_PurchaseMaster p left join APOS_Item_Master i on i.Item_Code=p.Item_Code and i.Firm=p.Firm "
                + "where p.Item_Code=@Item_Code and p.Location=@Location and p.Firm=@Firm", con);
            da.SelectCommand.Parameters.AddWithValue("@Item_Code", code);
            da.SelectCommand.Parameters.AddWithValue("@Location", location);
            da.SelectCommand.Parameters.AddWithValue("@Firm", firm ?? "");
            DataTable dt = new DataTable();
            da.Fill(dt);
            if (dt.Rows.Count == 0)
            {
                MessageBox.Show("Item Not found on Location");
                return null;
            }
            return dt.Rows[0];
        }

        public static double Number(object value, double empty)
        {
            return value == null || value == DBNull.Value || value.ToString().Length == 0 ? empty : Convert.ToDouble(value);
        }

        /// <summary>The expiry date of an item that expires, else a date no day reaches.</summary>
        public static string Expiry(DataRow r)
        {
            DateTime when;
            return r["Expire"].ToString().StartsWith("Y", StringComparison.OrdinalIgnoreCase) && DateTime.TryParse(r["Expiry_Date"].ToString(), out when)
                ? when.ToShortDateString() : DateTime.MaxValue.ToShortDateString();
        }

        /// <summary>Fills the item line's boxes from the row: description, rate (purchase cost), MRP, units and tax structure.</summary>
        public static void Show(DataRow r, TextBox code, string id, TextBox description, TextBox rate, TextBox mrp, ComboBox uom, ComboBox taxcode)
        {
            code.Text = id;
            description.Text = r["Item_Description"].ToString();
            rate.Text = Number(r["Purchase_Cost"], 0).ToString("0.00");
            mrp.Text = Number(r["MRP"], 0).ToString("0.00");
            uom.Items.Clear();
            uom.Items.Add(r["UOM"].ToString());
            if (r["ActAltUOM"] != DBNull.Value && Convert.ToBoolean(r["ActAltUOM"]) && r["AlterUOM"].ToString().Length > 0)
            {
                uom.Items.Add(r["AlterUOM"].ToString());
            }
            uom.Text = r["UOM"].ToString();
            taxcode.Text = r["Tax"].ToString();
        }

        /// <summary>
        /// The reference number that a help list hands on as id and name (one of them is the date):
        /// the part before the first comma, as the transfer issue list joins number, location and remark.
        /// </summary>
        public static string RefNo(string id, string nm)
        {
            DateTime when;
            return (DateTime.TryParse(id, out when) ? nm : id).Split(',')[0].Trim();
        }

        public static void Log(SqlConnection mcon, string form, string operation, string refno, string uid, string machine, string firm, string session)
        {
            SqlCommand cmd = new SqlCommand("insert into APOS_OperationalLog(Form_Name,Operation,Reference_No,User_Id,Machine_Name,Log_Date,Firm,Session)values(@Form_Name,@Operation,@Reference_No,@User_Id,@Machine_Name,@Log_Date,@Firm,@Session)", mcon);
            cmd.Parameters.AddWithValue("@Form_Name", form);
            cmd.Parameters.AddWithValue("@Operation", operation);
            cmd.Parameters.AddWithValue("@Reference_No", refno);
            cmd.Parameters.AddWithValue("@User_Id", uid);
            cmd.Parameters.AddWithValue("@Machine_Name", machine ?? "");
            cmd.Parameters.AddWithValue("@Log_Date", DateTime.Now);
            cmd.Parameters.AddWithValue("@Firm", firm);
            cmd.Parameters.AddWithValue("@Session", session);
            mcon.Open();
            try { cmd.ExecuteNonQuery(); }
            finally { mcon.Close(); }
        }
    }
}
