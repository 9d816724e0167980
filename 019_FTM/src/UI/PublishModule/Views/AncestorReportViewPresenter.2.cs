using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Entities;

using FTM.UI.PublishModule.Commands;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Models.ChartDrawObjects;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Models.SourceComposition;
using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Utilities.Graphics;
using FTM.UI.PublishModule.Utilities.Sorting;

using FTM.UI.PublishModule.Utilities;
using FTM.Charting.Shared.Models;
using FTM.UI.Common;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// Handles publication of Ancestor Charts.
    /// </summary>
    public sealed class AncestorReportViewPresenter : GenealogyReportViewPresenter
    {
        /// <summary>
        /// Created in SetupReportSpecificSettings, so it is null until the first setup;
        /// CancelReportGeneration relies on that null check.
        /// </summary>
        private AncestorReportDataProvider _dataProvider;

        /// <summary>
        /// Forwards to the data provider; before setup, reads return false and writes are dropped,
        /// so a cancel requested before setup has no effect.
        /// </summary>
        public override bool CancelReportGeneration
        {
            get
            {
                if (_dataProvider != null)
                {
                    return _dataProvider.CancelReportGeneration;
                }
                return false;
            }
            set
            {
                if (_dataProvider != null)
                {
                    _dataProvider.CancelReportGeneration = value;
                }
            }
        }

        public AncestorReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            _report = new AncestorReport();
            // Options are loaded once per presenter, so option changes persist across InitReport
            // calls, which only replace the report object.
            _reportOptions = ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.AncestorCharts, dbManager);
            // The document is built from the same options instance that the option-change methods
            // below edit.
            _reportDoc = new BaseReportDocument(_reportOptions, dbManager);
        }

        public override void InitReport()
        {
            _report = new AncestorReport();
        }


        #region Specific publish-type setup

        /// <summary>
        /// Setup anything that must be done before we start generating report data, but after 
        /// everything else is setup and general data has been generated.
        /// </summary>
        public override void SetupReportSpecificSettings()
        {
            // Base setup runs first, as the data generation below assumes general data is already
            // prepared.
            base.SetupReportSpecificSettings();

            // set the options
            _dataProvider = new AncestorReportDataProvider((AncestorReportOptions)_reportOptions, _dbManager);
            // A new provider is built on every setup, so it reads the options as they stand now;
            // GenerateData must finish before DataSource is read below.
            _dataProvider.GenerateData();

            AncestorReport report = (AncestorReport)_report;

            // Divider lines are copied onto the report here, so later changes to the option reach
            // the report only at the next setup.
            report.ShowGenerationDividerLines = ((AncestorReportOptions)_reportOptions).ShowGenerationDividerLine;

            // set the data source
            report.ReportDataSource = _dataProvider.DataSource;
        }

        #endregion

        #region ReportOptions changes

        /// <summary>
        /// Change the ExcludeChildren option.
        /// </summary>
        /// <param name="isChecked"></param>
        public void ExcludeChildrenChanged(bool isChecked)
        {
            ((AncestorReportOptions)_reportOptions).ExcludeChildren = isChecked;
        }

        /// <summary>
        /// Change the IncludePhoto option.
        /// </summary>
        /// <param name="isChecked"></param>
        internal void IncludePhotoChanged(bool isChecked)
        {
            ((AncestorReportOptions)_reportOptions).IncludePhoto = isChecked;
        }

        /// <summary>
        /// Change the UseSilhouette option.
        /// </summary>
        /// <param name="isChecked"></param>
        internal void UseSilhouetteChanged(bool isChecked)
        {
            ((AncestorReportOptions)_reportOptions).UsePhotoSilhouette = isChecked;
        }

        /// <summary>
        /// Change the PhotoSize option.
        /// </summary>
        /// <param name="selectedIndex"></param>
        internal void PhotoSizeChanged(int selectedIndex)
        {
            // The width is reused as the height, so photos are always square, e.g. a width of 80
            // gives an 80x80 size.
            int imageWidth = ReportUtils.GetThumbnailWidthFromIndex(selectedIndex);

            ((AncestorReportOptions)_reportOptions).PhotoSize = new System.Drawing.Size(imageWidth, imageWidth);
        }

        /// <summary>
        /// Change the PhotoLocation option.
        /// </summary>
        /// <param name="selectedIndex"></param>
        internal void PhotoLocationChanged(int selectedIndex)
        {
            // Only index 0 maps to Right; every other index, including -1 when nothing is
            // selected, falls back to Left.
            ImagePosition photoLocation = ImagePosition.Left;

            if (selectedIndex == 0) photoLocation = ImagePosition.Right;

            ((AncestorReportOptions)_reportOptions).PhotoPosition = photoLocation;
        }

        /// <summary>
        /// Change the IncludeChildrenPhoto option.
        /// </summary>
        /// <param name="isChecked"></param>
        internal void IncludeChildPhotoChanged(bool isChecked)
        {
            ((AncestorReportOptions)_reportOptions).IncludeChildPhoto = isChecked;
        }

        /// <summary>
        /// Change the ChildUseSilhouette option.
        /// </summary>
        /// <param name="isChecked"></param>
        internal void UseChildSilhouetteChanged(bool isChecked)
        {
            ((AncestorReportOptions)_reportOptions).UseChildPhotoSilhouette = isChecked;
        }

        /// <summary>
        /// Change the ChildPhotoSize option.
        /// </summary>
        /// <param name="selectedIndex"></param>
        internal void ChildPhotoSizeChanged(int selectedIndex)
        {
            // The width doubles as the height, so child photos are square like the main photo.
            int imageWidth = ReportUtils.GetThumbnailWidthFromIndex(selectedIndex);

            ((AncestorReportOptions)_reportOptions).ChildPhotoSize = new System.Drawing.Size(imageWidth, imageWidth);
        }

        /// <summary>
        /// Change the ChildPhotoLocation option.
        /// </summary>
        /// <param name="selectedIndex"></param>
        internal void ChildPhotoLocationChanged(int selectedIndex)
        {
            // Same mapping as the main photo: index 0 is Right, any other index is Left.
            ImagePosition photoLocation = ImagePosition.Left;

            if (selectedIndex == 0) photoLocation = ImagePosition.Right;

            ((AncestorReportOptions)_reportOptions).ChildPhotoPosition = photoLocation;
        }

        /// <summary>
        /// Change the ShowGenerationDividerLine option.
        /// </summary>
        /// <param name="isChecked"></param>
        internal void ShowGenerationDividerLineChanged(bool isChecked)
        {
            ((AncestorReportOptions)_reportOptions).ShowGenerationDividerLine = isChecked;
        }

        #endregion
    }
}
