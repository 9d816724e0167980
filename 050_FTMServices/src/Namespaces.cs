/*
 * XML namespace constants. Default equals TokenHeader.DefaultNamespace.
 */
namespace FTM.Services
{
    public static class Namespaces
    {
        public const string Default = "http://service.genealogy.example";

        public const string Secure = "http://secure.vendor.example";
    }
}
