/*
 * Turns a sequence of history entries into XML rows for the change log report, one logChanges
 * element per entry with the object name, the action text and the change date. The report-specific
 * generation step walks the entries in order and writes each one through the inherited xmlWriter.
 * Name and description text pass through a shared command formatter that is created only when
 * first needed. ChangeLogRecord and ChangeLogMacroRecord are plain holders for a name and
 * description, and the macro form adds a display date and an optional list of child records.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using FTM.Shared;
using FTM.Data.CommandDescription.FormatInfo;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.Reports
{
    public sealed class ChangeLogReportDocument : BaseReportDocument
    {
        private readonly IEnumerable<HistoryEntryEx> _listOfChanges;
        /// <summary>
        /// Created on first decode, so an empty or null change list never touches
        /// CommandNodeFormatInfo.Default.
        /// </summary>
        private readonly Lazy<FormatInfo> _detailsFormatInfo = new Lazy<FormatInfo>(() => CommandNodeFormatInfo.Default);

        public ChangeLogReportDocument(BaseReportOptions reportOptions, IDataService dbManager, IEnumerable<HistoryEntryEx> listOfChanges) : base(reportOptions, dbManager)
        {
            reportName = "ChangeLogReport";
            _listOfChanges = listOfChanges;
        }

        protected override void GenerateReportSpecificData(CancellationToken cancellationToken = default)
        {
            // A null list is treated like an empty one: no logChanges elements are written and no
            // error is raised.
            if (_listOfChanges == null)
            {
                return;
            }

            foreach (var change in _listOfChanges)
            {
                // Checked before each entry, so a cancelled run stops quietly and keeps the
                // records already written rather than throwing.
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }
                AddChangedRecord(change);

            }
        }

        private void AddChangedRecord(HistoryEntryEx historyItem)
        {
            // These element names must match the ChangeLogReport bindings logChanges.nameOfObject,
            // nameOfAction and changeDate, or those labels print empty.
            xmlWriter.WriteStartElement("logChanges");

            ReportUtils.WriteElement(xmlWriter, "nameOfObject", DecodeChangeCommand(historyItem.Name));
            ReportUtils.WriteElement(xmlWriter, "nameOfAction", DecodeChangeCommand(((TaldaTor.Shared.Interfaces.HistoryEntry)historyItem).Description));
            // The date is shifted to local time and formatted with the UI culture, so the same
            // entry prints differently on machines with other time zones or languages.
            ReportUtils.WriteElement(xmlWriter, "changeDate", ((TaldaTor.Shared.Interfaces.HistoryEntry)historyItem).Time.ToLocalTime().ToString(CultureInfo.CurrentUICulture));

            xmlWriter.WriteEndElement();
        }

        private string DecodeChangeCommand(string json)
        {
            // A null value stays null, which yields an empty element. Any other value is handed to
            // the formatter as its second argument.
            return json == null ? null : _detailsFormatInfo.Value.Format(null, json, null);
        }
    }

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
        public ChangeLogMacroRecord(string name, string description, DateTime changeDateTime, bool hasMicroCommands) : base(name, description)
        {
            Date = changeDateTime.ToLocalTime().ToString(CultureInfo.CurrentUICulture);
            // Changes stays null when there are no micro commands, so readers must test for null,
            // not for an empty list.
            if (hasMicroCommands)
            {
                Changes = new List<ChangeLogRecord>();
            }
        }

        public string Date { get; private set; }

        public List<ChangeLogRecord> Changes { get; private set; }
    }
}
