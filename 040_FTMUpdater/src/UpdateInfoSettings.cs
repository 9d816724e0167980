/*
 * Defines the progress states of an update and an XML settings record. The record pairs an
 * UpdateInfo with archive names, a download base URL, local paths and a password. It is written
 * and read with the same pattern as UpdateInfo: Serialize saves to a file and returns its text,
 * and Deserialize returns null for a missing file.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace FTMUpdater
{
    /// <summary>
    /// Saved by name in the progress file through UpdateProgressInfo. Renaming or removing a member
    /// makes older files fail to load, and UpdateProgressInfo.Deserialize then returns null for
    /// them.
    /// </summary>
    public enum UpdateProgressState
    {
        PreDownload,
        Downloading,
        DownloadError,
        ReadyToInstall,
        Installing,
        InstallError,
        InstallSucceeded
    }

    public enum UpdateProgressStateStatus
    {
        Initializing,
        Working, Paused, Completed, Error
    }

    [XmlType("settings")]
    public class UpdateInfoSettings
    {
        // path were zip is...
        [XmlElement("original64bitpath")]
        public string OriginalZip64Path { get; set; }
        [XmlElement("original32bitpath")]
        public string OriginalZip32Path { get; set; }

        // base name used for all dls...
        [XmlElement("downloadbaseurl")]
        public string DownloadBaseUrl { get; set; }

        [XmlElement("splitarchivename")]
        public string SplitArchiveName { get; set; }

        [XmlElement("fullarchivename")]
        public string FullArchiveName { get; set; }

        // where will dls be held?
        [XmlElement("savedirectory")]
        public string OutputDirectory { get; set; }

        [XmlElement("password")]
        public string Password { get; set; }

        [XmlElement("info")]
        public UpdateInfo UpdateInfo { get; set; }

        public string Serialize(string outputFile)
        {
            var ns = new XmlSerializerNamespaces();
            ns.Add("", "");

            if (outputFile != null)
            {
                using (var stream = new System.Xml.XmlTextWriter(outputFile, Encoding.UTF8))
                {
                    _serializer.Serialize(stream, this, ns);
                }
                return File.ReadAllText(outputFile);
            }
            return null;
        }

        public static UpdateInfoSettings Deserialize(string filePath)
        {
            UpdateInfoSettings info = null;

            if (File.Exists(filePath))
                using (var stream = new System.IO.FileStream(filePath, System.IO.FileMode.Open))
                {
                    // Malformed XML throws out of this method; only a missing file is turned into
                    // null.
                    info = _serializer.Deserialize(stream) as UpdateInfoSettings;
                }

            return info;
        }

        /// <summary>
        /// Static initialisers run before first use, so it does not matter that this field is
        /// declared last.
        /// </summary>
        private static readonly XmlSerializer _serializer = new XmlSerializer(typeof(UpdateInfoSettings));
    }
}
