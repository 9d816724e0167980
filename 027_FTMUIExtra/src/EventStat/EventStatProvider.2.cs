/*
 * Uploads completed instrumentation log files to the event statistics service, tagged with the
 * client language. SendLog acts only when the connection manager is online and the active tracer
 * is a SimpleLog. On a background task it walks the completed-log folder and parses each file's
 * tab-separated lines into event records through GetEvents, GetStatus and GetType. It sends one
 * request per file and deletes the file only when the reply message is "ok". IsCancel is reset at
 * the start of each run, and setting it to true lets another caller stop the loop before the next
 * file.
 */
using FTM.Connectivity;
using FTM.Shared;
using FTM.Shared.Instrumentation;
using FTM.UI.Extra.Sync;
using InstallerLib;
using Sync.BRATAVO.FTMSMKEventStat.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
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

        public bool IsCancel { get; set; }
        public async Task SendLog(IConnectionManager connectionManager)
        {
            // A null manager gives null here, which differs from Online, so nothing is sent.
            if (connectionManager?.ConnectionState != ConnectionState.Online)
                return;
            if (Shared.Utils.InstrumentationTracer is SimpleLog)
            {
                // Reset so that a cancel left over from an earlier run does not stop this one. A
                // later cancel is checked once per entry, so a file already being sent still
                // finishes.
                IsCancel = false;
                await Task.Run(() =>
                {
                    var provider = new JALTALOREventStatProvider(AssemblyInfo.AssemblyVersion, GetLocalization(), "win");
                    // Entries include subdirectories; opening one as a FileStream throws, and the
                    // catch below skips it.
                    foreach (var fileName in Directory.EnumerateFileSystemEntries(SimpleLog.GetCompletedLogFolder()))
                    {
                        try
                        {
                            if (IsCancel)
                                break;
                            // FileShare.None makes the open fail while any other handle holds the
                            // file, so a log still in use is skipped by the catch and kept for a
                            // later run.
                            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.None))
                            {
                                // GetEvents is lazy, so the file is read only when the sequence is
                                // enumerated, and that has to happen before this using block
                                // disposes the stream.
                                provider.SetEvents(GetEvents(stream));
                                var result = provider.SendRequest();
                                // Any other reply leaves the file in place, so it is sent again on
                                // the next run.
                                if (result.Message == "ok")
                                {
                                    File.Delete(fileName);
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                });
            }
               
        }

        /// <summary>
        /// Uses the LanguageLCID setting, or the installer entry's LanguageCode when the setting is
        /// -1, or else 1033, and returns it as an invariant decimal string. Example: a setting of
        /// -1 with LanguageCode "1031" gives "1031"; a setting of -1 with a LanguageCode that fails
        /// to convert leaves -1, and the finally block turns it into "1033".
        /// </summary>
        public string GetLocalization()
        {
            var _installLocation = RegistryManager.Default.GetFTMInstallEntry(false);
            int language = -1;
            try
            {
                language = FTM.Shared.Settings.Default.LanguageLCID;
                if (language == -1)
                    language = Convert.ToInt32(_installLocation.LanguageCode);
            }
            catch
            {
            }
            finally
            {
                if (language == -1)
                {
                    language = 1033;
                }
            }

            return language.ToString(CultureInfo.InvariantCulture);

        }

        /// <summary>
        /// Each non-empty line needs at least four tab-separated fields (timestamp, status code,
        /// type code, subtype), followed by alternating key and value fields. Example:
        /// "ts\t8\t3\tOpen\tfile\ta.ged" gives Status from 8, Type from code 3, Subtype "Open" and
        /// ExtendedData {file: a.ged}. Lines with fewer fields are skipped.
        /// </summary>
        private IEnumerable<EventStatDataRequestEvents> GetEvents(FileStream stream)
        {
         
            using (var reader = new StreamReader(stream))
            {
                foreach (var line in reader.ReadToEnd().Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var splITtedLine = line.Split(new string[] { "\t" }, StringSplitOptions.None);

                    if (splITtedLine.Length >= 4)
                    {
                        var eventInfo = new EventStatDataRequestEvents
                        {
                            Timestamp = DateTime.Parse(splITtedLine[0], CultureInfo.InvariantCulture),
                            Status = GetStatus(splITtedLine[1]),
                            Type = GetType(splITtedLine[2]),
                            Subtype = splITtedLine[3],
                            ExtendedData = new Dictionary<string, object>()
                        };
                        // Fields at even indexes from 4 on are keys, and the odd index after each
                        // holds its value, so key carries over between iterations; a trailing key
                        // with no value is dropped.
                        var key = string.Empty;

                        for (int i = 4; i < splITtedLine.Length; i++)
                        {
                            if (i % 2 == 0)
                            {
                                key = splITtedLine[i];
                            }
                            else
                            {
                                // Dictionary.Add throws when a key repeats within one line, and
                                // that also ends the enumeration.
                                eventInfo.ExtendedData.Add(key, splITtedLine[i]);
                            }
                        }

                        yield return eventInfo;
                    }
                }
            }

          
        }

        /// <summary>
        /// Parses the code as an integer and maps it to the matching
        /// System.Diagnostics.TraceEventType member. Non-numeric text, or a number that matches no
        /// listed member, gives unknown. Example: "4" is Warning; "3" is unknown.
        /// </summary>
        private EventStatDataRequestEvents.StatusEnum GetStatus(string status)
        {
            int statusCode;
            if (!int.TryParse(status, NumberStyles.Any, CultureInfo.InvariantCulture, out statusCode))
            {
                return EventStatDataRequestEvents.StatusEnum.unknown;
            }
            switch ((TraceEventType)statusCode)
            {
                case TraceEventType.Critical:
                    return EventStatDataRequestEvents.StatusEnum.Critical;
                case TraceEventType.Error:
                    return EventStatDataRequestEvents.StatusEnum.Error;
                case TraceEventType.Warning:
                    return EventStatDataRequestEvents.StatusEnum.Warning;
                case TraceEventType.Information:
                    return EventStatDataRequestEvents.StatusEnum.Information;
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
                    return EventStatDataRequestEvents.StatusEnum.unknown;
            }
        }

        /// <summary>
        /// Works the same way as GetStatus, except that the integer is cast to EventId; unparsable
        /// text or an unlisted value gives unknown.
        /// </summary>
        private EventStatDataRequestEvents.TypeEnum GetType(string type)
        {
            int statusCode;
            if (!int.TryParse(type, NumberStyles.Any, CultureInfo.InvariantCulture, out statusCode))
            {
                return EventStatDataRequestEvents.TypeEnum.unknown;
            }

            switch ((EventId)statusCode)
            {
                case EventId.Plan:
                    return EventStatDataRequestEvents.TypeEnum.Plan;
                case EventId.People:
                    return EventStatDataRequestEvents.TypeEnum.People;
                case EventId.Places:
                    return EventStatDataRequestEvents.TypeEnum.Places;
                case EventId.Media:
                    return EventStatDataRequestEvents.TypeEnum.Media;
                case EventId.Sources:
                    return EventStatDataRequestEvents.TypeEnum.Sources;
                case EventId.Publish:
                    return EventStatDataRequestEvents.TypeEnum.Publish;
                case EventId.WebSearch:
                    return EventStatDataRequestEvents.TypeEnum.Websearch;
                case EventId.General:
                    return EventStatDataRequestEvents.TypeEnum.General;
                case EventId.Facts:
                    return EventStatDataRequestEvents.TypeEnum.Facts;
                case EventId.Sync:
                    return EventStatDataRequestEvents.TypeEnum.Sync;
                default:
                    return EventStatDataRequestEvents.TypeEnum.unknown;
            }
        }


    }
}
