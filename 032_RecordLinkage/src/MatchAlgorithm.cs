namespace RecordLinkage
{
    using System;

    /// <summary>
    /// Base class for implementing a custom algorithm.
    /// </summary>
    /// <seealso cref="RecordLinkage.IMatchAlgorithm" />
    public abstract class MatchAlgorithm : IMatchAlgorithm
    {
        /// <summary>
        /// Utility constant for "full match"
        /// </summary>
        public const float MaxProbability = 1f;

        /// <summary>
        /// Utility constant for "no match"
        /// </summary>
        public const float MinProbability = 0f;

        /// <summary>
        /// Utility constant for "not done", =-1
        /// </summary>
        public const float NegProbability = -1f;

        /// <summary>
        /// Performs a custom match between the two instances of <typeparamref name="T"/>
        /// </summary>
        /// <typeparam name="T">Must be a <see cref="IComparable{T}"/>.</typeparam>
        /// <typeparam name="TC">Match context.</typeparam>
        /// <param name="service">The <see cref="IEntityCompareService"/> calling the match algorithm</param>
        /// <param name="x">The <typeparamref name="T"/> to the left</param>
        /// <param name="y">The <typeparamref name="T"/> to the right</param>
        /// <param name="contextX">The context for <paramref name="x"/></param>
        /// <param name="contextY">The context for <paramref name="y"/></param>
        /// <returns>Value between <see cref="MinProbability"/> and
        /// <see cref="MaxProbability"/></returns>
        public abstract float Compare<T, TC>(
            IEntityCompareService service,
            T x,
            T y,
            TC contextX = null,
            TC contextY = null) where TC : class;
    }
}
