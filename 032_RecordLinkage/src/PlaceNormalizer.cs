namespace RecordLinkage
{
    /// <summary>
    /// This normalizer does nothing and just returns
    /// as input.
    /// </summary>
    /// <seealso cref="RecordLinkage.INormalizer" />
    public class PlaceNormalizer : INormalizer
    {
        /// <summary>
        /// Normalize the specified <see cref="string"/>
        /// </summary>
        /// <param name="s"></param>
        /// <returns > The <paramref name="s"/>.</returns>
        public string Normalize(string s)
        {
            // Returns the input unchanged, including null.
            return s;
        }
    }
}
