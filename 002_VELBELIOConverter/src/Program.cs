using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Reflection;
using System.Collections.Generic;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Converters;
using System.Diagnostics;
using System.Security.AccessControl;
using QuikGraph;
using QuikGraph.Algorithms;
using System.Data.SQLite;
using VELBELIO.Converter.Properties;
using SQLite = FTM.Data.DB.SQLite;

namespace VELBELIO.Converter
{
    /// <summary>
    /// Process exit codes read by the calling application; failures are negative and must stay
    /// distinct.
    /// </summary>
    public enum ReturnCode : int
    {
        Success = 0,
        Error = -1,
        NoConverter = -2,
        IntegrityCheckFailed = -3,
        SecurityException = -4,
    }

    class Program
    {
        const int CORRECT_HEADER_TRESHOLD = 2016_05_00;
        const int WRITE_TO_READONLY_DATABASE_ERROR = 8;

        // Initialize all the file converters that we know about...
        static readonly List<FileConverter> Converters = new List<FileConverter>()
        {
            // The commented converters (the VistaDB formats and the SQLite formats before 2019) have
            // no class in the project; the 2019-2020 SQLite converters of 024 are the known routes.
            new SQLite.FileConverter20190522To20190614(),
            new SQLite.FileConverter20190614To20190522(),
            new SQLite.FileConverter20200615To20190708(),
            // new DDA.FileConverter20070723To20070723_1(),
            // new DDA.FileConverter20070723_1To20090330(),
            // new DDA.FileConverter20090204To20090211(),
            // new DDA.FileConverter20090211To20090330(),
            // new DDA.FileConverter20090330To20100406(),
            // new DDA.FileConverter20100406To20110721(),

            // new DDA.FileConverter20110721To20110721_1(),
            // new DDA.FileConverter20110721_1To20130101(),
            
            // Converters to move the files forward
            // new SQLite.FileConverter20130101To20130320(),
            // new SQLite.FileConverter20130320To20130328(),
            // new SQLite.FileConverter20130328To20130717(),
            // new SQLite.FileConverter20130429To20130717(),
            // new SQLite.FileConverter20130717To20140204(),
            // new SQLite.FileConverter20140204To20160222(),
            // new SQLite.FileConverter20160222To20160317(),
            // new SQLite.FileConverter20160317To20160500(),
            // new SQLite.FileConverter20160500To20160921(),
            // new SQLite.FileConverter20160921To20170413(),
            // new SQLite.FileConverter20170413To20170505(),
            // new SQLite.FileConverter20170505To20170913(),
            // new SQLite.FileConverter20170913To20180117(),

            // And converters to move them back.
            // new SQLite.FileConverter20160500To20160317(),
            // new SQLite.FileConverter20160317To20160222(),
            // new SQLite.FileConverter20160222To20140204(),
            // new SQLite.FileConverter20140204To20130717(),
            // new SQLite.FileConverter20130717To20130328(),
            // new SQLite.FileConverter20130328To20130320(),
            // new SQLite.FileConverter20130320To20130101(),
            // new DDA.FileConverter20130101To20110721_1(),

            // new DDA.FileConverter20110721_1To20110721(),
            // new DDA.FileConverter20110721To20100406(),
            // new DDA.FileConverter20100406To20090330(),
            // new DDA.FileConverter20090330To20070723_1(),
            // new DDA.FileConverter20070723_1To20070723(),
            // new SQLite.FileConverter20160921To20160500(),
            // new SQLite.FileConverter20170413To20160921(),
            // new SQLite.FileConverter20170505To20170413(),
            // new SQLite.FileConverter20170913To20170505(),
            // new SQLite.FileConverter20180117To20170913(),
        };

        // And some command line parameters:
        static string _inFile;
        static string _outFile;
        static string _syncFile;
        static FileDescriptor _inVersion;
        static FileDescriptor _outVersion;
        static bool _validateOnly;
        static bool _fileDescriptorRequested;
        static bool _fileProjectIDRequested;
        static bool _fixBeforeConvert;
        static bool _compactConverter;

