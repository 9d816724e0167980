/*
 * Wraps a report so it can be set up from publish options, paginated, printed and exported. A
 * report is created lazily and only once in DoInitReport, which must run before any method that
 * reads _report or its Context. SetupReportWithOptionsInternal copies options onto the report's
 * context, and GenerateReportLayout then regenerates items and pages as the context's invalid
 * flags require. The ReportPaginator's events are turned into ReportWPFProgressInfo values and
 * handed to the ReportProgressUpdated callback. PDF and image exports work from the paginated
 * pages, while DOCX, HTML and CSV exports write from the report itself; after a successful export
 * a chosen follow-up action runs.
 */
using FTM.BaseWPF.Reports.Document;
using FTM.Charting.Shared;
using FTM.Charting.Shared.Models;
using FTM.Reports;
using FTM.Reports.Export;
using FTM.Reports.Export.HTML;
using FTM.Reports.Export.Image;
using FTM.Reports.Export.PDF;
using FTM.Reports.UI;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.Shared.Services;
using FTM.Themes;
using FTM.UI.Common;
using FTM.UI.Common.Services;
using FTM.UI.CustomMessageBoxes;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.ReportWPF.UI;
using FTM.UI.PublishModule.ReportsWPF.ProgressUI;
using FTM.UI.PublishModule.Utilities;
using FTM.Workspace.Publish.Reports;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.LocationConfiguration;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using static FTM.UI.PublishModule.Properties.Resources;

namespace FTM.UI.PublishModule.ReportsWPF
{
    /// <summary>
    /// Typed layer over ReportWrapper: a subclass supplies the concrete report and may override
    /// SetupReportWithOptions with its own options type. The casts here throw InvalidCastException
    /// if the stored report or the passed options are of another type.
    /// </summary>
    internal abstract class BaseReportWPFWrapper<ReportT, OptionsT> : ReportWrapper
        where ReportT : Report
        where OptionsT : BaseReportOptions
    {
        protected abstract ReportT CreateReport(IDataService ds);
        /// <summary>
        /// Casts the shared _report field, so it is null before DoInitReport and after Dispose.
        /// </summary>
        protected ReportT Report { get { return (ReportT)_report; } }

        protected override Report CreateReportInternal(IDataService ds)
        {
            return (Report)CreateReport(ds);
        }

        /// <summary>
        /// Bridge from the untyped virtual to the typed one. The default typed version calls the
        /// base class's SetupReportWithOptionsInternal, so an override of SetupReportWithOptions
        /// must call base to keep the common page, footer and font settings.
        /// </summary>
        protected override void SetupReportWithOptionsInternal(BaseReportOptions options, IReportDataChangeWatcher dcw)
        {
            SetupReportWithOptions((OptionsT)options, dcw);
        }

        protected virtual void SetupReportWithOptions(OptionsT options, IReportDataChangeWatcher dcw)
        {
            base.SetupReportWithOptionsInternal(options, dcw);
        }
    }

    /// <summary>
    /// One progress snapshot handed to ReportProgressUpdated by the paginator event handlers.
    /// </summary>
    public class ReportWPFProgressInfo
    {
        public enum Type
        {
            Started,
            Finished,
            ProgressChanged
        }

        public Type ActionType { get; }
        public double ProgressVal { get; }

        /// <summary>
        /// Settable rather than a constructor argument so the handlers can fill it in after
        /// construction; Started events leave it at 0.
        /// </summary>
        public int PagesCount { get; set; }

        /// <summary>
        /// true gives Finished with progress 1.0, and false gives Started with 0.0.
        /// </summary>
        internal ReportWPFProgressInfo(Boolean isFinished)
        {
            this.ActionType = isFinished ? Type.Finished : Type.Started;
            this.ProgressVal = isFinished ? 1.0 : 0.0;
        }

