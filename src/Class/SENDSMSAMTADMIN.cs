/*
 * Notifies an admin number of a billed amount. It reads the active "SMS Bill Amount(Admin)"
 * template for the firm and message type and fills the name, bill number, amount and firm. It then
 * calls the gateway URL from CALLSMSAPI with the admin number substituted. Sending needs both a
 * template and a non-empty admin number; otherwise no request is made. All connection, command and
 * message state is static and is replaced on each call. CheckInternetConnection only probes
 * reachability and is not used by SendSms.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.IO;
using System.Windows.Forms;
namespace POS.Class
{
    public class SENDSMSAMTADMIN
    {
        static SqlConnection con = new SqlConnection();
        static SqlCommand cmd;
        static DataLAccess dlac = new DataLAccess();
        public static string url = "";
        public static string sfmsg = "";
        public static string smstext = "";
        /// <summary>
        /// Returns "SMS SEND", or the error's message when a step throws.
        /// </summary>
        public static string SendSms(string cnm, string admmobno, string admbillno, string gamt, string passdefmsgtype, string firm, string session)
        {
            try
            {
                // Runs before the connection below copies dlac.SqlCon's connection string.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                cmd = new SqlCommand("CALLSMSTEXT", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@MessageType", passdefmsgtype);
                cmd.Parameters.AddWithValue("@SMSType", "SMS Bill Amount(Admin)");
                cmd.Parameters.AddWithValue("@SMSStatus", "Active");
                cmd.Parameters.AddWithValue("@SMSFirm", firm);
                // Template output is sized to 520 characters. NULL reads back as an empty string,
                // which fails the check below.
                cmd.Parameters.Add("@SMSText", SqlDbType.VarChar, 520);
                cmd.Parameters["@SMSText"].Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                smstext = cmd.Parameters["@SMSText"].Value.ToString();

                // Both conditions must hold to send. An empty admin number skips the gateway call
                // and still reaches the normal return.
                if (!String.IsNullOrEmpty(smstext) && !String.IsNullOrEmpty(admmobno))
                {
                    // No "Customer" fallback here, so a null name makes Replace throw and the
                    // catch ends the send with the error's message.
                    smstext = smstext.Replace("{CustomerName}", cnm).Replace("{BillNo}", admbillno).Replace("{BillAmount}", gamt).Replace("{Firm}", firm);
                    //API CALLING
                    cmd = new SqlCommand("CALLSMSAPI", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@MessageType", passdefmsgtype);
                    // The gateway row is chosen by the same admin type string as the template.
                    cmd.Parameters.AddWithValue("@APIType", "SMS Bill Amount(Admin)");
                    cmd.Parameters.AddWithValue("@IsEnabled", "1");
                    cmd.Parameters.Add("@SMSAPI", SqlDbType.VarChar, 1050);
                    cmd.Parameters["@SMSAPI"].Direction = ParameterDirection.Output;
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                    url = cmd.Parameters["@SMSAPI"].Value.ToString();
                    // Example: the text "Bill B7 Rs 90" replaces @Message as "Bill+B7+Rs+90".
                    url = url.Replace("@MobileNo", admmobno ?? "").Replace("@Message", System.Web.HttpUtility.UrlEncode(smstext) ?? "");
                    ServicePointManager.Expect100Continue = true;
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    // A non-success HTTP status throws here, and the catch then returns its
                    // message instead of "SMS SEND".
                    HttpWebResponse response = (HttpWebResponse)WebRequest.Create(url).GetResponse();
                    Stream strm = response.GetResponseStream();
                    StreamReader sr = new System.IO.StreamReader(strm);
                    // The body is read and dropped; success means only that no exception occurred.
                    sr.ReadToEnd();
                    response.Close();
                    strm.Close();
                    sr.Close();
                }
                return "SMS SEND";
            }
            catch (Exception ex)
            {
                ex.ToString();
                return ex.Message;
            }
        }

        public static bool CheckInternetConnection()
        {
            try
            {
                using (var client = new WebClient())
                {
                    // Opens and disposes a stream from a fixed address. Any exception before that
                    // means false.
                    using (client.OpenRead("http://www.google.com"))
                    {
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
