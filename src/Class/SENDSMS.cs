/*
 * Sends a default text message to one customer. It reads the active "SMS Default" template for the
 * firm and message type from CALLSMSTEXT and fills in the customer name and firm. It then reads
 * the gateway URL from CALLSMSAPI and requests it over HTTP. The connection, command, template and
 * URL are static fields, so every call overwrites them, and url and smstext keep the last values
 * built. CheckInternetConnection is a separate probe that SendSms does not call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.IO;
using System.Windows.Forms;
namespace POS.Class
{
    public class SENDSMS
    {
        static SqlConnection con = new SqlConnection();
        static SqlCommand cmd;
        static DataLAccess dlac = new DataLAccess();
        public static string url = "";
        public static string smsg = "";
        public static string smstext = "";
        /// <summary>
        /// Returns "SMS SEND" whether the message went out or no template was found, and the error's
        /// message when a step throws.
        /// </summary>
        public static string SendSms(string cnm, string mobno,string passdefmsgtype, string firm, string session)
        {
            try
            {
                // Runs before the connection below is built from dlac.SqlCon's connection string.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                cmd = new SqlCommand("CALLSMSTEXT", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@MessageType", passdefmsgtype);
                cmd.Parameters.AddWithValue("@SMSType", "SMS Default");
                cmd.Parameters.AddWithValue("@SMSStatus", "Active");
                cmd.Parameters.AddWithValue("@SMSFirm", firm);
                // Output parameter sized to 520 characters for the template. Its value is read
                // only after ExecuteNonQuery has run the procedure and filled it.
                cmd.Parameters.Add("@SMSText", SqlDbType.VarChar, 520);
                cmd.Parameters["@SMSText"].Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                // If the procedure leaves the output NULL, the value is DBNull, whose ToString
                // gives an empty string. The check below then treats that as no template and skips
                // the request.
                smstext = cmd.Parameters["@SMSText"].Value.ToString();

                if (String.IsNullOrEmpty(cnm))
                {
                    cnm = "Customer";
                }

                if (!String.IsNullOrEmpty(smstext))
                {
                    // Example: template "Dear {CustomerName}, from {Firm}" with an empty name and
                    // firm "Main" becomes "Dear Customer, from Main".
                    smstext = smstext.Replace("{CustomerName}", cnm).Replace("{Firm}", firm);
                    //API CALLING
                    cmd = new SqlCommand("CALLSMSAPI", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@MessageType", passdefmsgtype);
                    cmd.Parameters.AddWithValue("@APIType", "SMS Default");
                    // Asks only for gateway entries flagged enabled. The URL template comes back
                    // in an output sized to 1050 characters.
                    cmd.Parameters.AddWithValue("@IsEnabled", "1");
                    cmd.Parameters.Add("@SMSAPI", SqlDbType.VarChar, 1050);
                    cmd.Parameters["@SMSAPI"].Direction = ParameterDirection.Output;
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                    url = cmd.Parameters["@SMSAPI"].Value.ToString();
                    // The filled text is URL-encoded before it replaces @Message, so "Hi there"
                    // goes in as "Hi+there". The number is inserted as given.
                    url = url.Replace("@MobileNo", mobno ?? "").Replace("@Message", System.Web.HttpUtility.UrlEncode(smstext) ?? "");
                    // These ServicePointManager settings are process-wide and stay in force for
                    // every later web request in the application.
                    ServicePointManager.Expect100Continue = true;
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    // A plain GET. A non-success status or a network failure makes GetResponse
                    // throw, and the general catch returns that message.
                    HttpWebResponse response = (HttpWebResponse)WebRequest.Create(url).GetResponse();
                    Stream strm = response.GetResponseStream();
                    StreamReader sr = new System.IO.StreamReader(strm);
                    // The body is read and discarded. Reaching the return without an exception is
                    // all that counts as sent.
                    sr.ReadToEnd();
                    response.Close();
                    strm.Close();
                    sr.Close();
                }
                return "SMS SEND";
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // Both handlers return only the message text, so the caller cannot tell a database
                // error from a network error by the result.
                ex.ToString();
                return ex.Message;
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
                    // True only when the fixed address answers with a stream, which is then closed
                    // unread. Any exception, such as no network or a name lookup failure, gives
                    // false.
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
