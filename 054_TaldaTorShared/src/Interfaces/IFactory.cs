namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Defines an item that creates items from data.
    /// </summary>
    /// <typeparam name="T">The type of the created item.</typeparam>
    /// <typeparam name="TData">The type of the data.</typeparam>
    public interface IFactory<T, TData>
    {
        /// <summary>
        /// Builds a T from plain data. It is the inverse of IRecycler.Delete, which returns the
        /// data.
        /// </summary>
        T Create(TData data);
    }
}
