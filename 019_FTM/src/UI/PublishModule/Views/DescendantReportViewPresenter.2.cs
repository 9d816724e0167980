using cw = System.Diagnostics.Debug;
using System.Drawing;
using TaldaTor.Shared.Diagnostics;
using System.Windows.Forms;

using FTM.Charting.Shared.Constants;
using FTM.UI.PublishModule.Models.ReportOptions;

using WF = FTM.UI.PublishModule.FormsProxy.WindowsForms;

using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Utilities;
using FTM.Shared;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Reports;
using FTM.Charting.Shared.Models;
using NT = FTM.Charting.Shared.Configuration.PersonOptionsConstants;
using RO = FTM.UI.PublishModule.Models.ReportOptions;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// Presenter that generates Descendant Reports
    /// </summary>
    public sealed class DescendantReportViewPresenter : GenealogyReportViewPresenter
    {
        #region Constructors

        /// <summary>
        /// Initialize a new descendant report presenter.
        /// </summary>
        /// <param name="dbManager">A reference to the calling dbManager</param>
        public DescendantReportViewPresenter( IDataService dbManager )
            : base( dbManager )
        {
            // The constructor builds a report up front; InitReport replaces it later with a fresh
            // one, so nothing should hold on to this instance.
            _report = new DescendantReport();

            // Options start from the stored preferences for the descendant report type, so every
            // property below edits those preferences rather than defaults.
            _reportOptions = ReportUtils.RetrievePreferredOptionsForReportType( ChartReportType.DescendantReport,
                                                                                dbManager );

            // The report document is built on the same options object the setters change, so edits
            // made after construction still reach it.
            _reportDoc = new BaseReportDocument( _reportOptions, dbManager );
        }

        #endregion Constructors


        /// <summary>
        /// Discards the previous report so that each run starts from an empty DescendantReport.
        /// </summary>
        public override void InitReport()
        {
            _report = new DescendantReport();
        }


        #region Properties for Descendant Report UI.

        /// <summary>
        /// Ancestor generation lower bound. This value is the same for all
        /// selections.
        /// </summary>
        public int AncestorGenerations
        {
            // The cast assumes _reportOptions is DescendantReportOptions, as the constructor sets
            // it; other option types would throw InvalidCastException here.
            get { return (int) ((DescendantReportOptions)_reportOptions).AncestorGenerationType; }
            // The int is cast straight to the enum without a range check, so a value outside
            // AncestorGenerationType is stored as it is.
            set { ((DescendantReportOptions)_reportOptions).AncestorGenerationType = ( AncestorGenerationType )value; }
        }

        /// <summary>
        /// Sets the descendant numbering system.
        /// </summary>
        public int NumberingSystem
        {
            // The UI works with the numeric enum value, such as a combo box index, so the enum
            // order has to match the list shown.
            get { return (int) ((DescendantReportOptions)_reportOptions).NumberingSystem; }
            set { ((DescendantReportOptions)_reportOptions).NumberingSystem = ( DescendantNumberingSystem )value; }
        }

        #endregion Properties for Descendant Report UI.

        public override void SetupReportSpecificSettings()
        {
            base.SetupReportSpecificSettings();

            // InitReport may leave _report as some other type; in that case only the base settings
            // apply and no data is generated.
            DescendantReport report = _report as DescendantReport;
            if ( report == null )
            {
                return;
            }

            // The numbering system is copied to the report before the data is built, so the report
            // and its data use the same scheme.
            report.NumberingSystem = ((DescendantReportOptions)_reportOptions).NumberingSystem;
            // A new data provider is made on every call, so the data source reflects the options
            // as they are now, not a cached earlier set.
            DescendantReportDataProvider dataProvider = new DescendantReportDataProvider((DescendantReportOptions)_reportOptions, _dbManager);
            dataProvider.GenerateData();
            report.ReportDataSource = dataProvider.DataSource;
        }

        #region Interface methods for Descendant Report UI.

        /// <summary>
        /// Notification for processing include photo being changed
        /// </summary>
        /// <param name="isChecked">Is the checkbox checked</param>
        internal void IncludePhotoChanged( bool isChecked )
        {
            ((DescendantReportOptions)_reportOptions).IncludePhoto = isChecked;
        }

        /// <summary>
        /// Notification for processing silhouette option checkbox being changed.
        /// </summary>
        /// <param name="isChecked">Is the checkbox checked</param>
        internal void UseSilhouetteChanged( bool isChecked )
        {
            ((DescendantReportOptions)_reportOptions).UsePhotoSilhouette = isChecked;
        }

        /// <summary>
        /// Notification that the combo box selection was changed.
        /// </summary>
        /// <remarks>Just update the value in the report options with the new selection</remarks>
        /// <param name="selectedIndex">The selected index in the combo box</param>
        internal void PhotoSizeChanged( int selectedIndex )
        {
            // The index is mapped to a width, and the photo is kept square, for example Size(w,
            // w).
            int width = ReportUtils.GetThumbnailWidthFromIndex( selectedIndex );
            ((DescendantReportOptions)_reportOptions).PhotoSize = new Size( width, width );
        }

        /// <summary>
        /// Notification that the combo box selection was changed.
        /// </summary>
        /// <remarks>Just update the value in the report options with the new selection</remarks>
        /// <param name="selectedIndex">The selected index in the combo box</param>
        internal void PhotoLocationChanged( int selectedIndex )
        {
            // Index 0 means Left and every other index, negative ones included, means Inline.
            ImagePosition location = ( selectedIndex == 0 ) ? ImagePosition.Left : ImagePosition.Inline;
            ((DescendantReportOptions)_reportOptions).PhotoPosition = location;
        }

        /// <summary>
        /// Notification for processing child include photo being changed
        /// </summary>
        /// <param name="isChecked">Is the checkbox checked</param>
        internal void IncludeChildPhotoChanged( bool isChecked )
        {
            ((DescendantReportOptions)_reportOptions).IncludeChildPhoto = isChecked;
        }

        /// <summary>
        /// Notification for processing child use silhouette being changed
        /// </summary>
        /// <param name="isChecked">Is the checkbox checked</param>
        internal void UseChildSilhouetteChanged( bool isChecked )
        {
            ((DescendantReportOptions)_reportOptions).UseChildPhotoSilhouette = isChecked;
        }

        /// <summary>
        /// Notification for processing child photo size combo box selection
        /// </summary>
        /// <param name="selectedIndex">The selected index</param>
        internal void ChildPhotoSizeChanged( int selectedIndex )
        {
            // The same index-to-width mapping and square size as the main photo, applied to child
            // photos.
            int width = ReportUtils.GetThumbnailWidthFromIndex( selectedIndex );
            ((DescendantReportOptions)_reportOptions).ChildPhotoSize = new Size( width, width );
        }

        /// <summary>
        /// Notification for processing child photo location combo box selection
        /// </summary>
        /// <param name="selectedIndex">The selected index</param>
        internal void ChildPhotoLocationChanged( int selectedIndex )
        {
            // As with the main photo, only index 0 gives Left; any other index gives Inline.
            ImagePosition location = ( selectedIndex == 0 ) ? ImagePosition.Left : ImagePosition.Inline;
            ((DescendantReportOptions)_reportOptions).ChildPhotoPosition = location;
        }

        /// <summary>
        /// Notification for processing show generation divider line being changed
        /// </summary>
        /// <param name="isChecked">Is the checkbox checked</param>
        internal void ShowGenerationDividerLineChanged( bool isChecked )
        {
            ((DescendantReportOptions)_reportOptions).ShowGenerationDividerLine = isChecked;
        }

        #endregion Interface methods for Descendant Report UI.
    }
}
