namespace RecordLinkage
{
    /// <summary>
    /// Defines a class that can potentially normalize two strings for string comparison
    /// </summary>
    public interface INormalizer
    {
        /// <summary>
        /// Normalize the specified string.
        /// </summary>
        /// <param name="s">The string to normalize.</param>
        /// <returns>string.</returns>
        string Normalize(string s);
    }
}
