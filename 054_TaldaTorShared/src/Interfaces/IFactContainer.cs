namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Defines an item that contains facts.
    /// </summary>
    public interface IFactContainer
    {
        /// <summary>
        /// Gets the manager of <see cref="IFact"/> items.
        /// </summary>
        FactManager Facts { get; }
    }
}