        /// <summary>
        /// The value is stored as given, with no clamping to the 0 to 1 range.
        /// </summary>
        internal ReportWPFProgressInfo(double val)
        {
            this.ActionType = Type.ProgressChanged;
            this.ProgressVal = val;
        }

        public override string ToString()
        {
            // For example, a halfway layout event prints as "ProgressChanged (0.5)".
            return string.Format("{0} ({1})", this.ActionType, this.ProgressVal);
        }

    };

    public abstract class ReportWrapper : IReportWrapper, IDisposable
    {
        /// <summary>
        /// Null until DoInitReport creates it and again after Dispose; subclasses read it through
        /// casts.
        /// </summary>
        protected Report _report;
        /// <summary>
        /// Created in the constructor and set to null in Dispose, so members that use it must not
        /// be called after disposal.
        /// </summary>
        private ReportPaginator _paginator;
        /// <summary>
        /// Kept from the last DoInitReport call that passed a non-null service; if none was ever
        /// given, PrintAtFamilyChartMasters skips its confirmation dialog.
        /// </summary>
        private IFTMMessageBoxService _messageBoxService;

        protected abstract Report CreateReportInternal(IDataService ds);

        /// <summary>
        /// The handlers are attached before any report exists; the paginator gets its report later
        /// in DoInitReport.
        /// </summary>
        protected ReportWrapper()
        {
            _paginator = new ReportPaginator();
            _paginator.PaginationStarted += OnPaginationStarted;
            _paginator.PaginationCompleted += OnPaginationCompleted;
            _paginator.LayoutProgressChanged += OnLayoutProgressChanged;
        }

        #region Pagination Messages

        private void OnPaginationStarted(IReportPaginatedSource src)
        {
            this.ReportProgressUpdated?.Invoke(this, new ReportWPFProgressInfo(false));
        }

        /// <summary>
        /// succeeded is not passed on, so a failed pagination is still reported as Finished,
        /// carrying whatever page count the paginator has.
        /// </summary>
        private void OnPaginationCompleted(IReportPaginatedSource src, Boolean succeeded)
        {
            this.ReportProgressUpdated?.Invoke(this, new ReportWPFProgressInfo(true) {
                PagesCount = _paginator.PagesCount });
        }

        private void OnLayoutProgressChanged(double val, IReportPaginatedSource src)
        {
            this.ReportProgressUpdated?.Invoke(this, new ReportWPFProgressInfo(val) {
                PagesCount = _paginator.PagesCount });
        }

        #endregion

        #region IReportWrapper

        /// <summary>
        /// Five formats by default; subclasses override this to offer fewer.
        /// </summary>
        public virtual ExportFeatures ExportFeatures {
            get {
                return ExportFeatures.PDF | ExportFeatures.DocX | ExportFeatures.HTML | ExportFeatures.CSV | ExportFeatures.Image;
            }
        }

        #endregion

        public ReportPaginator Paginator { get { return _paginator; } }
        public IReportPaginatedViewSource PagesSource { get { return _paginator; } }
        public PublicationID PublicationID { get; internal set; }

        public virtual Boolean Indexable { get { return true; } }
        public Int32 CurrentPageIndex { get; internal set; }

        /// <summary>
        /// Single-delegate callbacks. PaginatorDidCreate fires once, when DoInitReport creates the
        /// report, and PaginatorWillDie fires in Dispose before the paginator reference is dropped.
        /// </summary>
        public Action<ReportWrapper, ReportPaginator> PaginatorDidCreate { get; set; }
        public Action<ReportWrapper, ReportPaginator> PaginatorWillDie { get; set; }
        public Action<ReportWrapper, ReportWPFProgressInfo> ReportProgressUpdated { get; set; }

