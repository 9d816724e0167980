/*
 * Service-side error handler. Any exception that isn't already a FaultException becomes a receiver
 * fault with code UnhandledException, carrying only the exception's message.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace FTM.Services
{
    public class ExceptionMarshallingErrorHandler : IErrorHandler
    {
        bool IErrorHandler.HandleError(Exception error)
        {
            // Returning true for other exceptions tells WCF the error is handled, so the session
            // and instance context are not aborted. FaultExceptions keep the default handling.
            if (error is FaultException)
            {
                return false;
            }

            return true;
        }

        void IErrorHandler.ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            if (!(error is FaultException))
            {
                //Create message fault
                MessageFault faultMessage = MessageFault.CreateFault(FaultCode.CreateReceiverFaultCode(new FaultCode("UnhandledException")), new FaultReason(error.Message));

                fault = Message.CreateMessage(version, faultMessage, null);
            }
        }
    }
}
