using System;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.IO;
namespace POS.Class
{
    /// <summary>
    /// Sends a carded customer the card number and total points after a bill, using the
    /// "SMS Card Point" template and gateway entry (the billing form, when PNTSMS is "Y").
    /// </summary>
    public class SENDCPOINTSMS
    {
        static SqlConnection con = new SqlConnection();
        static SqlCommand cmd;
        static DataLAccess dlac = new DataLAccess();
        public static string url = "";
        public static string smstext = "";
        /// <summary>
        /// Returns "SMS SEND", or the error's message when a step throws; nothing is sent without an
        /// active template.
        /// </summary>
        public static string SendSms(string cnm, string custcard, string totalpoint, string mobno, string passdefmsgtype, string firm, string session)
        {
            try
            {
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                cmd = new SqlCommand("CALLSMSTEXT", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@MessageType", passdefmsgtype);
                cmd.Parameters.AddWithValue("@SMSType", "SMS Card Point");
                cmd.Parameters.AddWithValue("@SMSStatus", "Active");
                cmd.Parameters.AddWithValue("@SMSFirm", firm);
                cmd.Parameters.Add("@SMSText", SqlDbType.VarChar, 520);
                cmd.Parameters["@SMSText"].Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                smstext = cmd.Parameters["@SMSText"].Value.ToString();

                if (!String.IsNullOrEmpty(smstext))
                {
                    // A blank name becomes "Customer"; card number and points are inserted as given.
                    smstext = smstext.Replace("{CustomerName}", !String.IsNullOrEmpty(cnm) ? cnm : "Customer").Replace("{CardNo}", custcard).Replace("{TotalPoint}", totalpoint).Replace("{Firm}", firm);
                    cmd = new SqlCommand("CALLSMSAPI", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@MessageType", passdefmsgtype);
                    cmd.Parameters.AddWithValue("@APIType", "SMS Card Point");
                    cmd.Parameters.AddWithValue("@IsEnabled", "1");
                    cmd.Parameters.Add("@SMSAPI", SqlDbType.VarChar, 1050);
                    cmd.Parameters["@SMSAPI"].Direction = ParameterDirection.Output;
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                    url = cmd.Parameters["@SMSAPI"].Value.ToString();
                    url = url.Replace("@MobileNo", mobno ?? "").Replace("@Message", System.Web.HttpUtility.UrlEncode(smstext));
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