        /// <summary>
        /// Handlers are detached first so late paginator events can't reach a half-disposed
        /// wrapper; then listeners are told, then the report is disposed. A second call finds both
        /// fields null and does nothing.
        /// </summary>
        public virtual void Dispose()
        {
            if (_paginator != null)
            {
                _paginator.PaginationStarted -= OnPaginationStarted;
                _paginator.PaginationCompleted -= OnPaginationCompleted;
                _paginator.LayoutProgressChanged -= OnLayoutProgressChanged;

                this.PaginatorWillDie?.Invoke(this, _paginator);

                _paginator = null;
            }

            _report?.Dispose();
            _report = null;
        }

        #region IReportWrapper

        public Report GetReportBase()
        {
            return _report;
        }

        /// <summary>
        /// Creates the report from the options' data service without a message box service, then
        /// applies the options with no change watcher. If the report already exists it is reused,
        /// not rebuilt.
        /// </summary>
        public virtual void SetupSavedElements(BaseReportOptions options)
        {
            DoInitReport(options.IDataService, null);
            SetupReportWithOptionsInternal(options, null);
        }

        /// <summary>
        /// A null mboxs keeps the service stored earlier instead of clearing it.
        /// </summary>
        public virtual void DoInitReport(IDataService ds, IFTMMessageBoxService mboxs)
        {
            if (mboxs != null) _messageBoxService = mboxs;
            // Double-checked lock on the wrapper: the outer test skips locking once the report
            // exists, and the inner test makes sure only one of two racing callers creates it.
            if (_report == null) {
                lock (this) {
                    if (_report == null) {
                        _report = CreateReportInternal(ds);
                        // Reads Context and discards it, so any work its getter does happens here,
                        // before the paginator receives the report.
                        _ = _report.Context;
                        _paginator.SetReport(_report);
                        this.PaginatorDidCreate?.Invoke(this, _paginator);
                    }
                }
            }
        }

        /// <summary>
        /// Needs DoInitReport to have run first. After the options are applied, the same change
        /// watcher is used to check the context for data changes.
        /// </summary>
        public void SetupReportSpecificSettings(BaseReportOptions options, IReportDataChangeWatcher dcw)
        {
            SetupReportWithOptionsInternal(options, dcw);
            ((BaseReportContext)_report.Context).CheckDataChanges(dcw);
        }

        #region Virtual stuff

