namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Defines an item with an identifier, useful in database elements
    /// with primary keys.
    /// </summary>
    /// <typeparam name="TID">The type of the ID.</typeparam>
    public interface IIdentifiable<TID>
    {
        /// <summary>
        /// Gets the unique ID of the item.
        /// </summary>
        TID ID { get; }
    }
}
