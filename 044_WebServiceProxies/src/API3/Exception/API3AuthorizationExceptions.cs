/*
 * Three authorization exception types, for connection failure, token trouble and cancellation;
 * each passes only a message to API3Exception, leaving Code at 0 and both Fenbera fields empty.
 */
using System;

using WebServiceProxies.API3.Exception;

namespace WebServiceProxies.API3.Exception
{
    public class API3AuthorizationConnectionFailureException : API3Exception
    {
        public API3AuthorizationConnectionFailureException(String message) : base(message) { }
    }

    public class API3AuthorizationTokenException : API3Exception
    {
        public API3AuthorizationTokenException(String message) : base(message) { }
    }

    public class API3AuthorizationCancelledException : API3Exception
    {
        public API3AuthorizationCancelledException(String message) : base(message) { }
    }
}
