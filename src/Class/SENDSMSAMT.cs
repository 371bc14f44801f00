/*
 * Sends a bill-amount message to a customer. It reads the active "SMS Bill Amount" template for
 * the firm and message type and fills the name, bill number, amount and firm placeholders. It then
 * requests the gateway URL from CALLSMSAPI with the customer's number in it. Each stored procedure
 * call opens and closes the connection built from dlac's connection string. The working values sit
 * in static fields that each call overwrites, so url and smstext hold the last message built.
 * CheckInternetConnection is an independent reachability probe.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.IO;
using System.Windows.Forms;
namespace POS.Class
{
    public class SENDSMSAMT
    {
        static SqlConnection con = new SqlConnection();
        static SqlCommand cmd;
        static DataLAccess dlac = new DataLAccess();
        public static string url = "";
        public static string smsg = "", sfmsg = "";
        public static string smstext = "";
        /// <summary>
        /// Returns "SMS SEND", even when nothing is sent, and the error's message when an exception occurs.
        /// </summary>
        public static string SendSms(string cnm, string mobno, string billno, string gamt, string passdefmsgtype, string firm, string session)
        {
            try
            {
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                cmd = new SqlCommand("CALLSMSTEXT", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@MessageType", passdefmsgtype);
                cmd.Parameters.AddWithValue("@SMSType", "SMS Bill Amount");
                cmd.Parameters.AddWithValue("@SMSStatus", "Active");
                cmd.Parameters.AddWithValue("@SMSFirm", firm);
                // Template output is sized to 520 characters. A NULL result reads back as an empty
                // string, and then nothing is sent.
                cmd.Parameters.Add("@SMSText", SqlDbType.VarChar, 520);
                cmd.Parameters["@SMSText"].Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                smstext = cmd.Parameters["@SMSText"].Value.ToString();

                // Only the name gets a fallback; the bill number and amount are used as passed.
                if (String.IsNullOrEmpty(cnm))
                {
                    cnm = "Customer";
                }

                if (!String.IsNullOrEmpty(smstext))
                {
                    // Example: "{CustomerName} bill {BillNo} Rs {BillAmount}" with no name, bill
                    // "B12" and amount "450.00" gives "Customer bill B12 Rs 450.00". A null bill
                    // number or amount just removes its placeholder, since String.Replace treats a
                    // null new value as empty.
                    smstext = smstext.Replace("{CustomerName}", cnm).Replace("{BillNo}", billno).Replace("{BillAmount}", gamt).Replace("{Firm}", firm);
                    //API CALLING
                    cmd = new SqlCommand("CALLSMSAPI", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@MessageType", passdefmsgtype);
                    // Uses the same type string as the template lookup, so the gateway entry is
                    // matched to this message kind.
                    cmd.Parameters.AddWithValue("@APIType", "SMS Bill Amount");
                    cmd.Parameters.AddWithValue("@IsEnabled", "1");
                    cmd.Parameters.Add("@SMSAPI", SqlDbType.VarChar, 1050);
                    cmd.Parameters["@SMSAPI"].Direction = ParameterDirection.Output;
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                    url = cmd.Parameters["@SMSAPI"].Value.ToString();
                    // UrlEncode turns spaces into "+", "&" into "%26" and "@" into "%40", so the
                    // text stays a single value inside the URL.
                    url = url.Replace("@MobileNo", mobno ?? "").Replace("@Message", System.Web.HttpUtility.UrlEncode(smstext) ?? "");
                    ServicePointManager.Expect100Continue = true;
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    // Throws on a non-success status or a network failure, and the catch below
                    // returns that error's message.
                    HttpWebResponse response = (HttpWebResponse)WebRequest.Create(url).GetResponse();
                    Stream strm = response.GetResponseStream();
                    StreamReader sr = new System.IO.StreamReader(strm);
                    // The response body is ignored; only the absence of an exception matters.
                    sr.ReadToEnd();
                    response.Close();
                    strm.Close();
                    sr.Close();
                }
                return "SMS SEND";
            }
            catch (Exception ex)
            {
                // Any failure, whether database or HTTP, ends here, and the caller receives only
                // ex.Message.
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
                    // Returns true when the fixed address answers with a readable stream, and
                    // false on any exception.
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