        /// <summary>
        /// Copies the common options onto the report's BaseReportContext; the cast throws if the
        /// context is of another type.
        /// </summary>
        protected virtual void SetupReportWithOptionsInternal(BaseReportOptions options, IReportDataChangeWatcher dcw)
        {
            this.PublicationID = options.PublicationID;

            BaseReportContext context = (BaseReportContext)_report.Context;

            context.Title = options.ReportTitle;
            context.TitleOnEveryPage = options.ShowReportTitleOnEveryPage;
            context.IncludePreparerInfo = options.IncludePreparerInfo;
            context.RootPerson = options.RootPerson;
            context.PublicationID = options.PublicationID;

            // Only DividedSectionsReportOptions carry ShowDivider; for other option types
            // DisplaySeparators keeps its current value.
            DividedSectionsReportOptions dividedSectionOptions = options as DividedSectionsReportOptions;
            if (dividedSectionOptions != null)
            {
                context.DisplaySeparators = dividedSectionOptions.ShowDivider;
            }

            // With the footer off, all three footer flags are forced to false whatever each one is
            // set to in the options.
            if (options.ShowFooter)
            {
                context.FooterIncludePageNumber = options.FooterIncludePageNumber;
                context.FooterIncludePrintDate = options.FooterIncludePrintDate;
                context.FooterIncludePrintTime = options.FooterIncludePrintTime;
            }
            else
            {
                context.FooterIncludePageNumber = false;
                context.FooterIncludePrintDate = false;
                context.FooterIncludePrintTime = false;
            }

            context.ItemsOptions = options.ItemsToIncludeOptions;

            // Try to setup the report page size to match specified settings.
            const float ipm = 1.0f;
            // With ipm at 1 the paper size passes through unchanged. Landscape swaps the sides, so
            // a 850 by 1100 paper becomes a 850-tall, 1100-wide page.
            System.Drawing.Size origSize = options.GetPaperSizeSafe();
            System.Windows.Size size = new System.Windows.Size(origSize.Width * ipm, origSize.Height * ipm);
            if (options.Landscape) context.PageSize = new System.Windows.Size(size.Height, size.Width);
            else context.PageSize = new System.Windows.Size(size.Width, size.Height);

            // Setup report page margins
            Margins mgn = options.Margins;
            // Margins use the same ipm factor, so they also pass through unchanged, and they are
            // not swapped for landscape.
            context.PageMargins = new System.Windows.Thickness(mgn.Left * ipm, mgn.Top * ipm, mgn.Right * ipm, mgn.Bottom * ipm);

            // Setup the background image (if any)
            try
            {
                // An empty path clears the image but leaves the transparency and mode from earlier
                // settings.
                if (!String.IsNullOrEmpty(options.BackgroundImagePath))
                {
                    // Freeze makes the bitmap read-only so it can be used from other threads
                    // during layout. If building the Uri or the bitmap throws, the catch below
                    // ignores the error and the earlier image stays in place.
                    context.BackgroundImage = new BitmapImage(new Uri(options.BackgroundImagePath));
                    context.BackgroundImage?.Freeze();
                    context.BackgroundTransparency = options.ImageTransparency;
                    if (options.TiledImage) context.BackgroundMode = BaseReportContext.ImageMode.Tile;
                    else
                    {
                        // View modes other than these three leave BackgroundMode unchanged.
                        switch (options.ImageViewMode)
                        {
                            case DevExpress.XtraPrinting.Drawing.ImageViewMode.Clip: context.BackgroundMode = BaseReportContext.ImageMode.Center; break;
                            case DevExpress.XtraPrinting.Drawing.ImageViewMode.Stretch: context.BackgroundMode = BaseReportContext.ImageMode.Stretch; break;
                            case DevExpress.XtraPrinting.Drawing.ImageViewMode.Zoom: context.BackgroundMode = BaseReportContext.ImageMode.Zoom; break;
                        }
                    }
                }
                else context.BackgroundImage = null;
            }
            catch (Exception) { }

            // Each text element is looked up on its own. A missing key leaves that element's text
            // settings as they were, and the layout is invalidated only when LoadOptions returns
            // true.
            IDictionary<Int32, TextOptions> textOptions = options.FontOptions.TextOptionsDictionary;
            TextOptions to;
            if (textOptions.TryGetValue((int)FontOptions.ElementType.Title, out to))
            {
                if (context.TitleInfo.LoadOptions(to)) context.InvalidateLayout();
            }
            if (textOptions.TryGetValue((int)FontOptions.ElementType.SubTitle, out to))
            {
                if (context.HeaderInfo.LoadOptions(to)) context.InvalidateLayout();
            }
            if (textOptions.TryGetValue((int)FontOptions.ElementType.Footer, out to))
            {
                if (context.FooterInfo.LoadOptions(to)) context.InvalidateLayout();
            }
            if (textOptions.TryGetValue((int)FontOptions.ElementType.Text, out to))
            {
                if (context.BodyInfo.LoadOptions(to)) context.InvalidateLayout();
            }
            if (textOptions.TryGetValue((int)FontOptions.ElementType.TextLabel, out to))
            {
                if (context.BodyLabelsInfo.LoadOptions(to)) context.InvalidateLayout();
            }
            if (textOptions.TryGetValue((int)FontOptions.ElementType.Sources, out to))
            {
                if (context.SourcesInfo.LoadOptions(to)) context.InvalidateLayout();
            }
            if (textOptions.TryGetValue((int)FontOptions.ElementType.Preparer, out to))
            {
                if (context.PreparerInfo.LoadOptions(to)) context.InvalidateLayout();
            }
        }

