/*
 * Numeric event ids passed with trace output, such as the warning logged when a qualified
 * algorithm lookup falls back.
 */
namespace RecordLinkage
{
    internal static class Errors
    {
        public const int MissingAlgorithm = 50;
    }
}
