/*
 * An exception type for this database namespace that passes an optional message and cause to the
 * base Exception.
 */
using System;

namespace FTM.Data.DB
{
    [Serializable]
    public class FtmDbException : Exception
    {
        public FtmDbException()
        {
        }

        public FtmDbException(string exceptionMessage) : base(exceptionMessage)
        {
        }

        /// <summary>
        /// Keeps the caught error as InnerException, so its stack trace survives the wrap.
        /// </summary>
        public FtmDbException(string exceptionMessage, Exception innerException) : base(exceptionMessage, innerException)
        {
        }
    }
}
