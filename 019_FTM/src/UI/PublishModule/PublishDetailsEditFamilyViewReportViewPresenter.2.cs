/*
 * Drives the family view report's options pane: it loads the preferred options for this report
 * type, keeps the root person's spouse list and chosen relationship consistent, and stores each
 * control change in a FamilyViewReportOptions object. LoadSpouseList runs when the view is ready,
 * on a global refresh and after a saved report loads; in the first two cases the view is then
 * redrawn with UpdateUI. The Handle methods only record values, and SetupReportSpecificSettings
 * later copies three of them onto the report.
 */
using System;
using System.Linq;
using FTM.Charting.Shared.Models;
using FTM.Data;
using FTM.Shared;
using FTM.UI.Common;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule
{
    public class PublishDetailsEditFamilyViewReportViewPresenter : BasePublishDetailsEditReportViewPresenter, IPublishDetailsEditFamilyViewReportView
    {
        public PublishDetailsEditFamilyViewReportViewPresenter([ServiceDependency] IDataService dbManager) : base(dbManager)
        {
            // Options are fetched first because the report document is built from them; the data
            // service is attached only after both objects exist.
            _reportOptions = ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.FamilyViewReport, dbManager);
            _reportDoc = new FamilyViewReportDocument(_reportOptions, _dbManager);
            _report = new FamilyViewReport();

            _reportOptions.IDataService = _dbManager;
        }

        /// <summary>
        /// Delivered on the UI thread, so the view can be updated directly.
        /// </summary>
        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            PreferencesChanged(e.Data);
        }

        public virtual void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged settings)
        {
            View.PreferencesChanged(settings);
        }

        public void LoadSpouseList()
        {
            var thisPerson = _reportOptions.RootPerson;
            if (thisPerson != null)
            {
                var options = _reportOptions as FamilyViewReportOptions;
                if (options != null)
                {
                    // The list is rebuilt from the current root person on each call, so a changed
                    // root gets its own relationships.
                    options.RelationshipList = ((FtmPerson)thisPerson).GetSortedRelationships();
                    if (options.RelationshipList != null && 0 < options.RelationshipList.Count)
                    {
                        // A missing relationship or a None ID falls back to the first entry in the
                        // sorted list.
                        if (options.Relationship == null || options.RelationshipID == RelationshipID.None)
                        {
                            options.Relationship = options.RelationshipList[0];
                            options.RelationshipID = options.RelationshipList[0].ID;
                        }
                        else // ensure we have a valid relationship, given the list that we have
                        {
                            // Example: with a list holding IDs 5 and 9, a stored ID of 9 is kept,
                            // while a stored ID of 12 becomes the entry with ID 5. A matching ID
                            // leaves the current Relationship object as it is.
                            var matchingRelationships = options.RelationshipList.Where(relationship => relationship.ID == options.RelationshipID);
                            if (!matchingRelationships.Any())
                            {
                                // failed to get a match, use first relationship
                                options.Relationship = options.RelationshipList[0];
                                options.RelationshipID = options.RelationshipList[0].ID;
                            }
                        }
                    }
                    else
                    {
                        // A root with no relationships clears both fields, so no stale spouse
                        // survives a change of root.
                        options.Relationship = null;
                        options.RelationshipID = RelationshipID.None;
                    }
                }
            }
        }
        /// <summary>
        /// The new report starts with its own defaults; SetupReportSpecificSettings copies the
        /// chosen flags onto it.
        /// </summary>
        public override void InitReport()
        {
            _report = new FamilyViewReport();
        }

        public override void SetupReportSpecificSettings()
        {
            base.SetupReportSpecificSettings();
            // Both casts are checked, so a report or options object of another type keeps only the
            // base settings.
            var report = _report as FamilyViewReport;
            var options = _reportOptions as FamilyViewReportOptions;
            if (report != null && options != null)
            {
                report.IncludeThumbnails = options.IncludeThumbnails;
                report.AutoAdjustFonts = options.AutoAdjustFonts;
                report.ShowBlendedFamilies = options.ShowBlendedFamilies;
            }
        }

        public override void OnViewReady()
        {
            base.OnViewReady();

            // The spouse list is built before UpdateUI so the view shows the current list and
            // selection.
            LoadSpouseList();
            View.UpdateUI(_reportOptions);
        }

        public override void OnGlobalRefresh(object sender, EventArgs e)
        {
            base.OnGlobalRefresh(sender, e);

            LoadSpouseList();
            View.UpdateUI(_reportOptions);
        }

        public override void LoadSavedReport(string xml)
        {
            // The XML is parsed into a separate options object, and only the fields below are
            // copied into the live options.
            FamilyViewReportOptions reportOptions = new FamilyViewReportOptions();
            Models.PersistableReports.PersistableReport report =
                new Models.PersistableReports.PersistableReport(reportOptions);
            report.Set(xml);

            var options = _reportOptions as FamilyViewReportOptions;
            if (options != null)
            {
                // The root is looked up by its saved ID; a person no longer in the data yields
                // null.
                options.RootPerson = _dbManager.People.Get(report.RootPersonId);
                if (options.RootPerson == null)
                {
                    // couldn't find saved ID, so default to workstate
                    options.RootPerson = (IPerson)WorkItem.RootWorkItem.State["SelectedPerson"];
                }

                options.ReportTitle = reportOptions.ReportTitle;
                // The saved spouse is checked against the root's own list by LoadSpouseList at
                // the end, which keeps it only if its ID is in that list.
                options.Relationship = _dbManager.Relationships.Get(reportOptions.RelationshipID);
                options.RelationshipID = reportOptions.RelationshipID;
                options.ExtraChildren = reportOptions.ExtraChildren;
                options.IncludeThumbnails = reportOptions.IncludeThumbnails;
                options.AutoAdjustFonts = reportOptions.AutoAdjustFonts;
                options.ShowBlendedFamilies = reportOptions.ShowBlendedFamilies;
            }

            // Called before LoadSpouseList so the base restore sees the root person and spouse
            // already set, and the spouse is then checked against the root restored there.
            base.LoadSavedReport(xml);
            LoadSpouseList();
        }

        /// <summary>
        /// The decimal comes from the view and is truncated by the cast, so 2.7 becomes 2.
        /// </summary>
        public void HandleExtraChildrenChanged(decimal extraChildren)
        {
            ((FamilyViewReportOptions)_reportOptions).ExtraChildren = (int)extraChildren;
        }

        public void HandleSelectedSpouseChanged(int index)
        {
            var options = _reportOptions as FamilyViewReportOptions;
            if (options != null)
            {
                // The index is a position in the list built by LoadSpouseList, so the view's list
                // must keep the same order.
                options.Relationship = options.RelationshipList[index];
                options.RelationshipID = options.Relationship.ID;
            }
            View.UpdateUI(_reportOptions);
        }

        /// <summary>
        /// These handlers only update the options; the value reaches the report through
        /// SetupReportSpecificSettings.
        /// </summary>
        public void HandleIncludeThumbnailsChanged(bool isChecked)
        {
            ((FamilyViewReportOptions)_reportOptions).IncludeThumbnails = isChecked;
        }

        public void HandleAutoAdjustFontsChanged(bool isChecked)
        {
            ((FamilyViewReportOptions)_reportOptions).AutoAdjustFonts = isChecked;
        }

        public void HandleShowBlendedChanged(bool isChecked)
        {
            ((FamilyViewReportOptions)_reportOptions).ShowBlendedFamilies = isChecked;
        }

    }

}
