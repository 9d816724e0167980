/*
 * Holds a sign-in session as a user id plus its cookies; it is valid only when the container holds
 * at least one cookie.
 */
using System.Net;

namespace WebServiceProxies.FenberaWebSite.Authorization
{
    public class Token
    {
        public string UserId { get; set; }

        public CookieContainer CookieContainer { get; set; }

        /// <summary>
        /// A null container makes the lifted comparison false.
        /// </summary>
        public bool IsValid => CookieContainer?.Count > 0;

        public override string ToString()
        {
            return UserId ?? "";
        }
    }
}
