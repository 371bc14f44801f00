/*
 * Sends a wallet-balance message. It first asks CALLDEFAULTMSGTYPE for the default message type,
 * then uses that type to read the active "SMS Wallet Amount" template and the matching gateway
 * URL. The template's name, wallet amount and firm placeholders are filled, and the URL is
 * requested over HTTP. The message type is not a parameter; it always comes from the database
 * lookup. Every procedure call opens and closes one connection built from dlac, and all working
 * values sit in static fields that each call overwrites.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.IO;
using System.Windows.Forms;
namespace POS.Class
{
    public class SENDSMSAV
    {
        static SqlConnection con = new SqlConnection();
        static SqlCommand cmd;
        static DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// Starts as "Text", but each SendSms that gets past the first procedure overwrites it with
        /// the looked-up type. That is an empty string if the procedure returns NULL.
        /// </summary>
        public static string defmsgtype = "Text";
        public static string url = "";
        public static string smsg = "";
        public static string smstext = "";
        /// <summary>
        /// Returns "SMS SEND", also when there is no template, and the error's message on failure.
        /// </summary>
        public static string SendSms(string mobno, string av, string cnm, string firm, string session)
        {
            try
            {
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                cmd = new SqlCommand("CALLDEFAULTMSGTYPE", con);
                cmd.CommandType = CommandType.StoredProcedure;
                // Output sized to 50 characters. The type it returns feeds both later procedure
                // calls.
                cmd.Parameters.AddWithValue("@DefMsg", "1");
                cmd.Parameters.Add("@DEFMSGTYPE", SqlDbType.VarChar, 50);
                cmd.Parameters["@DEFMSGTYPE"].Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                // Read only after ExecuteNonQuery, once the output parameter has been filled.
                defmsgtype = cmd.Parameters["@DEFMSGTYPE"].Value.ToString();


                // Reuses the same connection object, which was closed above and is reopened for
                // this call.
                cmd = new SqlCommand("CALLSMSTEXT", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@MessageType", defmsgtype);
                cmd.Parameters.AddWithValue("@SMSType", "SMS Wallet Amount");
                cmd.Parameters.AddWithValue("@SMSStatus", "Active");
                cmd.Parameters.AddWithValue("@SMSFirm", firm);
                // Template output is sized to 520 characters. NULL gives an empty string and no
                // send.
                cmd.Parameters.Add("@SMSText", SqlDbType.VarChar, 520);
                cmd.Parameters["@SMSText"].Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                smstext = cmd.Parameters["@SMSText"].Value.ToString();

                if (!String.IsNullOrEmpty(smstext))
                {
                    // No fallback for the name here; a null name throws inside Replace and the
                    // catch returns its message.
                    smstext = smstext.Replace("{CustomerName}", cnm).Replace("{WalletAmount}", av).Replace("{Firm}", firm);
                    //API CALLING
                    cmd = new SqlCommand("CALLSMSAPI", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@MessageType", defmsgtype);
                    // Uses the same type string as the template lookup, so the gateway entry
                    // matches this message kind.
                    cmd.Parameters.AddWithValue("@APIType", "SMS Wallet Amount");
                    cmd.Parameters.AddWithValue("@IsEnabled", "1");
                    cmd.Parameters.Add("@SMSAPI", SqlDbType.VarChar, 1050);
                    cmd.Parameters["@SMSAPI"].Direction = ParameterDirection.Output;
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                    url = cmd.Parameters["@SMSAPI"].Value.ToString();
                    // Example: wallet "250" in "Balance {WalletAmount}" yields "Balance 250",
                    // which goes into the URL as "Balance+250".
                    url = url.Replace("@MobileNo", mobno ?? "").Replace("@Message", System.Web.HttpUtility.UrlEncode(smstext) ?? "");
                    ServicePointManager.Expect100Continue = true;
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    // Non-success responses and network failures throw here, and their message is
                    // returned.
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
                // Any failure returns ex.Message, so the result string is the caller's only
                // signal.
                ex.ToString();
                return ex.Message;
            }
        }
    }
}
