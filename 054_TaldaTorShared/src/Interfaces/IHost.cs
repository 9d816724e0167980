/*
 * Attaches and detaches items of T, returning an item each time.
 */
namespace TaldaTor.Shared.Interfaces
{
    public interface IHost<T>
    {
        T Attach(T item);

        T Detach(T item);
    }
}
