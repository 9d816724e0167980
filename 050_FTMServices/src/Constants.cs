/*
 * Shared constants. TokenHeader uses XmlDocumentTag to tell plain serialized XML from encrypted
 * text.
 */
namespace FTM.Services
{
    public static class Constants
    {
        public const string CryptographerSalt = "-- Vendor.example --";

        public const string XmlDocumentTag = "<?xml";

        public const int English_1033 = 1033;
    }
}
