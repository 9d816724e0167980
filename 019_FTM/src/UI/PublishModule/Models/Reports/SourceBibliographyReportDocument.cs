/*
 * Writes a source bibliography. It fetches every master source, sorts the list alphabetically in
 * place, then writes each source in turn with the report body text style until generation is
 * cancelled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using FTM.Data;


namespace FTM.UI.PublishModule.Models.Reports
{
	public sealed partial class SourceBibliographyReportDocument : BaseReportDocument
	{
		#region Constructors
		public SourceBibliographyReportDocument(BaseReportOptions reportOptions, IDataService dbManager)
			: base(reportOptions, dbManager)
		{
			reportName = "SourceBibliography";
		}
		#endregion Constructors

		#region Methods
		protected override void GenerateReportSpecificData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
		{
			TextOptions regularTextOptions;
			// The body text key selects the body text style; if it is absent, regularTextOptions stays null
			// and is passed on as is.
			reportOptions.FontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out regularTextOptions);
			// If GetAll does not return a List<IMasterSource>, the cast yields null and the report
			// gets no entries.
			var masterSources = dbManager.MasterSources.GetAll() as List<IMasterSource>;
			if (masterSources == null)
				return;

			masterSources.Sort(CompareSourcesAlphabetically);

			foreach (var masterSource in masterSources)
			{
				// Cancellation is checked before each source, so sources already written stay in
				// the output.
				if (CancelReportGeneration)
					break;
				WriteSourceBibliography(masterSource, regularTextOptions);
			}
		}
		#endregion Methods
	}
}
