/*
 * Receives exceptions passed on by other code for handling.
 */
using System;

namespace FTM.Shared {
    public interface IExceptionNotifyee {
        void HandleException(Exception exception);
    }
}
