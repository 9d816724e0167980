/*
 * Photo album report presenter that loads the preferred photo album options, registers a
 * MediaAlbumReportWrapper, and edits those options from UI handlers. Changing ReportType picks the
 * relationship the album covers from the family info the root work item's state keeps under
 * SelectedPersonInfo, then regenerates the title and refreshes the view. Person selection resolves
 * a relationship in a similar way before the base handler runs. Three sub-selection topics all go
 * to the base sub-selection handler.
 */
using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using FTM.UI.PublishModule.Views.PublishDetailsEditPhotoAlbumlReportView;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using TaldaTor.Shared;
using FTM.Data;
using FTM.UI.PublishModule.Properties;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Models;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.ReportsWPF;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditPhotoAlbumlReportView
{
    public sealed class PhotoAlbumReportViewPresenter : TypedPublishDetailsEditReportViewPresenter<PhotoAlbumReportOptions>
    {
        #region Constructor

        public PhotoAlbumReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            ReportOptions = (PhotoAlbumReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.ReportsPhotoAlbum, dbManager as IDataService);

            SetReportObject(new MediaAlbumReportWrapper());
        }

        #endregion

        #region Report Type

        public int ReportType
        {
            get { return (int)ReportOptions.ReportType; }
            set
            {
                // The int from the UI is cast straight to PhotoAlbumReportType. A relationship is
                // kept only for Relationship and Combined; every other type resets it to
                // RelationshipID.None.
                ReportOptions.ReportType = (PhotoAlbumReportType)value;
                if (ReportOptions.ReportType == PhotoAlbumReportType.Relationship ||
                    ReportOptions.ReportType == PhotoAlbumReportType.Combined)
                {
                    FamilyInfo info = (FamilyInfo)WorkItem.RootWorkItem.State["SelectedPersonInfo"];
                    if (info != null)
                    {
                        // Prefers the selected union, then the focus person's preferred
                        // relationship, then None. Example: no union and no preferred relationship
                        // gives (int)RelationshipID.None.
                        ReportOptions.SelectedRelationshipId = (int)(info.Union != null ? info.Union.ID : (info.FocusPerson.GetPreferredRelationship()?.ID ?? RelationshipID.None));
                    }
                    else
                    {
                        ReportOptions.SelectedRelationshipId = (int)RelationshipID.None;
                    }
                }
                else
                {
                    ReportOptions.SelectedRelationshipId = (int)RelationshipID.None;
                }
                // The title is rebuilt from the root person after the type and relationship
                // change, and the view is then updated with the final options.
                ReportOptions.ReportTitle = ReportOptions.GenerateReportTitle(ReportOptions.RootPerson);
                View.UpdateUI(ReportOptions);
            }
        }

        public void PhotosPerRowChanged(decimal value)
        {
            // decimal.ToInt32 truncates toward zero, so 3.7 becomes 3, and it throws
            // OverflowException outside the int range.
            ReportOptions.PhotosPerRow = decimal.ToInt32(value);
        }

        public void UsePersonPhotosChanged(bool isChecked)
        {
            ReportOptions.UsePersonPhotos = isChecked;
        }

        public void IncludeMediaDescriptionChanged(bool isChecked)
        {
            ReportOptions.IncludeMediaDescription = isChecked;
        }

        public void IncludePrivateMediaChanged(bool isChecked)
        {
            ReportOptions.IncludePrivateMedia = isChecked;
        }

        public void IncludeMediaDateChanged(bool isChecked)
        {
            ReportOptions.IncludeMediaDate = isChecked;
        }
        #endregion

        #region Event Handling

        public override void OnPersonSelected(object sender, EventArgs<Tuple<IPerson, bool>> e)
        {
            PhotoAlbumReportOptions options = ReportOptions;

            // Unlike the ReportType setter, this picks a relationship whatever the report type.
            // With no family info it falls back to the data service's current person, and to None
            // if that person is missing or has no preferred relationship.
            FamilyInfo info = (FamilyInfo)WorkItem.RootWorkItem.State["SelectedPersonInfo"];
            IRelationship r = null;
            if (info != null)
            {
                r = info.Union ?? info.FocusPerson.GetPreferredRelationship();
            }
            else
            {
                IPerson p = _dbManager.People.Get(_dbManager.CurrentPerson);
                if (p != null)
                {
                    r = p.GetPreferredRelationship();
                }
            }
            options.SelectedRelationshipId = (int)(r != null ? r.ID : RelationshipID.None);

            base.OnPersonSelected(sender, e);
        }

        /// <summary>
        /// One handler serves three topics, all delivered on the UI thread and forwarded to the
        /// base sub-selection handler.
        /// </summary>
        [EventSubscription("PersonSubSelected", ThreadOption.UserInterface)]
        [EventSubscription("SelectedPersonInfo", ThreadOption.UserInterface)]
        [EventSubscription("SubSelectedPersonInfo", ThreadOption.UserInterface)]
        public void OnSelectedPersonInfo(object sender, EventArgs<FamilyInfo> e)
        {
            base.OnPersonSubSelected(sender, e);
        }

        #endregion
    }

}
