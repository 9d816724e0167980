using System.Linq;

using FTM.Charting.Shared.Models;
using FTM.UI.Common;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Models.PersistableReports;
using FTM.UI.PublishModule.Utilities;

using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;

using Microsoft.Practices.CompositeUI;
using FTM.UI.PublishModule;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using FTM.Data;
using TaldaTor.Shared;

namespace FTM.UI.PublishModule {

    /// <summary>
    /// Presenter for the family-view chart options. It keeps the chosen spouse relationship
    /// consistent with the current root person's relationships.
    /// </summary>
    public class PublishDetailsEditFamilyViewReportViewPresenter : FTM.UI.PublishModule.Views.TypedPublishDetailsEditReportViewPresenter< FTM.UI.PublishModule.Models.ReportOptions.FamilyViewReportOptions>, FTM.UI.PublishModule.IPublishDetailsEditFamilyViewReportView {

        public PublishDetailsEditFamilyViewReportViewPresenter([ServiceDependency] IDataService dbManager)

            : base(dbManager) {
            
            // the current chart report type. Wish this was inferrable...
            ReportOptions = (FamilyViewReportOptions) ReportUtils.RetrievePreferredOptionsForReportType( ChartReportType.FamilyView, dbManager);
            // Options come from the stored preferences for this chart type, so the data service is
            // attached here before any handler touches them.
            ReportOptions.IDataService = _dbManager;
            SetReportObject( new FamilyViewReportWrapper());

        }   // end constructor


        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<SettingsChanged> e) {

            PreferencesChanged(e.Data);

        }   // end OnProgramSettingsChanged

        public virtual void PreferencesChanged(SettingsChanged settings) {

            View.PreferencesChanged(settings);

        }   // end PreferencesChanged

        /// <summary>
        /// Rebuilds RelationshipList from the root person. The current choice is kept only if its
        /// ID is still in the list, otherwise the first entry is chosen. An empty or null list
        /// clears the choice to None. A null root leaves the options, including any old list,
        /// unchanged. The root must be an FtmPerson or the cast throws.
        /// </summary>
        public void LoadSpouseList() {

            var root = ReportOptions.RootPerson;
            
            if (root != null) {

                var fvro = ReportOptions;

                if ((fvro != null)) {

                    fvro.RelationshipList = ((FtmPerson)root).GetSortedRelationships();

                    if (fvro.RelationshipList != null && 0 < fvro.RelationshipList.Count()) {

                        if (fvro.Relationship == null || fvro.RelationshipID == RelationshipID.None) {

                            fvro.Relationship = fvro.RelationshipList[0];
                            fvro.RelationshipID = fvro.RelationshipList[0].ID;
                        }
                        else {

                            // A relationship restored from preferences or kept from a previous
                            // root may not belong to this root, so fall back to the first one.
                            if (!fvro.RelationshipList.Any(relationship => relationship.ID == fvro.RelationshipID)) {

                                fvro.Relationship = fvro.RelationshipList[0];
                                fvro.RelationshipID = fvro.RelationshipList[0].ID;

                            }
                        }
                    }
                    else {

                        fvro.Relationship = null;
                        fvro.RelationshipID = RelationshipID.None;

                    }
                }   // end if (fvro != null)
            } 
        }   // end LoadSpouseList

        

        public override void OnViewReady() {
            
            
            base.OnViewReady();

            // Runs before UpdateUI so the view never shows a spouse that is not in the list.
            LoadSpouseList();

            View.UpdateUI(ReportOptions);

        }   // end OnViewReady

        // called when the root person moves to a new person via the home and reset commands
        public override void OnGlobalRefresh(object sender, System.EventArgs e) {
            
            base.OnGlobalRefresh(sender, e);

            LoadSpouseList();

            View.UpdateUI(ReportOptions);

        }   // end OnGlobalRefresh 

        
        /// <summary>
        /// Set fills the prototype wrapped by baseModel, and the prototype's values are then copied
        /// onto the live options.
        /// </summary>
        public override void LoadSavedReport(string xml) {
            
            // retrieve the base model first
            FamilyViewReportOptions prototype = new FamilyViewReportOptions();

            PersistableReport baseModel =   new PersistableReport(prototype);
            
            baseModel.Set(xml);

            // set the properties the view needs to show the current report
            FamilyViewReportOptions fv = ReportOptions;

            if (fv != null) {

                // get the person selected
                fv.RootPerson = _dbManager.People.Get(baseModel.RootPersonId);

                if (fv.RootPerson == null) {

                    // A saved root that no longer exists in the file falls back to the person
                    // currently selected in the work item.
                    fv.RootPerson = (IPerson) WorkItem.RootWorkItem.State["SelectedPerson"];

                }

                // now retrieve the model
                fv.ReportTitle = prototype.ReportTitle;
                // The saved relationship is checked against the root's own relationships by
                // LoadSpouseList at the end, which keeps it only if it is in that list.
                fv.Relationship = _dbManager.Relationships.Get(prototype.RelationshipID);
                fv.RelationshipID = prototype.RelationshipID;
                fv.ExtraChildren = prototype.ExtraChildren;
                fv.IncludeThumbnails = prototype.IncludeThumbnails;
                fv.AutoAdjustFonts = prototype.AutoAdjustFonts;
                fv.ShowBlendedFamilies = prototype.ShowBlendedFamilies;
            
            }
                
            // call next up the chain...
            base.LoadSavedReport(xml);

            LoadSpouseList();
        }   // end LoadSavedReport


        // called whenever the view changes the value in the ExtraChildren combobox
        public void HandleExtraChildrenChanged(decimal extraChildren) {

            // The numeric control supplies a decimal, and the cast drops any fraction, so 2.0
            // becomes 2.
            ReportOptions.ExtraChildren = (int) extraChildren;

        }   // end HandleExtraChildrenChanged

        public void HandleSelectedSpouseChanged(int index) {

            var fvro = ReportOptions;
            if (fvro != null) {

                // The index must be a valid position in RelationshipList, which LoadSpouseList
                // fills in the same order the view lists the spouses.
                fvro.Relationship = fvro.RelationshipList[index];

                fvro.RelationshipID = fvro.Relationship.ID;

            }
            
            View.UpdateUI(ReportOptions);
        
        }   // end HandleSelectedSpouseChanged


        // called whenever the view changes the value in the includephotos checkbox
        public void HandleIncludeThumbnailsChanged(bool isChecked) {

            ReportOptions.IncludeThumbnails = isChecked;
        
        }   // end HandleIncludeThumbnailsChanged

        // called whenever the view changes the value in the autoadjustfonts checkbox
        public void HandleAutoAdjustFontsChanged(bool isChecked) {

            ReportOptions.AutoAdjustFonts = isChecked;

        }   // end HandleAutoAdjustFontsChanged

        public void HandleShowBlendedChanged(bool isChecked) {

            ReportOptions.ShowBlendedFamilies = isChecked;

        }   // end HandleShowBlendedChanged
    }
}
