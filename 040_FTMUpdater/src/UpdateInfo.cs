/*
 * Defines the XML shape of an update description. It is read from the patch-info download by
 * UpdaterUtils.CheckWebForPatch and is embedded in the settings and progress files. UpdateInfo
 * holds version data and one UpdateDownloadInfo per bitness, and each of those can list archive
 * parts as UpdateArchivePartInfo. Serialize writes an object to a file and returns the written
 * text, and Deserialize reads one back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace FTMUpdater
{
    [XmlType("info")]
    public class UpdateInfo
    {
        [XmlElement("id")]
        public string Id { get; set; }

        [XmlElement("version")]
        public string MajorMinorRevision { get; set; }

        [XmlElement("build")]
        public int BuildNumber { get; set; }

        /// <summary>
        /// If this is not an update, but a full download then this is true.
        /// User will view this as a first-time-download vs. "update".
        /// </summary>
        [XmlElement("isfullupdate")]
        public bool IsFullUpdate { get; set; }

        [XmlElement("redirecttohtmlurl")]
        public bool RedirectToDownloadUrl { get; set; }

        [XmlElement("timestamp")]
        public DateTime DateTime { get; set; }

        [XmlElement("changelogtexturl")]
        public string ChangeLogPlainTextUrl { get; set; }

        [XmlElement("changeloghtmlurl")]
        public string ChangeLogHtmlUrl { get; set; }

        [XmlElement("sixtyfourbit")]
        public UpdateDownloadInfo SixtyFourBit { get; set; }

        [XmlElement("thirtytwobit")]
        public UpdateDownloadInfo ThirtyTwoBit { get; set; }

        [XmlElement("archivetype")]
        public UpdateArchiveType UpdateArchiveType { get; set; }

        /// <summary>
        /// XmlSerializer runs this constructor before applying the elements. A document without an
        /// id therefore keeps a fresh random GUID, and both download-info objects are non-null even
        /// when their elements are absent.
        /// </summary>
        public UpdateInfo()
        {
            Id = Guid.NewGuid().ToString();
            SixtyFourBit = new UpdateDownloadInfo();
            ThirtyTwoBit = new UpdateDownloadInfo();
        }

        /// <summary>
        /// Created once and shared by Serialize and Deserialize.
        /// </summary>
        static readonly XmlSerializer _serializer = new XmlSerializer(typeof(UpdateInfo));

        public string Serialize(string outputFile)
        {
            var ns = new XmlSerializerNamespaces();
            // Mapping an empty prefix to an empty namespace stops the xsi and xsd declarations
            // from being written on the root element.
            ns.Add("", "");

            if (outputFile != null)
            {
                using (var stream = new System.Xml.XmlTextWriter(outputFile, Encoding.UTF8))
                {
                    _serializer.Serialize(stream, this, ns);
                }
                // Returns the text as it was saved to disk. A null path writes nothing and returns
                // null.
                return File.ReadAllText(outputFile);
            }
            return null;
        }

        public static UpdateInfo Deserialize(string filePath)
        {
            UpdateInfo info = null;
            if (File.Exists(filePath))
            {
                // A missing file returns null, but malformed XML throws here; CheckWebForPatch
                // catches that exception.
                using (var stream = new System.IO.FileStream(filePath, System.IO.FileMode.Open))
                {
                    info = _serializer.Deserialize(stream) as UpdateInfo;
                }
            }
            return info;
        }
    }
    [XmlType("downloadinfo")]
    public class UpdateDownloadInfo
    {
        [XmlElement("is64bit")]
        public bool Is64Bit { get; set; }

        [XmlElement("url")]
        public string FullDownloadUrl { get; set; }

        [XmlElement("size")]
        public long Size { get; set; }

        [XmlElement("hash")]
        public string MD5 { get; set; }

        /// <summary>
        /// LocalFilePath is used when a full download for the latest version 
        /// is available (download your installer HERE). 
        /// While you can have in incremental update, there is a full
        /// download available to HTML users.
        /// </summary>
        [XmlElement("localpath")]
        public string LocalFilepath { get; set; }

        /// <summary>
        /// Always non-null after construction, because the constructor creates an empty list.
        /// </summary>
        [XmlArray("parts")]
        public List<UpdateArchivePartInfo> Parts { get; set; }

        /// <summary>
        /// Alternate meanings for this property...
        /// 1. Count of parts waiting to be downloaded (ie not downloaded yet but needed)
        /// 2. Count of parts downloaded but not yet unzipped and joined
        /// </summary>
        [XmlElement("partscount")]
        public int PartsCount { get; set; }

        public UpdateDownloadInfo()
        {
            Parts = new List<UpdateArchivePartInfo>();
        }
    }

    [XmlType("part")]
    public class UpdateArchivePartInfo
    {
        [XmlElement("index")]
        public int Index { get; set; }

        [XmlElement("name")]
        public string Name { get; set; }

        [XmlElement("url")]
        public string Url { get; set; }

        [XmlElement("size")]
        public long Size { get; set; }

        [XmlElement("hash")]
        public string MD5 { get; set; }

        [XmlElement("localpath")]
        public string LocalFilepath { get; set; }

        public UpdateArchivePartInfo() { }

    }

    /// <summary>
    /// XmlSerializer writes enum members by name, so renaming a member breaks files already
    /// written. The numbers matter only for casts.
    /// </summary>
    public enum UpdateArchiveType
    {
        ZippedPatch = 0,
        SelfExtractingExecutable = 1,
        ZipAndRunExecutable = 2
    }
}