        #endregion

        /// <summary>
        /// Returns null when there is no report yet or the report has no source.
        /// </summary>
        internal DocumentPartsInfo SetupDocumentParts(DocumentPartsContainer container)
        {
            return _report?.Source?.SetupDocumentParts(container);
        }

        /// <summary>
        /// Only sources that implement IBaseReportSource can take callbacks; for any other source
        /// the result is null.
        /// </summary>
        internal DocumentPartsInfo SetupDocumentParts(DocumentPartsContainer container, IReportDocumentSetupCallbacks callbacks)
        {
            return (_report?.Source as IBaseReportSource)?.SetupDocumentParts(container, callbacks);
        }

        /// <summary>
        /// If items are flagged invalid, they are regenerated synchronously first, and rendering is
        /// abandoned when generation returns false. The invalid flag is not cleared here; only
        /// GenerateReportLayout clears it.
        /// </summary>
        internal void RenderDocument(IContentRendererProvider provider, DocumentPartsInfo info, IDocumentRenderContext renderContext)
        {
            if (_report?.Context.GetItemsInvalidFlag() ?? false)
            {
                System.Threading.Tasks.Task<bool> tsk = _report?.Source?.GenerateItems(renderContext.Token);
                tsk.Wait();
                if (!tsk.Result) return;
            }

            _report?.Source?.RenderDocument(provider, info, renderContext);
        }

        /// <summary>
        /// Both invalid flags are read before any work starts. Items are regenerated and waited for
        /// on the calling thread, and pagination is started on the UI thread and waited for with
        /// the token. The flags are cleared only when pagination reports success. If neither flag
        /// is set, nothing is regenerated, but the indexer still gets its will/did calls.
        /// </summary>
        public void GenerateReportLayout(Int32 startPageNum, IBookIndexer indexer, System.Threading.CancellationToken token)
        {
            System.Threading.Tasks.Task<bool> generateTask = null;

            bool regenerateItems = _report.Context.GetItemsInvalidFlag();
            bool regenerateLayout = _report.Context.GetLayoutInvalidFlag();

            BookReportContext brc = _report.Context as BookReportContext;
            if (brc != null) brc.SetIndexer(indexer);

            if (indexer != null) indexer.ReportWillGenerate(this);

            // Weak events are switched off during generation, and the previous state is restored
            // in finally, so a caller that had already switched them off keeps that state.
            Boolean swStatePrev = WeakEventManagerHelper.IsDisabled;
            WeakEventManagerHelper.IsDisabled = true;
            try
            {
                bool stateOk = false;
                if (regenerateItems)
                {
                    generateTask = _report?.Source?.GenerateItems(token);
                    generateTask.Wait();
                    // Returning from inside try still runs finally, which detaches the indexer,
                    // but ReportDidGenerate is not called.
                    if (!generateTask.Result) return;
                }

                // Layout should be updated separately as items may be updated partially
                if (regenerateItems || regenerateLayout)
                {
                    // Reset so that, if the UI-thread call never assigns a task, the null checks
                    // below give stateOk = false.
                    generateTask = null;

                    // Update paginator already in UI thread.
                    MainThread.GetCurrent().Invoke(() => generateTask = _paginator.StartPagination(startPageNum, token), token);
                    generateTask?.Wait(token);

                    // Wait(token) throws OperationCanceledException when the token is cancelled,
                    // which skips clearing the flags.
                    stateOk = generateTask?.Result ?? false;
                }

                if (stateOk)
                {
                    _report.Context.SetItemsInvalidFlagOk();
                    _report.Context.SetLayouInvalidFlagOk();
                }
            }
            finally
            {
                if (brc != null) brc.SetIndexer(null);
                WeakEventManagerHelper.IsDisabled = swStatePrev;
            }

            if (indexer != null) indexer.ReportDidGenerate(this);
        }

