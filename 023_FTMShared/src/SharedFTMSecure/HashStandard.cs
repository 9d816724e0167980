namespace SharedFTMSecure
{
    /// <summary>
    /// Which bytes of a string a SHA1 hash is taken over: UTF-16 (Windows), UTF-8 (Common) or
    /// UTF-16 with its byte order mark (Macintosh). Hex names the plain lowercase hex result the
    /// other hash types give; for SHA1 it hashes as Windows does.
    /// </summary>
    public enum HashStandard
    {
        Windows,
        Common,
        Macintosh,
        Hex
    }
}
