/*
 * Implements a WCF client message inspector that attaches the current context to every outgoing
 * request as a header named ContextHeader in the service's URN namespace. Replies are left
 * unchanged.
 */
using FTM.Services;
using FTM.Shared;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace WebServiceProxies
{
    public class ContextInspector : IClientMessageInspector
    {
        public object  BeforeSendRequest(ref Message request, System.ServiceModel.IClientChannel channel)
        {
            MessageHeader<FTMContext> hd = new MessageHeader<FTMContext>(MyContext.Current);

            // The outgoing message is replaced by a copy made from a buffer whose size is capped
            // only by int.MaxValue, and the header is added to that copy.
            MessageBuffer bufferedMsg = request.CreateBufferedCopy(int.MaxValue);
            request = bufferedMsg.CreateMessage();
            request.Headers.Add(hd.GetUntypedHeader("ContextHeader", "urn:service.familytreemaker.com"));
            return null;
        }

        public void AfterReceiveReply(ref Message message, object state)
        {
            
        }
    }
}