        #region Versioned converter graph
        // The graph of converters...
        static readonly AdjacencyGraph<FileDescriptor, TaggedEdge<FileDescriptor, FileConverter>> ConversionGraph =
            new AdjacencyGraph<FileDescriptor, TaggedEdge<FileDescriptor, FileConverter>>(false);

        /// <summary>
        /// Construct the graph when the program starts.
        /// </summary>
        static Program()
        {
            Dictionary<FileDescriptor, FileDescriptor> vertices = new Dictionary<FileDescriptor, FileDescriptor>();
            foreach (var converter in Converters)
            {
                var source = converter.Source;
                var target = converter.Target;

                // The dictionary keeps each version added to the graph once, even when several
                // converters share a source or target version.
                if (!vertices.ContainsKey(source))
                {
                    vertices.Add(source, source);
                    ConversionGraph.AddVertex(source);
                }

                if (!vertices.ContainsKey(target))
                {
                    vertices.Add(target, target);
                    ConversionGraph.AddVertex(target);
                }

                // The graph allows no parallel edges, so two converters between the same pair of
                // versions keep only one edge.
                ConversionGraph.AddEdge(new TaggedEdge<FileDescriptor, FileConverter>(source, target, converter));
            }
        }

        #endregion

        #region Database header

        /// <summary>
        /// Mark the output database as compatible for writing or for reading, depending on its version.
        /// </summary>
        static void CorrectDbHeader()
        {
            if (_outVersion == null)
                return;

            // Versions at or above the threshold get 32, older ones get 64. The threshold compares
            // against the numeric FileVersion, so 2016_05_00 is 20160500 and the 20160500 format
            // itself is on the newer side.
            if (_outVersion.FileVersion >= CORRECT_HEADER_TRESHOLD)
                WriteByte(32);
            else
                WriteByte(64);
        }

        /// <summary>
        /// Helper to write a single byte to the new DB file
        /// </summary>
        static void WriteByte(byte val)
        {
            try
            {
                using (FileStream stream = new FileStream(_outFile, FileMode.Open, FileSystemRights.WriteData, FileShare.None,
                    bufferSize: 22, options: FileOptions.SequentialScan))
                {
                    // Byte 21 of the output file is the only byte changed; the stream is opened
                    // write-only with no sharing so nothing else has the file open while it is
                    // patched.
                    stream.Seek(21, SeekOrigin.Begin);
                    stream.WriteByte((byte)val);
                    stream.Close();
                }
            }
            catch // Don't take any chances
            {

            }
        }
        #endregion

