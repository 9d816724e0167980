/*
 * Presenter for the descendant report options view. It starts from the preferred saved options for
 * the descendant report type, attaches a DescendantReportWrapper as the report object, and turns
 * each control change into a write on ReportOptions. Combo box indexes become enum values,
 * thumbnail sizes or image sides, and checkboxes map straight to booleans.
 */
using System.Drawing;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;
using FTM.Workspace.Publish.Reports.Descendants;

namespace FTM.UI.PublishModule.Views
{
    public sealed class DescendantReportViewPresenter : GenealogyReportViewPresenter<DescendantReportOptions>
    {
        public DescendantReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            // The cast expects the utility to return DescendantReportOptions for the Descendant
            // type; any other options type throws InvalidCastException here.
            ReportOptions = (DescendantReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(Charting.Shared.Models.ChartReportType.Descendant, dbManager);
            SetReportObject(new DescendantReportWrapper());
        }

        /// <summary>
        /// Exposes the enum to the view as an int. The setter casts any int without a range check,
        /// so the value must match an AncestorGenerationType member.
        /// </summary>
        public int AncestorGenerations
        {
            get { return (int) ReportOptions.AncestorGenerationType; }
            set { ReportOptions.AncestorGenerationType = (Charting.Shared.Models.AncestorGenerationType) value; }
        }

        public int NumberingSystem
        {
            get { return (int) ReportOptions.NumberingSystem; }
            set { ReportOptions.NumberingSystem = (Charting.Shared.Models.DescendantNumberingSystem) value; }
        }

        #region Methods

        internal void IncludePhotoChanged(bool isChecked)
        {
            ReportOptions.IncludePhoto = isChecked;
        }

        internal void UseSilhouetteChanged(bool isChecked)
        {
            ReportOptions.UsePhotoSilhouette = isChecked;
        }

        internal void PhotoSizeChanged(int selectedIndex)
        {
            int width = ReportUtils.GetThumbnailWidthFromIndex(selectedIndex);
            // Photos are square: an index whose thumbnail width is 100 gives a 100 by 100 size.
            ReportOptions.PhotoSize = new Size(width, width);            
        }

        internal void PhotoLocationChanged(int selectedIndex)
        {
            // Index 0 means right; every other index, including 1 or -1, means left.
            Charting.Shared.Models.ImagePosition position =
                (selectedIndex == 0) ? Charting.Shared.Models.ImagePosition.Right
                : Charting.Shared.Models.ImagePosition.Left;

            ReportOptions.PhotoPosition = position;
        }

        internal void IncludeChildPhotoChanged(bool isChecked)
        {
            ReportOptions.IncludeChildPhoto = isChecked;
        }

        internal void UseChildSilhouetteChanged(bool isChecked)
        {
            ReportOptions.UseChildPhotoSilhouette = isChecked;
        }

        internal void ChildPhotoSizeChanged(int selectedIndex)
        {
            int width = ReportUtils.GetThumbnailWidthFromIndex(selectedIndex);
            ReportOptions.ChildPhotoSize = new Size(width, width);
        }

        internal void ChildPhotoLocationChanged(int selectedIndex)
        {
            Charting.Shared.Models.ImagePosition position =
                (selectedIndex == 0) ? Charting.Shared.Models.ImagePosition.Right
                : Charting.Shared.Models.ImagePosition.Left;

            ReportOptions.ChildPhotoPosition = position;
        }

        internal void ShowGenerationDividerLineChanged(bool isChecked)
        {
            ReportOptions.ShowGenerationDividerLine = isChecked;
        }

        #endregion

    }
}
