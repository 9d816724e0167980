namespace RecordLinkage
{
    using System;

    /// <summary>
    /// This algorithm compares two dates by doing a String comparison
    /// using an <see cref="INormalizer"/> to convert both strings to
    /// a common format.
    /// </summary>
    /// <seealso cref="RecordLinkage.MatchAlgorithm" />
    public class DateStringMatchAlgorithm : MatchAlgorithm
    {
        /// <summary>
        /// The <see cref="INormalizer"/> to apply to the date strings.
        /// </summary>
        private INormalizer _normalizer;

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="DateStringMatchAlgorithm"/> class.
        /// </summary>
        /// <param name="normalizer">The <see cref="INormalizer"/> to normalize
        /// the strings before comparing.</param>
        /// <exception cref="ArgumentNullException"><paramref name="normalizer"/> is <c>null</c>.</exception>
        public DateStringMatchAlgorithm(INormalizer normalizer)
        {
            // Checked here so a missing normalizer fails at construction rather than on the first
            // comparison.
            if (normalizer == null)
            {
                throw new ArgumentNullException("normalizer");
            }

            _normalizer = normalizer;
        }

        /// <summary>
        /// Compares two strings as dates.
        /// </summary>
        /// <typeparam name="T">Must be a <see cref="IComparable{T}"/>.</typeparam>
        /// <typeparam name="TC">Match context.</typeparam>
        /// <param name="service">The match service calling this algorithm.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="contextX">The context x.</param>
        /// <param name="contextY">The context y.</param>
        /// <returns> Value between <see cref="MatchAlgorithm.MinProbability"/> and
        /// <see cref="MatchAlgorithm.MaxProbability"/></returns>
        public override float Compare<T, TC>(
            IEntityCompareService service,
            T x,
            T y,
            TC contextX,
            TC contextY)
        {
            // A non-string or null input becomes the empty string, so two missing dates normalize
            // alike and are then scored by whatever algorithm is registered for string.
            string normX = this._normalizer.Normalize(x as string ?? string.Empty);
            string normY = this._normalizer.Normalize(y as string ?? string.Empty);
            // The result comes from the string algorithm registered with no qualifier, because the
            // qualifier is null. If none is registered, the service throws NotSupportedException.
            // Registering this class itself as that default string algorithm would make it call
            // itself without end.
            return service.Compare<string, object>(normX, normY, null, null, null);
        }
    }
}
