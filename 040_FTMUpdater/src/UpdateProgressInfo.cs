/*
 * Records how far an update has got in an XML file under the updater's temp folder. That includes
 * its state, downloaded parts and byte count, plus when to prompt the user again. Deserialize
 * remembers the path it read from in ThisFilePath, and a later Serialize without an argument
 * writes back to that same file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace FTMUpdater
{
    [XmlType("progress")]
    public class UpdateProgressInfo
    {
        static readonly XmlSerializer _serializer = new XmlSerializer(typeof(UpdateProgressInfo));

        /// <summary>
        /// XmlIgnore keeps the path out of the file itself. It is set only by Deserialize or by the
        /// caller.
        /// </summary>
        [XmlIgnore]
        public string ThisFilePath { get; set; }

        [XmlElement("needsprompt")]
        public bool NeedsToPrompted { get; set; }

        [XmlElement("nextprompt")]
        public DateTime NextPromptTime { get; set; }

        [XmlElement("processid")]
        public int ProcessId { get; set; }

        [XmlElement("start")]
        public DateTime StartDateTime { get; set; }

        [XmlElement("version")]
        public string Version { get; set; }

        [XmlElement("updateinfo")]
        public UpdateInfo UpdateInfo { get; set; }

        [XmlElement("dir")]
        public string Directory { get; set; }

        [XmlElement("file")]
        public string FileName { get; set; }

        [XmlElement("hash")]
        public string MD5 { get; set; }

        [XmlArray("partsdownloaded")]
        public List<UpdateArchivePartInfo> PartsDownloaded { get; set; }

        [XmlElement("bytesdone")]
        public long BytesDownloaded { get; set; }

        [XmlElement("state")]
        public UpdateProgressState UpdateProgressState { get; set; }

        public UpdateProgressInfo()
        {
            PartsDownloaded = new List<UpdateArchivePartInfo>();
        }

        public string Serialize(string outputFile = null)
        {
            // The target falls back from the argument to ThisFilePath and then to
            // UpdaterUtils.UpdateProgressInfoFilepath. A fresh object that was never loaded from
            // disk therefore saves to the default file.
            if (outputFile == null)
                outputFile = ThisFilePath;

            if (outputFile == null)
                outputFile = UpdaterUtils.UpdateProgressInfoFilepath;

            if (outputFile != null)
            {
                var ns = new XmlSerializerNamespaces();
                ns.Add("", "");

                var newDirName = Path.GetDirectoryName(outputFile);

                // XmlTextWriter does not create folders, so the temp folder is created first on a
                // machine where it does not exist yet.
                if (!System.IO.Directory.Exists(newDirName))
                {
                    System.IO.Directory.CreateDirectory(newDirName);
                }

                using (var stream = new System.Xml.XmlTextWriter(outputFile, Encoding.UTF8))
                {
                    _serializer.Serialize(stream, this, ns);                    
                }
                return File.ReadAllText(outputFile);
            }

            return null;
        }

        public static UpdateProgressInfo Deserialize(string filePath)
        {
            UpdateProgressInfo info = null;

            // Any read or parse failure returns null, the same as a missing file, so callers treat
            // a corrupt file as no progress.
            try
            {
                if (File.Exists(filePath))
                {
                    using (var stream = new System.IO.FileStream(filePath, System.IO.FileMode.Open))
                    {
                        info = _serializer.Deserialize(stream) as UpdateProgressInfo;
                        if(info != null)
                            info.ThisFilePath = filePath;
                    }
                }
            }
            catch
            {
                return null;
            }
            return info;
        }
    }
}
