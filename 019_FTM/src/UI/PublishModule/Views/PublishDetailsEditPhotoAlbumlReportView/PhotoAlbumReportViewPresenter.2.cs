/*
 * Lets the user edit options for the photo album report. The constructor builds the options,
 * document and report. Report-specific setup has the document generate its data, then passes the
 * media list and a relationship flag to the report before the base setup runs. The ReportType
 * property stores the chosen type and picks the selected relationship. It reads the
 * "SelectedPersonInfo" value from the root work item's state, then rebuilds the title and
 * refreshes the view. Person selection also recomputes that relationship, and three sub-selection
 * events are passed to the base handler.
 */
using System;
using DevExpress.XtraReports.UI;
using FTM.Shared;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Common;
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Reports;
using FTM.Charting.Shared.Models;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI.EventBroker;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditPhotoAlbumlReportView
{
    public sealed class PhotoAlbumReportViewPresenter : BasePublishDetailsEditReportViewPresenter
    {
        #region Constructor/Destructor
        public PhotoAlbumReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            _reportOptions = ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.PhotoAlbum, dbManager);

            // create the report
            _reportDoc = new PhotoAlbumReportDocument(_reportOptions, _dbManager);

            // create the report.
            _report = new PhotoAlbumReport();
        }
        #endregion Constructor/Destructor

        public override void InitReport()
        {
            _report = new PhotoAlbumReport();
        }

        public override void SetupReportSpecificSettings()
        {
            // Because of the `as` casts and null checks, data generation and report filling are
            // skipped if either object has another type, but the base setup still runs.
            PhotoAlbumReportDocument doc = _reportDoc as PhotoAlbumReportDocument;
            if (doc != null)
            {
                // The data must be generated first, because MediaList is read from the document
                // right after.
                doc.GenerateData();
                PhotoAlbumReport report = _report as PhotoAlbumReport;
                if (report != null)
                {
                    report.MediaList = doc.MediaList;
                    // Relationship information is shown for any report type whose integer value is
                    // not 0.
                    report.ShowRelationshipInformation = (int)((PhotoAlbumReportOptions)_reportOptions).ReportType != 0;
                }
            }
            base.SetupReportSpecificSettings();
        }

        #region Properties

        /// <summary>
        /// Exposes the enum as an int for the view; the getter casts the stored enum back.
        /// </summary>
        public int ReportType
        {
            get
            {
                return (int)((FTM.UI.PublishModule.Models.ReportOptions.PhotoAlbumReportOptions)_reportOptions).ReportType;
            }

            set
            {
                var options = (PhotoAlbumReportOptions)_reportOptions;
                // Casting an int to an enum does not check the value, so a number that matches no
                // defined type is still stored.
                options.ReportType = (PhotoAlbumReportType)value;
                // Only Relationship and Combined need a relationship; every other type resets it
                // to None.
                if (options.ReportType == PhotoAlbumReportType.Relationship ||
                    options.ReportType == PhotoAlbumReportType.Combined)
                {
                    FamilyInfo info = (FamilyInfo)WorkItem.RootWorkItem.State["SelectedPersonInfo"];
                    if (info != null)
                    {
                        // The selected union wins. Without one, the focus person's preferred
                        // relationship is used. If that is null too, the value becomes None.
                        if (info.Union != null)
                        {
                            options.SelectedRelationshipId = (int)info.Union.ID;
                        }
                        else
                        {
                            IRelationship rel = info.FocusPerson.GetPreferredRelationship();
                            options.SelectedRelationshipId = (rel != null ? (int)rel.ID : (int)RelationshipID.None);
                        }
                    }
                    else
                    {
                        options.SelectedRelationshipId = (int)RelationshipID.None;
                    }
                }
                else
                {
                    options.SelectedRelationshipId = (int)RelationshipID.None;
                }
                // The title is rebuilt after the type and relationship are set, so it comes from
                // the final values.
                this._reportOptions.ReportTitle = this._reportOptions.GenerateReportTitle(this._reportOptions.RootPerson);

                View.UpdateUI(this._reportOptions);
            }
        }
        #endregion

        #region InterfaceHandlers

        /// <summary>
        /// Casting the decimal to int drops the fraction toward zero, so 3.7 becomes 3.
        /// </summary>
        public void PhotosPerRowChanged(decimal value)
        {
            ((PhotoAlbumReportOptions)_reportOptions).PhotosPerRow = (int)value;
        }

        public void UsePersonPhotosChanged(bool isChecked)
        {
            ((PhotoAlbumReportOptions)_reportOptions).UsePersonPhotos = isChecked;
        }

        public void IncludeMediaDescriptionChanged(bool isChecked)
        {
            ((PhotoAlbumReportOptions)_reportOptions).IncludeMediaDescription = isChecked;
        }

        public void IncludePrivateMediaChanged(bool isChecked)
        {
            ((PhotoAlbumReportOptions)_reportOptions).IncludePrivateMedia = isChecked;
        }

        public void IncludeMediaDateChanged(bool isChecked)
        {
            ((PhotoAlbumReportOptions)_reportOptions).IncludeMediaDate = isChecked;
        }
        #endregion

        #region SubscribedEvents
        /// <summary>
        /// Unlike the ReportType setter, this recomputes the relationship for every report type.
        /// </summary>
        public override void OnPersonSelected(object sender, EventArgs<Tuple<IPerson, bool>> e)
        {
            PhotoAlbumReportOptions reportOptions = (PhotoAlbumReportOptions)_reportOptions;
            FamilyInfo info = (FamilyInfo)WorkItem.RootWorkItem.State["SelectedPersonInfo"];
            IRelationship rel = null;
            if (info != null)
            {
                // `??` takes the union when there is one, and otherwise the focus person's
                // preferred relationship.
                rel = info.Union ?? info.FocusPerson.GetPreferredRelationship();
            }
            else
            {
                // If no family info is in state, the data service's current person supplies the
                // relationship. If that person is missing too, the value becomes None.
                IPerson person = _dbManager.People.Get(_dbManager.CurrentPerson);
                if (person != null)
                {
                    rel = person.GetPreferredRelationship();
                }
            }
            reportOptions.SelectedRelationshipId = (rel != null ? (int)rel.ID : (int)RelationshipID.None);
            base.OnPersonSelected(sender, e);
        }

        [EventSubscription("PersonSubSelected", ThreadOption.UserInterface)]
        [EventSubscription("SelectedPersonInfo", ThreadOption.UserInterface)]
        [EventSubscription("SubSelectedPersonInfo", ThreadOption.UserInterface)]
        public void OnSelectedPersonInfo(object sender, EventArgs<FamilyInfo> e)
        {
            // These three events go straight to the base sub-selection handler; the selected
            // relationship is not recomputed here.
            base.OnPersonSubSelected(sender, e);
        }
        #endregion
    }
}
