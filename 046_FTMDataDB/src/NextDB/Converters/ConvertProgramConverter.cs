using System;
using System.Diagnostics;
using System.IO;

namespace FTM.Data.NextDB.Converters
{
    /// <summary>
    /// Converts a tree file from one format version to another through the conversion program
    /// (convert.exe beside the program), which holds the converters and the routes between
    /// versions: "convert file /iv source /ov target [sync file]".
    /// </summary>
    public class ConvertProgramConverter : FileConverter
    {
        // convert.exe's return codes
        private const int Success = 0, NoConverter = -2, IntegrityCheckFailed = -3;

        private readonly FileDescriptor _source;
        private readonly FileDescriptor _target;

        public ConvertProgramConverter(FileDescriptor source, FileDescriptor target)
        {
            _source = source;
            _target = target;
        }

        public override FileDescriptor Source => _source;

        public override FileDescriptor Target => _target;

        /// <summary>
        /// Whether the conversion program knows a route from the source version to the target
        /// (asked with /v, which changes no file).
        /// </summary>
        public bool HasRoute()
        {
            return Run("/iv " + Version(_source) + " /ov " + Version(_target) + " /v route") == Success;
        }

        public override void Convert(string filename)
        {
            string arguments = "\"" + filename + "\" /iv " + Version(_source) + " /ov " + Version(_target);
            if (!string.IsNullOrEmpty(SyncFilename))
                arguments += " \"" + filename + "\" \"" + SyncFilename + "\"";
            int result = Run(arguments);
            if (result == IntegrityCheckFailed)
                throw new FileConverterIntegrityCheckFailedException(filename);
            if (result != Success)
                throw new IOException(string.Format("The conversion of '{0}' from version {1} to {2} failed ({3}).", filename, _source, _target, result == NoConverter ? "no converter" : result.ToString()));
        }

        private static string Version(FileDescriptor descriptor)
        {
            return descriptor.FileVersion + "." + descriptor.FileRevision;
        }

        private static int Run(string arguments)
        {
            var startInfo = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "convert.exe"), arguments)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden
            };
            using (var process = Process.Start(startInfo))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }
}
