/*
 * Implements a WCF client message inspector that adds the current project as a header named
 * ProjectHeader in the service's URN namespace. Replies are not inspected.
 */
namespace WebServiceProxies {
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Dispatcher;
    
    internal class ProjectInspector : IClientMessageInspector {
        public void AfterReceiveReply(ref Message reply, object correlationState) {
        }

        public object BeforeSendRequest(ref Message request, IClientChannel channel) {
            FTM.Services.FTMProject prj = FTM.Shared.MyProject.Current;

            // With no current project the request goes out unchanged.
            if (prj != null) {
                MessageHeader<FTM.Services.FTMProject> hd = new MessageHeader<FTM.Services.FTMProject>(prj);

                // As in ContextInspector, the request is replaced by a copy made from a buffer
                // before the header is added.
                MessageBuffer bufferedMsg = request.CreateBufferedCopy(int.MaxValue);
                request = bufferedMsg.CreateMessage();
                request.Headers.Add(hd.GetUntypedHeader("ProjectHeader", "urn:service.familytreemaker.com"));
            }
            return null;
        }
    }
}
