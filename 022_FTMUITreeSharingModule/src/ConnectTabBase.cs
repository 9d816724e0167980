/*
 * Declares GuestPersonListItemType and the contract between a tree-sharing tab view and its view
 * model: navigation item, active flag, activation and window callbacks, and disposing the
 * IDisposable view model.
 */
using System;

namespace FTM.UI.TreeSharingModule
{
    public enum GuestPersonListItemType
	{
		All,
		Person,
		Guest
	}

    public interface ITreeSharingTabView
    {
        TabNavigationItem NavigationItem { get; set; }

        ITreeSharingTabViewModel ViewModel { get; }

        bool IsActive { get; set; }

        void OnActivated();

        void OnWindowActivated();

        void OnWindowDeactivated();

        void DisposeViewModel();
    }

    public interface ITreeSharingTabViewModel : IDisposable
    {
        void OnActivated();

        bool IsActive { get; set; }
    }
}
