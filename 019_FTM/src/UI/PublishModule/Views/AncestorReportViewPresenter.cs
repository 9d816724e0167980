using System.Drawing;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// Presenter that turns each options-panel change into a field on AncestorReportOptions, with
    /// one method per control.
    /// </summary>
    public sealed class AncestorReportViewPresenter : GenealogyReportViewPresenter<AncestorReportOptions>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AncestorReportViewPresenter"/> class.
        /// </summary>
        /// <param name="dbManager">The database manager.</param>
        public AncestorReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            // Starts from the stored preferred options for the ancestor report type. The cast
            // throws if that lookup returns a different options type.
            ReportOptions =
                (AncestorReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.Ancestor, dbManager);
            SetReportObject(new AncestorReportWrapper());
        }

        /// <summary>
        /// Called when [exclude children changed].
        /// </summary>
        /// <param name="isChecked">if set to <c>true</c> [is checked].</param>
        public void ExcludeChildrenChanged(bool isChecked)
        {
            ReportOptions.ExcludeChildren = isChecked;
        }

        /// <summary>
        /// Includes the photo changed.
        /// </summary>
        /// <param name="isChecked">if set to <c>true</c> [is checked].</param>
        internal void IncludePhotoChanged(bool isChecked)
        {
            ReportOptions.IncludePhoto = isChecked;
        }

        /// <summary>
        /// Uses the silhouette changed.
        /// </summary>
        /// <param name="isChecked">if set to <c>true</c> [is checked].</param>
        internal void UseSilhouetteChanged(bool isChecked)
        {
            ReportOptions.UsePhotoSilhouette = isChecked;
        }

        /// <summary>
        /// Photo size changed.
        /// </summary>
        /// <param name="selectedIndex">Index of the selected.</param>
        internal void PhotoSizeChanged(int selectedIndex)
        {
            var thumbWidth = ReportUtils.GetThumbnailWidthFromIndex(selectedIndex);
            // Photos are square: a thumbnail width of 100 gives a 100 by 100 size.
            ReportOptions.PhotoSize = new Size(thumbWidth, thumbWidth);
        }

        internal void PhotoLocationChanged(int selectedIndex)
        {
            // Only index 0 selects Right. Every other index, including an out-of-range one, falls
            // back to Left.
            ImagePosition imagePosition =
                 selectedIndex == 0 ? ImagePosition.Right : ImagePosition.Left;
            ReportOptions.PhotoPosition = imagePosition;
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
            var thumbWidth = ReportUtils.GetThumbnailWidthFromIndex(selectedIndex);
            // Child photos use the same square sizing as the main photo.
            ReportOptions.ChildPhotoSize = new Size(thumbWidth, thumbWidth);
        }

        internal void ChildPhotoLocationChanged(int selectedIndex)
        {
            // Same index mapping as the main photo: 0 is Right and anything else is Left.
            ImagePosition imagePosition =
                selectedIndex == 0 ? ImagePosition.Right : ImagePosition.Left;
            ReportOptions.ChildPhotoPosition = imagePosition;
        }

        internal void ShowGenerationDividerLineChanged(bool isChecked)
        {
            ReportOptions.ShowGenerationDividerLine = isChecked;
        }
    }
}
