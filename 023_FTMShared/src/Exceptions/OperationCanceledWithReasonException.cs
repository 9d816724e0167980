/*
 * Wraps an OperationCanceledException with a CancellationReason, keeping the source's message and
 * token and setting the source as the inner exception. A null source gives a null message and
 * CancellationToken.None.
 */
using System;

namespace FTM.Shared.Exceptions
{
    public class OperationCanceledWithReasonException : OperationCanceledException
    {
        public CancellationReason Reason { get; private set; }

        public OperationCanceledWithReasonException(OperationCanceledException ex, CancellationReason reason) :
            base(ex?.Message, ex, ex?.CancellationToken ?? System.Threading.CancellationToken.None)
        {
            Reason = reason;
        }
    }
}
