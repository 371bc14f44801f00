using System.Windows.Forms;

namespace POS.Class
{
    /// <summary>The text message to a customer saved in the customer profile.</summary>
    public static class SMSCP
    {
        /// <summary>
        /// The "SMS Default" message of the message type (SENDSMS) to the name and number of the
        /// profile's boxes; what SENDSMS answers.
        /// </summary>
        public static string SendSms(TextBox cnm, TextBox mobno, string passdefmsgtype, string firm, string session)
        {
            return SENDSMS.SendSms(cnm.Text.Trim(), mobno.Text.Trim(), passdefmsgtype, firm, session);
        }
    }
}
