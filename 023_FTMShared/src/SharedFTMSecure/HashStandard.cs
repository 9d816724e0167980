namespace SharedFTMSecure
{
    /// <summary>
    /// Which bytes of a string a SHA1 hash is taken over: UTF-16 (Windows), UTF-8 (Common) or
    /// UTF-16 with its byte order mark (Macintosh).
    /// </summary>
    public enum HashStandard
    {
        Windows,
        Common,
        Macintosh
    }
}
