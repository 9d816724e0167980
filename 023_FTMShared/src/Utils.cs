namespace FTM.Shared
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows.Forms;

    using FTM.Shared.Instrumentation;

    /// <summary>
    /// Helpers shared by every part: the application's tracer, language, folders, file names and
    /// the browser.
    /// </summary>
    public static partial class Utils
    {
        private const string HelpFileName = "FTM.chm";
        private const string CompanionGuideFileName = "CompanionGuide.exe";
        private const string TVCompanionGuideFileName = "TreeVaultCompanionGuide.exe";
        private const string ProjectFolderName = "Family Tree Maker";
        private const string CefFolderName = "CEF";

        /// <summary>
        /// The one host of the program's tracers.
        /// </summary>
        public static readonly InstrumentationTracerHost InstrumentationTracer = new InstrumentationTracerHost();

        /// <summary>
        /// The LCID of the language the user interface runs in.
        /// </summary>
        public static int GetApplicationUILanguageCode()
        {
            return Thread.CurrentThread.CurrentUICulture.LCID;
        }

        /// <summary>
        /// The LCID of the regional format, which picks the search site of the user's country.
        /// </summary>
        public static int GetSearchPriorityID()
        {
            return Thread.CurrentThread.CurrentCulture.LCID;
        }

        /// <summary>
        /// The value of the CollateSettings key of a tree's SQLite connection string: the name of the
        /// regional format ("en-US") under which the localized collations compare text, so that every
        /// connection to a tree sorts names the same way. The invariant format gives "".
        /// </summary>
        public static string GetCollateSettingsForConnectionString()
        {
            return Thread.CurrentThread.CurrentCulture.Name;
        }

        /// <summary>
        /// True when the user interface language is the given two-letter language ("en", "de").
        /// </summary>
        public static bool CurrentLangIsEnglish(string lang)
        {
            return string.Equals(Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName, lang, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The time the assembly was linked, read from the time stamp of its PE header.
        /// </summary>
        public static DateTime GetLinkTimeUTC(Assembly assembly)
        {
            const int peHeaderOffset = 60;
            const int linkerTimestampOffset = 8;
            var buffer = new byte[2048];
            using (var stream = new FileStream(assembly.Location, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                stream.Read(buffer, 0, buffer.Length);
            }
            int header = BitConverter.ToInt32(buffer, peHeaderOffset);
            int secondsSince1970 = BitConverter.ToInt32(buffer, header + linkerTimestampOffset);
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(secondsSince1970);
        }

        /// <summary>
        /// The folder of the browser runtime for this process's architecture, beside the executable.
        /// </summary>
        public static string GetCEFLocationFolder()
        {
            return Path.Combine(Application.StartupPath, CefFolderName, Environment.Is64BitProcess ? "x64" : "x86");
        }

        /// <summary>
        /// The file version of the browser runtime installed in the folder, or null when none is there.
        /// </summary>
        public static Version GetInstalledCEFVersion(string cefFolder)
        {
            var dll = Path.Combine(cefFolder ?? string.Empty, "libcef.dll");
            if (!File.Exists(dll))
                return null;
            var info = FileVersionInfo.GetVersionInfo(dll);
            return new Version(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart);
        }

        public static string GetHelpFilePath()
        {
            return Path.Combine(Application.StartupPath, HelpFileName);
        }

        /// <summary>
        /// The companion guides installed with the program, run when there is no connection.
        /// </summary>
        public static string GetCompanionGuideFilePath()
        {
            return Path.Combine(Application.StartupPath, CompanionGuideFileName);
        }

        public static string GetTVCompanionGuideFilePath()
        {
            return Path.Combine(Application.StartupPath, TVCompanionGuideFileName);
        }

        /// <summary>
        /// The main window of the program, as the owner of a dialog shown from any thread.
        /// </summary>
        public static IntPtr GetHandleForDialogUsingMainFormWindow()
        {
            return Process.GetCurrentProcess().MainWindowHandle;
        }

        /// <summary>
        /// The chart background pictures installed with the program, in a folder beside it.
        /// </summary>
        public static string GetExecutableBackgroundImagesFilePath()
        {
            return Path.Combine(Application.StartupPath, "Background Images");
        }

        /// <summary>
        /// The user's documents folder holds the trees by default.
        /// </summary>
        public static string GetDefaultProjectFolder()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), ProjectFolderName);
        }

        public static bool IsOSVistaOrNewer()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6;
        }

        /// <summary>
        /// Opens the address in the default browser; a failure to start one is traced, not thrown.
        /// </summary>
        public static void OpenUrlInBrowser(string url)
        {
            try
            {
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                Trace.TraceWarning("Cannot open {0}: {1}", url, ex.Message);
            }
        }

        /// <summary>
        /// Opens the map site of the location configuration in the browser, searching for the place.
        /// </summary>
        public static void OpenBingMapsInBrowser(string place)
        {
            Uri maps = TaldaTor.Shared.LocationConfiguration.LocationProvider.Current?.BingMapsURL;
            if (maps != null)
                OpenUrlInBrowser(maps.AbsoluteUri + (string.IsNullOrEmpty(maps.Query) ? "?" : "&") + "q=" + Uri.EscapeDataString(place ?? string.Empty));
        }

        /// <summary>
        /// Copies the files and sub folders of one folder into another, creating it; files already
        /// there are overwritten.
        /// </summary>
        public static void CopyFolder(string sourceFolder, string destinationFolder)
        {
            Directory.CreateDirectory(destinationFolder);
            foreach (var file in Directory.GetFiles(sourceFolder))
            {
                File.Copy(file, Path.Combine(destinationFolder, Path.GetFileName(file)), true);
            }
            foreach (var folder in Directory.GetDirectories(sourceFolder))
            {
                CopyFolder(folder, Path.Combine(destinationFolder, Path.GetFileName(folder)));
            }
        }

        public static string GetCallerMemberName([CallerMemberName] string memberName = null)
        {
            return memberName;
        }

        public static string FileNameWithoutExtension(string path)
        {
            return Path.GetFileNameWithoutExtension(path);
        }

        public static string PathRemoveSeparator(string path)
        {
            return path?.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        }

        /// <summary>
        /// Creates the folder of the file when it is missing (with create set); returns whether it exists.
        /// </summary>
        public static bool CheckIfPathForFileExists(string filePath, bool create)
        {
            var folder = Path.GetDirectoryName(filePath);
            if (string.IsNullOrEmpty(folder) || Directory.Exists(folder))
                return true;
            if (create)
                Directory.CreateDirectory(folder);
            return create;
        }

        /// <summary>
        /// folder\name + extension, or, when that file exists, the first free
        /// folder\name + separator + number + extension (numbers from 1). A candidate is also
        /// passed over when additionalCheckWithoutExt, given its path without the extension, says false.
        /// With cleanName set, characters not allowed in a file name are replaced first and the
        /// name is cut to 100 characters.
        /// </summary>
        public static string FindNextAvailableFileName(string folder, string name, string extension, string separator = "_", Predicate<string> additionalCheckWithoutExt = null, bool cleanName = false, Func<string, bool> isTaken = null)
        {
            Func<string, bool> exists = isTaken ?? (p => File.Exists(p) || Directory.Exists(p));
            Func<string, bool> taken = p => exists(p) || (additionalCheckWithoutExt != null && !additionalCheckWithoutExt(p.Substring(0, p.Length - extension.Length)));
            if (cleanName)
                name = CleanFileName2(name, 100, out _);
            var path = Path.Combine(folder, name + extension);
            if (!taken(path))
                return path;
            for (int i = 1; ; i++)
            {
                path = Path.Combine(folder, name + separator + i + extension);
                if (!taken(path))
                    return path;
            }
        }

        /// <summary>
        /// The path itself when free, else the next free path named after it (or after the name the
        /// default-name function gives when the path has none).
        /// </summary>
        public static string GetUniqueFilename(string filePath, Func<string> defaultName)
        {
            var name = Path.GetFileNameWithoutExtension(filePath);
            if (string.IsNullOrEmpty(name) && defaultName != null)
                name = defaultName();
            return FindNextAvailableFileName(Path.GetDirectoryName(filePath) ?? string.Empty, name, Path.GetExtension(filePath));
        }

        /// <summary>
        /// The media items of the list, each item (by its ID) once, in the order of the list.
        /// </summary>
        public static System.Collections.Generic.IList<TaldaTor.Shared.Interfaces.IMedia> DeDuplicateMediaList(System.Collections.Generic.IEnumerable<TaldaTor.Shared.Interfaces.IMedia> media)
        {
            var seen = new System.Collections.Generic.HashSet<TaldaTor.Shared.Interfaces.MediaID>();
            return media.Where(m => seen.Add(m.ID)).ToList();
        }

        /// <summary>
        /// Replaces every character not allowed in a file name with "_".
        /// </summary>
        public static string CleanFileName(string fileName)
        {
            return CleanFileName2(fileName, int.MaxValue, out _);
        }

        /// <summary>
        /// Replaces characters not allowed in a file name with "_" and cuts the result to maxLength.
        /// invalidChars lists the characters found, comma separated; with skipSpaces set, spaces are
        /// dropped too.
        /// </summary>
        public static string CleanFileName2(string fileName, int maxLength, out string invalidChars, bool skipSpaces = false)
        {
            var invalid = Path.GetInvalidFileNameChars();
            var found = new StringBuilder();
            var result = new StringBuilder();
            foreach (var c in fileName ?? string.Empty)
            {
                if (invalid.Contains(c))
                {
                    if (found.ToString().Split(',').All(s => s != c.ToString()))
                        found.Append(found.Length > 0 ? "," : string.Empty).Append(c);
                    result.Append('_');
                }
                else if (!(skipSpaces && c == ' '))
                {
                    result.Append(c);
                }
            }
            invalidChars = found.ToString();
            return result.Length > maxLength ? result.ToString(0, maxLength) : result.ToString();
        }

        /// <summary>
        /// A file name is valid when it is not blank, has no invalid characters and is not a
        /// reserved device name.
        /// </summary>
        public static bool IsFileNameValid(string name)
        {
            if (string.IsNullOrWhiteSpace(name) || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                return false;
            return !Regex.IsMatch(name, @"^(CON|PRN|AUX|NUL|COM[1-9]|LPT[1-9])(\..*)?$", RegexOptions.IgnoreCase);
        }

        public static bool IsValidMail(string mail)
        {
            return !string.IsNullOrWhiteSpace(mail) && Regex.IsMatch(mail.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        /// <summary>
        /// Null and empty strings count as equal.
        /// </summary>
        public static bool AreEqual(string a, string b, StringComparison comparison)
        {
            return string.Equals(a ?? string.Empty, b ?? string.Empty, comparison);
        }

        public static void Swap<T>(ref T a, ref T b)
        {
            T t = a;
            a = b;
            b = t;
        }

        public static bool Between(DateTime value, DateTime from, DateTime to)
        {
            return value >= from && value <= to;
        }

        /// <summary>
        /// Breaks the text into lines of at most width characters, at spaces where it can.
        /// </summary>
        public static string WrapString(string text, int width)
        {
            var result = new StringBuilder();
            var line = new StringBuilder();
            foreach (var word in (text ?? string.Empty).Split(' '))
            {
                if (line.Length > 0 && line.Length + 1 + word.Length > width)
                {
                    result.Append(line).Append(Environment.NewLine);
                    line.Clear();
                }
                line.Append(line.Length > 0 ? " " : string.Empty).Append(word);
            }
            return result.Append(line).ToString();
        }

        public static TaldaTor.Shared.Interfaces.IPerson GetSpouse(TaldaTor.Shared.Interfaces.IPerson person, TaldaTor.Shared.Interfaces.IRelationship rel)
        {
            return SpouseUtil.GetSpouse(person, rel);
        }

        /// <summary>
        /// Whether the fact belongs to a relationship, so that both people of it share the fact.
        /// </summary>
        public static bool IsSharedFact(TaldaTor.Shared.Interfaces.IFact fact)
        {
            return (fact as TaldaTor.Shared.Interfaces.IOwned)?.Owner is TaldaTor.Shared.Interfaces.IRelationship;
        }

        /// <summary>
        /// Whether a fact of this type shows in a person's short biography (name and life span),
        /// so a change to it redraws that area.
        /// </summary>
        public static bool IsBioFact(TaldaTor.Shared.Interfaces.FactTypeID id)
        {
            return id == TaldaTor.Shared.Interfaces.FactTypeID.Name || id == TaldaTor.Shared.Interfaces.FactTypeID.Birth
                || id == TaldaTor.Shared.Interfaces.FactTypeID.Death;
        }

        /// <summary>
        /// Whether the fact is the preferred one of its type among the container's facts.
        /// </summary>
        public static bool FactIsPreferred(TaldaTor.Shared.Interfaces.IFactContainer container, TaldaTor.Shared.Interfaces.IFact fact)
        {
            return fact != null && container != null && fact.Equals(container.Facts.GetPreferred(fact.Type.ID));
        }

        /// <summary>
        /// Whether the fact's date is one of the enumerated keyword dates (stillborn, never
        /// married, ...), which the sentences word on their own instead of as a date.
        /// </summary>
        public static bool FactHasSupportedDateTypeEnumeration(TaldaTor.Shared.Interfaces.IFact fact)
        {
            return fact?.Date is TaldaTor.Shared.KeywordDate;
        }

        public static string FastRtfToText(string rtf)
        {
            return TaldaTor.Shared.Data.RtfFormatInfo.FastRtfToText(rtf);
        }

        public static string RtfToText(string rtf, bool singleLine)
        {
            return TaldaTor.Shared.Data.RtfUtils.RtfToText(rtf, singleLine);
        }

        /// <summary>
        /// The plain text of the rich text, its lines kept.
        /// </summary>
        public static string RtfToText(string rtf)
        {
            return RtfToText(rtf, false);
        }

        public static bool IsCEFInstalled()
        {
            return GetInstalledCEFVersion(GetCEFLocationFolder()) != null;
        }

        /// <summary>
        /// The per-user folder the program keeps its own data and logs in.
        /// </summary>
        public static string GetAppUserSettingsRootPath()
        {
            return FileUtils.FtmApplicationData;
        }

        /// <summary>
        /// Opens the tree file in another instance of the program.
        /// </summary>
        public static void StartFTMFileInNewProcess(string fileName)
        {
            Process.Start(Application.ExecutablePath, "\"" + fileName + "\"");
        }

        public static string GetComputerName()
        {
            return Environment.MachineName;
        }

        /// <summary>
        /// Free bytes for the user on the drive that holds the path.
        /// </summary>
        public static ulong AvailableDiskSpace(string path)
        {
            var root = Path.GetPathRoot(Path.GetFullPath(path));
            return (ulong)new DriveInfo(root).AvailableFreeSpace;
        }

        /// <summary>
        /// Whether a file can be created (and removed) in the folder.
        /// </summary>
        public static bool TestFileCreation(string folder)
        {
            try
            {
                var file = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".tmp");
                File.WriteAllBytes(file, new byte[0]);
                File.Delete(file);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Starts count tasks that each run the action (the action takes its own work from a
        /// shared queue); the caller waits for them.
        /// </summary>
        public static System.Threading.Tasks.Task[] RunParallelTasksWithAction(Action action, int count)
        {
            return Enumerable.Range(0, count)
                .Select(i => System.Threading.Tasks.Task.Factory.StartNew(action, System.Threading.Tasks.TaskCreationOptions.LongRunning))
                .ToArray();
        }

        /// <summary>
        /// True for an absolute web address; one typed without a scheme ("www.example.com") is
        /// read as http.
        /// </summary>
        public static bool IsValidUrl(string text, out Uri uri)
        {
            uri = null;
            text = (text ?? string.Empty).Trim();
            if (text.Length == 0)
                return false;
            if (!Uri.TryCreate(text, UriKind.Absolute, out uri) || uri.IsFile)
            {
                if (!Uri.TryCreate("http://" + text, UriKind.Absolute, out uri) || uri.Host.IndexOf('.') < 0)
                {
                    uri = null;
                    return false;
                }
            }
            return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeFtp || uri.Scheme == Uri.UriSchemeMailto;
        }
    }
}
