using System.Windows.Forms;

namespace POS.Class
{
    /// <summary>The text message to a customer saved in the customer profile.</summary>
    public static class SMSCP
    {
        /// <summary>
        /// Sends the "SMS Default" template of the message type, with {CustomerName} and {Firm}
        /// filled in, to the mobile number through the gateway of that type. Always "SMS SEND".
        /// </summary>
        public static string SendSms(TextBox cnm, TextBox mobno, string passdefmsgtype, string firm, string session)
        {
            return WHATSAPPAUTOMATION.Send(passdefmsgtype, "SMS Default", cnm.Text.Trim(), mobno.Text.Trim(), null, firm, session);
        }
    }
}
