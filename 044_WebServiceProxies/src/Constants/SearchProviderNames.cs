/*
 * Compile-time display names of search providers; the word search is capitalized in some values
 * and lowercase in others, which matters for exact comparison.
 */
namespace WebServiceProxies.Constants
{
    public static class SearchProviderNames
    {
        public const string FenberaSearch = "Fenbera Search";
        public const string FamilySearchSearch = "FamilySearch Search";
        public const string RootswebSearch = "Rootsweb Search";
        public const string GoogleSearch = "Google search";
        public const string YahooSearch = "Yahoo search";
        public const string BingSearch = "Bing search";
    }
}
