/*
 * Sends a points message to a customer. It reads the active "SMS Point" template for the firm and
 * message type from CALLSMSTEXT and fills the name, points and firm. It then requests the gateway
 * URL from CALLSMSAPI with the customer's number substituted. When no template comes back, the
 * request is skipped. Both lookups open and close one connection built from dlac's connection
 * string. The connection, command, text and URL are static fields rewritten by each call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.IO;
using System.Windows.Forms;
namespace POS.Class
{
    public class SENDSPOINT
    {
        static SqlConnection con = new SqlConnection();
        static SqlCommand cmd;
        static DataLAccess dlac = new DataLAccess();
        public static string url = "";
        public static string smsg = "";
        public static string smstext = "";
        /// <summary>
        /// Returns "SMS SEND", or the error's message when a step throws.
        /// </summary>
        public static string SendSms(string mobno,string gpoint, string cnm,string passdefmsgtype, string firm, string session)
        {
            try
            {
                // Runs before the next line, which copies dlac.SqlCon's connection string.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                cmd = new SqlCommand("CALLSMSTEXT", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@MessageType", passdefmsgtype);
                cmd.Parameters.AddWithValue("@SMSType", "SMS Point");
                cmd.Parameters.AddWithValue("@SMSStatus", "Active");
                cmd.Parameters.AddWithValue("@SMSFirm", firm);
                // Template output is sized to 520 characters, and NULL becomes an empty string.
                cmd.Parameters.Add("@SMSText", SqlDbType.VarChar, 520);
                cmd.Parameters["@SMSText"].Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                smstext = cmd.Parameters["@SMSText"].Value.ToString();

                if (!String.IsNullOrEmpty(smstext))
                {
                    // Empty names fall back to "Customer". Example: "{CustomerName}, you have
                    // {Point} points" with no name and points "75" gives "Customer, you have 75
                    // points".
                    smstext = smstext.Replace("{CustomerName}", !String.IsNullOrEmpty(cnm) ? cnm : "Customer").Replace("{Point}", gpoint).Replace("{Firm}", firm);
                    //API CALLING
                    cmd = new SqlCommand("CALLSMSAPI", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@MessageType", passdefmsgtype);
                    // Uses the same type string as the template lookup, pairing the gateway entry
                    // with this message.
                    cmd.Parameters.AddWithValue("@APIType", "SMS Point");
                    cmd.Parameters.AddWithValue("@IsEnabled", "1");
                    cmd.Parameters.Add("@SMSAPI", SqlDbType.VarChar, 1050);
                    cmd.Parameters["@SMSAPI"].Direction = ParameterDirection.Output;
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                    url = cmd.Parameters["@SMSAPI"].Value.ToString();
                    // The message is URL-encoded, so "75 points" becomes "75+points".
                    url = url.Replace("@MobileNo", mobno ?? "").Replace("@Message", System.Web.HttpUtility.UrlEncode(smstext) ?? "");
                    ServicePointManager.Expect100Continue = true;
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    // Throws on a non-success status or a network failure, and the catch returns
                    // its message.
                    HttpWebResponse response = (HttpWebResponse)WebRequest.Create(url).GetResponse();
                    Stream strm = response.GetResponseStream();
                    StreamReader sr = new System.IO.StreamReader(strm);
                    sr.ReadToEnd();
                    response.Close();
                    strm.Close();
                    sr.Close();
                }
                return "SMS SEND";
            }
            catch (Exception ex)
            {
                // Any error ends the send, with ex.Message as the result.
                ex.ToString();
                return ex.Message;
            }
        }
    }
}
