/*
 * Holds the relationship chart's options and turns the view's edits into option changes; the view
 * regenerates the chart after each call. The constructor loads the preferred options for this
 * report type and attaches the report wrapper that copies these options into the report context.
 * The starting person comes from a find-person dialog, and falls back to the home person when the
 * view becomes ready without one or when a saved report's person id finds no match.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Properties;
using FTM.UI.PublishModule.Models.ReportOptions;
using Microsoft.Practices.SmartClient.Library;
using FTM.UI.Common;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.UI.PublishModule.Views;
using FTM.Workspace.Publish.Reports.RelationshipView;
using FTM.Data;
using FTM.Data.NextDB;
using System.Data.SqlClient;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule
{
	public class PublishDetailsEditRelationshipChartViewPresenter : TypedPublishDetailsEditReportViewPresenter<RelationshipReportOptions>
	{
		public IPerson HomePerson
		{
			get
			{
				// Resolves the stored home-person id through People.Get on every read, so the
				// result follows the current database.
				return _dbManager.People.Get(_dbManager.HomePerson);
			}
		} // HomePerson


		public override void OnViewReady()
		{
			base.OnViewReady();
			RelationshipReportOptions rro = ReportOptions;
			// Null options mean there is nothing to default.
			if (rro == null) return;
			if (rro.FromPerson == null)
			{
				rro.FromPerson = HomePerson;
			} // if
		} // OnViewReady


		public PublishDetailsEditRelationshipChartViewPresenter([ServiceDependency]IDataService dbManager) :
			base(dbManager)
		{
			// The cast means the preferred options must be RelationshipReportOptions, or null, or
			// this throws.
			ReportOptions = (RelationshipReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.ReportsRelationship, dbManager);
			SetReportObject(new RelationshipViewReportWrapper()); // We'll use WPF version
		} // PublishDetailsEditRelationshipChartViewPresenter


		// --------------------------- FindPerson ---------------------------
		private IPerson FindPerson()
		{
			// The as-cast gives null for any other service implementation; FindPerson then returns
			// null and HandlePersonFromChanged reports false, so the view skips regenerating.
			WorkItemActivationService svc =
				WorkItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService;
			if (svc != null)
			{
				ControlledWorkItem<FTM.UI.Common.FindPersonDialogController> findPersonDialog =
					svc.ActiveWorkItem.WorkItems.AddNew<ControlledWorkItem<FTM.UI.Common.FindPersonDialogController>>();
				findPersonDialog.Run();
				// With no person returned, the stored from-person id is left unchanged.
				if (findPersonDialog.Controller.Person != null)
				{
					ReportOptions.RelationshipFromPersonId = (int)findPersonDialog.Controller.Person.ID;
				} // if
				return findPersonDialog.Controller.Person;
			} // if
			return null;
		} // FindPerson

		// --------------------------- ShowThumbnailChanged ---------------------------
		public void ShowThumbnailChanged(bool isChecked)
		{
			ReportOptions.ShowThumbnail = isChecked;
		} // ShowThumbnailChanged

		public void UserShortPlaceNames(bool isChecked)
		{
			ReportOptions.UseShortPlaceNames = isChecked;
		} // UserShortPlaceNames

		public void AutoAdjustFonts(bool isChecked)
		{
			ReportOptions.AutoAdjustFonts = isChecked;
		} // AutoAdjustFonts

		public void IncludeCivilCanonChanged(bool isChecked)
		{
			ReportOptions.IncludeCivilCanon = isChecked;
		} // IncludeCivilCanonChanged

		public void DisplayRelationshipChanged(bool isChecked)
		{
			ReportOptions.ShowLabel = isChecked;
		} // DisplayRelationshipChanged

		public bool HandlePersonFromChanged()
		{
			bool result = false;
			IPerson p = FindPerson();
			if (p != null)
			{
				result = true;
				// Id and person object are set together because LoadSavedReport rebuilds
				// FromPerson from this id alone.
				ReportOptions.RelationshipFromPersonId = (int)p.ID;
				ReportOptions.FromPerson = p;
			} // if
			return result;
		} // HandlePersonFromChanged


		public override void LoadSavedReport(string xml)
		{
			base.LoadSavedReport(xml);

			// Retain the title...
			string title = ReportTitle;

			// This is absolutely needed...
			RelationshipReportOptions rro = ReportOptions;

			if (rro != null)
			{
				// Saved XML carries only the id, so the person object is looked up again; an id
				// with no match falls back to the home person.
				rro.FromPerson = _dbManager.People.Get(rro.RelationshipFromPersonId);
				if (rro.FromPerson == null)
				{
					rro.FromPerson = _dbManager.People.Get(_dbManager.HomePerson);
				} // if
			} // if

			// Writes back the title read right after the base load, once FromPerson has been
			// re-resolved.
			ReportTitle = title;
		} // LoadSavedReport

	} // class PublishDetailsEditRelationshipChartViewPresenter
} // namespace FTM.UI.PublishModule
