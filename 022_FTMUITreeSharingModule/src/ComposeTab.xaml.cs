/*
 * Hosts the compose tab and hands the tab-view contract on to a ComposeTabViewModel built from the
 * work item. The work-item constructor makes the view model and sets it as DataContext before the
 * markup loads. IsActive and OnActivated forward to that view model and do nothing once it is
 * gone. DisposeViewModel ends its use.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Practices.SmartClient;
using FTM.UI.TreeSharingModule.AntennaTreeIssue;
using Microsoft.Practices.CompositeUI;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Interaction logic for ComposeTab.xaml
    /// </summary>
    public partial class ComposeTab : UserControl, ITreeSharingTabView
    {
        /// <summary>
        /// Leaves ViewModel null, so IsActive reads false and OnActivated does nothing for a tab
        /// built this way.
        /// </summary>
        public ComposeTab()
        {
            InitializeComponent();
        }

        public ComposeTab(WorkItem workItem)
        {
            var viewModel = new ComposeTabViewModel(workItem);
            ViewModel     = viewModel;
            // DataContext is set before InitializeComponent so elements created by the markup
            // inherit the view model as they are built.
            DataContext   = viewModel;

            InitializeComponent();
        }
        
        void PreviewControl_HTMLSourceReloaded()
        {
            // Puts keyboard focus on composeControl.
            Keyboard.Focus(composeControl);
        }
        

        #region ITreeSharingTabView implementation

        public TabNavigationItem NavigationItem { get; set; }

        public ITreeSharingTabViewModel ViewModel { get; private set; }

        public bool IsActive
        {
            // Reads false when there is no view model, for example after DisposeViewModel.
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
            // DataContext is cleared before Dispose so bindings detach from the view model before
            // it is torn down; ViewModel is then nulled so later calls become no-ops.
            DataContext = null;
            ViewModel?.Dispose();
            ViewModel = null;
        }
        
        #endregion
    }
}
