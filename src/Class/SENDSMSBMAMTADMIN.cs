/*
 * Notifies an admin number that a bill's amount changed. It reads the active "SMS Bill Modify
 * Amount(Admin)" template for the firm and message type and fills the name, bill number, old and
 * new amounts and firm. It then requests the gateway URL from CALLSMSAPI with the admin number
 * substituted. A missing template or an empty admin number skips the send but still returns "SMS
 * SEND". Connection, command and message values are static and are rewritten on each call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.IO;
using System.Windows.Forms;
namespace POS.Class
{
    public class SENDSMSBMAMTADMIN
    {
        static SqlConnection con = new SqlConnection();
        static SqlCommand cmd;
        static DataLAccess dlac = new DataLAccess();
        public static string url = "";
        public static string smsg = "";
        public static string sfmsg = "";
        public static string smstext = "";
        /// <summary>
        /// The name is read from a TextBox, so this must run where that control can be read safely;
        /// a null control throws and the send is dropped with the error's message.
        /// </summary>
        public static string SendSms(TextBox cnm, string admmobno, string admbillno, string oldbillamt, string gamt, string passdefmsgtype, string firm, string session)
        {
            try
            {
                // Runs before the connection below copies dlac.SqlCon's connection string.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                cmd = new SqlCommand("CALLSMSTEXT", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@MessageType", passdefmsgtype);
                cmd.Parameters.AddWithValue("@SMSType", "SMS Bill Modify Amount(Admin)");
                cmd.Parameters.AddWithValue("@SMSStatus", "Active");
                cmd.Parameters.AddWithValue("@SMSFirm", firm);
                // Template output is sized to 520 characters. A NULL result reads as empty and
                // stops the send.
                cmd.Parameters.Add("@SMSText", SqlDbType.VarChar, 520);
                cmd.Parameters["@SMSText"].Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                smstext = cmd.Parameters["@SMSText"].Value.ToString();

                // Both strings are checked before the TextBox is read, so with no template or no
                // number the control is never touched.
                if (!String.IsNullOrEmpty(smstext) && !String.IsNullOrEmpty(admmobno))
                {
                    // The name is the trimmed text, and blank or whitespace-only text becomes
                    // "Customer". Example: "Bill {BillNo} {BillOldAmount} to {BillNewAmount}" with
                    // "B3", "100" and "120" becomes "Bill B3 100 to 120".
                    smstext = smstext.Replace("{CustomerName}", !String.IsNullOrEmpty(cnm.Text.Trim()) ? cnm.Text.Trim() : "Customer").Replace("{BillNo}", admbillno).Replace("{BillOldAmount}", oldbillamt).Replace("{BillNewAmount}", gamt).Replace("{Firm}", firm);
                    //API CALLING
                    cmd = new SqlCommand("CALLSMSAPI", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@MessageType", passdefmsgtype);
                    // The gateway entry is picked by the same type string as the template.
                    cmd.Parameters.AddWithValue("@APIType", "SMS Bill Modify Amount(Admin)");
                    cmd.Parameters.AddWithValue("@IsEnabled", "1");
                    cmd.Parameters.Add("@SMSAPI", SqlDbType.VarChar, 1050);
                    cmd.Parameters["@SMSAPI"].Direction = ParameterDirection.Output;
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                    url = cmd.Parameters["@SMSAPI"].Value.ToString();
                    // The filled text is URL-encoded before it replaces @Message, so spaces become
                    // "+".
                    url = url.Replace("@MobileNo", admmobno ?? "").Replace("@Message", System.Web.HttpUtility.UrlEncode(smstext) ?? "");
                    ServicePointManager.Expect100Continue = true;
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    // Throws on a non-success status or a network failure, and the catch returns
                    // that message.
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
                ex.ToString();
                // Callers get ex.Message as the result; no other detail is kept.
                return ex.Message;
            }
        }

        public static bool CheckInternetConnection()
        {
            try
            {
                using (var client = new WebClient())
                {
                    // True when the fixed address returns a stream; any exception gives false.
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
