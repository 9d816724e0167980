/*
 * Presenter that keeps a relationship chart's options in step with its view and copies them onto
 * the report before rendering. The constructor loads the preferred options for the relationship
 * chart type and builds the report document and report from them. OnViewReady then fills a missing
 * "from" person with the home person and a missing "to" person with the root person. The view's
 * check boxes call the single-flag setters, each of which writes one options property, after which
 * the view regenerates the report. HandlePersonFromChanged runs a find-person dialog, and
 * SetupReportForRender and LoadSavedReport move values between the options, the report and the
 * database.
 */
using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;

using FTM.UI.Common;
using FTM.UI.PublishModule.Actions;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Models.ReportTemplates;
using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule
{
    public class PublishDetailsEditRelationshipChartViewPresenter : BasePublishDetailsEditReportViewPresenter
    {
        #region Properties
        public IPerson HomePerson
        {
            // Looked up through the data service on every read rather than cached.
            get { return _dbManager.People.Get(_dbManager.HomePerson); }
        }
        #endregion
        #region Events and Overridden Methods

        public override void OnViewReady()
        {
            base.OnViewReady();

            // If the options are of another type, the as cast gives null and neither person is
            // set.
            RelationshipReportOptions options = _reportOptions as RelationshipReportOptions;
            if (options == null)
                return;
                
            // Initialize Relation from Person
            if (options.FromPerson == null)
            {
                // Only missing people are filled in, so people already present in the preferred or
                // loaded options are kept.
                options.FromPerson = HomePerson;
            }

            // Initialize Relation to Person
            if (options.ToPerson == null)
            {
                options.ToPerson = _reportOptions.RootPerson;
            }
        }
        #endregion

        #region PublishDetailsEditRelationshipChartViewPresenter()
        /// <summary>
        /// Constructor for the class.
        /// </summary>
        public PublishDetailsEditRelationshipChartViewPresenter([ServiceDependency] IDataService dbManager) : base(dbManager)
        {
            // The report document is built on this same options object, and the report itself is
            // created separately.
            _reportOptions = ReportUtils.RetrievePreferredOptionsForReportType(Charting.Shared.Models.ChartReportType.Relationship, dbManager);

            // Create the report template
            _reportDoc = new RelationshipReportDocument(_reportOptions, _dbManager);

            _report = new RelationshipReport();
        }
        #endregion

        #region FindPerson()
        private IPerson FindPerson()
        {
            // If the registered service is not a WorkItemActivationService, the as cast gives null
            // and the method returns null without showing a dialog.
            WorkItemActivationService workItemActService = WorkItem.Services.Get<Microsoft.Practices.CompositeUI.IWorkItemActivationService>(true) as WorkItemActivationService;

            if (workItemActService != null)
            {
                // Bring up the Find Person dialog
                ControlledWorkItem<FindPersonDialogController> findPersonDialogWorkItem = workItemActService.ActiveWorkItem.WorkItems.AddNew<ControlledWorkItem<FindPersonDialogController>>();
                // The person is read from the dialog's controller only after Run returns.
                findPersonDialogWorkItem.Run();

                if (findPersonDialogWorkItem.Controller.Person != null)
                {
                    // Save Relationship From Person ID
                    ((RelationshipReportOptions)_reportOptions).RelationshipFromPersonId = (int)findPersonDialogWorkItem.Controller.Person.ID;
                }

                return findPersonDialogWorkItem.Controller.Person;

            }
            return null;
        }
        #endregion

        #region ShowThumbnailChanged()
        public void ShowThumbnailChanged(bool isChecked)
        {
            ((RelationshipReportOptions)_reportOptions).ShowThumbnail = isChecked;
        }
        #endregion

        #region UserShortPlaceNames()
        public void UserShortPlaceNames(bool isChecked)
        {
            ((RelationshipReportOptions)_reportOptions).UseShortPlaceNames = isChecked;
        }
        #endregion

        #region AutoAdjustFonts()
        public void AutoAdjustFonts(bool isChecked)
        {
            ((RelationshipReportOptions) _reportOptions).AutoAdjustFonts = isChecked;
        }
        #endregion

        #region IncludeCivilCanonChanged()
        public void IncludeCivilCanonChanged(bool isChecked)
        {
            ((RelationshipReportOptions)_reportOptions).IncludeCivilCanon = isChecked;
        }
        #endregion

        #region DisplayRelationshipChanged()
        public void DisplayRelationshipChanged(bool isChecked)
        {
            ((RelationshipReportOptions)_reportOptions).ShowLabel = isChecked;
        }
        #endregion

        #region OnPersonSelected()
        //
        // Description: When Person is selected, update the "to" person and refresh the report
        //
        public override void OnPersonSelected(object sender, FTM.Shared.EventArgs<Tuple<IPerson, bool>> e)
        {
            RelationshipReportOptions opt = _reportOptions as RelationshipReportOptions;
            if (opt != null)
            {
                // Item1 of the tuple is the selected person, and Item2 is not used here.
                opt.ToPerson = e.Data.Item1;
            }

            // Update title and re-render report
            base.OnPersonSelected(sender, e);
        }
        #endregion

        #region HandlePersonFromChanged()
        //
        // Description: When the "from" Person is changed, refresh the report
        //
        public bool HandlePersonFromChanged()
        {
            // The result is true only when a person was picked. On false, the view's index button
            // handler skips its UI update and report generation.
            bool bRefresh = false;

            IPerson person = FindPerson(); 
            if (person != null)
            {
                bRefresh = true;
                ((RelationshipReportOptions)_reportOptions).RelationshipFromPersonId = (int)person.ID;
                ((RelationshipReportOptions)_reportOptions).FromPerson = person;
            }

            return bRefresh;
        }
        #endregion

        #region InitReport()
        public override void InitReport()
        {
            // Creates a fresh RelationshipReport, as the constructor also does.
            _report = new RelationshipReport();
        }
        #endregion

        #region SetupReportForRender()
        public override void SetupReportForRender()
        {

            // Base setup runs first. If either the options or the report is of another type,
            // nothing below is copied.
            base.SetupReportForRender();

            RelationshipReportOptions options = _reportOptions as RelationshipReportOptions;
            RelationshipReport report = _report as RelationshipReport;
            if ((options == null) ||(report == null))
                { return; }

            // Only these five options reach the report here; UseShortPlaceNames and
            // AutoAdjustFonts are not copied in this method.
            report.FromPerson = options.FromPerson;
            report.ToPerson = options.ToPerson;
            report.ShowRelationship = options.ShowLabel;
            report.ShowThumbnail = options.ShowThumbnail;
            report.ShowCivilCanon = options.IncludeCivilCanon;

        }
        #endregion

        #region LoadSavedReport()
        public override void LoadSavedReport(string xml)
        {
            base.LoadSavedReport(xml);

            // The title is captured after the base load and written back at the end, so the people
            // lookups below cannot leave a different title in place.
            string reportTitle = ReportTitle;

            RelationshipReportOptions options = _reportOptions as RelationshipReportOptions;
            if (options != null)
            {
                // FromPerson is rebuilt from the stored ID, falling back to the home person when
                // the lookup gives null. ToPerson always comes from the root person.
                options.FromPerson = _dbManager.People.Get(options.RelationshipFromPersonId);
                options.ToPerson = options.RootPerson;
                if (options.FromPerson == null)
                    options.FromPerson = _dbManager.People.Get(_dbManager.HomePerson);
            }

            ReportTitle = reportTitle;
        }

        #endregion
    }
}
