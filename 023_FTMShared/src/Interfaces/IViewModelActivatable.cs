/*
 * A view model that exposes whether it is active and is told when it is activated or deactivated.
 */
namespace FTM.Shared.Interfaces
{
    public interface IViewModelActivatable
    {
        bool IsActive { get; }
        void OnActivated();
        void OnDeactivated();
    }
}
