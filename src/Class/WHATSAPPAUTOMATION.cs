using System;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.Windows.Forms;

namespace POS.Class
{
    /// <summary>
    /// Sends the messages of the "Whats App Automation" message type. As with the text messages
    /// (SENDSMS), the template comes from AUTO_ConfigureSmsText (CALLSMSTEXT) and the gateway
    /// address from AUTO_ConfigApi (CALLSMSAPI) with @MobileNo and @Message filled in; a bill goes
    /// with its PDF, uploaded to that address. No template or no address: nothing is sent. A call
    /// answers "SMS SEND", or the error's message when a step throws.
    /// </summary>
    public static class WHATSAPPAUTOMATION
    {
        /// <summary>The welcome message to a customer saved in the customer profile ("SMS Default").</summary>
        public static string SendCPSms(TextBox cnm, TextBox mobno, string passdefmsgtype, string firm, string session)
        {
            return SENDSMS.SendSms(cnm.Text.Trim(), mobno.Text.Trim(), passdefmsgtype, firm, session);
        }

        /// <summary>
        /// A customer's bill, the PDF at that path, to the mobile number on the label: the "SMS Bill"
        /// template goes in the address and the file is uploaded to it.
        /// </summary>
        public static string SendCustomerArrBillSms(string file, Label mobno, string passdefmsgtype, string firm, string session)
        {
            try
            {
                DataLAccess dlac = new DataLAccess();
                dlac.CreateConnection(firm, session);
                SqlConnection con = new SqlConnection(dlac.SqlCon.ConnectionString);
                string text = Output(con, "CALLSMSTEXT", "@SMSText", 520, "@MessageType", passdefmsgtype, "@SMSType", "SMS Bill", "@SMSStatus", "Active", "@SMSFirm", firm);
                if (string.IsNullOrEmpty(text))
                {
                    return "SMS SEND";
                }
                text = text.Replace("{Firm}", firm);
                string url = Output(con, "CALLSMSAPI", "@SMSAPI", 1050, "@MessageType", passdefmsgtype, "@APIType", "SMS Bill", "@IsEnabled", "1");
                if (string.IsNullOrEmpty(url))
                {
                    return "SMS SEND";
                }
                url = url.Replace("@MobileNo", mobno.Text.Trim()).Replace("@Message", System.Web.HttpUtility.UrlEncode(text));
                using (WebClient client = new WebClient())
                {
                    client.UploadFile(url, file);
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            return "SMS SEND";
        }

        /// <summary>A sale bill's PDF to the bill's mobile number, as a customer's bill above.</summary>
        public static string SendSaleBillSms(string file, TextBox mobno, string passdefmsgtype, string firm, string session)
        {
            return SendCustomerArrBillSms(file, new Label { Text = mobno.Text }, passdefmsgtype, firm, session);
        }

        /// <summary>A modified bill, the PDF at that path, to the mobile number in the box ("SMS Bill").</summary>
        public static string SendSaleMBillSms(string file, TextBox mobno, string passdefmsgtype, string firm, string session)
        {
            return SendCustomerArrBillSms(file, new Label { Text = mobno.Text }, passdefmsgtype, firm, session);
        }

        /// <summary>The bill's amount to the owner's number, as SENDSMSAMTADMIN does by text.</summary>
        public static string SendAmtAdminSms(string cnm, string admmobno, string billno, string gamt, string passdefmsgtype, string firm, string session)
        {
            return SENDSMSAMTADMIN.SendSms(cnm, admmobno, billno, gamt, passdefmsgtype, firm, session);
        }

        /// <summary>The bill's amount to the customer, as SENDSMSAMT does by text.</summary>
        public static string SendAmtSms(string cnm, string mobno, string billno, string gamt, string passdefmsgtype, string firm, string session)
        {
            return SENDSMSAMT.SendSms(cnm, mobno, billno, gamt, passdefmsgtype, firm, session);
        }

        /// <summary>The thank-you message of a bill, as SENDSMS does by text.</summary>
        public static string SendSms(string cnm, string mobno, string passdefmsgtype, string firm, string session)
        {
            return SENDSMS.SendSms(cnm, mobno, passdefmsgtype, firm, session);
        }

        /// <summary>The points a bill earned, as SENDSPOINT does by text.</summary>
        public static string SendPointSms(string mobno, string gpoint, string cnm, string passdefmsgtype, string firm, string session)
        {
            return SENDSPOINT.SendSms(mobno, gpoint, cnm, passdefmsgtype, firm, session);
        }

        /// <summary>The points a bill redeemed, as SENDSMSRDMPOINT does by text.</summary>
        public static string SendPointRdmSms(string mobno, string gpoint, string cnm, string passdefmsgtype, string firm, string session)
        {
            return SENDSMSRDMPOINT.SendSms(mobno, gpoint, cnm, passdefmsgtype, firm, session);
        }

        /// <summary>The card's point balance, as SENDCPOINTSMS does by text.</summary>
        public static string SendCPointSms(string cnm, string custcard, string totalpoint, string mobno, string passdefmsgtype, string firm, string session)
        {
            return SENDCPOINTSMS.SendSms(cnm, custcard, totalpoint, mobno, passdefmsgtype, firm, session);
        }

        /// <summary>The owner's note of a modified bill's old and new amounts.</summary>
        public static string SendBMAmtAdminSms(TextBox cnm, string admmobno, string admbillno, string oldbillamt, string gamt, string passdefmsgtype, string firm, string session)
        {
            return SENDSMSBMAMTADMIN.SendSms(cnm, admmobno, admbillno, oldbillamt, gamt, passdefmsgtype, firm, session);
        }

        /// <summary>The owner's note of a cancelled bill's amount.</summary>
        public static string SendBCAmtAdminSms(TextBox cnm, string admmobno, string admbillno, string oldbillamt, string gamt, string passdefmsgtype, string firm, string session)
        {
            return SENDSMSBCAMTADMIN.SendSms(cnm, admmobno, admbillno, oldbillamt, gamt, passdefmsgtype, firm, session);
        }

        private static string Output(SqlConnection con, string procedure, string output, int size, params string[] nameValues)
        {
            SqlCommand cmd = new SqlCommand(procedure, con);
            cmd.CommandType = CommandType.StoredProcedure;
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                cmd.Parameters.AddWithValue(nameValues[i], nameValues[i + 1] ?? "");
            }
            cmd.Parameters.Add(output, SqlDbType.VarChar, size).Direction = ParameterDirection.Output;
            con.Open();
            try { cmd.ExecuteNonQuery(); }
            finally { con.Close(); }
            return cmd.Parameters[output].Value.ToString();
        }
    }
}
