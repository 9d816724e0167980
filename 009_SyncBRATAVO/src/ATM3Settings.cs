namespace Sync.BRATAVO
{
    /// <summary>
    /// Application contants.
    /// </summary>
    public static class ATM3Settings
    {
        public static string CurrentVersion = "3.0";

        /// <summary>
        /// Base address put in front of most of the request end points below.
        /// </summary>
        public static string Fenbera_API_URL = "https://gateway.fenbera.com";

        /// <summary>
        /// Base address of the sync-log collector, where sync logs and reports are opened.
        /// </summary>
        public static string LogCollector_URL = "https://logcollector.example";
    }
}
