// Stands in for the sign-in (SSO) client's error types: the exception a failed call to the sign-in
// service throws, and the error it carries.
using System;

namespace Sync.JALTALOR.SSO.Client
{
    public class HttpApiException : Exception
    {
        /// <summary>
        /// The HTTP status code of the answer.
        /// </summary>
        public int ErrorCode { get; }

        /// <summary>
        /// The error the service sent back, when it sent one.
        /// </summary>
        public object ErrorContent { get; }
    }
}

namespace Sync.JALTALOR.SSO.Model
{
    public class Error
    {
        public enum CodeEnum
        {
            InvalidUsernameOrPassword,
            UserHasBeenLockedByNOK
        }

        public CodeEnum Code { get; set; }
    }
}
