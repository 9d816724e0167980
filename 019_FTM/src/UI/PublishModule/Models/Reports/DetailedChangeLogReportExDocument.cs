/*
 * Turns a sequence of history entries into a list of change-log records bound to a report. Each
 * entry becomes a macro record with a decoded name and description and a local time string. When
 * the entry has detailed micro commands, one child record is added per micro command. The micro
 * command identifiers come from the entry itself or, when it has none, from the info provider.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Collections;
using System.Runtime.Serialization.Json;
using FTM.Shared;
using FTM.Data;
using FTM.Shared.Commands;
using Newtonsoft.Json;
using FTM.Data.CommandDescription;

namespace FTM.UI.PublishModule.Models.Reports
{
    public class ChangeLogRecord
    {
        public ChangeLogRecord(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public string Name { get; private set; }

        public string Description { get; private set; }
    }

    public class ChangeLogMacroRecord : ChangeLogRecord
    {
        /// <summary>
        /// Changes is created only when hasMicroCommands is true and stays null otherwise, so
        /// callers must check it before reading.
        /// </summary>
        public ChangeLogMacroRecord(string name, string description, DateTime changeDateTime, bool hasMicroCommands) :
            base(name, description)
        {
            // The time is converted to local time and formatted with the current UI culture.
            Date = changeDateTime.ToLocalTime().ToString(System.Globalization.CultureInfo.CurrentUICulture);

            if (hasMicroCommands)
            {
                Changes = new List<ChangeLogRecord>();
            }
        }

        public string Date { get; private set; }

        public List<ChangeLogRecord> Changes { get; private set; }
    }

    public class DetailedChangeLogReportExDocument : IReportBindable
    {
        private readonly IDetailedMicroCommandInfoProvider _microCommandInfoProvider;

        private readonly IEnumerable<HistoryEntryEx> _changeLog;

        public object DataSource { get; private set; }

        public DetailedChangeLogReportExDocument(IDetailedMicroCommandInfoProvider microCommandInfoProvider, IEnumerable<HistoryEntryEx> listOfChanges)
        {
            _microCommandInfoProvider = microCommandInfoProvider;
            _changeLog = listOfChanges;
        }

        /// <summary>
        /// DataSource is assigned only when every entry is processed. On cancellation it keeps its
        /// earlier value, which is null on a first run.
        /// </summary>
        public void GenerateData(CancellationToken ct = default(CancellationToken))
        {
            var changeLog = new List<ChangeLogMacroRecord>();
            foreach (var historyItem in _changeLog)
            {
                ProcessHistoryItem(historyItem, ct, changeLog);
                if (ct.IsCancellationRequested)
                    return;
            }

            DataSource = changeLog;
        }

        public void SetupSavedElements()
        {
        }

        private void ProcessHistoryItem(HistoryEntryEx historyItem, CancellationToken ct, IList<ChangeLogMacroRecord> changeLog)
        {
            ChangeLogMacroRecord changeLogMacro = new ChangeLogMacroRecord(
                DecodeChangeCommand(historyItem.Name),
                DecodeChangeCommand(((HistoryEntry)historyItem).Description),
                ((HistoryEntry)historyItem).Time, historyItem.HasDetailedMicroCommands);

            changeLog.Add(changeLogMacro);

            // The macro record is already in the list, so a cancellation here leaves it with an
            // empty Changes list.
            if (ct.IsCancellationRequested)
                return;

            if (!historyItem.HasDetailedMicroCommands)
                return;

            IList<long> detailedMicroCommandIdentifiers = historyItem.DetailedMicroCommandIdentifiers;

            // When the entry has no identifiers, they are fetched by the entry's ID. A null result
            // or a cancellation leaves the macro record without children.
            if (detailedMicroCommandIdentifiers == null)
            {
                try
                {
                    detailedMicroCommandIdentifiers = _microCommandInfoProvider.GetDetailedCommandIdentifiersByMacroCommandId(((HistoryEntry)historyItem).ID, ct);
                    if (detailedMicroCommandIdentifiers == null)
                        return;
                }
                catch (OperationCanceledException)
                {
                    return;
                }
            }

            foreach (long microCommandId in detailedMicroCommandIdentifiers)
            {
                CommandInfo detailedCommandInfo = historyItem.LoadDetailedMicroCommandInfo(microCommandId);
                if (ct.IsCancellationRequested)
                    return;

                ChangeLogRecord record = new ChangeLogRecord(
                    DecodeChangeCommand(detailedCommandInfo.Title),
                    DecodeChangeCommand(detailedCommandInfo.Description));

                changeLogMacro.Changes.Add(record);
            }
        }

        /// <summary>
        /// The format info is created once, on the first decode.
        /// </summary>
        private readonly Lazy<TaldaTor.Shared.FormatInfo> _detailsFormatInfo = new Lazy<TaldaTor.Shared.FormatInfo>(() => CommandNodeFormatInfo.Default);

        /// <summary>
        /// A null string stays null. Any other string is passed through
        /// CommandNodeFormatInfo.Default's Format.
        /// </summary>
        private string DecodeChangeCommand(string json)
        {
            return json == null ? null : _detailsFormatInfo.Value.Format(null, json, null);
        }
    }
}
