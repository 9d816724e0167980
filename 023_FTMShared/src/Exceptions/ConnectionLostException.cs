/*
 * An exception with no message or data; its type alone signals a lost connection.
 */
using System;

namespace FTM.Shared.Exceptions
{
    public class ConnectionLostException : Exception
    {
        public ConnectionLostException()
        {
        }
    }
}
