namespace FTM.UI.Common
{
    /// <summary>
    /// What an FTMClipboardObject carries; it is stored as its number when the object is
    /// serialized.
    /// </summary>
    public enum FTMClipboardObjectFormat
    {
        Unknown = 0
    }
}
