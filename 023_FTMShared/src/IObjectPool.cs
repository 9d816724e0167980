/*
 * Declares a generic pool with GetObject, which takes and returns a T, and Release.
 */
namespace FTM.Shared {
    public interface IObjectPool<T> {

        T GetObject(T o);
        void Release();
    }
}
