/*
 * Flags media records and media-folder files that look improbable: a missing file, a file outside
 * the data service's media directory, a record with no references or several, a folder file no
 * listed path matches, or listed paths sharing a file name. Each check runs only when its own bit
 * is set in the mask it is given, and otherwise returns an empty list. CheckMediaForErrors runs
 * the three per-record checks in turn and joins their results. The two folder-wide checks take a
 * caller-built path list and return FileInfo objects instead of flags.
 */
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;

namespace TaldaTor.Shared
{ 
    public class MediaChecker
    {
        /// <summary>
        /// Shared instance; the class has no fields, so every instance behaves the same.
        /// </summary>
        public static readonly MediaChecker Default = new MediaChecker();

        [Flags]
        public enum ImprobableMedia
        {
            None = 0,
            FileMissing = 1,
            FileNotInMediaFolder = 2,
            MediaLinksMissing = 4,
            MediaLinksMultiple = 8,
            FileInMediaFolderUnused = 16,
            FileInMultipleFolders = 32,

            /// <summary>
            /// The bits are distinct, so adding them equals OR-ing them; All works out to
            /// 1+2+4+8+16+32 = 63.
            /// </summary>
            MediaLinks = MediaLinksMissing + MediaLinksMultiple,

            All = FileMissing + FileNotInMediaFolder + MediaLinks + FileInMediaFolderUnused + FileInMultipleFolders
        }

        /// <summary>
        /// Returns null rather than an empty list when media is null. The folder-wide checks are
        /// not called here, so All only drives the three record checks. For example, a record with
        /// a missing file outside the folder and no references yields [FileMissing,
        /// FileNotInMediaFolder, MediaLinksMissing].
        /// </summary>
        public List<ImprobableMedia> CheckMediaForErrors(IDataService dbManager, IMedia media, ImprobableMedia errorChecks = ImprobableMedia.All)
        {
            var errors = new List<ImprobableMedia>();
            if (media == null) { return null; }

            errors.AddRange(CheckFileMissing(media, errorChecks));
            errors.AddRange(CheckFileNotInMediaFolder(dbManager, media, errorChecks));
            errors.AddRange(CheckMediaLinks(dbManager, media, errorChecks));

            return errors;
        }

        public List<ImprobableMedia> CheckFileMissing(IMedia media, ImprobableMedia errorChecks = ImprobableMedia.FileMissing)
        {
            var errors = new List<ImprobableMedia>();

            if ((errorChecks & ImprobableMedia.FileMissing) == ImprobableMedia.FileMissing)
            {
                // A null or empty filename counts as missing.
                if (string.IsNullOrEmpty(media.Filename) || ! File.Exists(media.Filename))
                {
                    errors.Add(ImprobableMedia.FileMissing);
                }
            }

            return errors;
        }

        public List<ImprobableMedia> CheckFileNotInMediaFolder(IDataService dbManager, IMedia media, ImprobableMedia errorChecks = ImprobableMedia.FileNotInMediaFolder)
        {
            var errors = new List<ImprobableMedia>();

            if ((errorChecks & ImprobableMedia.FileNotInMediaFolder) == ImprobableMedia.FileNotInMediaFolder)
            {
                // Uses a case-sensitive, culture-based prefix test against MediaDirectory. Empty
                // filenames are skipped here because CheckFileMissing already reports them.
                if (!string.IsNullOrEmpty(media.Filename) && ! media.Filename.StartsWith(dbManager.MediaDirectory))
                {
                    errors.Add(ImprobableMedia.FileNotInMediaFolder);
                }
            }

            return errors;
        }

        public List<ImprobableMedia> CheckMediaLinks(IDataService dbManager, IMedia media, ImprobableMedia errorChecks = ImprobableMedia.MediaLinks)
        {
            var errors = new List<ImprobableMedia>();
            // Casts the data service to IMediaContainer, which throws if the service does not
            // implement it. The reference lookup runs even when neither link bit is set.
            var mediaRefs = ((IMediaContainer)dbManager).Media.GetReferences(media);

            if ((errorChecks & ImprobableMedia.MediaLinksMissing) == ImprobableMedia.MediaLinksMissing)
            {
                if (mediaRefs.Count == 0)
                {
                    errors.Add(ImprobableMedia.MediaLinksMissing);
                }
            }

            if ((errorChecks & ImprobableMedia.MediaLinksMultiple) == ImprobableMedia.MediaLinksMultiple)
            {
                // Exactly one reference passes both link checks.
                if (1 < mediaRefs.Count)
                {
                    errors.Add(ImprobableMedia.MediaLinksMultiple);
                }
            }

            return errors;
        }

        public List<FileInfo> CheckFileInMediaFolderUnused(IDataService dbManager, List<string> fileList, ImprobableMedia errorChecks = ImprobableMedia.FileInMediaFolderUnused)
        {
            var errors = new List<FileInfo>();

            if ((errorChecks & ImprobableMedia.FileInMediaFolderUnused) == ImprobableMedia.FileInMediaFolderUnused)
            {
                var dbFolder = new DirectoryInfo(dbManager.MediaDirectory);
                if (dbFolder.Exists)
                {
                    // Only files directly in the media folder are listed, not files in subfolders.
                    foreach (var fileInfo in dbFolder.GetFiles())
                    {
                        // Contains is an exact match, so fileList entries must already be
                        // lower-cased full paths; any folder file whose lower-cased full name is
                        // absent is reported.
                        if (!fileList.Contains(fileInfo.FullName.ToLower()))
                        {
                            errors.Add(fileInfo);
                        }
                    }
                }
            }

            return errors;
        }

        public List<FileInfo> CheckFileInMultipleFolders(IDataService dbManager, List<string> fileList, ImprobableMedia errorChecks = ImprobableMedia.FileInMultipleFolders)
        {
            var errors = new List<FileInfo>();

            if ((errorChecks & ImprobableMedia.FileInMultipleFolders) == ImprobableMedia.FileInMultipleFolders)
            {
                var fileNames = new List<string>();
                foreach (var file in fileList)
                {
                    var fileName = Path.GetFileName(file);
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        fileName = fileName.ToLower();
                        // Matching uses the lower-cased file name alone. Given "a\\X.jpg" and then
                        // "b\\x.JPG", only the second path is reported; the first occurrence of a
                        // name is never reported.
                        if (fileNames.Contains(fileName))
                        {
                            errors.Add(new FileInfo(file));
                        }
                        else
                        {
                            fileNames.Add(fileName);
                        }
                    }
                }
            }

            return errors;
        }
    }
}