        public void InvalidateReportItems()
        {
            _report?.Context?.InvalidateItems();
        }

        #endregion

        #region Export functions

        /// <summary>
        /// Opens the print dialog over the paginator's pages, starting from the given page.
        /// </summary>
        public void OnPrint(Int32 curPageIdx)
        {
            ReportPrintDialog.ShowPrintDialog(_paginator, curPageIdx);
        }

        /// <summary>
        /// The PDF metadata reads the paginator's page size and count at this moment, so it
        /// reflects the last generated layout. The save path is asked for through a callback rather
        /// than up front.
        /// </summary>
        public void OnExportPDF(PostExportAction postAction, BookIndexer indexer)
        {
            BaseReportContext context = (BaseReportContext)_report.Context;
            PreparerInfo pinfo = context.GetPreparerInfo();

            PdfExporter.DocInfo docInfo = new PdfExporter.DocInfo()
            {
                PageSize = _paginator.PageSize,
                PagesCount = _paginator.PagesCount,
                Title = context.Title,
                Author = pinfo.Name,
                Application = FTM.Shared.GlobalStrings.ProductName
            };

            // A null exporter is treated by ExportLayout as a cancelled export.
            PdfExporter exporter = PdfExporter.CreateExporterConfigured(docInfo, () => AskReportPathPDF(docInfo.Title));
            this.ExportLayout(exporter, postAction, indexer);
        }

        public void OnExportImage(PostExportAction postAction, BookIndexer indexer)
        {
            BaseReportContext context = (BaseReportContext)_report.Context;

            ImageExporter.DocInfo docInfo = new ImageExporter.DocInfo()
            {
                PageSize = _paginator.PageSize,
                PagesCount = _paginator.PagesCount
            };
            // The image exporter gets a file name built from the title instead of a save dialog.
            ImageExporter exporter = ImageExporter.CreateExporterConfigured(docInfo, ReportUtils.ReportFileNameFromTitle(context.Title));
            this.ExportLayout(exporter, postAction, indexer);
        }

        /// <summary>
        /// Runs the export under a progress dialog; the follow-up action runs only on success and
        /// uses the path the exporter ended up with.
        /// </summary>
        private void ExportLayout(BaseLayoutExporter exporter, PostExportAction postAction, BookIndexer bookIndexer)
        {
            // Don't do anything when user cancels the report.
            if (exporter == null) return;

            IProgressDialogCallbacks cbs = new ExportLayoutCallbacks(exporter, _paginator, bookIndexer);
            ProgressDialogHelper pvdh = new ProgressDialogHelper(cbs);
            pvdh.FinalizeCallback = (success) => {
                if (success) PerformPostExportAction(exporter.Path, postAction);
            };
            pvdh.Start();
        }

        /// <summary>
        /// The inline DOCX dialog matches AskReportPathDocx: it returns the chosen file name, or
        /// null on cancel.
        /// </summary>
        public void OnExportText(PostExportAction postAction)
        {
            BaseReportContext context = (BaseReportContext)_report.Context;
            ExporterDocInfo docInfo = new ExporterDocInfo()
            {
                Title = context.Title,
                Creator = FTM.Shared.GlobalStrings.ProductName,
                PagesCount = _paginator.PagesCount
            };

            ExportFormatInfo rftInfo = ExportFormatInfo.FormatInfoDOCX(docInfo, () => {
                SaveFileDialog saveFileDialog = new SaveFileDialog()
                {
                    Filter = "Microsoft Word 2007 file (*.docx)|*.docx",
                    FileName = ReportUtils.ReportFileNameFromTitle(docInfo.Title)
                };

                return saveFileDialog.ShowDialog() != DialogResult.OK ? null : saveFileDialog.FileName;
            }
            );

            this.WriteReport(rftInfo, postAction);
        }

