namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Defines an item with an identifier that is non-null and larger than <code>0</code>,
    /// such as surrogate keys.
    /// </summary>
    /// <typeparam name="IntegralID">The type of surrogate ID.</typeparam>
    public interface IIntegralIdentifiable<IntegralID>
    {
        /// <summary>
        /// Gets the surrogate ID.
        /// </summary>
        IntegralID IDIntegral { get; }
    }
}
