/*
 * Turns a sequence of history entries into a list of change-log macro records and exposes that
 * list as DataSource for report binding. GenerateData walks the entries in order, and
 * ProcessHistoryItem builds one macro record per entry. When an entry has detailed micro commands,
 * it adds one change record per command. It takes the command identifiers from the entry or,
 * failing that, asks the provider for them. All titles and descriptions pass through
 * DecodeChangeCommand, which formats them with the default command-node format info.
 */
using FTM.Data.CommandDescription.FormatInfo;
using FTM.Shared;
using FTM.Shared.Commands;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;

namespace FTM.UI.PublishModule.Models.Reports
{
    public class DetailedChangeLogReportExDocument : IReportBindable
    {
        private readonly IDetailedMicroCommandInfoProvider _microCommandInfoProvider;
        private readonly IEnumerable<HistoryEntryEx> _changeLog;
        /// <summary>
        /// The format info is only created on the first decode and is then reused for every later
        /// one.
        /// </summary>
        private readonly Lazy<FormatInfo> _detailsFormatInfo = new Lazy<FormatInfo>(() => CommandNodeFormatInfo.Default);

        public DetailedChangeLogReportExDocument(IDetailedMicroCommandInfoProvider microCommandInfoProvider,
            IEnumerable<HistoryEntryEx> listOfChanges)
        {
            _microCommandInfoProvider = microCommandInfoProvider;
            _changeLog = listOfChanges;
        }

        /// <summary>
        /// Null until a GenerateData run finishes without cancellation; it then holds a
        /// List&lt;ChangeLogMacroRecord&gt;.
        /// </summary>
        public object DataSource { get; private set; }

        public void GenerateData(CancellationToken ct = default(CancellationToken))
        {
            var changeLog = new List<ChangeLogMacroRecord>();
            foreach (var logItem in _changeLog)
            {
                ProcessHistoryItem(logItem, ct, changeLog);
                // Returning here skips the assignment below, so a cancelled run leaves DataSource
                // at its previous value and never exposes a partial list.
                if (ct.IsCancellationRequested)
                    return;
            }

            DataSource = changeLog;
        }

        public void SetupSavedElements()
        {
        }

        private void ProcessHistoryItem(HistoryEntryEx historyItem,
            CancellationToken ct,
            IList<ChangeLogMacroRecord> changeLog)
        {
            var logRecord = new ChangeLogMacroRecord(DecodeChangeCommand(historyItem.Name),
                DecodeChangeCommand(historyItem.Description),
                historyItem.Time,
                historyItem.HasDetailedMicroCommands);
            // The macro record is added before any cancellation or detail checks, so it is listed
            // even when its micro-command changes are skipped.
            changeLog.Add(logRecord);
            if (ct.IsCancellationRequested)
                return;

            if (!historyItem.HasDetailedMicroCommands)
                return;
            
            var microCommandIdentifiers = historyItem.DetailedMicroCommandIdentifiers;
            // If the provider returns null or throws OperationCanceledException, the record keeps
            // an empty Changes list.
            if (microCommandIdentifiers == null)
            {
                try
                {
                    microCommandIdentifiers =
                        _microCommandInfoProvider.GetDetailedCommandIdentifiersByMacroCommandId(historyItem.ID, ct);
                    if (microCommandIdentifiers == null)
                        return;
                }
                catch (OperationCanceledException)
                {
                    return;
                }
            }

            foreach (var commandId in microCommandIdentifiers)
            {
                var commandInfo = historyItem.LoadDetailedMicroCommandInfo(commandId);
                // Cancellation is checked after each load, so the remaining micro commands are
                // skipped but the changes already added stay.
                if (ct.IsCancellationRequested)
                    return;
                
                var changeLogRecord = new ChangeLogRecord(DecodeChangeCommand(commandInfo.Title),
                    DecodeChangeCommand(commandInfo.Description));
                logRecord.Changes.Add(changeLogRecord);
            }
        }

        private string DecodeChangeCommand(string json)
        {
            // Null input yields null rather than being formatted.
            return json != null ? _detailsFormatInfo.Value.Format(null, json, null) : null;
        }
    }
}
