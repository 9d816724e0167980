/*
 * Hosts the match tab and hands the tab-view contract on to a MatchTabViewModel made from the work
 * item. The view model becomes DataContext before the markup loads. IsActive and OnActivated
 * forward to it, and DisposeViewModel detaches, disposes and drops it.
 */
using System.Windows.Controls;
using Microsoft.Practices.CompositeUI;
using Sync.SMK;
using FTM.UI.Common.Services;
using TaldaTor.Shared.Contacts;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Interaction logic for MatchTab.xaml
    /// </summary>
    public partial class MatchTab : UserControl, ITreeSharingTabView
    {
        public MatchTab(WorkItem workItem)
        {
            var viewModel = new MatchTabViewModel(workItem);
            ViewModel     = viewModel;
            // Set before InitializeComponent so elements created by the markup inherit the view
            // model.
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
            // Forwards to the view model, which picks or re-matches a guest on activation.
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
            // Bindings are detached before Dispose, which cancels any running match in the view
            // model.
            DataContext = null;
            ViewModel?.Dispose();
            ViewModel = null;
        }

        #endregion
    }
}
