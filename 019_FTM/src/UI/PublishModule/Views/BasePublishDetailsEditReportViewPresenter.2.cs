/*
 * Presenter shared by the report editing views. It keeps one set of report options and passes
 * edits from the view and its dialogs into them. Before rendering, it copies those options onto a
 * report object and a report document. Derived presenters fill _reportOptions, _reportDoc and
 * _report in their constructors and override InitReport. Global events about people, facts, places
 * and settings update the root person or the title, and while the work item is active they ask the
 * view to regenerate the report. Options can be saved as a publication, restored from saved XML,
 * stored as preferred settings for the report type, or reset.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Drawing;
using FTM.Charting.Shared.Models;

using FTM.Data;
using FTM.UI.PublishModule.Commands;
using FTM.UI.PublishModule.Events;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.PersistableReports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views.Controls;
using FTM.UI.PublishModule.Views.Dialogs;
using FTM.Services.Data;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Properties;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.Shared;
using FontDialog = FTM.UI.PublishModule.Views.Dialogs.FontDialog;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// Most members use _reportOptions without a null check, so a derived constructor must assign
    /// it before the view becomes ready.
    /// </summary>
    public class BasePublishDetailsEditReportViewPresenter : Presenter<IBaseReportView>
    {
        /// <summary>
        /// Renders the report and supplies the printing system for the preview. It is created by
        /// derived presenters and replaced through the Report property or InitReport.
        /// </summary>
        protected BaseReport _report;
        protected IDataService _dbManager;
        /// <summary>
        /// Taken from root work item state in OnBuiltUp; SaveReport uses it for the read-only check
        /// and the save dialog.
        /// </summary>
        protected PublicationManagerAssistant _pubMgrAsst;
        protected BaseReportOptions _reportOptions;
        /// <summary>
        /// Builds the report data. When present, SetupReportForRender has it generate XML that is
        /// handed to _report, and it also holds the cancel flag exposed by CancelReportGeneration.
        /// </summary>
        protected BaseReportDocument _reportDoc;
        /// <summary>
        /// Snapshot of the options, used both to serialize a report for saving and to parse saved
        /// XML.
        /// </summary>
        protected PersistableReport _persistableReport;
        /// <summary>
        /// Becomes true once LoadSavedReport has applied a saved publication's options.
        /// </summary>
        protected bool _loadedFromSavedReport;

        /// <summary>
        /// The data service is supplied by the object builder through the ServiceDependency
        /// attribute.
        /// </summary>
        public BasePublishDetailsEditReportViewPresenter([ServiceDependency] IDataService dbManager)
        {
            _dbManager = dbManager;
        }

        /// <summary>
        /// Runs after the object builder has set WorkItem, so the shared publication manager
        /// assistant can be fetched from root state here.
        /// </summary>
        public override void OnBuiltUp(string id)
        {
            _pubMgrAsst = (PublicationManagerAssistant)WorkItem.RootWorkItem.State["PublicationManagerAssistant"];
        }

        /// <summary>
        /// The report is disposed only on an explicit dispose. A full garbage collection is then
        /// forced after the base cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (null != _report))
                _report.Dispose();

            base.Dispose(disposing);
            GC.Collect();
        }

        /// <summary>
        /// Does nothing when no report has been assigned.
        /// </summary>
        public void RenderReport()
        {
            if (null != _report)
                _report.GenerateReport();
        }
        
        /// <summary>
        /// Falls back to the globally selected person when the options have no root person; reading
        /// SelectedPerson also writes that person into the options. The options then get the data
        /// service registered in the work item.
        /// </summary>
        public override void OnViewReady()
        {
            if (null == _reportOptions.RootPerson)
                _reportOptions.RootPerson = SelectedPerson;
            
            _reportOptions.IDataService = WorkItem.Services.Get<IDataService>();
        }

        #region Public Properties
        public BaseReportOptions ReportOptions
        {
            get { return _reportOptions; }
        }

        /// <summary>
        /// Reads false and ignores writes when there is no report document.
        /// </summary>
        public virtual bool CancelReportGeneration
        {
            get { return null != _reportDoc && _reportDoc.CancelReportGeneration; }
            set
            {
                if (null != _reportDoc)
                    _reportDoc.CancelReportGeneration = value;
            }
        }

        #endregion
            
        #region EventPublication

        [EventPublication("PublishUpdatePreviewDX", PublicationScope.Global)]
        public event EventHandler<EventArgs<Tuple<PrintingSystemBase, bool>>> PublishUpdatePreviewDX;

        [EventPublication("PublishReportCreated", PublicationScope.Global)]
        public event EventHandler<EventArgs<BaseReportOptions>> PublishReportCreated;
      
        #region OnPublishUpdatePreviewDX
        /// <summary>
        /// Publishes the current report's printing system with the first-run flag for the preview,
        /// then announces the options of the report just created. _report must be set, because its
        /// PrintingSystem is read directly.
        /// </summary>
        public virtual void OnPublishUpdatePreviewDX(PrintingSystemBase printingSystem, bool firstRun)
        {
            PublishUpdatePreviewDX.Raise(this, new EventArgs<Tuple<PrintingSystemBase, bool>>(Tuple.Create(_report.PrintingSystem, firstRun)));
            PublishReportCreated.Raise(this, new EventArgs<BaseReportOptions>(_reportOptions));
        }
        #endregion

        #endregion

        #region EventSubscription

        #region OnProgramSettingsChanged
        /// <summary>
        /// Like most handlers below, this regenerates only while this work item is active, so
        /// inactive report views do no rendering work.
        /// </summary>
        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<SettingsChanged> e)
        {
            if (WorkItemStatus.Active == this.WorkItem.Status)
                this.View.GenerateReport();
        }
        #endregion

        #region OnPersonSubSelected
        /// <summary>
        /// The root person is updated even when inactive. An active view handles the selection;
        /// otherwise only the view's controls are refreshed from the options.
        /// </summary>
        [EventSubscription("PersonSubSelected", ThreadOption.UserInterface)]
        public virtual void OnPersonSubSelected(object sender, EventArgs<FamilyInfo> e)
        {
            _reportOptions.RootPerson = e.Data.FocusPerson;
            if (WorkItemStatus.Active == WorkItem.Status)
                View.PersonSelected(e.Data.FocusPerson);
            else
                View.UpdateUI(_reportOptions);
        }
        #endregion
        
        #region OnFactTypeDeleted
        [EventSubscription("FactTypeDeleted", ThreadOption.UserInterface)]
        public virtual void OnFactTypeDeleted(object sender, EventArgs<IFactType> e)
        {
            _reportOptions.FactTypeDeleted(e.Data);
        }
        #endregion

        #region OnPersonSelected
        /// <summary>
        /// Same flow as OnPersonSubSelected, using the person from the tuple; the bool item is not
        /// read here. This also runs after SelectedPersonId raises PersonSelected.
        /// </summary>
        [EventSubscription("PersonSelected", ThreadOption.UserInterface)]
        public virtual void OnPersonSelected(object sender, EventArgs<Tuple<IPerson, bool>> e)
        {
            _reportOptions.RootPerson = e.Data.Item1;
            if (WorkItemStatus.Active == WorkItem.Status)
                View.PersonSelected(e.Data.Item1);
            else
                View.UpdateUI(_reportOptions);
        }
        #endregion

        #region OnGlobalRefresh
        [EventSubscription("GlobalRefresh", ThreadOption.UserInterface)]
        public virtual void OnGlobalRefresh(object sender, System.EventArgs e)
        {
            if (WorkItemStatus.Active == WorkItem.Status)
                View.GenerateReport();
        }
        #endregion

        #region OnUserInfoChanged
        [EventSubscription("UserInfoChanged", ThreadOption.UserInterface)]
        public void OnUserInfoChanged(object sender, System.EventArgs e)
        {
            if (WorkItemStatus.Active == WorkItem.Status)
                View.GenerateReport();
        }
        #endregion

        #region OnPersonNameChanged
        /// <summary>
        /// The title is regenerated from the root person even when inactive, so a rename shows in
        /// the title; this replaces any title the user typed.
        /// </summary>
        [EventSubscription("PersonNameChanged", ThreadOption.UserInterface)]
        public void OnPersonNameChanged(object sender, EventArgs<IPerson> e)
        {
            ResetReportTitle();
            View.UpdateUI(_reportOptions);
            if (WorkItemStatus.Active == WorkItem.Status)
                View.GenerateReport();
        }
        #endregion

        #region OnPlaceNameChanged
        [EventSubscription("PlaceNameChanged", ThreadOption.UserInterface)]
        public void OnPlaceNameChanged(object sender, EventArgs<IPlace> e)
        {
            if (WorkItemStatus.Active == WorkItem.Status)
                View.GenerateReport();
        }
        #endregion

        #region OnPersonAdded
        [EventSubscription("PersonAdded", ThreadOption.UserInterface)]
        public void OnPersonAdded(object sender, System.EventArgs e)
        {
            if (WorkItemStatus.Active == WorkItem.Status)
                View.GenerateReport();
        }
        #endregion

        #region OnSomeFactEvent
        /// <summary>
        /// One handler serves three fact events, and each of them only triggers regeneration.
        /// </summary>
        [EventSubscription("PreferredPersonFactChanged", ThreadOption.UserInterface)]
        [EventSubscription("FactChanged", ThreadOption.UserInterface)]
        [EventSubscription("PersonFactAdded", ThreadOption.UserInterface)]
        public virtual void OnSomeFactEvent(object sender, System.EventArgs e)
        {
            if (WorkItem.Status == WorkItemStatus.Active)
                View.GenerateReport();
        }
        #endregion
        #endregion

        public IDataService DataManager
        {
            get { return _dbManager; }
        }

        /// <summary>
        /// Reading this has a side effect: the options' root person is set to the globally selected
        /// person.
        /// </summary>
        public IPerson SelectedPerson
        {
            get
            {
                IPerson selectedPerson = (IPerson)WorkItem.RootWorkItem.State["SelectedPerson"];
                _reportOptions.RootPerson = selectedPerson;

                return selectedPerson;
            }
        }

        #region SelectedPersonId
        [EventPublication("PersonSelected", PublicationScope.Global)]
        public event EventHandler<EventArgs<Tuple<IPerson, bool>>> PersonSelected;
        
        /// <summary>
        /// Setter only. It looks the person up, and if found with a positive ID that differs from
        /// the current global selection, stores it as the selection and raises PersonSelected with
        /// false. Example: current selection ID 5 and value resolving to ID 5 raises nothing, while
        /// ID 7 updates state and raises the event.
        /// </summary>
        public PersonID SelectedPersonId
        {
            set
            {
                IPerson person = _dbManager.People.Get(value);

                if (null != person && null != WorkItem)
                {
                    if (person.ID > 0)
                    {
                        if (((IPerson)WorkItem.RootWorkItem.State["SelectedPerson"]).ID != person.ID)
                        {
                            WorkItem.RootWorkItem.State["SelectedPerson"] = person;
                            PersonSelected.Raise(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create(person, false)));
                        }
                    }
                }
            }
        }
        #endregion

        public SubmitterInfo SubmitterInfo
        {
            get { return ((DataManager)_dbManager).Settings.SubmitterInfo; }
        }

        /// <summary>
        /// Assigning a report also attaches this presenter's data service to it.
        /// </summary>
        public BaseReport Report
        {
            get { return _report; }
            set
            {
                _report = value;
                _report.DataManager = _dbManager;
            }
        }

        /// <summary>
        /// True when text differs from the current title under culture-sensitive comparison.
        /// Example: title "Smith Family" and text "Smith Family" give CompareTo 0 and false. A null
        /// text compares greater and gives true.
        /// </summary>
        public bool TitleChanged(string text)
        {
            bool result = false;
            if (_reportOptions.ReportTitle.CompareTo(text) != 0)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Writes the option only when the value actually differs.
        /// </summary>
        public void ShowPreparerInfoChanged(bool isChecked)
        {
            if (_reportOptions.IncludePreparerInfo != isChecked)
                _reportOptions.IncludePreparerInfo = isChecked;
        }

        /// <summary>
        /// Passed with CanDeleteIncludedItem as callbacks to the items dialog; derived presenters
        /// can restrict edits by overriding them.
        /// </summary>
        protected virtual bool CanModifyIncludedItem(IncludedItemOptions itemOptions)
        {
            return true;
        }

        protected virtual bool CanDeleteIncludedItem(IncludedItemOptions itemOptions)
        {
            bool result = true;

            // Prevent the name fact from being deleted
            if (itemOptions.FactTypeID == FactTypeID.IndividualName)
                result = false;

            return result;
        }

        /// <summary>
        /// Options are copied back from the dialog only when it returns OK.
        /// </summary>
        public virtual DialogResult LaunchItemsToIncludeDialog()
        {
            DialogResult result;
            using (ItemsToIncludeDialog dialog = new ItemsToIncludeDialog(_reportOptions.ItemsToIncludeOptions, _dbManager,
                                                                          CanModifyIncludedItem, CanDeleteIncludedItem))
            {
                // These flags set the dialog up for report use: no custom items, sources,
                // individual numbering or preferred-only filter, and all label formatting enabled.
                dialog.IncludeCustomItems = false;
                dialog.AllLabelFormatting = true;
                dialog.PreferredFactsOnly = false;
                dialog.AllowIndividualNumbering = false;
                dialog.AllowSources = false;
                dialog.IsForReport = true;
                
                result = dialog.ShowDialog();
            
                if (DialogResult.OK == result)
                    _reportOptions.ItemsToIncludeOptions.Set(dialog.Options);
            }
            return result;
        }

        /// <summary>
        /// Fonts are copied back only on OK. Derived presenters may override this to pass a
        /// text-type filter.
        /// </summary>
        public virtual DialogResult LaunchFontsDialog()
        {
            DialogResult result;
            using (FontDialog dialog = new FontDialog(_reportOptions.FontOptions, PublicationCategory.Report))
            {
                result = dialog.ShowDialog();
                if (DialogResult.OK == result)
                    _reportOptions.FontOptions.Set(dialog.Options);
            }
            return result;
        }

        /// <summary>
        /// Stores the page setup on the options; SetupPageSettings later copies it onto the report.
        /// </summary>
        public virtual void PrintOptionsChanged(string printerName, Margins margins, bool landscape, PaperSize size)
        {
            _reportOptions.PrinterName = printerName;
            _reportOptions.Margins = margins;
            _reportOptions.Landscape = landscape;
            _reportOptions.PaperSize = size;           
        }

        /// <summary>
        /// Returns the first included item for the individual name fact, or a freshly constructed
        /// IncludedItemOptions when the list has none, so the result is never null.
        /// </summary>
        public IncludedItemOptions NameOptions
        {
            get
            {
                IncludedItemOptions nameOptions = new IncludedItemOptions();

                foreach (IncludedItemOptions item in _reportOptions.ItemsToIncludeOptions.IncludedItemsList)
                {
                    if (item.FactTypeID == TaldaTor.Shared.Interfaces.FactTypeID.IndividualName)
                    {
                        nameOptions = item;
                        break;
                    }
                }

                return nameOptions;
            }
        }

        /// <summary>
        /// Refused with a message box when the publication manager assistant is read-only.
        /// </summary>
        public virtual void SaveReport(string reportTitle)
        {
            if (!_pubMgrAsst.IsReadOnly)
            {
                // A null or empty title is replaced by a name suggested from the report type and
                // root person.
                if (string.IsNullOrEmpty(reportTitle))
                    reportTitle = ReportUtils.GetSuggestedReportSaveName(_reportOptions.ChartReportType, _reportOptions.RootPerson);
                            
                // The options are serialized to XML and wrapped as a report-category publication,
                // which is handed to the save dialog with the title.
                _persistableReport = new PersistableReport(_reportOptions);            				
                PublicationData pub = new PublicationData();
                pub.Category = PublicationCategory.Report;
                pub.Type = _reportOptions.ReportTypeName;
                pub.Xml = _persistableReport.GetXml();            	
            
                                  
                using (SaveChartDialog dlg = new SaveChartDialog(reportTitle, _pubMgrAsst, pub, SavedPublicationsResources.J_SavedReports))
                {
                    dlg.ShowDialog();
                }
            }
            else
            {
                MessageBox.Show(GlobalStrings.UnableToSavePublication, GlobalStrings.ErrorSavingPublication);
            }
        }

        public void WatermarkChanged(WatermarkEx watermarkControl)
        {
            _reportOptions.ImageAlign = ((PageWatermark)watermarkControl.Watermark).ImageAlign;
            _reportOptions.ImageTransparency = (int)watermarkControl.SpinnerTransparency;
            _reportOptions.ImageViewMode = ((PageWatermark)watermarkControl.Watermark).ImageViewMode;
            _reportOptions.WatermarkImage = ((PageWatermark)watermarkControl.Watermark).Image;
            _reportOptions.TiledImage = ((PageWatermark)watermarkControl.Watermark).ImageTiling;
            _reportOptions.BackgroundImageLayout = watermarkControl.LayoutPosition;
            _reportOptions.BackgroundImagePath = watermarkControl.BackgroundImagePath;
        }

        /// <summary>
        /// Applies the XML, then records which publication it came from so that Reset keeps that
        /// ID. Finally it refreshes the view.
        /// </summary>
        public virtual void LoadSavedReport(IPublication publication)
        {
            LoadSavedReport(publication.Xml);

          _reportOptions.PublicationID = publication.ID;

            // Update UI to match what we just loaded.
            View.UpdateUI(_reportOptions);
        }

        public virtual void LoadSavedReport(string xml)
        {
            // The XML is parsed into a clone, so the live options change only when Set copies the
            // result across.
            _persistableReport = new PersistableReport(_reportOptions.Clone() as BaseReportOptions);
            _persistableReport.Set(xml);

            // Assigning the saved root person ID may change the global selection and raise
            // PersonSelected before the options are overwritten.
            SelectedPersonId = _persistableReport.RootPersonId;
            _reportOptions.Set(_persistableReport.ReportOptions.GetXml());
            // If the saved person no longer exists, the globally selected person is used instead.
            _reportOptions.RootPerson = _dbManager.People.Get(_persistableReport.RootPersonId) ?? (IPerson)WorkItem.RootWorkItem.State["SelectedPerson"];
            _reportOptions.ReportTitle = _persistableReport.ReportOptions.ReportTitle;

            _loadedFromSavedReport = true;
        }

        /// <summary>
        /// Restores default options while keeping PublicationID, then reapplies the dialog's
        /// current page setup.
        /// </summary>
        public virtual void Reset(PageSetupDialog pageSetupDialog)
        {
            PublicationID temp = _reportOptions.PublicationID;
            _reportOptions.Reset();
            _reportOptions.PublicationID = temp;

            // If reading the page setup throws, the exception is discarded and the options keep
            // their reset print settings.
            try
            {
                PrintOptionsChanged(pageSetupDialog.PrinterSettings.PrinterName, pageSetupDialog.PageSettings.Margins,
                                pageSetupDialog.PageSettings.Landscape, pageSetupDialog.PageSettings.PaperSize);
            }
            catch{}
        }

        public string ReportTitle
        {
            get { return _reportOptions.ReportTitle; }
            set { _reportOptions.ReportTitle = value; }
        }

        /// <summary>
        /// Paper kind comes from PrintOptions.PaperSize, while the other settings come straight
        /// from the options. Any exception is discarded, leaving the report's remaining settings
        /// unchanged.
        /// </summary>
        public void SetupPageSettings()
        {
            try
            {
                _report.PaperKind = _reportOptions.PrintOptions.PaperSize.Kind;
                _report.Margins = _reportOptions.Margins;
                _report.Landscape = _reportOptions.Landscape;
                _report.PrinterName = _reportOptions.PrinterName;
            }
            catch { }
        }

        /// <summary>
        /// Only acts when an image is set; alignment and view mode are then derived from the chosen
        /// layout.
        /// </summary>
        public void SetupWatermark()
        {
            if (_reportOptions.WatermarkImage != null)
            {
                ((PageWatermark)_report.Watermark).Image = _reportOptions.WatermarkImage;
                ((PageWatermark)_report.Watermark).ImageTiling = _reportOptions.TiledImage;

                if (_reportOptions.BackgroundImageLayout == LayoutPosition.CenterDisplay)
                {
                    //TopLeft and Clip both allow for showing the image at its displayed size and transparency	
                    ((PageWatermark)_report.Watermark).ImageAlign = ContentAlignment.TopLeft;
                    ((PageWatermark)_report.Watermark).ImageViewMode = ImageViewMode.Clip;
                }
                else
                {
                   //these are the only alignments allowed by this display for stretched and zoomed modes
                    ((PageWatermark)_report.Watermark).ImageAlign = ContentAlignment.MiddleCenter;
                    ((PageWatermark)_report.Watermark).ImageViewMode = _reportOptions.BackgroundImageLayout;
                }

            }
        }

        /// <summary>
        /// Copies display, footer, font, title and submitter settings onto the report.
        /// </summary>
        public virtual void SetupReportForRender()
        {
            _report.ShowReportTitleOnEveryPage = _reportOptions.ShowReportTitleOnEveryPage;
            _report.ShowFooter = _reportOptions.ShowFooter;
            _report.FooterIncludePrintTime = _reportOptions.FooterIncludePrintTime;
            _report.FooterIncludePageNumber = _reportOptions.FooterIncludePageNumber;
            _report.FooterIncludePrintDate = _reportOptions.FooterIncludePrintDate;
            _report.ItemsToIncludeOptions = _reportOptions.ItemsToIncludeOptions;
            _report.FontOptions = _reportOptions.FontOptions;
            _report.Title = _reportOptions.ReportTitle;
            _report.SubmitterInfo = this.SubmitterInfo;
            _report.ShowPreparerInfo = _reportOptions.IncludePreparerInfo;
            _report.WorkItem = WorkItem;

            // The document needs options and submitter info before GenerateData, and ReportXml is
            // read only after generation has produced it.
            if (null != _reportDoc)
            {
                _reportDoc.ReportOptions = _reportOptions;
                _reportDoc.SubmitterInfo = this.SubmitterInfo;
                _reportDoc.GenerateData();
                _report.ReportXml = _reportDoc.ReportXml;
            }

            _report.DataManager = _dbManager;
        }

        public virtual void SetupReportSpecificSettings()
        {
            _report.InitializeFromOptions(_reportOptions, _dbManager);
        }

        /// <summary>
        /// Each concrete presenter must override this to create a new report instance; this base
        /// version throws NotImplementedException.
        /// </summary>
        public virtual void InitReport()
        {
            throw new NotImplementedException("Inheritors must implement InitReport()");
        }

        /// <summary>
        /// The BookMode entry in root state must hold a bool; outside book mode the dialog receives
        /// true. Changes are copied back only on OK.
        /// </summary>
        public DialogResult LaunchHeaderFooterDialog()
        {
            DialogResult result;
            bool isBookMode = (bool)WorkItem.RootWorkItem.State["BookMode"];

            using (ReportHeaderFooterDialog form = new ReportHeaderFooterDialog(_reportOptions, !isBookMode))
            {
                result = form.ShowDialog();
                if (DialogResult.OK == result)
                    _reportOptions.Set(form.ReportOptions);
            }
            return result;
        }

        /// <summary>
        /// Saves the current options as preferred settings for this report type, only after the
        /// user answers Yes.
        /// </summary>
        public void SaveSettings()
        {
            if (MessageBox.Show(String.Format(Resources.SavePreferredSettingsMessage, 
                ReportUtils.GetLocalizedReportTypeName(_reportOptions.ChartReportType)), Resources.SavePreferredSettingsCaption, 
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                _reportOptions.SaveReportSettings();
            }
        }

        /// <summary>
        /// On OK, either resets to defaults or loads the stored preferred options for this report
        /// type, then refreshes the view. Cancel changes nothing.
        /// </summary>
        public DialogResult LaunchSavedSettingsDialog()
        {
            DialogResult result;
            using (UseReportSettingsDialog dialog = new UseReportSettingsDialog())
            {
                dialog.StartPosition = FormStartPosition.CenterParent;
                result = dialog.ShowDialog(FTMApplicationContext.Instance.MainForm);

                if (result == DialogResult.OK)
                {
                    if (dialog.UseDefaultSettings)
                    {
                        _reportOptions.Reset();
                    }
                    else
                    {
                        BaseReportOptions tempReportOptions = ReportUtils.RetrievePreferredOptionsForReportType(_reportOptions.ChartReportType, _dbManager);
                        _reportOptions.Set(tempReportOptions);
                    }

                    View.UpdateUI(_reportOptions);
                }
            }

            return result;
        }

        /// <summary>
        /// The title is derived from the root person, so RootPerson should already be set.
        /// </summary>
        public void ResetReportTitle()
        {
            string reportTitle = _reportOptions.GenerateReportTitle(_reportOptions.RootPerson);
            _reportOptions.ReportTitle = reportTitle;
        }
    }
}
