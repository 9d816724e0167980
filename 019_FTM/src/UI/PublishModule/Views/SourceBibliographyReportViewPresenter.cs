/*
 * Connects the source bibliography report to the publish view. The wrapper builds the report from
 * a data service and copies the annotated-format option into the report context before checking
 * for data changes. The presenter loads the preferred options for this report type, then registers
 * the wrapper. It also exposes setters for the divider and annotated-format checkboxes and a fonts
 * dialog that leaves out items that have no text font.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Xml.XPath;

using FTM.Shared.Constants;
using FTM.UI;
using FTM.UI.Common;

using FTM.Workspace.Publish.Reports.SourceBiblio;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.UI.PublishModule.Views.Dialogs;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;

using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.UIElements;

using TaldaTor.Shared.Interfaces;

using ChartModels = FTM.Charting.Shared.Models;

using DevExpress.XtraReports.UI;
using System.Windows.Media.Media3D;

namespace FTM.UI.PublishModule.Views
{
	#region SourceBiblio report wrapper class
	/// <summary>
	/// A helper class that will generate the SourceBiblioReport asynchronuously, in a
	/// separate thread. 
	/// </summary>
	class SourceBiblioReportWrapper : 
		BaseReportWPFWrapper<SourceBiblioReport, 
			SourceBibliographyReportOptions>
	{
		/// <summary>
		/// Called by the base wrapper to build a new report over the given data service.
		/// </summary>
		protected override SourceBiblioReport CreateReport(IDataService ds)
		{
			return new SourceBiblioReport(ds);
		}
		protected override void SetupReportWithOptions(SourceBibliographyReportOptions options, IReportDataChangeWatcher dcw)
		{
			// The base setup runs first, so the context's own option is applied on top of it.
			base.SetupReportWithOptions(options, dcw);
			SourceBiblioContext context = Report.Context;
 			context.UseAnnotatedFormat = options.UseAnnotatedFormat;
			// The change check runs after the option is set, so it sees the final context.
			context.CheckDataChanges(dcw);
		}
	}
	#endregion

	#region SourceBibliographyReportViewPresenter 

	public sealed class SourceBibliographyReportViewPresenter : TypedPublishDetailsEditReportViewPresenter<SourceBibliographyReportOptions>
    {
		public SourceBibliographyReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
			// so results cards don't get put in options...
			ReportOptions = (SourceBibliographyReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartModels.ChartReportType.SourceBibliography, dbManager);

			// Registered after ReportOptions is assigned, so the wrapper is set up with the
			// preferred options.
			SetReportObject(new SourceBiblioReportWrapper());
        }
		/// <summary>
		/// Only the option is updated here; regenerating is left to the caller.
		/// </summary>
		public void HandleShowDividerChanged(bool isChecked)
		{
			ReportOptions.ShowDivider = isChecked;
		}
		public void UseAnnotatedFormatChanged(bool isChecked)
		{
			ReportOptions.UseAnnotatedFormat = isChecked;
		}

		/// <summary>
		/// Options are changed only when the dialog returns OK, and the dialog is disposed either
		/// way.
		/// </summary>
		public override System.Windows.Forms.DialogResult LaunchFontsDialog()
		{
			DialogResult result;
			// some items have no font implemented, TextItem.cs
			using (Dialogs.FontDialog dialog = new Dialogs.FontDialog(ReportOptions.FontOptions, PublicationCategory.IndividualPublication, new CanAddItemToFormat(ExcludeNonTextItems)))
			{
				result = dialog.ShowDialog();
				if (DialogResult.OK == result)
				{
					ReportOptions.FontOptions.Set(dialog.Options);
				}
			}
			return result;
		}

		/// <summary>
		/// Returns false only for ReportTitleItem and VeryLargeSpacerItem, so those two are not
		/// offered in the fonts dialog; every other type returns true.
		/// </summary>
		static bool ExcludeNonTextItems(ChartModels.TextType texttype)
		{
			bool retval = true;
			
			if(texttype == ChartModels.TextType.ReportTitleItem ||
				texttype == ChartModels.TextType.VeryLargeSpacerItem)
				retval = false;

			return retval;
		}
    }

    #endregion

}
