/*
 * Client-side inspector for fault replies. It tries to read the fault detail as a ServiceFault
 * and, if it is one, throws a ServiceException built from its Error. Other faults pass on
 * unchanged to normal WCF handling.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace FTM.Services
{
    public class ExceptionMarshallingMessageInspector : IClientMessageInspector
    {
        void IClientMessageInspector.AfterReceiveReply(ref Message reply, object correlationState)
        {
            //Verify for FaultExceptions
            if (reply.IsFault)
            {
                //Create so the fault exception can be read multiple times
                MessageBuffer buffer = reply.CreateBufferedCopy(Int32.MaxValue);
                // A Message can be read only once. The buffered copy therefore supplies one
                // message to inspect and a fresh one to put back into reply, which the caller
                // still reads when nothing is thrown.
                Message fault = buffer.CreateMessage();
                reply = buffer.CreateMessage();

                FaultException exception = FaultException.CreateFault(MessageFault.CreateFault(fault, Int32.MaxValue), new Type[] { typeof(ServiceFault) });
                if (exception is FaultException<ServiceFault>)
                {
                    throw new ServiceException(((FaultException<ServiceFault>)exception).Detail.Error);
                }
            }
        }

        object IClientMessageInspector.BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            return null;
        }
    }
}
