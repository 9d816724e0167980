/*
 * Defers building a change-log row until the source asks for it by index. A prototype holds a
 * history entry and an identifier: 0 means the entry's own row, and any other value names one of
 * its detailed changes, which is loaded only when the row is created. Text goes through a shared
 * formatter created on first use.
 */
using FTM.Reports;
using FTM.Shared;
using FTM.Shared.Commands;
using FTM.Data.CommandDescription.FormatInfo;
using TaldaTor.Shared;
using System;
using System.Globalization;

namespace FTM.Workspace.Publish.Reports.ChangeLog {
    internal class ChangeLogItemPrototype {
        private HistoryEntryEx _entry;
        private long _microCommandId;

        internal ChangeLogItemPrototype(HistoryEntryEx entry, long microCommandId) {
            _entry = entry;
            _microCommandId = microCommandId;
        }

        protected internal ReportDataItem CreateItem(int idx, ChangeLogContext ctx) {
            HistoryEntryEx entry = this._entry;
            CommandInfo midInfo;

            if (this._microCommandId != 0) {
                midInfo = entry.LoadDetailedMicroCommandInfo(this._microCommandId);
                // A detail that cannot be loaded yields an empty item, so the index still maps to
                // a row.
                if (midInfo == null) {
                    return new EmptyReportDataItem(idx);
                }

                return new ChangeLogMicroItem(DecodeChangeCommand(midInfo.Title), DecodeChangeCommand(midInfo.Description), idx, ctx);
            }

            var item = new ChangeLogItem(idx, ctx) {
                Name = DecodeChangeCommand(entry.Name),
                Description = DecodeChangeCommand(entry.Description),
            };

            DateTime time = entry.Time;
            // The stored time is converted to local time and printed with the current UI culture's
            // general date-and-time pattern.
            time = time.ToLocalTime();
            item.Time = time.ToString(CultureInfo.CurrentUICulture.DateTimeFormat);

            return item;
        }

        private static System.Lazy<TaldaTor.Shared.FormatInfo> _detailsFormatInfo = new System.Lazy<TaldaTor.Shared.FormatInfo>(() => CommandNodeFormatInfo.Default);

        private static string DecodeChangeCommand(string json) {
            // Null text stays null and is never passed to the formatter.
            if (json == null) return null;
            return _detailsFormatInfo.Value.Format(null, json, null);
        }
    }
}
