/*
 * Callbacks around one HTTP request: before sending, on a received response, and on failure.
 */
using System.Net;

namespace WebServiceProxies.FamilySearch
{
    public interface IRequestLogging
    {
        void RequestWillSend();

        void RequestDidComplete(HttpWebResponse response);

        void RequestDidFail(WebException e);
    }
}
