namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Defines an item that deletes items and returns their data.
    /// </summary>
    /// <typeparam name="T">The type of the deleted item.</typeparam>
    /// <typeparam name="TData">The type of the data.</typeparam>
    public interface IRecycler<T, TData>
    {
        /// <summary>
        /// Returns the deleted item's data, which an IFactory can use to recreate it.
        /// </summary>
        TData Delete(T item);
    }
}
