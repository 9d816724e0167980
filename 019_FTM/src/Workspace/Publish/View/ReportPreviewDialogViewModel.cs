/*
 * Backs the report preview dialog: it holds the report wrapper, the display mode and the book
 * indexer, and exposes the flags and commands the view binds to. Initialize must be called after
 * construction; it stores the indexer and mode, refreshes the export-support flags, and starts
 * report layout generation on a background task, with IsBusy raised while that runs. Each command
 * forwards to the report wrapper, choosing Send or Open as the after-export step from the mode.
 * Closing the dialog cancels the token that layout generation received and disposes its source.
 */
using FTM.Reports.Utils;
using FTM.Shared;
using FTM.UI.Common;
using FTM.UI.PublishModule.ReportWPF.UI;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.Workspace.Publish.Reports;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FTM.Workspace.Publish.View
{
    public class ReportPreviewDialogViewModel : DialogViewModelBase
    {
        /// <summary>
        /// -1 means no page is selected; the value is passed unchanged to OnPrint.
        /// </summary>
        public int SelectedPageIndex { get; set; } = -1;

        #region cancellation token source
        readonly CancellationTokenSource _cts;
        #endregion
        #region private

        IReportWrapper ReportInfo { get; }
        BookIndexer _bookIndexer;

        #endregion
        #region ctor and init

        public ReportPreviewDialogViewModel(IReportWrapper report, IntPtr ownerHWnd) : base(ownerHWnd)
        {
            ReportInfo = report;
            _cts = new CancellationTokenSource();
        }

        public void Initialize(BookIndexer bookIndexer, DisplayOptions displayOptions)
        {
            _bookIndexer = bookIndexer;
            Mode = displayOptions;
            // The support flags are computed, not stored, so bindings are told to re-read them
            // once Mode is set; HtmlExportSupported depends on Mode directly.
            RaisePropertyChanged(nameof(PdfExportSupported));
            RaisePropertyChanged(nameof(CsvExportSupported));
            RaisePropertyChanged(nameof(HtmlExportSupported));
            RaisePropertyChanged(nameof(DocxExportSupported));
            RaisePropertyChanged(nameof(ImageExportSupported));

            // Layout starts at page 0 on a thread-pool thread, so Initialize returns at once.
            // IsBusy is reset in finally, so it clears even if generation throws.
            Task.Run(() =>
            {
                try
                {
                    IsBusy = true;
                    this.ReportInfo.GenerateReportLayout(0, bookIndexer, _cts.Token);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }
        #endregion

        #region data

        public bool IsBusy
        {
            get => Get<bool>();
            private set => Set(value);
        }

        public DisplayOptions Mode
        {
            get => Get<DisplayOptions>();
            private set => Set(value);
        }

        public bool IsPrintVisible => Mode.HasFlag(DisplayOptions.Print);

        /// <summary>
        /// Export controls show when either the Export flag or the Send flag is present in the
        /// mode.
        /// </summary>
        public bool IsExportVisible => Mode.HasFlag(DisplayOptions.Export) 
            || Mode.HasFlag(DisplayOptions.Send);

        public bool PdfExportSupported => ReportInfo != null && ReportInfo.ExportFeatures.HasFlag(ExportFeatures.PDF);

        public bool CsvExportSupported => ReportInfo != null && ReportInfo.ExportFeatures.HasFlag(ExportFeatures.CSV);
        /// <summary>
        /// Unlike the other flags, HTML also needs Mode to equal Export exactly, so Send, or Export
        /// combined with any other flag, hides it.
        /// </summary>
        public bool HtmlExportSupported => ReportInfo != null && ReportInfo.ExportFeatures.HasFlag(ExportFeatures.HTML) && Mode == DisplayOptions.Export;

        public bool DocxExportSupported => ReportInfo != null && ReportInfo.ExportFeatures.HasFlag(ExportFeatures.DocX);

        public bool ImageExportSupported => ReportInfo != null && ReportInfo.ExportFeatures.HasFlag(ExportFeatures.Image);

        /// <summary>
        /// Only a mode exactly equal to Send sends the exported file; every other mode, including
        /// combined flags, opens it.
        /// </summary>
        PostExportAction GetPostExportAction()
        {
            return Mode == DisplayOptions.Send ? PostExportAction.Send : PostExportAction.Open;
        }


        #endregion

        #region actions/commands
        /// <summary>
        /// Each command comes from the property store when it is already there and is otherwise
        /// built through CreateCommand.
        /// </summary>
        public RelayCommand ExportAsPdfCommand => Get<RelayCommand>() ?? CreateCommand(() =>
        {
            ReportInfo.OnExportPDF(GetPostExportAction(), _bookIndexer);
        });

        public RelayCommand ExportAsRtfCommand => Get<RelayCommand>() ?? CreateCommand(() =>
        {
            ReportInfo.OnExportText(GetPostExportAction());
        });

        public RelayCommand ExportAsCsvCommand => Get<RelayCommand>() ?? CreateCommand(() =>
        {
            ReportInfo.OnExportCsv(GetPostExportAction());
        });

        public RelayCommand ExportAsHtmlCommand => Get<RelayCommand>() ?? CreateCommand(() =>
        {
            ReportInfo.OnExportHtml(GetPostExportAction());
        });

        public RelayCommand ExportAsImageCommand => Get<RelayCommand>() ?? CreateCommand(() =>
        {
            ReportInfo.OnExportImage(GetPostExportAction(), _bookIndexer);
        });

        public RelayCommand PrintCommand => Get<RelayCommand>() ?? CreateCommand(() =>
        {
            // The print request passes the current SelectedPageIndex, which is -1 if the view
            // never set it.
            ReportInfo.OnPrint(SelectedPageIndex);
        });

        public RelayCommand CloseCommand => Get<RelayCommand>() ?? CreateCommand(() =>
        {
            Close();
        });
        #endregion

        /// <summary>
        /// Cancels any layout generation from Initialize that is still running, then releases the
        /// token source.
        /// </summary>
        protected override void OnDialogClosed()
        {
            _cts?.Cancel();
            _cts?.Dispose();
        }

        public RelayCommand HelpCommand
        {
            get
            {
                return Get<RelayCommand>() ?? CreateCommand(() =>
                {
                    // Opens the report preview topic of the application's help file.
                    HelpUtility.ShowHelp(Shared.Utils.GetHelpFilePath(), HelpNavigator.Topic, @"z_CS_Help\report_preview.htm");
                });
            }
        }
    }
}
