namespace RecordLinkage
{
    using System;

    /// <summary>
    /// Represents a method by which a comparison of some
    /// type <typeparamref name="T"/> shall be performed and
    /// a match likelihood (probability of a match) calculated.
    /// </summary>
    public interface IMatchAlgorithm
    {
        /// <summary>
        /// Perform a match comparison between the
        /// objects <paramref name="x"/> of type <typeparamref name="T"/>
        /// and <paramref name="y"/> of type <typeparamref name="T"/> then
        /// calculate a match probability.
        /// </summary>
        /// <typeparam name="T">Must implement <see cref="IComparable{T}"/>
        /// where <see cref="IComparable{T}"/> is also of type <typeparamref name="T"/>.</typeparam>
        /// <typeparam name="TC">Type of context to provide to match</typeparam>
        /// <param name="service">The <see cref="IEntityCompareService"/> calling the match algorithm</param>
        /// <param name="x">The left value of type <typeparamref name="T"/>.</param>
        /// <param name="y">The right value of type <typeparamref name="T"/>.</param>
        /// <param name="contextX">Context data for x (matching inputs)</param>
        /// <param name="contextY">Context data for y (matching inputs)</param>
        /// <returns>
        /// A <see cref="System.Single" /> representing the matching percentage/probability.
        /// </returns>
        float Compare<T, TC>(IEntityCompareService service, T x, T y, TC contextX = default(TC), TC contextY = default(TC)) where TC : class;
    }
}