        public void OnExportHtml(PostExportAction postAction)
        {
            BaseReportContext context = (BaseReportContext)_report.Context;
            ExporterDocInfo docInfo = new ExporterDocInfo()
            {
                Title = context.Title,
                Creator = FTM.Shared.GlobalStrings.ProductName,
                PagesCount = _paginator.PagesCount
            };

            ExportFormatInfo htmlInfo = ExportFormatInfo.FormatInfoHTML(docInfo, () => AskReportPathHtml(docInfo.Title));

            this.WriteReport(htmlInfo, postAction);
        }

        /// <summary>
        /// CSV takes no document info, only a path callback; virtual so reports can export
        /// differently.
        /// </summary>
        public virtual void OnExportCsv(PostExportAction postAction)
        {
            BaseReportContext ctx = (BaseReportContext)_report.Context;
            ExportFormatInfo csvInfo = ExportFormatInfo.FormatInfoCSV(() => AskReportPathCsv(ctx.Title));

            this.WriteReport(csvInfo, postAction);
        }

        /// <summary>
        /// Unlike ExportLayout, this works from the report itself rather than the paginated pages.
        /// </summary>
        private void WriteReport(ExportFormatInfo info, PostExportAction postAction)
        {
            IProgressDialogCallbacks cbs = new ExportReportCallbacks(info, _report);
            ProgressDialogHelper pvdh = new ProgressDialogHelper(cbs);
            pvdh.FinalizeCallback = (success) =>
            {
                if (success) PerformPostExportAction(info.Path, postAction);
            };
            pvdh.Start();
        }

        /// <summary>
        /// An empty path, for example after a cancelled save dialog, skips the action; values with
        /// no case fall to default and do nothing.
        /// </summary>
        private void PerformPostExportAction(String path, PostExportAction postAction)
        {
            if (String.IsNullOrEmpty(path)) return;
            switch (postAction)
            {
                default: break;
                case PostExportAction.Open: TryOpenDocAtPath(path); break;
                case PostExportAction.Send: SendReport(path); break;
                case PostExportAction.PrintAtFamilyChartMasters: PrintAtFamilyChartMasters(path); break;
            }
        }

