/*
 * Sends a redeemed-points message to a customer. It reads the active "SMS Redeem Point" template
 * for the firm and message type via CALLSMSTEXT and fills the name, points and firm. It then
 * requests the gateway URL from CALLSMSAPI with the customer's number in it. Each procedure call
 * opens and closes a connection built from dlac's connection string. All working values are static
 * fields that each call overwrites.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.IO;
using System.Windows.Forms;
namespace POS.Class
{
    public class SENDSMSRDMPOINT
    {
        static SqlConnection con = new SqlConnection();
        static SqlCommand cmd;
        static DataLAccess dlac = new DataLAccess();
        public static string url = "";
        public static string smsg = "";
        public static string smstext = "";
        /// <summary>
        /// Returns "SMS SEND", also when there is no template, and the error's message on errors.
        /// </summary>
        public static string SendSms(string mobno, string gpoint, string cnm, string passdefmsgtype, string firm, string session)
        {
            try
            {
                // Prepares dlac for this firm and session; its connection string is copied on the
                // next line.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                cmd = new SqlCommand("CALLSMSTEXT", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@MessageType", passdefmsgtype);
                cmd.Parameters.AddWithValue("@SMSType", "SMS Redeem Point");
                cmd.Parameters.AddWithValue("@SMSStatus", "Active");
                cmd.Parameters.AddWithValue("@SMSFirm", firm);
                // Output sized to 520 characters. NULL reads back as an empty string, and then no
                // request is made.
                cmd.Parameters.Add("@SMSText", SqlDbType.VarChar, 520);
                cmd.Parameters["@SMSText"].Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                smstext = cmd.Parameters["@SMSText"].Value.ToString();

                if (!String.IsNullOrEmpty(smstext))
                {
                    // Null or empty names become "Customer". Example: "{CustomerName} redeemed
                    // {RdmPoint}" with no name and points "40" gives "Customer redeemed 40".
                    smstext = smstext.Replace("{CustomerName}", !String.IsNullOrEmpty(cnm) ? cnm : "Customer").Replace("{RdmPoint}", gpoint).Replace("{Firm}", firm);
                    //API CALLING
                    cmd = new SqlCommand("CALLSMSAPI", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@MessageType", passdefmsgtype);
                    cmd.Parameters.AddWithValue("@APIType", "SMS Redeem Point");
                    cmd.Parameters.AddWithValue("@IsEnabled", "1");
                    cmd.Parameters.Add("@SMSAPI", SqlDbType.VarChar, 1050);
                    cmd.Parameters["@SMSAPI"].Direction = ParameterDirection.Output;
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                    url = cmd.Parameters["@SMSAPI"].Value.ToString();
                    // The text is URL-encoded, so "Customer redeemed 40" goes in as
                    // "Customer+redeemed+40".
                    url = url.Replace("@MobileNo", mobno ?? "").Replace("@Message", System.Web.HttpUtility.UrlEncode(smstext) ?? "");
                    ServicePointManager.Expect100Continue = true;
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    // A non-success HTTP status or a network failure throws, and the general catch
                    // returns the message.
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
            catch (System.Data.SqlClient.SqlException ex)
            {
                // Gives the same result as the general handler: only the message text reaches the
                // caller.
                ex.ToString();
                return ex.Message;
            }
            catch (Exception ex)
            {
                ex.ToString();
                return ex.Message;
            }
        }
    }
}
