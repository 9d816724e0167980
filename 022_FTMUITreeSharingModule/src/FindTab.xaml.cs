/*
 * Hosts the find tab and hands the tab-view contract on to a FindTabViewModel made from the work
 * item. That view model becomes DataContext before the markup loads. IsActive and OnActivated
 * forward to it, and DisposeViewModel detaches, disposes and drops it, after which they do
 * nothing.
 */
using System.Windows.Controls;
using FTM.UI.TreeSharingModule.Views.ViewGuestDetails;
using Microsoft.Practices.CompositeUI;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Interaction logic for FindTab.xaml
    /// </summary>
    public partial class FindTab : UserControl, ITreeSharingTabView
    {
        public FindTab(WorkItem workItem)
        {
            var viewModel = new FindTabViewModel(workItem);
            ViewModel     = viewModel;
            // Set before InitializeComponent so the markup's elements inherit the view model from
            // the start.
            DataContext   = viewModel;

            InitializeComponent();
        }

        #region ITreeSharingTabView implementation

        public TabNavigationItem NavigationItem { get; set; }

        public ITreeSharingTabViewModel ViewModel { get; private set; }
        
        public bool IsActive
        {
            get { return ViewModel?.IsActive ?? false; }
            set
            {
                if (ViewModel != null)
                {
                    ViewModel.IsActive = value;
                }
            }
        }

        public void OnActivated()
        {
            ViewModel?.OnActivated();
        }
        
        public void OnWindowActivated()
        {
        }

        public void OnWindowDeactivated()
        {
        }
        
        public void DisposeViewModel()
        {
            // Detaches bindings first, then disposes; the null check lets a second call pass
            // harmlessly.
            DataContext = null;
            ViewModel?.Dispose();
            ViewModel = null;
        }
        
        #endregion
    }
}
