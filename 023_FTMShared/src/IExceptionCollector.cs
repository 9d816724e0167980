/*
 * Adds reading back and clearing of exceptions to an exception handler.
 */
using FTM.Services;
using TaldaTor.Shared;
using System;
using System.Collections;
using System.Collections.Generic;

namespace FTM.Shared {
    public interface IExceptionCollector : IExceptionNotifyee {
        void Clear();

        IEnumerable<Exception> GetExceptions();
    }
}
