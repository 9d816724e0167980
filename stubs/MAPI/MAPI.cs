// Stand-in for the simple MAPI mail class, which hands a message with attachments to the machine's
// mail client (a host that isn't here). Written from its callers: it sends nothing.
using System;

namespace FTM.UI.Common
{
    public class MAPI
    {
        /// <summary>
        /// Opens the mail client's new-message window with the files attached: here no client
        /// opens and nothing is sent.
        /// </summary>
        public MAPI(IntPtr handle, string[] files, string subject, string body, string recipientName, string recipientAddress)
        {
        }

        public MAPI(string[] files, string subject, string body)
        {
        }

        public MAPI(string[] files, string subject, string body, string[] recipients)
        {
        }

        /// <summary>
        /// Sends nothing: there is no mail client behind the stand-in.
        /// </summary>
        public void SendMessage()
        {
        }
    }
}
