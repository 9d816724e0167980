using FTM.Services;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.UI.Extra.BulkDownloadDialog.ViewModels;
using System.Windows;

namespace FTM.UI.Extra.BulkDownloadDialog.Views
{
    /// <summary>
    /// Interaction logic for BulkDownloadDialog.xaml
    /// </summary>
    public partial class BulkDownloadDialog
    {
        /// <summary>
        /// Registered as a dependency property so XAML bindings can reach the view model through
        /// the window.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel",
                                                                      typeof(BulkDownloadDialogVM),
                                                                      typeof(BulkDownloadDialog));

        public BulkDownloadDialogVM ViewModel
        {
            get => (BulkDownloadDialogVM)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        /// <summary>
        /// Empty when no view model is set.
        /// </summary>
        public string FtmFilePath => ViewModel?.FtmFilePath ?? string.Empty;
        public bool AutoSync => ViewModel?.IsAutomatically ?? false;

        /// <summary>
        /// Initializes a new instance of the <see cref="BulkDownloadDialog"/> class.
        /// </summary>
        /// <param name="treeInfo">Info aboutTree</param>
        /// <param name="mySettings">My settings.</param>
        /// <param name="owner">Dialog owner or the desktop will be used.</param>
        public BulkDownloadDialog(MemberTreeAttributes treeInfo,
                                Shared.Settings mySettings,
                                nint? owner = null)
        {
            InitializeComponent();
            // The owner is set before the view model is created. A missing handle is passed as
            // zero.
            DialogHelper.SetOwner(this, owner ?? 0);
            // Close is handed to the view model so Download and Cancel can end the dialog.
            ViewModel = new BulkDownloadDialogVM(treeInfo, mySettings, Close);
        }

        /// <summary>
        /// Shows the BulkDownloadDialogVM with the user inputs.
        /// Null true, if Downloaded or Manually
        /// </summary>
        /// <returns>true, if Downloaded or Manually; otherwise false</returns>
        public bool? ShowDialog()
        {
            // Returns the view model's DialogResult; it is null if neither Download nor Cancel
            // ran.
            base.ShowDialog();
            return ViewModel?.DialogResult;
        }
    }
}
