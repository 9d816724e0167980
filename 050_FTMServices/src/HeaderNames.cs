/*
 * Header name constants. TokenHeader defines its own separate set of names for the token headers.
 */
namespace FTM.Services
{
    public static class HeaderNames
    {
        public const string Authentication = "FenberaAuthenticationHeader";

        public const string Default = "FenberaHeader";

        public const string Security = "FenberaSecurityHeader";

        public const string Signature = "FenberaSignatureHeader";
    }
}
