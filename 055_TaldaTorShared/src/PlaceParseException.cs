/*
 * An Exception subclass whose constructors are all internal, so only this assembly can raise it,
 * while callers anywhere can catch it.
 */
using System;

namespace TaldaTor.Shared
{
    public class PlaceParseException : Exception
    {
        internal PlaceParseException()
        {
        }

        internal PlaceParseException(string msg) : base(msg)
        {
        }

        internal PlaceParseException(string msg, Exception innerException) : base(msg, innerException)
        {
        }
    }
}
