/*
 * Process-wide flags kept in static properties, with no locking or change notification.
 */
namespace FTM.Shared
{
    public static class GlobalVars
    {
        public static bool IsSourceIDCopied { get; set; }
        public static bool MediaTransferInProgress { get; set; }
    }
}
