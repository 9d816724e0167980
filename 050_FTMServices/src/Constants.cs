namespace FTM.Services
{
    public static class Constants
    {
        public const string CryptographerSalt = "-- Vendor.example --";

        public const string XmlDocumentTag = "<?xml";
    }
}
