/*
 * Code-behind that takes its view model from DataContext and forwards requests for the shared or
 * not-shared state to it.
 */
using System.Windows;
using System.Windows.Controls;


namespace FTM.UI.PlanModule.Views.PlanProjectSummaryPanel.Fenbera
{
    public partial class FenberaWidget : UserControl
    {
        private FenberaWidgetViewModel _viewModel;

        public FenberaWidget()
        {
            InitializeComponent();
            this.DataContextChanged += FenberaWidget_DataContextChanged;
        }

        /// <summary>
        /// Keeps the previous view model when the new DataContext is null or of another type.
        /// </summary>
        private void FenberaWidget_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            FenberaWidgetViewModel viewModel = this.DataContext as FenberaWidgetViewModel;
            if (viewModel != null)
            {
                _viewModel = viewModel;
            }
        }

        /// <summary>
        /// Calls made before a matching DataContext arrives do nothing.
        /// </summary>
        public void SetSharedState()
        {
            _viewModel?.SetSharedState();
        }

        public void SetNotSharedState()
        {
            _viewModel?.SetNotSharedState();
        }
    }
}
