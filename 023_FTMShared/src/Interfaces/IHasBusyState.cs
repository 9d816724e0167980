/*
 * Read-only flag telling whether the implementer is currently busy.
 */
namespace FTM.Shared.Interfaces
{
    public interface IHasBusyState
    {
        bool IsBusy { get; }
    }
}
