/*
 * Context for the change-log report. It turns on the page number, print time and print date in the
 * footer, loads the change-log title preset, and holds the history entries and the detail provider
 * that the source reads.
 */
using FTM.Shared;
using FTM.Shared.Commands;
using FTM.Reports;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.ChangeLog {
	public class ChangeLogContext : BaseReportContext {
		internal System.Collections.Generic.IEnumerable<HistoryEntryEx> LogData { get; private set; }
		internal IDetailedMicroCommandInfoProvider Provider { get; private set; }

		public ChangeLogContext(IDataService ds) : base(ds) {
			FooterIncludePageNumber = true;
			FooterIncludePrintTime = true;
			FooterIncludePrintDate = true;

            TitleInfo.LoadPreset(ReportFontInfoPreset.ChageLogTitle);
        }

        /// <summary>
        /// Replacing the data invalidates the items, so the source reloads from the new entries.
        /// </summary>
        public void SetLogData(System.Collections.Generic.IEnumerable<HistoryEntryEx> logData, IDetailedMicroCommandInfoProvider provider) {
			LogData = logData;
			Provider = provider;
			InvalidateItems();
		}
	}
}
