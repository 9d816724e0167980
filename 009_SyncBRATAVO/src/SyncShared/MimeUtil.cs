using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace FTM.Sync.Shared
{
    /// <summary>
    /// Maps file extensions to MIME types and back: a table of the media types the program
    /// uploads and downloads, then the system's registered types.
    /// </summary>
    public class MimeUtil
    {
        private static readonly Lazy<MimeUtil> _instance = new Lazy<MimeUtil>(() => new MimeUtil());

        private readonly Dictionary<string, string> _mimeByExtension = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".jpg", "image/jpeg" }, { ".jpeg", "image/jpeg" }, { ".png", "image/png" }, { ".gif", "image/gif" },
            { ".bmp", "image/bmp" }, { ".tif", "image/tiff" }, { ".tiff", "image/tiff" }, { ".pdf", "application/pdf" },
            { ".txt", "text/plain" }, { ".rtf", "application/rtf" }, { ".htm", "text/html" }, { ".html", "text/html" },
            { ".mp3", "audio/mpeg" }, { ".wav", "audio/wav" }, { ".mp4", "video/mp4" }, { ".avi", "video/x-msvideo" },
            { ".doc", "application/msword" }, { ".docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" },
        };

        private readonly Dictionary<string, string> _extensionByMime = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        private MimeUtil()
        {
            // The first extension listed for a type is the one it maps back to.
            foreach (var pair in _mimeByExtension)
            {
                if (!_extensionByMime.ContainsKey(pair.Value))
                    _extensionByMime.Add(pair.Value, pair.Key);
            }
        }

        public static MimeUtil Instance
        {
            get { return _instance.Value; }
        }

        /// <summary>
        /// The MIME type of an extension (with or without the dot), or defaultType when unknown.
        /// </summary>
        public string LookupMimeType(string extension, string defaultType)
        {
            if (string.IsNullOrEmpty(extension))
                return defaultType;
            if (!extension.StartsWith("."))
                extension = "." + extension;

            string mimeType;
            if (_mimeByExtension.TryGetValue(extension, out mimeType))
                return mimeType;

            return ReadRegistry(extension, "Content Type") ?? defaultType;
        }

        /// <summary>
        /// The extension (with the dot) of a MIME type from the table, or null.
        /// </summary>
        public string LookupExtension(string contentType)
        {
            string extension;
            if (!string.IsNullOrEmpty(contentType) && _extensionByMime.TryGetValue(contentType.Split(';')[0].Trim(), out extension))
                return extension;
            return null;
        }

        /// <summary>
        /// The extension the system registers for a MIME type, or null.
        /// </summary>
        public string LookupExtensionFromRegistry(string contentType)
        {
            if (string.IsNullOrEmpty(contentType))
                return null;
            return ReadRegistry(@"MIME\Database\Content Type\" + contentType.Split(';')[0].Trim(), "Extension");
        }

        private static string ReadRegistry(string subKey, string valueName)
        {
            try
            {
                using (var key = Registry.ClassesRoot.OpenSubKey(subKey))
                {
                    return key?.GetValue(valueName) as string;
                }
            }
            catch
            {
                return null;
            }
        }
    }
}
