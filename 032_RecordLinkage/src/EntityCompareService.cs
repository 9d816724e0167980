namespace RecordLinkage
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// This service manages match algorithms registered by type and qualifier.
    /// </summary>
    /// <seealso cref="RecordLinkage.IEntityCompareService" />
    public class EntityCompareService : IEntityCompareService
    {
        #region [ Data Members ]

        /// <summary>
        /// The collection of algorithms
        /// </summary>
        private Dictionary<Tuple<Type, object>, IMatchAlgorithm> _algorithms = new Dictionary<Tuple<Type, object>, IMatchAlgorithm>();

        #endregion

        #region [ Public Members ]

        /// <summary>
        /// Determines whether a comparison is possible.
        /// </summary>
        /// <param name="t">The t.</param>
        /// <param name="qualifier">The qualifier.</param>
        /// <returns> <c>true</c> if this instance can compare the specified type; otherwise, <c>false</c>.</returns>
        public bool CanCompare(Type t, object qualifier = null)
        {
            return this.FindAlgorithm(t, qualifier) != null;
        }

        /// <summary>
        /// Determines whether a comparison is possible.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="qualifier">The qualifier.</param>
        /// <returns> <c>true</c> if this instance can compare the specified type; otherwise, <c>false</c>.</returns>
        public bool CanCompare<T>(object qualifier = null)
        {
            return this.CanCompare(typeof(T), qualifier);
        }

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
        public float Compare<T, TC>(T x, T y, TC contextX = default(TC), TC contextY = default(TC), object qualifier = null) where TC : class
        {
            var algo = this.FindAlgorithm(typeof(T), qualifier);

            // A qualified lookup that misses is logged as a warning and falls back to the
            // unqualified algorithm for the same type. An unqualified miss skips the warning and
            // goes straight to the exception.
            if (algo == null && qualifier != null)
            {
                TraceSources.Default.TraceEvent(
                    System.Diagnostics.TraceEventType.Warning,
                    Errors.MissingAlgorithm,
                    "Missing algorithm for type {0} ({1})",
                    typeof(T).Name,
                    qualifier);

                // The fallback still matches on the exact type only. Base types and interfaces of
                // T are never searched.
                algo = this.FindAlgorithm(typeof(T), null);
            }

            if (algo == null)
            {
                throw new NotSupportedException(
                    string.Format(
                        "No algorithm found for type {0}",
                        typeof(T)));
            }

            // The service passes itself in, so an algorithm can hand work to other registered
            // algorithms, as the date comparison does.
            return algo.Compare(this, x, y, contextX, contextY);
        }

        /// <summary>
        /// Registers the specified algorithm.
        /// </summary>
        /// <param name="algorithm">The algorithm.</param>
        /// <param name="t">The t.</param>
        /// <param name="qualifier">The qualifier.</param>
        /// <exception cref="ArgumentNullException"><paramref name="algorithm"/> is <c>null</c>.</exception>
        public void Register(IMatchAlgorithm algorithm, Type t, object qualifier = null)
        {
            if (algorithm == null)
            {
                throw new ArgumentNullException("algorithm");
            }

            // Dictionary.Add throws ArgumentException on a duplicate type and qualifier pair. To
            // replace an algorithm, call Unregister first. The qualifier is a key part and is
            // compared with its own Equals, so qualifiers need value equality to be found again.
            this._algorithms.Add(new Tuple<Type, object>(t, qualifier), algorithm);
        }

        /// <summary>
        /// Registers the specified algorithm.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="algorithm">The algorithm.</param>
        /// <param name="qualifier">The qualifier.</param>
        /// <exception cref="ArgumentNullException"><paramref name="algorithm"/> is <c>null</c>.</exception>
        public void Register<T>(IMatchAlgorithm algorithm, object qualifier = null)
        {
            this.Register(algorithm, typeof(T), qualifier);
        }

        /// <summary>
        /// Unregisters the specified type
        /// </summary>
        /// <param name="t">The t.</param>
        /// <param name="qualifier">The qualifier.</param>
        public void Unregister(Type t, object qualifier = null)
        {
            // Removing a pair that is not registered does nothing and does not throw.
            this._algorithms.Remove(new Tuple<Type, object>(t, qualifier));
        }

        /// <summary>
        /// Unregisters the specified type
        /// </summary>
        /// <param name="qualifier">The qualifier.</param>
        /// <typeparam name="T"></typeparam>
        public void Unregister<T>(object qualifier = null)
        {
            this.Unregister(typeof(T), qualifier);
        }

        #endregion

        #region [ Helpers ]

        /// <summary>
        /// Find a type
        /// </summary>
        /// <param name="t">The type to search for</param>
        /// <param name="qualifier">The qualifier (or null for default)</param>
        /// <returns>The <see cref="IMatchAlgorithm"/> or <c>null</c></returns>
        private IMatchAlgorithm FindAlgorithm(Type t, object qualifier)
        {
            IMatchAlgorithm alg;
            // A miss leaves alg as null, which callers read as "no algorithm".
            this._algorithms.TryGetValue(new Tuple<Type, object>(t, qualifier), out alg);
            return alg;
        }

        #endregion
    }
}
