using System;
using System.Globalization;

namespace FTM.Data.NextDB
{
    /// <summary>
    /// The format version of a tree file: a date-like version number (e.g. 20190614), a revision
    /// and the platform it was written on. Two descriptors are equal when all three match.
    /// </summary>
    public class FileDescriptor : IEquatable<FileDescriptor>
    {
        public FileDescriptor(int fileVersion, int fileRevision)
            : this(fileVersion, fileRevision, 0)
        {
        }

        public FileDescriptor(int fileVersion, int fileRevision, int platform)
        {
            FileVersion = fileVersion;
            FileRevision = fileRevision;
            Platform = platform;
        }

        public int FileVersion { get; }
        public int FileRevision { get; }
        public int Platform { get; }

        /// <summary>
        /// Accepts "version" or "version.revision", e.g. "20190614" or "20070723.1".
        /// </summary>
        public static bool TryParse(string s, out FileDescriptor result)
        {
            result = null;
            if (string.IsNullOrWhiteSpace(s))
                return false;
            string[] parts = s.Trim().Split('.');
            int version, revision = 0;
            if (parts.Length > 2
                || !int.TryParse(parts[0], NumberStyles.None, CultureInfo.InvariantCulture, out version)
                || (parts.Length == 2 && !int.TryParse(parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out revision)))
                return false;
            result = new FileDescriptor(version, revision);
            return true;
        }

        public bool Equals(FileDescriptor other)
        {
            return other != null && FileVersion == other.FileVersion && FileRevision == other.FileRevision && Platform == other.Platform;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as FileDescriptor);
        }

        public override int GetHashCode()
        {
            return (FileVersion * 31 + FileRevision) * 31 + Platform;
        }

        /// <summary>
        /// Older files order first: by version, then by revision.
        /// </summary>
        public static bool operator <(FileDescriptor x, FileDescriptor y)
        {
            return x.FileVersion < y.FileVersion || (x.FileVersion == y.FileVersion && x.FileRevision < y.FileRevision);
        }

        public static bool operator >(FileDescriptor x, FileDescriptor y)
        {
            return y < x;
        }

        public static bool operator ==(FileDescriptor x, FileDescriptor y)
        {
            return ReferenceEquals(x, null) ? ReferenceEquals(y, null) : x.Equals(y);
        }

        public static bool operator !=(FileDescriptor x, FileDescriptor y)
        {
            return !(x == y);
        }

        public override string ToString()
        {
            return FileVersion.ToString(CultureInfo.InvariantCulture) + "." + FileRevision.ToString(CultureInfo.InvariantCulture);
        }
    }
}
