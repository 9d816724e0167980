namespace RecordLinkage
{
    using System;

    /// <summary>
    /// Performs an equality check between two strings
    /// </summary>
    /// <seealso cref="RecordLinkage.MatchAlgorithm" />
    public class SimpleStringMatchAlgorithm : MatchAlgorithm
    {
        /// <summary>
        /// Performs a cast of the input values to <see cref="string"/> and compares for equality. Should <typeparamref name="T"/>
        /// not be a string, will raise an exception.
        /// </summary>
        /// <typeparam name="T">Must be a <see cref="string"/></typeparam>
        /// <typeparam name="TC">Match context.</typeparam>
        /// <param name="service">The <see cref="IEntityCompareService"/> executing the comparison.</param>
        /// <param name="x">Left hand comparison operator</param>
        /// <param name="y">Right hand comparison operator</param>
        /// <param name="contextX">Context data for x (matching inputs)</param>
        /// <param name="contextY">Context data for y (matching inputs)</param>
        /// <returns>
        /// Value between <see cref="MatchAlgorithm.MinProbability" /> and
        /// <see cref="MatchAlgorithm.MaxProbability" />
        /// </returns>
        /// <exception cref="NotSupportedException">When the inputs are not strings.</exception>
        public override float Compare<T, TC>(IEntityCompareService service, T x, T y, TC contextX, TC contextY)
        {
            string thisObj = x as string;
            string otherObj = y as string;
            if (thisObj != null && otherObj != null)
            {
                // The == operator on strings is an ordinal, case-sensitive comparison, so "Smith"
                // and "smith" score MinProbability.
                if (thisObj == otherObj)
                {
                    return MatchAlgorithm.MaxProbability;
                }

                return MatchAlgorithm.MinProbability;
            }

            // This throws for a null input as well as for a non-string type, because the as cast
            // gives null in both cases.
            throw new NotSupportedException();
        }
    }
}
