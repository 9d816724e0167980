/*
 * Presents the custom report. It loads the stored preferred options for this report type and pairs
 * them with a CustomReportWrapper. It also configures the items-to-include dialog and decides
 * which included item kinds the user may edit.
 */
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views.Dialogs;
using TaldaTor.Shared.Interfaces;
using System.Windows.Forms;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditCustomReportView
{
	public sealed class CustomReportViewPresenter : SelectedIndividualsReportViewPresenter<SelectedIndividualReportOptions>
	{
		public CustomReportViewPresenter(IDataService dbManager)
			: base(dbManager)
		{
			// The cast throws if the stored options for this report type are not
			// SelectedIndividualReportOptions.
			ReportOptions = (SelectedIndividualReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.CustomReportChartType, dbManager);

			SetReportObject(new CustomReportWrapper());
		}

		/// <summary>
		/// The report's rows as the older XML report document builds them from the present
		/// options (the CSV export dialog writes them).
		/// </summary>
		public CustomReportDocument ReportDocument
		{
			// A new document is built on every read from the current options, so callers should
			// read it once per use.
			get { return new CustomReportDocument(ReportOptions, DataManager); }
		}

		/// <summary>
		/// Allows user to set what items to include in the report
		/// </summary>
		/// <returns>Dialog Result</returns>
		public override DialogResult LaunchItemsToIncludeDialog()
		{
			// The flags turn on custom items, sources, notes and sorting and turn off individual
			// numbering. Options are copied back only when the user confirms with OK, so Cancel
			// leaves the report unchanged.
			using (ItemsToIncludeDialog dialog = new ItemsToIncludeDialog(ReportOptions.ItemsToIncludeOptions, DataManager,
				CanModifyIncludedItem, CanDeleteIncludedItem))
			{
				dialog.IncludeCustomItems = true;
				dialog.AllLabelFormatting = true;
				dialog.PreferredFactsOnly = false;
				dialog.AllowIndividualNumbering = false;
				dialog.AllowSources = true;
				dialog.AllowNotes = true;
				dialog.IsForReport = true;
				dialog.IncludeSorting = true;

				DialogResult result = dialog.ShowDialog();
				if (DialogResult.OK == result)
					ReportOptions.ItemsToIncludeOptions.Set(dialog.Options);

				return result;
			}
		}

		protected override bool CanModifyIncludedItem(IncludedItemOptions itemOptions)
		{
			// Name, custom, literal, pedigree and date items cannot be modified; parents, spouses
			// and children can; every other kind uses the base class's rule.
			switch (itemOptions.CustomType)
			{
				case CustomItemTypes.NameObject:
				case CustomItemTypes.CustomObject:
				case CustomItemTypes.Literal:
				case CustomItemTypes.PedigreeSimpleObject:
				case CustomItemTypes.PedigreeCustomObject:
				case CustomItemTypes.DatesObject:
					return false;
				case CustomItemTypes.ParentsObject:
				case CustomItemTypes.SpousesObject:
				case CustomItemTypes.ChildrenObject:
					return true;
				default:
					return base.CanModifyIncludedItem(itemOptions);
			}
		}
	}
}