        /// <summary>
        /// Mails the exported file as an attachment; any error is ignored, and unlike ShareByMail
        /// the file is kept.
        /// </summary>
        private void SendReport(String fileName)
        {
            try
            {
                String mailSubject = Localized.Get("Report (Family Tree Maker)");
                String mailBody = Localized.Get("Report created by Family Tree Maker.");

                MAPI mapi = new MAPI(new String[] { fileName }, mailSubject, mailBody);
                mapi.SendMessage();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// With a message box service, the user must choose the first button to continue; Cancel or
        /// closing the dialog returns early. Without a service the web page opens straight away.
        /// </summary>
        private void PrintAtFamilyChartMasters(String fileName)
        {
            if (_messageBoxService != null)
            {
                MessageBoxService.ButtonInfo defBtn = FTM.Shared.Helpers.MessageBoxButtonFactory.CreateClosingButton(Publish_GoToFamilyChartMasters, null);
                MessageBoxService.ButtonInfo cancelBtn = FTM.Shared.Helpers.MessageBoxPredefinedButtonInfoFactory.CreateCancel();
                MessageBoxService.ButtonInfo[] buttons = new MessageBoxService.ButtonInfo[] { defBtn, cancelBtn };
                // defBtn is the first entry, so idxOK is 0.
                Int32 idxOK = Array.FindIndex(buttons, x => x == defBtn);

                var standardDialog = CustomMessageBoxHelper.CreateStandardDialog(_messageBoxService, FTM.Shared.GlobalStrings.ProductName, null, PrintAtFamilyChartMasters_End, MessageBoxService.Image.Information, buttons, defBtn);
                if (standardDialog.ShowDialog() != idxOK) return;
            }
            try
            {
                Process FCM = new Process();
                // Starting a process with a web address opens it through the shell; errors are
                // ignored.
                FCM.StartInfo.FileName = Uri.EscapeUriString(LocationProvider.Current.FamilyChartMastersWebPageURL.AbsoluteUri);
                FCM.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                FCM.Start();
            }
            catch (Exception) { }
        }

        #endregion

        #region Save file functions

        /// <summary>
        /// Returns true only when the user answers Yes and Process.Start returns a process; No, a
        /// null result or an exception gives false.
        /// </summary>
        public static Boolean TryOpenDocAtPath(String path)
        {
            DialogResult dialogResult = System.Windows.Forms.MessageBox.Show(FTM.Shared.GlobalStrings.OpenFilePrompt, FTM.Shared.GlobalStrings.Export, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            if (dialogResult == DialogResult.Yes)
            {
                try
                {
                    return Process.Start(new ProcessStartInfo { FileName = path, WindowStyle = ProcessWindowStyle.Maximized }) != null;
                }
                catch (Exception) { }
            }
            return false;
        }

        /// <summary>
        /// Like the other Ask helpers, returns null when the dialog is cancelled, which the export
        /// paths treat as "no path".
        /// </summary>
        public static String AskReportPathPDF(String title)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog()
            {
                Filter = "PDF file (*.pdf)|*.pdf",
                FileName = ReportUtils.ReportFileNameFromTitle(title)
            };

            return saveFileDialog.ShowDialog() != DialogResult.OK ? null : saveFileDialog.FileName;
        }

        public static String AskReportPathDocx(String title)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog()
            {
                Filter = "Microsoft Word 2007 file (*.docx)|*.docx",
                FileName = ReportUtils.ReportFileNameFromTitle(title)
            };

            return saveFileDialog.ShowDialog() != DialogResult.OK ? null : saveFileDialog.FileName;
        }

        public static String AskReportPathHtml(String title)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog()
            {
                Filter = "HTML file (*.html)|*.html",
                FileName = ReportUtils.ReportFileNameFromTitle(title)
            };

            return saveFileDialog.ShowDialog() != DialogResult.OK ? null : saveFileDialog.FileName;
        }

        public static String AskReportPathCsv(String title)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog()
            {
                Filter = "Comma Separated Values file (*.csv)|*.csv",
                FileName = ReportUtils.ReportFileNameFromTitle(title)
            };

            return saveFileDialog.ShowDialog() != DialogResult.OK ? null : saveFileDialog.FileName;
        }

        /// <summary>
        /// Builds a path in the temp folder from the cleaned title. Path.ChangeExtension replaces
        /// any text after the last dot, so if the cleaned title contains a dot, that part is
        /// replaced by ext.
        /// </summary>
        public static String GetTempReportPath(String title, String ext)
        {
            String safeTitle = FTM.Shared.Utils.CleanFileName(title);
            String path = Path.Combine(Path.GetTempPath(), Path.ChangeExtension(safeTitle, ext));
            return path;
        }

        /// <summary>
        /// The attachment is deleted in finally whether sending worked or threw, so callers should
        /// pass a temporary copy, such as one from GetTempReportPath, and not the user's only file.
        /// </summary>
        public static void ShareByMail(String title, String attachmentPath)
        {
            try
            {
                // CreatedBy is filled with the title and the product name; the subject puts the
                // product name in brackets after the title.
                String content = String.Format(FTM.Shared.GlobalStrings.CreatedBy, title, FTM.Shared.GlobalStrings.ProductName);
                String subject = String.Format("{0} ({1})", title, FTM.Shared.GlobalStrings.ProductName);

                MAPI mapi = new MAPI(new String[] { attachmentPath }, subject, content);
                mapi.SendMessage();
            }
            catch (Exception) { } finally
            {
                if (!String.IsNullOrEmpty(attachmentPath) && File.Exists(attachmentPath))
                {
                    File.Delete(attachmentPath);
                }
            }
        }

        #endregion
    }
}
