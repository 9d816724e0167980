/*
 * Writes instrumentation events as tab-separated text lines to a timestamped file under the user's
 * local application data folder, in a subfolder named after the application's company and product.
 * Switching InstrumentationOn on opens a new file. In the background it also moves earlier log
 * files that are not locked into a CompletedLog subfolder under numbered names, raising
 * FileToSendAdded after each move. Switching it off closes the stream. Each record has the
 * DataMember properties of the current project appended. After MaxRecordsPerFile records, the next
 * event closes and archives the file and opens a fresh one. Write and file errors are swallowed,
 * so if the file cannot be opened, events are simply not written.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using InstallerLib;

namespace FTM.Shared.Instrumentation
{
    public class SimpleLog : IInstrumentationTracer
    {
        /// <summary>
        /// Counted per file in _recordsCount. Reaching the limit triggers rotation on the next
        /// event, not on the write that reached it.
        /// </summary>
        private const int MaxRecordsPerFile = 3000000;

        public event EventHandler FileToSendAdded;
        /// <summary>
        /// Four spaces that replace any tab inside a field, so tabs only ever mark field
        /// boundaries.
        /// </summary>
        private readonly string _delimeterEncoding = new string(' ', 4);
        private readonly object _lockObj = new object();
        /// <summary>
        /// Serializes WriteLineAsync calls, because a lock statement cannot span an await and a
        /// StreamWriter must not be written by two callers at once.
        /// </summary>
        private readonly SemaphoreSlim _writeLock = new SemaphoreSlim(1, 1);

        private int _recordsCount;
        private const string CompletedLogFolder = "CompletedLog";
        private const string DefaultLogName = "log.txt";
        public const string Delimeter = "\t";
        private StreamWriter _stream;
        private bool _instrumentationOn;
        private string _fileName;

        public SimpleLog()
        {
            InstrumentationOn = false;
        }

        /// <summary>
        /// Does nothing when tracing is off or a stream is already open, so calling it twice still
        /// opens only one file.
        /// </summary>
        private void InitLog()
        {
            if (!InstrumentationOn)
            {
                return;
            }
            if (_stream != null)
            {
                return;
            }
            try
            {
                _recordsCount = 0;
                // The name has one-second resolution. If a file for the current second already
                // exists, the loop spins until the clock reaches the next second.
                do
                {
                    _fileName = GetLogFileName();
                } while (File.Exists(_fileName));

                Task.Run(() =>
                {
                    try
                    {
                        // Matches every file ending in log.txt in the log folder; files that some
                        // handle keeps open are skipped.
                        var filesToMove = Directory.EnumerateFileSystemEntries(GetLogFolder(), "*" + DefaultLogName).Where(x => !IsFileLocked(x));
                        foreach (var file in filesToMove)
                        {
                            MoveOldLog(file);
                        }
                    }
                    catch (Exception)
                    {
                        //ignored exception
                    }
                });
                if (InstrumentationOn)
                {
                    _stream = File.CreateText(_fileName);
                }
            }
            catch (Exception)
            {
                // Leaves _stream null, so later events find no stream and are not written.
                CleanStreamRoutine();
            }
        }

        public bool InstrumentationOn
        {
            get => _instrumentationOn;
            set
            {
                // Only an actual change does anything, so setting the same value twice neither
                // reopens nor closes the file.
                if (_instrumentationOn != value)
                {
                    _instrumentationOn = value;
                    if (_instrumentationOn)
                    {
                        InitLog();
                    }
                    else
                    {
                        CleanStreamRoutine();
                    }
                }
            }
        }

        public void Flush()
        {
            try
            {
                _stream?.Flush();
            }
            catch (Exception)
            {
                //ignored exception
            }
        }

        /// <summary>
        /// Closes the stream first so the file is no longer in use, then archives it into
        /// CompletedLog. Before any file has been opened, _fileName is null and File.Exists returns
        /// false, so nothing is moved.
        /// </summary>
        public void Close()
        {
            try
            {
                CleanStreamRoutine();
                if (File.Exists(_fileName))
                {
                    MoveOldLog(_fileName);
                }
            }
            catch (Exception)
            {
                //ignored exception
            }
        }

        /// <summary>
        /// async void, so callers cannot await the call or see its errors; TraceEventAsync catches
        /// them itself. The string values are copied into a new dictionary of object values, and a
        /// null dictionary stays null.
        /// </summary>
        public async void TraceEvent(TraceEventType eventType, int eventId, string place,
            Dictionary<string, string> extendedData)
        {
            await TraceEventAsync(eventType, (EventId)eventId, place,
            extendedData?.ToDictionary(x => x.Key, x => (object)x.Value));
        }

        public async void TraceEvent(TraceEventType eventType, EventId eventId, string place, Dictionary<string, object> extendedData = null)
        {
            await TraceEventAsync(eventType, eventId, place, extendedData);
        }

        public async void TraceEvent(TraceEventType eventType, int eventId, string place, Dictionary<string, object> extendedData = null)
        {
            // Skips the work early when tracing is off; TraceEventAsync checks again after a
            // possible rotation.
            if (!InstrumentationOn)
                return;

            await TraceEventAsync(eventType, (EventId)eventId, place, extendedData);
        }


        private async Task TraceEventAsync(TraceEventType eventType, EventId eventId, string place, Dictionary<string, object> extendedData = null)
        {
            try
            {

                // Rotation: Close disposes and archives the full file, then InitLog opens a new
                // one with the count reset to zero. InitLog runs under _lockObj, so it cannot
                // overlap CleanStreamRoutine.
                if (_recordsCount >= MaxRecordsPerFile)
                {
                    Close();
                    lock (_lockObj)
                    {
                        InitLog();
                    }
                }

                if (!InstrumentationOn)
                    return;

                extendedData = extendedData ?? new Dictionary<string, object>();

                // The project entries are added to the dictionary this method received, which for
                // the object overloads is the caller's own. If a key is already present, Add
                // throws and the catch drops this record.
                foreach (var item in GetProjectData())
                {
                    extendedData.Add(item.Item1, item.Item2);
                }

                // A snapshot of the field, so a concurrent CleanStreamRoutine that sets it to null
                // cannot cause a null dereference. Writing to a writer disposed in the meantime
                // throws, and the exception is swallowed.
                var stream = _stream;
                if (stream != null)
                {
                    var message = PrepareMessage(eventType, eventId, place, extendedData);
                    await _writeLock.WaitAsync();
                    try
                    {
                        await stream.WriteLineAsync(message);
                        // The count goes up only after a successful write.
                        _recordsCount++;
                    }
                    finally
                    {
                        _writeLock.Release();
                    }
                }
            }
            catch (Exception)
            {
                //ignored
            }  
        }

        /// <summary>
        /// Yields each public property of the current project that carries DataMemberAttribute, as
        /// (attribute Name, value) pairs sorted by the attribute's Order.
        /// </summary>
        private IEnumerable<Tuple<string, object>> GetProjectData()
        {
            var project = MyProject.Current;
            if (project == null)
            {
                yield break;//if program is closed
            }
            foreach (var propAttrPair in project.GetType().GetProperties()
                .Select(property => new { Property = property, Attribute = property.GetCustomAttributes(typeof(DataMemberAttribute), true).OfType<DataMemberAttribute>().FirstOrDefault() })
                .Where(x => x.Attribute != null)
                .OrderBy(x => x.Attribute.Order))
            {
                yield return new Tuple<string, object>(propAttrPair.Attribute.Name, propAttrPair.Property.GetValue(project, null));
            }
        }

        private string PrepareMessage(TraceEventType eventType, EventId eventId, string place,
            Dictionary<string, object> extendedData)
        {
            var builder = new StringBuilder();

            // Record layout: the UTC timestamp in invariant format, the numeric event type, the
            // numeric event id and the place, then a key and a value for each extra entry, all
            // separated by tabs. Example: Information (8), id 3, place "Start" and {"Size": 2}
            // give the timestamp followed by 8, 3, Start, Size and 2, each after a tab.
            builder.AppendFormat(CultureInfo.InvariantCulture, @"{1}{0}{2}{0}{3}{0}{4}", Delimeter, DateTime.UtcNow,
                (int)eventType, (int)eventId, ReplaceFormating(place));

            if (extendedData != null)
                foreach (var item in extendedData)
                {
                    builder.Append(Delimeter);
                    builder.Append(ReplaceFormating(item.Key));
                    builder.Append(Delimeter);
                    // Null values are written as empty fields, so each key stays paired with its
                    // value.
                    builder.Append(ReplaceFormating(item.Value?.ToString() ?? string.Empty));
                }

            return builder.ToString();
        }

        private string ReplaceFormating(string message)
        {
            // CRLF is replaced before lone CR and LF, so a Windows line break becomes one space,
            // not two. Example: "a", tab, "b", CRLF, "c" becomes "a    b c". A null message
            // throws, and the caller's catch drops the record.
            message = message.Replace(Delimeter, _delimeterEncoding);
            message = message.Replace("\r\n", " ");
            message = message.Replace("\r", " ");
            message = message.Replace("\n", " ");
            return message;
        }

        private static string GetLogFileName()
        {
            // Local time to the second, in yyyyMMddHHmmss form, followed directly by log.txt.
            return Path.Combine(GetLogFolder(),
                DateTime.Now.ToString(@"yyyyMMddHHmmss") + DefaultLogName);
        }

        private static string GetLogFolder()
        {
            // Application.CompanyName and ProductName come from the entry assembly's attributes.
            // The folder is created on first use.
            var logPath = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                Application.CompanyName, Application.ProductName);
            if (!Directory.Exists(logPath))
            {
                Directory.CreateDirectory(logPath);
            }

            return logPath;
        }

        public static string GetCompletedLogFolder()
        {
            var archivePath = Path.Combine(GetLogFolder(), CompletedLogFolder);
            if (!Directory.Exists(archivePath))
            {
                Directory.CreateDirectory(archivePath);
            }
            return archivePath;
        }

        private void MoveOldLog(string pathToMove)
        {
            var fileName = Path.GetFileNameWithoutExtension(DefaultLogName);
            var ext = Path.GetExtension(DefaultLogName);
            var path = GetCompletedLogFolder();

            // Takes the part after "log" in each archived file name; AsParallel only parallelizes
            // this scan.
            var completedFilesWithTypeName = Directory.EnumerateFiles(path).AsParallel().Select(Path.GetFileNameWithoutExtension).Where(filename => filename != null && filename.StartsWith(fileName)).Select(filename => filename.Substring(fileName.Length));

            // Non-numeric suffixes count as 0, and an empty folder gives 0, so the next number is
            // the highest plus one. Example: with log00001 and log00007 present, the file becomes
            // log00008.txt; with none present, it becomes log00001.txt.
            int num = completedFilesWithTypeName.Select(str => int.TryParse(str, out int res) ? res : 0).DefaultIfEmpty().Max() + 1;
            var newFileName = fileName + num.ToString(@"00000");
            
            File.Move(pathToMove, Path.Combine(path, newFileName + ext));
            // Raised once for each archived file, after the move succeeds.
            FileToSendAdded?.Invoke(this , EventArgs.Empty);
        }

        private bool ReadRegistry()
        {
            var regEntry = RegistryManager.Default.GetFTMInstallEntry();
            return regEntry != null && regEntry.InstrumentationOptIn;
        }

        private static bool IsFileLocked(string fileName)
        {
            FileStream stream = null;

            try
            {
                var file = new FileInfo(fileName);
                // FileShare.None fails with an IOException while any other handle is open, and
                // that case counts as locked. Other exceptions, such as access denied, propagate
                // to the caller.
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException)
            {
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            return false;
        }

        #region IDisposable Support

        private bool _disposedValue; // To detect redundant calls

        /// <summary>
        /// The finalizer path only sets the flag; the stream is released only through Dispose().
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    CleanStreamRoutine();
                }
                _disposedValue = true;
            }
        }

        ~SimpleLog()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposing the writer flushes buffered lines to the file. _lockObj keeps this from
        /// overlapping the rotation in TraceEventAsync.
        /// </summary>
        private void CleanStreamRoutine()
        {
            lock (_lockObj)
            {
                _stream?.Dispose();
                _stream = null;
            }
        }
        #endregion
    }
}
