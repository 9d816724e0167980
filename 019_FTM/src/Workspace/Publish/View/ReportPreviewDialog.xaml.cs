using DevExpress.XtraReports.UI;
using FTM.UI.PublishModule.ReportWPF.UI;
using System.Windows.Forms;
using FTM.Shared;
using FTM.Workspace.Publish.Reports;

namespace FTM.Workspace.Publish.View
{
    /// <summary>
    /// Provides a dialog to view reports in print preview dialog
    /// </summary>
    public partial class ReportPreviewDialog
    {
        private ReportPreviewDialog( IReportWrapper wrp )
        {
            // The main form's window handle is read here and handed to the view model.
            var mainWindow = FTMApplicationContext.Instance.MainForm.Handle;

            // init models and initial variables
            DataContext = new ReportPreviewDialogViewModel( wrp, mainWindow );
            // DataContext is set before InitializeComponent so that bindings created from the XAML
            // find the view model on their first evaluation.
            InitializeComponent();
        }

        /// <summary>
        /// Shows the report in print preview dialog
        /// </summary>
        /// <param name="wrp">Report wrapper to show</param>
        /// <param name="bookIndexer">Book indexer</param>
        /// <param name="displayOptions">Book/post display options</param>
        /// <param name="enableDocumentMap">Whether the document map panel is shown</param>
        public static void ShowDialog( IReportWrapper wrp, BookIndexer bookIndexer, DisplayOptions displayOptions, bool enableDocumentMap = false )
        {
            var preview = new ReportPreviewDialog( wrp ) { WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen };

            try
            {
                // Everything is assigned before ShowDialog because ShowDialog blocks until the
                // window closes.
                preview.DataContext.Initialize( bookIndexer, displayOptions );
                preview.PART_PagesViewer.PagesSource = wrp.PagesSource;
                preview.PART_PagesViewer.BookIndexerValue = bookIndexer;
                preview.PART_PagesViewer.ShowDocumentMap = enableDocumentMap;

                preview.ShowDialog();
            }
            catch( System.Exception )
            {

            }
        }

        /// <summary>
        /// Data context
        /// </summary>
        private ReportPreviewDialogViewModel DataContext
        {
            // The cast assumes DataContext is only ever set through this property.
            get => (ReportPreviewDialogViewModel)base.DataContext;
            set => base.DataContext = value;
        }
    }
}
