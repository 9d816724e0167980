/*
 * Uploads completed log files as event statistics, but only when a connection is up and the tracer
 * is a SimpleLog. SendLog walks the completed-log folder on a worker thread. It opens each file
 * exclusively and hands the events parsed by GetEvents to one JALTALOREventStatProvider created
 * per run. GetEvents turns each tab-separated line into an event, using GetStatus and GetType to
 * map numeric fields to the request's enums. A file is deleted only when the reply message is
 * "ok"; otherwise it stays in the folder and is tried again on the next call. IsCancel is the only
 * shared state and is polled between files.
 */
using FTM.Connectivity;
using FTM.Shared.Instrumentation;
using Sync.BRATAVO.FTMSMKEventStat.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using WebServiceProxies.FTMSMKEventStat;

namespace FTM.UI.Extra.EventStat
{
    public class EventStatProvider
    {
        public EventStatProvider()
        {
            IsCancel = false;
        }

        /// <summary>
        /// Polled once per file inside SendLog's loop, so setting it true from another thread stops
        /// the run before the next file, never in the middle of one. SendLog resets it to false
        /// each time it starts.
        /// </summary>
        public bool IsCancel { get; set; }

        /// <summary>
        /// Returns at once, doing nothing, when the manager is null or not Connected, because the
        /// null-conditional yields null, which differs from Connected. The returned task completes
        /// when every file has been tried or IsCancel has ended the loop.
        /// </summary>
        public async Task SendLog(IConnectionManager connectionManager)
        {
            if (connectionManager?.ConnectionState != ConnectionState.Connected)
            {
                return;
            }

            // Only a SimpleLog tracer has a completed-log folder to read, so with any other tracer
            // the call does nothing.
            if (FTM.Shared.Utils.InstrumentationTracer is SimpleLog)
            {
                IsCancel = false;
                await Task.Run(() =>
                {
                    var jaltalorProvider = new JALTALOREventStatProvider(
                        UI.Extra.Sync.AssemblyInfo.AssemblyVersion,
                        GetLocalization(),
                        "win");
                    foreach (var file in Directory.EnumerateFileSystemEntries(
                        SimpleLog.GetCompletedLogFolder()))
                    {
                        // Any exception for one file, whether from opening, parsing or sending, is
                        // swallowed here, so the loop goes on to the next file and the failed file
                        // is left in place.
                        try
                        {
                            // Returning from the lambda ends the whole loop, not just this file.
                            if (IsCancel)
                            {
                                return;
                            }
                            // FileShare.None keeps every other handle out while the file is parsed
                            // and sent, and opening throws, caught below, if another handle
                            // already has it open.
                            using (var fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.None))
                            {
                                // GetEvents is an iterator, so lines are read only when the
                                // sequence is enumerated, and that must happen while this using
                                // block keeps the stream open.
                                jaltalorProvider.SetEvents(GetEvents(fs));
                                if (jaltalorProvider.SendRequest().Message == "ok")
                                {
                                    File.Delete(file);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            //NOP
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Always returns an empty string; SendLog passes it as the localization argument.
        /// </summary>
        public string GetLocalization()
        {
            return string.Empty;
        }

        /// <summary>
        /// Expects each line as timestamp, status number, type number, subtype, then alternating
        /// key and value fields, all tab-separated; lines with fewer than four fields are skipped.
        /// </summary>
        private IEnumerable<EventStatDataRequestEvents> GetEvents(
            FileStream stream)
        {
            using (var reader = new StreamReader(stream))
            {
                // The whole file is read at once and split only on Environment.NewLine, so a line
                // ending that differs from it does not start a new line.
                string[] lines = reader.ReadToEnd().Split(
                    new[] { Environment.NewLine },
                    StringSplitOptions.RemoveEmptyEntries);
                foreach (string line in lines)
                {
                    string[] eventStat = line.Split(new[] { "\t" }, StringSplitOptions.None);

                    if (eventStat.Length >= 4)
                    {
                        // DateTime.Parse throws on an unreadable timestamp, which abandons the
                        // rest of the sequence.
                        var jaltalorEvent = new EventStatDataRequestEvents()
                        {
                            Timestamp = DateTime.Parse(eventStat[0], CultureInfo.InvariantCulture),
                            Status = GetStatus(eventStat[1]),
                            Type = GetType(eventStat[2]),
                            Subtype = eventStat[3],
                            ExtendedData = new Dictionary<string, object>()
                        };
                        string key = string.Empty;
                        // Even indices from 4 are keys, and the odd index after each is its value.
                        // Example: fields 4 to 7 holding a, 1, b, 2 give {a: 1, b: 2}. A trailing
                        // key with no value is dropped, and a repeated key makes Dictionary.Add
                        // throw.
                        for (int i = 4; i < eventStat.Length; i++)
                        {
                            if (i % 2 == 0)
                            {
                                key = eventStat[i];
                            }
                            else
                            {
                                jaltalorEvent.ExtendedData.Add(key, eventStat[i]);
                            }
                        }
                        yield return jaltalorEvent;
                    }
                }
            }
        }

        /// <summary>
        /// Parses the number as a System.Diagnostics.TraceEventType and maps it one-to-one onto
        /// StatusEnum. Example: "8" is Information and gives Info, and "4" gives Warning.
        /// Non-numeric text or an unlisted number such as 3 gives None.
        /// </summary>
        private EventStatDataRequestEvents.StatusEnum GetStatus(
            string status)
        {
            if (!int.TryParse(status, NumberStyles.Any, CultureInfo.InvariantCulture, out int result))
            {
                return EventStatDataRequestEvents.StatusEnum.None;
            }
            switch ((TraceEventType)result)
            {
                case TraceEventType.Critical:
                    return EventStatDataRequestEvents.StatusEnum.Critical;
                case TraceEventType.Error:
                    return EventStatDataRequestEvents.StatusEnum.Error;
                case TraceEventType.Warning:
                    return EventStatDataRequestEvents.StatusEnum.Warning;
                case TraceEventType.Information:
                    return EventStatDataRequestEvents.StatusEnum.Info;
                case TraceEventType.Verbose:
                    return EventStatDataRequestEvents.StatusEnum.Verbose;
                case TraceEventType.Start:
                    return EventStatDataRequestEvents.StatusEnum.Start;
                case TraceEventType.Stop:
                    return EventStatDataRequestEvents.StatusEnum.Stop;
                case TraceEventType.Suspend:
                    return EventStatDataRequestEvents.StatusEnum.Suspend;
                case TraceEventType.Resume:
                    return EventStatDataRequestEvents.StatusEnum.Resume;
                case TraceEventType.Transfer:
                    return EventStatDataRequestEvents.StatusEnum.Transfer;
                default:
                    return EventStatDataRequestEvents.StatusEnum.None;
            }
        }

        /// <summary>
        /// Same scheme as GetStatus, but the number is cast to Shared.EventId; text that is not a
        /// number, or a value with no case here, gives TypeEnum.None.
        /// </summary>
        private EventStatDataRequestEvents.TypeEnum GetType(
            string type)
        {
            if ( !int.TryParse(type, NumberStyles.Any, CultureInfo.InvariantCulture, out int result))
            {
                return EventStatDataRequestEvents.TypeEnum.None;
            }
            switch ((Shared.EventId)result)
            {
                case Shared.EventId.AccessLog:
                    return EventStatDataRequestEvents.TypeEnum.AccessLog;
                case Shared.EventId.BackButtonClicked:
                    return EventStatDataRequestEvents.TypeEnum.BackButtonClicked;
                case Shared.EventId.ExitButtonClicked:
                    return EventStatDataRequestEvents.TypeEnum.ExitButtonClicked;
                case Shared.EventId.ExitMemoryLeakButtonClicked:
                    return EventStatDataRequestEvents.TypeEnum.ExitMemoryLeakButtonClicked;
                case Shared.EventId.ExitWebBrowserButtonClicked:
                    return EventStatDataRequestEvents.TypeEnum.ExitWebBrowserButtonClicked;
                case Shared.EventId.LocalizationChanged:
                    return EventStatDataRequestEvents.TypeEnum.LocalizationChanged;
                case Shared.EventId.LoginWindowVisited:
                    return EventStatDataRequestEvents.TypeEnum.LoginWindowVisited;
                case Shared.EventId.MainWindowVisited:
                    return EventStatDataRequestEvents.TypeEnum.MainWindowVisited;
                case Shared.EventId.SettingsWindowVisited:
                    return EventStatDataRequestEvents.TypeEnum.SettingsWindowVisited;
                case Shared.EventId.WebBrowserWindowVisited:
                    return EventStatDataRequestEvents.TypeEnum.WebBrowserWindowVisited;
                default:
                    return EventStatDataRequestEvents.TypeEnum.None;
            }
        }
    }
}