        static int Main(string[] args)
        {
            try
            {
                ParseCmdLine(args);

                if (_fileDescriptorRequested)
                {
                    GetDdaFileDescriptor(_inFile);
                }
                else if (_fileProjectIDRequested)
                {
                    GetDdaProjectID(_inFile);
                }
                else
                {
                    FileConverter converter = GetConverter(_inVersion, _outVersion);
                    // Compaction is used only when no route exists between the two versions; a
                    // resolvable route wins even when compaction was requested.
                    if (converter == null && _compactConverter) // ComactDatabase
                        converter = new CompactConverter();
                    if (converter == null)
                    {
                        Trace.WriteLine(Resources.ErrorNoConversion);
                        Console.WriteLine(Resources.ErrorNoConversion);
                        return (int)ReturnCode.NoConverter;
                    }

                    // In validate-only mode the route is still resolved, so a missing route still
                    // returns NoConverter, but no file is copied or changed.
                    if (!_validateOnly)
                    {
                        // Copy the files, so that we work on the out file.
                        if (string.IsNullOrEmpty(_outFile) || _outFile.Equals(_inFile))
                            _outFile = _inFile;
                        else
                            File.Copy(_inFile, _outFile, overwrite: true);

                        // Use the sync file when one was given.
                        if (!string.IsNullOrEmpty(_syncFile))
                        {
                            converter.SyncFilename = _syncFile;
                        }

                        // Run the converter.
                        Stopwatch sw = Stopwatch.StartNew();
                        Trace.WriteLine(string.Format("Conversion starting at {3} for file '{0}' from version {1} to version {2}", Path.GetFileName(_inFile), _inVersion, _outVersion, DateTime.Now));
                        var beforeAction = _fixBeforeConvert ? FileConverter.ActionBeforeConvert.ExecuteFixScript : FileConverter.ActionBeforeConvert.UseDefaultOptions;
                        converter.Convert(_outFile, beforeAction);
                        Trace.WriteLine(string.Format("Conversion complete for file '{0}'", Path.GetFileName(_inFile)));
                        sw.Stop();
                        Trace.WriteLine(string.Format("Conversion took {0:c} seconds", sw.Elapsed));
                    }
                }

                // If we're outputting a sqlite, make sure it's flagged as compatible for reading
                if (!_compactConverter)
                    CorrectDbHeader();

                return (int)ReturnCode.Success;
            }
            catch (FileConverterIntegrityCheckFailedException)
            {
                Trace.Fail("Integrity check failed");
                return (int)ReturnCode.IntegrityCheckFailed;
            }
            catch (SQLiteException e)
            {
                Trace.Fail("Conversion failed", e.ToString());
                // SQLite error code 8 means a write to a read-only database, reported to the
                // caller as SecurityException.
                return e.ErrorCode == WRITE_TO_READONLY_DATABASE_ERROR ? (int)ReturnCode.SecurityException : (int)ReturnCode.Error;
            }
            catch (Exception e)
            {
                Trace.Fail("Conversion failed", e.ToString());
                return (int)ReturnCode.Error;
            }
        }

        /// <summary>
        /// Parse through the command line for the arguments we need to do our work.
        /// </summary>
        /// <param name="args">Command line arguments</param>
        static void ParseCmdLine(string[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                // An empty argument has no first character and throws here, which Main reports as
                // Error.
                if (args[i][0] == '/' || args[i][0] == '-')
                {
                    string argName = args[i].Substring(1).ToLower();

                    // A flag that takes a value consumes the next argument. If it is missing, the
                    // index runs past the end and Main returns Error.
                    if (argName == "ov")
                        _outVersion = ParseVersion(args[++i]);

                    if (argName == "iv")
                        _inVersion = ParseVersion(args[++i]);

                    if (argName == "v")
                    {
                        // The argument after /v is skipped without being read.
                        i++; // Validate
                        _validateOnly = true;
                    }

                    if (argName == "compact")
                        _compactConverter = true;

                    if (argName == "fix")
                        _fixBeforeConvert = true;

                    if (argName == "fd")
                    {
                        _fileDescriptorRequested = true;
                        // The log is cleared so that the calling application only sees the output
                        // of this query.
                        ClearTraceLog();
                    }

                    if (argName == "pid")
                    {
                        _fileProjectIDRequested = true;
                        ClearTraceLog();
                    }
                }
                else
                {
                    // Positional arguments fill the input, output and sync file in that order; a
                    // fourth one ends the process.
                    if (string.IsNullOrEmpty(_inFile))
                        _inFile = args[i];

                    else if (string.IsNullOrEmpty(_outFile))
                        _outFile = args[i];

                    else if (string.IsNullOrEmpty(_syncFile))
                        _syncFile = args[i];

                    else
                    {
                        Trace.TraceInformation("Error Parsing command line: {0}", string.Join(" ", args));
                        EmitUsage(string.Format(Resources.ErrorUnrecognizedInput, args[i]));
                    }
                }
            }

            Trace.TraceInformation("Parsed command line: {0}", string.Join(" ", args));
        }

        /// <summary>
        /// Parse a string into a version number, so it can be easily compared.
        /// May emit usage / throw exception if it is incorrect.
        /// </summary>
        static FileDescriptor ParseVersion(string s)
        {
            if (FileDescriptor.TryParse(s, out FileDescriptor result))
                return result;

            // EmitUsage exits the process, so the null return is never reached.
            EmitUsage(string.Format(Resources.ErrorVersionFormat, s));
            return null;
        }

