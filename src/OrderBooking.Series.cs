/*
 * Fetches the next customer code, order number and receipt number from stored procedures, and
 * checks GST numbers against a pattern. The three series methods reuse the form's shared con and
 * cmd fields. They put their results into form state: txtCustCode, txtOrderNo with serprefix, and
 * prefno. The customer and receipt lookups run on a transaction that the caller has already opened
 * on con. The order lookup opens and closes con itself, so it must run while con is closed. Each
 * one shows errors in a message box and does not rethrow them, so the caller carries on.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Text.RegularExpressions;


namespace POS
{
    public partial class OrderBooking : Form
    {
        /// <summary>
        /// The tran passed in must belong to con, because ADO.NET rejects a command whose
        /// transaction was started on another connection.
        /// </summary>
        void GETCUSTCURRSERIES(SqlTransaction tran)
        {
            try
            {
                // Runs inside the save's transaction on the shared connection, which the save
                // opened, so it neither opens nor closes the connection.
                cmd = new SqlCommand("GETCUSTCURRSERIES", con, tran);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@Transaction_Description", "Customer Code");
                // An output varchar needs an explicit size, and any value longer than 30
                // characters comes back cut to that size.
                cmd.Parameters.Add("@CurrNo", SqlDbType.VarChar, 30);
                cmd.Parameters["@CurrNo"].Direction = ParameterDirection.Output;

                cmd.ExecuteNonQuery();

                // If the procedure leaves @CurrNo NULL, Value is DBNull and ToString gives an
                // empty string, which clears the code box.
                txtCustCode.Text = cmd.Parameters["@CurrNo"].Value.ToString();

            }
            catch (SqlException sqlex)
            {
                // The error is not rethrown, so the caller's transaction stays open and
                // txtCustCode keeps its earlier text.
                MessageBox.Show(sqlex.Message, "ERROR 5236", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 5240", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Uses con with no transaction and opens it here. If con is already open, Open throws
        /// InvalidOperationException, which is shown under the general catch.
        /// </summary>
        void GETORDERCURRSERIES()
        {
            try
            {
                // The two branches differ only in @SBS and @Type: "Y"/"1" when sbs is exactly "Y",
                // otherwise "N"/"0". Null or any other value takes the second branch.
                if (sbs == "Y")
                {
                    cmd = new SqlCommand("GETCURRORDER", con);
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.AddWithValue("@OrderBill", oetype);
                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                    cmd.Parameters.AddWithValue("@SBS", "Y");
                    cmd.Parameters.AddWithValue("@Type", "1");
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Parameters.Add("@CurrNo", SqlDbType.VarChar, 30);
                    cmd.Parameters.Add("@Prefix", SqlDbType.VarChar, 15);
                    cmd.Parameters["@CurrNo"].Direction = ParameterDirection.Output;
                    cmd.Parameters["@Prefix"].Direction = ParameterDirection.Output;

                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();

                    txtOrderNo.Text = cmd.Parameters["@CurrNo"].Value.ToString();
                    // The prefix output is kept apart from the number in serprefix, so the order
                    // box shows only @CurrNo.
                    serprefix = cmd.Parameters["@Prefix"].Value.ToString();
                }
                else
                {
                    cmd = new SqlCommand("GETCURRORDER", con);
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.AddWithValue("@OrderBill", oetype);
                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                    cmd.Parameters.AddWithValue("@SBS", "N");
                    cmd.Parameters.AddWithValue("@Type", "0");
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Parameters.Add("@CurrNo", SqlDbType.VarChar, 30);
                    cmd.Parameters.Add("@Prefix", SqlDbType.VarChar, 15);
                    cmd.Parameters["@CurrNo"].Direction = ParameterDirection.Output;
                    cmd.Parameters["@Prefix"].Direction = ParameterDirection.Output;

                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();

                    txtOrderNo.Text = cmd.Parameters["@CurrNo"].Value.ToString();
                    serprefix = cmd.Parameters["@Prefix"].Value.ToString();
                }
            }
            catch (SqlException sqlex)
            {
                MessageBox.Show(sqlex.Message, "ERROR 5295", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 5299", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Closes con if the execute threw after Open succeeded. Calling Close on a
                // connection that is already closed does nothing, so the normal path is
                // unaffected.
                con.Close();
            }
        }

        void GETRECEIPTCURRSERIES(SqlTransaction tran)
        {
            try
            {
                // The receipt series is scoped by outlet, session and firm. The customer code
                // series above is scoped only by its description. Like it, this runs inside the
                // save's open transaction.
                cmd = new SqlCommand("GETRECEIPTCURRSERIES", con, tran);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@Transaction_Description", "Receipt");
                cmd.Parameters.AddWithValue("@Transaction_Location", getposcode);
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                cmd.Parameters.Add("@CurrNo", SqlDbType.VarChar, 30);
                cmd.Parameters["@CurrNo"].Direction = ParameterDirection.Output;

                cmd.ExecuteNonQuery();

                // The number goes into the prefno field, not into a text box, so the caller reads
                // it from there after this returns.
                prefno = cmd.Parameters["@CurrNo"].Value.ToString();
            }
            catch (SqlException sqlex)
            {
                MessageBox.Show(sqlex.Message, "ERROR 5326", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 5330", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns true for null or whitespace, or for 15 characters whose first two are 01 to 38
        /// and whose other 13 are letters or digits, in either case. For example, "01" followed by
        /// 13 letters passes the loose test, while a leading "00" or "39" fails both tests.
        /// Surrounding spaces are not trimmed and make the anchored patterns fail.
        /// </summary>
        public bool ValidateGSTIN(string gst)
        {
            // Allow blank GST
            if (string.IsNullOrWhiteSpace(gst)) return true;

            // Strict Indian GSTIN format
            Regex strictRegex = new Regex(
                @"^(0[1-9]|1[0-9]|2[0-9]|3[0-8])[A-Z]{5}[0-9]{4}[A-Z][1-9A-Z][A-Z0-9]{2}$",
                RegexOptions.IgnoreCase
            );

            // After the state code, the strict pattern wants 5 letters, 4 digits, 1 letter, a
            // digit from 1 to 9 or a letter, and 2 letters or digits.
            if (strictRegex.IsMatch(gst))
                return true;

            // Looser format: state code followed by 13 alphanumerics
            Regex looseRegex = new Regex(
                @"^(0[1-9]|1[0-9]|2[0-9]|3[0-8])[A-Z0-9]{13}$",
                RegexOptions.IgnoreCase
            );

            // The loose pattern keeps the same state code range but allows any mix of letters and
            // digits for the remaining 13 characters.
            if (looseRegex.IsMatch(gst))
                return true;

            return false;
        }


    }

}
