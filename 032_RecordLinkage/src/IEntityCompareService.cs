namespace RecordLinkage
{
    using System;

    /// <summary>
    /// This service manages a number of <see cref="IMatchAlgorithm"/>
    /// classes and allows users to register specific ones based on the data type to be compared.
    /// </summary>
    public interface IEntityCompareService
    {
        /// <summary>
        /// Determines whether a comparison is possible.
        /// </summary>
        bool CanCompare(Type t, object qualifier);

        /// <summary>
        /// Determines whether a comparison is possible.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        bool CanCompare<T>(object qualifier);

        /// <summary>
        /// Determines the specified algorithm used to compare
        /// the specified types <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="TC">Type of context to provide to match</typeparam>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="contextX">Context data for x (matching inputs)</param>
        /// <param name="contextY">Context data for y (matching inputs)</param>
        /// <param name="qualifier">The qualifier.</param>
        /// <returns>
        /// Match probability of the specified matching algorithm
        /// </returns>
        float Compare<T, TC>(T x, T y, TC contextX = default(TC), TC contextY = default(TC), object qualifier = null) where TC : class;

        /// <summary>
        /// Registers the specified algorithm.
        /// </summary>
        /// <param name="algorithm">The algorithm.</param>
        /// <param name="t">The t.</param>
        /// <param name="qualifier">The qualifier.</param>
        void Register(IMatchAlgorithm algorithm, Type t, object qualifier = null);

        /// <summary>
        /// Registers the specified algorithm.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="algorithm">The algorithm.</param>
        /// <param name="qualifier">The qualifier.</param>
        void Register<T>(IMatchAlgorithm algorithm, object qualifier = null);

        /// <summary>
        /// Unregisters the specified type
        /// </summary>
        /// <param name="t">The t.</param>
        /// <param name="qualifier">The qualifier.</param>
        void Unregister(Type t, object qualifier = null);

        /// <summary>
        /// Unregisters the specified type
        /// </summary>
        /// <param name="qualifier">The qualifier.</param>
        /// <typeparam name="T"></typeparam>
        void Unregister<T>(object qualifier = null);
    }
}
