/*
 * Compile-time names of API providers, usable in switch cases and attribute arguments.
 */
namespace WebServiceProxies.Constants
{
    public static class ApiProviderNames
    {
        public const string Fenbera = "Fenbera";
        public const string SolreRio = "SolreRio";
        public const string Traffic = "Traffic";
        public const string Weather = "Weather";
    }
}
