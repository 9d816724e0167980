/*
 * Keeps the media item report's options in step with the user and the data. The constructor loads
 * the preferred options and attaches a MediaItemReportWrapper. SelectedMedia is then set by the
 * media picker, saved reports, person selection, and the refresh and media add or delete events.
 * The view's check boxes and image list write through ShowNotes, ShowLinks and ImageSize. After an
 * event changes the options, the view is refreshed with UpdateUI, and the report is regenerated
 * only while the WorkItem is active.
 */
using System;
using FTM.Shared;
using FTM.UI.Common;
using FTM.UI.Common.Services;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Constants;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared.Interfaces;
using FTM.Workspace.Publish.Reports.FamilyGroup;
using Microsoft.Practices.SmartClient.Library;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using FTM.Workspace.Publish.Reports.MediaItem;

namespace FTM.UI.PublishModule
{
    public class PublishDetailsEditMediaItemReportViewPresenter : TypedPublishDetailsEditReportViewPresenter<MediaItemReportOptions>
    {
        public PublishDetailsEditMediaItemReportViewPresenter([ServiceDependency] IDataService dbManager)
            : base(dbManager)
        {
            // The preferred options for the media item type are cast to MediaItemReportOptions, so
            // a different options type throws here.
            ReportOptions = (MediaItemReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.MediaItemChartType, dbManager);
            ReportOptions.IDataService = _dbManager;
            this.SetReportObject(new MediaItemReportWrapper());
        }

      /// <summary>
        /// Open the Media window to allow the user to select a media item.
        /// </summary>
        internal IMedia FindMedia()
        {
            // Starts from the current selection, which is returned unchanged if the picker leaves
            // no usable result.
            IMedia mo = ReportOptions.SelectedMedia;

            using (new VolatileState(this.WorkItem.State))
            {
                // The find command is enabled before it runs; its choice comes back through
                // WorkItem.State under SelectedMedia.
                WorkItem.Commands["MediaFindMedia"].Status = CommandStatus.Enabled;
                WorkItem.Commands["MediaFindMedia"].Execute();
                if (WorkItem.State["SelectedMedia"] != null)
                {
                    var lmo = WorkItem.State["SelectedMedia"] as System.Collections.Generic.IList<IMedia>;
                    if (lmo != null && lmo.Count > 0)
                    {
                        // Only the first picked item is used, reloaded by ID from the data
                        // service; e.g. two picked items still select just the first.
                        mo = _dbManager.Media.Get(lmo[0].ID);
                    }
                    // Reached whenever the state entry is set, so an empty or non-list entry
                    // reassigns the previous selection.
                    ReportOptions.SelectedMedia = mo;
                }
            }
            return mo;
        }

        public override void LoadSavedReport(string xml)
        {
            base.LoadSavedReport(xml);
            MediaItemReportOptions options = ReportOptions;
            if (options != null)    // this should never be null
            {
                // After the base has loaded the options, the media object is looked up again from
                // SelectedMediaId.
                options.SelectedMedia = _dbManager.Media.Get(options.SelectedMediaId);
            }
        }

        public override void OnViewReady()
        {
            base.OnViewReady();

            // A saved report keeps its own media choice; otherwise the default media of
            // SelectedPerson is chosen.
            if (ReportOptions.RootPerson != null && !_loadedFromSavedReport)
            {
                ReportOptions.SelectedMedia = RetrieveDefaultMediaForSelectedPerson(SelectedPerson);
            }
        }

        public override void OnPersonSelected(object sender, EventArgs<Tuple<IPerson, bool>> e)
        {
            // The root person changes when a person is selected and there is no root person yet or their IDs differ.
            if (e.Data.Item1 != null && (ReportOptions.RootPerson == null ||
                e.Data.Item1.ID != ReportOptions.RootPerson.ID))
            {
                ReportOptions.RootPerson = e.Data.Item1;
            }
            // Runs on every selection, including a null or unchanged person, so any manual media
            // choice is replaced by the root person's default before the base handler runs.
            ReportOptions.SelectedMedia = RetrieveDefaultMediaForSelectedPerson(ReportOptions.RootPerson);
            base.OnPersonSelected(sender, e);
        }

