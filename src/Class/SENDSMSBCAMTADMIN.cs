/*
 * Sends the admin a text when a bill is cancelled. CALLSMSTEXT returns the active template through
 * an output parameter, and the code fills in its placeholders. CALLSMSAPI then returns the gateway
 * address, which gets the admin number and the URL-encoded message before one GET request is sent.
 * The static fields are shared and overwritten on every call. CreateConnection has to run before
 * either procedure.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.IO;
using System.Windows.Forms;
namespace POS.Class
{
    /// <summary>
    /// Tells the admin that a bill was cancelled, with its old and new amounts, using the
    /// "SMS Bill Cancel Amount(Admin)" template and gateway entry (the bill-modify form's cancel).
    /// </summary>
    public class SENDSMSBCAMTADMIN
    {
        /// <summary>
        /// Both stored procedures run on this one connection. It is opened just before each
        /// ExecuteNonQuery and closed right after it.
        /// </summary>
        static SqlConnection con = new SqlConnection();
        static SqlCommand cmd;
        static DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// After SendSms returns, url and smstext still hold the gateway address and filled message
        /// from the last call that got that far.
        /// </summary>
        public static string url = "";
        public static string smstext = "";
        /// <summary>
        /// Returns "SMS SEND", or the error's message when a step throws; nothing is sent without an
        /// active template or an admin number.
        /// </summary>
        public static string SendSms(TextBox cnm, string admmobno, string admbillno, string oldbillamt, string gamt, string passdefmsgtype, string firm, string session)
        {
            try
            {
                // This sets dlac.SqlCon for the firm and session, and the next line copies its
                // connection string.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                cmd = new SqlCommand("CALLSMSTEXT", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@MessageType", passdefmsgtype);
                cmd.Parameters.AddWithValue("@SMSType", "SMS Bill Cancel Amount(Admin)");
                cmd.Parameters.AddWithValue("@SMSStatus", "Active");
                cmd.Parameters.AddWithValue("@SMSFirm", firm);
                cmd.Parameters.Add("@SMSText", SqlDbType.VarChar, 520);
                cmd.Parameters["@SMSText"].Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                // A NULL output becomes an empty string here, so the send is skipped.
                smstext = cmd.Parameters["@SMSText"].Value.ToString();

                // If either value is missing, nothing is sent, but the caller still gets "SMS
                // SEND".
                if (!String.IsNullOrEmpty(smstext) && !String.IsNullOrEmpty(admmobno))
                {
                    // A blank name becomes "Customer"; the amounts are inserted as given.
                    smstext = smstext.Replace("{CustomerName}", !String.IsNullOrEmpty(cnm.Text.Trim()) ? cnm.Text.Trim() : "Customer").Replace("{BillNo}", admbillno).Replace("{BillOldAmount}", oldbillamt).Replace("{BillNewAmount}", gamt).Replace("{Firm}", firm);
                    cmd = new SqlCommand("CALLSMSAPI", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@MessageType", passdefmsgtype);
                    cmd.Parameters.AddWithValue("@APIType", "SMS Bill Cancel Amount(Admin)");
                    cmd.Parameters.AddWithValue("@IsEnabled", "1");
                    cmd.Parameters.Add("@SMSAPI", SqlDbType.VarChar, 1050);
                    cmd.Parameters["@SMSAPI"].Direction = ParameterDirection.Output;
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                    url = cmd.Parameters["@SMSAPI"].Value.ToString();
                    // Example: in a gateway entry like "to=@MobileNo&text=@Message", the admin
                    // number goes in as given. The message is URL-encoded, so "Bill 12" becomes
                    // "Bill+12".
                    url = url.Replace("@MobileNo", admmobno).Replace("@Message", System.Web.HttpUtility.UrlEncode(smstext));
                    // The reply body is read and thrown away. A failing HTTP status throws a
                    // WebException, and the catch below turns it into the returned message.
                    HttpWebResponse response = (HttpWebResponse)WebRequest.Create(url).GetResponse();
                    using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                    {
                        sr.ReadToEnd();
                    }
                    response.Close();
                }
                return "SMS SEND";
            }
            catch (Exception ex)
            {
                ex.ToString();
                return ex.Message;
            }
        }
    }
}
