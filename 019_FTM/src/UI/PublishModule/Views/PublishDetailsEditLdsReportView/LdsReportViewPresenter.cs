/*
 * Presents the LDS ordinances report. It loads the stored preferred options, pairs them with
 * LDSOReportWrapper, and writes each view change into those options.
 */
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditLdsReportView
{
	public sealed class LdsReportViewPresenter : SelectedIndividualsReportViewPresenter<LdsReportOptions>
	{
		public LdsReportViewPresenter(IDataService dbManager)
			: base(dbManager)
		{
			ReportOptions = (LdsReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.LdsReportChartType, dbManager);

			SetReportObject(new LDSOReportWrapper());
		}

		public void SetShowThumbnails(bool showThumbnails)
		{
			// Each setter quietly does nothing while no options are loaded.
			LdsReportOptions options = ReportOptions;
			if (options == null)
				return;

			options.ShowThumbnails = showThumbnails;
		}

		public void SetIncludeMissingOnly(bool includeMissingOnly)
		{
			LdsReportOptions options = ReportOptions;
			if (options == null)
				return;

			options.IncludeMissingOnly = includeMissingOnly;
		}

		public void SetFactFormatBMD(int factFormatIndex)
		{
			LdsReportOptions options = ReportOptions;
			if (options == null)
				return;

			options.FactFormatBMD = ConvertIndexToFactFormat(factFormatIndex);
		}

		public void SetFactFormatLDS(int factFormatIndex)
		{
			LdsReportOptions options = ReportOptions;
			if (options == null)
				return;

			options.FactFormatLDS = ConvertIndexToFactFormat(factFormatIndex);
		}

		/// <summary>
		/// Maps a format list index to its code: 0 gives "d", 1 "DP", 2 "DPT", 3 "DT". Any other
		/// index, such as -1 for no selection, falls back to "DPT".
		/// </summary>
		private static string ConvertIndexToFactFormat(int index)
		{
			const string dt = "DT";
			const string dpt = "DPT";
			const string dp = "DP";
			const string d = "d";

			switch (index)
			{
				case 0: return d;
				case 1: return dp;
				case 2: return dpt;
				case 3: return dt;
				default: return dpt;
			}
		}
	}
}
