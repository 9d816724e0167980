/*
 * Two exception families: API3Exception carries a message, an optional HTTP status code and
 * Fenbera error fields, while the API3ResponseException chain wraps a failed BaseResponse. Each
 * generic layer adds one thing: the untyped class takes error code, message and error dictionary
 * from the response, the one-parameter class adds the request, and the two-parameter class exposes
 * the response as TResponse.
 */
using System;
using System.Net;


namespace WebServiceProxies.API3.Exception
{
    public class API3Exception : System.Exception
    {
        public string FenberaErrorMessage { get; protected set; }

        public string FenberaErrorType { get; protected set; }

        public HttpStatusCode Code { get; protected set; }

        public API3Exception(string message, HttpStatusCode code) : base(message)
        {
            FenberaErrorMessage = string.Empty;
            FenberaErrorType = string.Empty;
            Code = code;
        }

        /// <summary>
        /// Without a status code, Code stays at 0, the HttpStatusCode default.
        /// </summary>
        public API3Exception(string message) : base(message)
        {
            FenberaErrorMessage = string.Empty;
            FenberaErrorType = string.Empty;
        }
    }

    public class API3ResponseException<TRequest, TResponse> : API3ResponseException<TRequest>
        where TRequest : class
        where TResponse : Sync.BRATAVO.Model.BaseResponse
    {
        public TResponse Response { get; }

        /// <summary>
        /// Response here hides the base BaseResponse property, giving callers the same object
        /// already typed as TResponse.
        /// </summary>
        public API3ResponseException(TRequest request, TResponse response) : base(request , response)
        {
            Response = response;
        }
    }

    public class API3ResponseException<TRequest> : API3ResponseException
        where TRequest : class
    {
        public TRequest Request { get; }

        public API3ResponseException(TRequest request, Sync.BRATAVO.Model.BaseResponse response) : base (response)
        {
            Request = request;
        }
    }

    public class API3ResponseException : FTM.Shared.ResponseException
    {
        public Sync.BRATAVO.Model.BaseResponse Response { get; }

        /// <summary>
        /// A null response is allowed: the null-conditional chain sends null code and message to
        /// the base and leaves InnerExceptions null.
        /// </summary>
        public API3ResponseException(Sync.BRATAVO.Model.BaseResponse response)
            : base(response?.ErrorCode?.ToString(), response?.ErrorMessage)
        {
            Response = response;
            InnerExceptions = response?.Errors;
        }

        public System.Collections.Generic.Dictionary<string, Sync.BRATAVO.Model.Error> InnerExceptions { get; }
    }
}
