/*
 * A serializable subclass of FtmDbException with the usual empty, message, and message-plus-cause
 * constructors.
 */
using System;

namespace FTM.Data.DB
{
    [Serializable]
    public class FtmDbUpdateException : FtmDbException
    {
        public FtmDbUpdateException() : base() { }

        public FtmDbUpdateException(string msg) : base(msg) { }

        /// <summary>
        /// Passes the underlying exception to the base class as InnerException.
        /// </summary>
        public FtmDbUpdateException(string msg, Exception innerException) : base(msg, innerException) { }
    }
}