        public IMedia RetrieveDefaultMediaForSelectedPerson(IPerson person)
        {
            return ReportUtils.RetrieveDefaultMediaForSelectedPerson(person, _dbManager);
        }

        [EventSubscription("GlobalRefresh", ThreadOption.UserInterface)]
        public void OnGlobalRefresh(object sender, EventArgs e)
        {
            var reportOptions = ReportOptions;
            if (reportOptions != null)
            {
                // Verify that the current media item is still valid, otherwise fall back to the default one
                if (reportOptions.SelectedMedia == null || !reportOptions.SelectedMedia.IsValid)
                {
                    // Media that is missing or no longer valid falls back to the selected person's
                    // default; UpdateUI runs afterwards either way.
                    reportOptions.SelectedMedia = RetrieveDefaultMediaForSelectedPerson(SelectedPerson);
                }
            }

            // Update the UI with the (possibly new) Report Options
            View.UpdateUI(reportOptions);
            // Regeneration is skipped for an inactive work item, though the UI is still updated.
            if (WorkItem.Status == WorkItemStatus.Active)
            {
                View.GenerateReport(ReportGenerationType.Complete);
            }
        }

        #region Event Subsribers for Media
        /// <summary>
        /// Handles the MediaAdded and MediaLinkAdded events.
        /// </summary>
        [EventSubscription("MediaAdded", ThreadOption.UserInterface)]
        [EventSubscription("MediaLinkAdded", ThreadOption.UserInterface)]
        public void OnMediaLinkAdded(object sender, MediaEventArgs args)
        {
            // make sure all the conditions are met!
            if (args.Container is IPerson && ReportOptions.RootPerson != null &&
                (args.Container as IPerson).ID == ReportOptions.RootPerson.ID && ReportOptions.SelectedMedia == null && args.Media.Count > 0)
            {
                // Only fills an empty selection, and only for media attached to the current root
                // person; the first item of the event is taken.
                ReportOptions.SelectedMedia = args.Media[0];
                View.UpdateUI(ReportOptions);

                if (WorkItem.Status == WorkItemStatus.Active)
                {
                    View.GenerateReport(ReportGenerationType.Complete);
                }
            }
        }

        /// <summary>
        /// Handles the MediaDeleted and MediaLinkDeleted events.
        /// </summary>
        [EventSubscription("MediaDeleted", ThreadOption.UserInterface)]
        [EventSubscription("MediaLinkDeleted", ThreadOption.UserInterface)]
        public void OnMediaLinkDeleted(object sender, MediaEventArgs args)
        {
            // Only the first picture in the event is compared; if none is a picture, picture?.ID
            // is null and the selection is kept.
            IMedia picture = args.Media.FirstOrDefault(a => a.FileType == FileTypeEnum.Picture);

            if (ReportOptions.SelectedMedia != null && picture?.ID == ReportOptions.SelectedMedia.ID)
            {
                // Clears the selection rather than choosing a default.
                ReportOptions.SelectedMedia = null;
                View.UpdateUI(ReportOptions);

                if (WorkItem.Status == WorkItemStatus.Active)
                {
                    View.GenerateReport(ReportGenerationType.Complete);
                }
            }
        }
        #endregion

        internal void ShowNotes(bool isChecked)
        {
            // These setters only store the value; the view regenerates the report after calling
            // them.
            ReportOptions.ShowNotes = isChecked;
        }

        internal void ShowLinks(bool isChecked)
        {
            ReportOptions.ShowLinks = isChecked;
        }

        internal void ImageSize(int imageSize)
        {
            ReportOptions.ImageSize = imageSize;
        }
    }
}
