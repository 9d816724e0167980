/*
 * Holds the standard JSON media type as a compile-time constant.
 */
namespace WebServiceProxies.FenberaWebSite.Request
{
    public static class FtmMediaTypeNames
    {
        public const string ApplicationJson = "application/json";
    }
}
