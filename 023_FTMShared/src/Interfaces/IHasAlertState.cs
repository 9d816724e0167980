/*
 * Exposes an alert flag and a method that signals that the flag has changed.
 */
namespace FTM.Shared.Interfaces
{
    public interface IHasAlertState
    {
        bool HasAlert { get; }

        void RiseHasAlertChanged();
    }
}