        /// <summary>
        /// Emit usage when parsing command line goes awry.
        /// </summary>
        static void EmitUsage(string errorMsg)
        {
            Trace.TraceError(Resources.ErrorMsg, errorMsg);
            Console.WriteLine(Resources.ErrorMsg, errorMsg);
            Console.WriteLine(Resources.Usage);
            // Exits with -1, the same value as ReturnCode.Error, so a bad command line looks like
            // a failed conversion to the caller.
            Environment.Exit(-1);
            return;
        }

        /// <summary>
        /// Returns the most appropriate converter (shortest path) from the input
        /// database to the output database.
        /// </summary>
        /// <param name="source">The source database format</param>
        /// <param name="target">The target database format</param>
        /// <returns></returns>
        public static FileConverter GetConverter(FileDescriptor source, FileDescriptor target)
        {
            try
            {
                // The compound converter runs its parts in the order they are added, which is the
                // path order from source to target.
                var result = new CompoundFileConverter();
                // Every edge weighs 1, so the route with the fewest single-step converters wins,
                // not the cheapest. A missing route, or a null source or target, ends in a null
                // return rather than an exception.
                if (ConversionGraph.ShortestPathsDijkstra(e => 1, source)(target, out IEnumerable<TaggedEdge<FileDescriptor, FileConverter>> path))
                {
                    foreach (var edge in path)
                        result.AddConverter(edge.Tag);

                    return result;
                }
            }
            catch
            {
                // silently discard all exceptions.
            }
            return null;
        }

        /// <summary>
        /// Clears the trace log file next to the application.
        /// </summary>
        static void ClearTraceLog()
        {
            try
            {
                // The log file sits beside the executable, not in the working directory.
                string traceFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "convert.log");
                if (File.Exists(traceFile))
                    File.Delete(traceFile);
            }
            catch
            {
                // any exception will kill the app
            }
        }

        static void GetDdaProjectID(string filename)
        {
            var projectId = DbProviderFactory.Default.GetProjectID(filename);

            try
            {
                // The calling application must already have created a mapping named "ftmconvert";
                // this tool only opens it. Size 0 maps the whole region from offset 0.
                using (MemoryMappedFile mmf = MemoryMappedFile.OpenExisting("ftmconvert"))
                using (MemoryMappedViewStream viewStream = mmf.CreateViewStream(0, 0))
                {
                    BinaryWriter bw = new BinaryWriter(viewStream);
                    // BinaryWriter writes the string with a length prefix before its characters,
                    // so the reader must use the same format.
                    bw.Write(projectId.ToString());
                }
            }
            catch (FileNotFoundException)
            {
                Trace.TraceError("Memory-mapped file does not exist. Run from VELBELIO");
                Console.WriteLine("Memory-mapped file does not exist. Run from VELBELIO");
                // Rethrown so Main returns Error after the message is logged.
                throw;
            }
            catch (Exception e)
            {
                Trace.TraceError(e.Message);
                throw;
            }
        }

        static void GetDdaFileDescriptor(string filename)
        {
            var fd = DbProviderFactory.Default.GetFileDescriptor(filename);

            try
            {
                using (MemoryMappedFile mmf = MemoryMappedFile.OpenExisting("ftmconvert"))
                using (MemoryMappedViewStream viewStream = mmf.CreateViewStream(0, 0))
                {
                    BinaryWriter bw = new BinaryWriter(viewStream);
                    // The reader must take version, revision and platform in this order, with the
                    // sizes of their declared types.
                    bw.Write(fd.FileVersion);
                    bw.Write(fd.FileRevision);
                    bw.Write(fd.Platform);
                }
            }
            catch (FileNotFoundException)
            {
                Trace.TraceError("Memory-mapped file does not exist. Run from VELBELIO");
                Console.WriteLine("Memory-mapped file does not exist. Run from VELBELIO");
                throw;
            }
            catch (Exception e)
            {
                Trace.TraceError(e.Message);
                throw;
            }
        }

    }
}
