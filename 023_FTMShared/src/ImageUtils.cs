/*
 * Sorts files into kinds by extension, maps MIME-style content types to file extensions, reads the
 * linked people from a zipped album-walk tap file, and passes image work to a pluggable processor.
 * Most string-path predicates build a FileInfo, give false for an empty path or for any exception
 * that building it raises, and defer to their FileInfo overload. That overload returns false
 * unless the file exists, then looks up the lower-cased extension in a fixed array. Image
 * conversion, thumbnails and profile pictures go through the static ImageUtilsProcessor, which
 * starts as null and must be assigned first. Until then those calls return null, false, zero sizes
 * or a scaling factor of 100, and Save does nothing.
 */
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Web;
using FTM.Shared.Win32;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using FTM.Shared.AlbumWalk;
using FTM.Shared.AlbumWalk.Interfaces;
using FTM.Shared.AlbumWalk.SerializationModels;

namespace FTM.Shared
{
    public static class ImageUtils
    {
        #region Image File Constants

        /// <summary>
        /// The content-type strings are matched exactly and case-sensitively by the switches in
        /// GetImageExtension and GetStoryExtension. ImageFormatJ2K, ImageFormatJp2 and
        /// ImageFormatPng have no case there, so they map to .tmp.
        /// </summary>
        public const string ImageFormatBmp = "image/bmp";
        public const string ImageFormatGif = "image/gif";
        public const string ImageFormatJpeg = "image/jpeg";
        public const string ImageFormatJ2K = "image/j2k";
        public const string ImageFormatJp2 = "image/jp2";
        public const string ImageFormatPng = "image/png";
        public const string ImageFormatTiff = "image/tiff";
        public const string ImageFormatXBitmap = "image/x-xbitmap";
        public const string ImageFormatXEmf = "image/x-emf";
        public const string ImageFormatXJg = "image/x-jg";
        public const string ImageFormatXPng = "image/x-png";
        public const string ImageFormatXWmf = "image/x-wmf";

        /// <summary>
        /// Extensions keep their leading dot and are lower case, which is what FileInfo.Extension
        /// gives after ToLower. Every predicate below compares them in that form.
        /// </summary>
        public const string ImageExtensionArt = ".art";
        public const string ImageExtensionBmp = ".bmp";
        public const string ImageExtensionEmf = ".emf";
        public const string ImageExtensionGif = ".gif";
        public const string ImageExtensionJpg = ".jpg";
        public const string ImageExtensionJpeg = ".jpeg";
        public const string ImageExtensionJ2K = ".j2k";
        public const string ImageExtensionJp2 = ".jp2";
        public const string ImageExtensionPcx = ".pcx";
        public const string ImageExtensionPng = ".png";
        public const string ImageExtensionTif = ".tif";
        public const string ImageExtensionTiff = ".tiff";
        public const string ImageExtensionWmf = ".wmf";
        public const string ImageExtensionIco = ".ico";
        public const string ImageExtensionJfif = ".jfif";
        public const string PdfExtension = ".pdf";
        public const string MhtExtension = ".mht";
        public const string WebArchiveExtension = ".webarchive";

        public const string StoryFormat = "application/ftms";
        public const string StoryFormatHtm = "application/htm";
        public const string StoryFormatHtml = "application/html";
        public const string StoryFormatDoc = "application/doc";
        public const string StoryFormatDocx = "application/docx";
        public const string StoryFormatRtf = "application/rtf";
        public const string StoryFormatPdf = "application/pdf";
        public const string StoryFormatTxt = "application/txt";

        public const string StoryExtension = ".ftms";
        public const string StoryExtensionHtm = ".htm";
        public const string StoryExtensionHtml = ".html";
        public const string StoryExtensionDoc = ".doc";
        public const string StoryExtensionDocx = ".docx";
        public const string StoryExtensionRtf = ".rtf";
        public const string StoryExtensionPdf = ".pdf";
        public const string StoryExtensionTxt = ".txt";

        public const string VideoFormatAvi = "application/avi";
        public const string VideoFormatFlv = "application/flv";
        public const string VideoFormatMp4 = "application/mp4";
        /// <summary>
        /// Has the same value as VideoFormatMp4, so the two cannot both be case labels in one
        /// switch.
        /// </summary>
        public const string VideoFormatM4v = "application/mp4";
        public const string VideoFormatMpg = "application/mpg";
        public const string VideoFormatMov = "application/mov";
        public const string VideoFormatRm = "application/rm";
        public const string VideoFormatWmv = "application/wmv";

        public const string VideoExtensionAvi = ".avi";
        public const string VideoExtensionFlv = ".flv";
        public const string VideoExtensionMp4 = ".mp4";
        public const string VideoExtensionM4v = ".m4v";
        public const string VideoExtensionMpg = ".mpg";
        public const string VideoExtensionMov = ".mov";
        public const string VideoExtensionRm = ".rm";
        public const string VideoExtensionWmv = ".wmv";

        public const string AudioFormatMp3 = "application/mp3";
        public const string AudioFormatWav = "application/wav";
        public const string AudioFormatWma = "application/wma";
        /// <summary>
        /// AudioFormatMpeg and AudioFormatM4a are the same string, so a content type alone cannot
        /// tell them apart.
        /// </summary>
        public const string AudioFormatMpeg = "audio/mpeg";
        public const string AudioFormatM4a = "audio/mpeg";           // there isn't a designated m4a content header

        public const string AudioExtensionMp3 = ".mp3";
        public const string AudioExtensionWav = ".wav";
        public const string AudioExtensionWma = ".wma";
        public const string AudioExtensionMpeg = ".mpeg";
        public const string AudioExtensionM4a = ".m4a";
        public const string AudioExtensionAac = ".aac";

        public const string AlphaExtensionTap = ".tap";
        public const string AlphaExtensionAlbum = ".album";
        public const string AlphaExtensionTranscription = ".transcription";

        public const float DefaultTransparencyLevel = .75f;

        public const string ExecutableExtensionEXE = ".exe";
        public const string ExecutableExtensionCOM = ".com";
        public const string ExecutableExtensionBAT = ".bat";
        public const string ExecutableExtensionCMD = ".cmd";
        public const string ExecutableExtensionDLL = ".dll";

        /// <summary>
        /// Written as literals rather than the constants above. Besides the common raster formats
        /// it takes .ico and .jfif, while IsImage does not count .pcx, .emf, .wmf or .art as
        /// images.
        /// </summary>
        private static readonly string[] ImageExtensions = { ".bmp", ".gif", ".jpg", ".jpeg", ".j2k", ".jp2", ".png", ".tif", ".tiff", ".ico", ".jfif" };
        /// <summary>
        /// Only JPEG and PNG count as album-walk images, a narrower set than ImageExtensions.
        /// </summary>
        private static readonly string[] AWalkImageExtensions = {ImageExtensionJpg, ImageExtensionJpeg, ImageExtensionPng};
        private static readonly string[] ExecutableExtensions = { ".exe", ".com", ".bat", ".cmd", ".dll" };
        private static readonly string[] IconExtensions = { ImageExtensionIco };
        private static readonly string[] NotConvertableImageExtensions = { ImageExtensionPcx };
        private static readonly string[] PdfExtensions = { PdfExtension };
        private static readonly string[] WebArchiveExtensions = { MhtExtension, WebArchiveExtension };
        private static readonly string[] StoryExtensions = { StoryExtension, StoryExtensionHtm, StoryExtensionHtml, StoryExtensionDoc, StoryExtensionDocx, StoryExtensionRtf, StoryExtensionPdf, StoryExtensionTxt };
        /// <summary>
        /// StoryExtensions without .htm and .html.
        /// </summary>
        private static readonly string[] StoryExtensionsForSync = { StoryExtension, StoryExtensionDoc, StoryExtensionDocx, StoryExtensionRtf, StoryExtensionPdf, StoryExtensionTxt };
        private static readonly string[] TransparentExtensions = { ImageExtensionGif, ImageExtensionPng, ImageExtensionIco };
        private static readonly string[] VideoExtensions = { ImageUtils.VideoExtensionAvi, VideoExtensionFlv, VideoExtensionMp4, VideoExtensionM4v, VideoExtensionMpg, VideoExtensionMov, VideoExtensionRm, VideoExtensionWmv };
        /// <summary>
        /// Includes .aac, which AudioExtensions lacks, and leaves out .wav, .wma and .mpeg.
        /// </summary>
        private static readonly string[] AWalkSoundExtensions = {AudioExtensionM4a, AudioExtensionMp3, AudioExtensionAac};
        private static readonly string[] AWalkTranscriptionExtensions = {AlphaExtensionTranscription};
        private static readonly string[] AudioExtensions = { AudioExtensionM4a, AudioExtensionMp3, AudioExtensionMpeg, AudioExtensionWav, AudioExtensionWma};
        /// <summary>
        /// Only MP3 and WAV count for IsAudioForSync.
        /// </summary>
        private static readonly string[] AudioExtensionsForSync = { AudioExtensionMp3, AudioExtensionWav };
        private static readonly string[] TiffExtensions = { ImageExtensionTif, ImageExtensionTiff};
        private static readonly string[] AlphaAwalkExtensions = { AlphaExtensionTap };
        private static readonly string[] AlphaAlbumExtensions = { AlphaExtensionAlbum };
        /// <summary>
        /// Returns the private array itself, not a copy. Writing an element through it changes what
        /// IsImage and IsImageRegEx accept.
        /// </summary>
        public static string[] GetImageExtensions => ImageExtensions;

        #endregion

        #region Extension Methods

        /// <summary>
        /// Goes by the extension alone, so a renamed file passes or fails on its new name. The
        /// catch turns exceptions from building a FileInfo for a malformed or overlong path into
        /// false; the other string overloads below follow the same pattern.
        /// </summary>
        public static bool IsExecutable(string filePath)
        {
            if (string.IsNullOrEmpty(filePath)) return false;

            try
            {
                return IsExecutable(new FileInfo(filePath));
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsExecutable(FileInfo fileInfo)
        {
            if (fileInfo == null || !fileInfo.Exists) return false;

            // Example: C:\Tools\Setup.EXE lower-cases to .exe and returns true. A name with no
            // extension gives an empty string and false.
            return ExecutableExtensions.Contains(fileInfo.Extension.ToLower());
        }

        public static bool IsImage(string filePath)
        {
            if (String.IsNullOrEmpty(filePath)) return false;

            try
            {
                return IsImage(new FileInfo(filePath));
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsImage(FileInfo fileInfo)
        {
            // Exists is false for a path that names a folder, so a folder is never an image, even
            // when its name ends in .jpg.
            if (fileInfo == null || !fileInfo.Exists)
                return false;

            return ImageExtensions.Contains(fileInfo.Extension.ToLower());
        }
        
        public static bool IsAWalkImage(string filePath)
        {
            if (String.IsNullOrEmpty(filePath)) return false;

            try
            {
                return IsAWalkImage(new FileInfo(filePath));
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsAWalkImage(FileInfo fileInfo)
        {
            if (fileInfo == null || !fileInfo.Exists)
                return false;

            // if it's one of our expected extensions then it's true
            if (AWalkImageExtensions.Contains(fileInfo.Extension.ToLower())) 
                return true;

            // without media file extensions the fixed image file names count too
            if (!AlbumWalkTapFile.UseMediaFileExtensions)
            {
                // Name includes any extension, so this matches only files named exactly image or
                // thumbnail, in any case and with no extension.
                var fileName = fileInfo.Name;

                if (fileName.Equals("image", StringComparison.OrdinalIgnoreCase)) return true; 
                if (fileName.Equals("thumbnail", StringComparison.OrdinalIgnoreCase)) return true;
            }

            // and if we got this far then it's false
            return false;
        }

        /// <summary>
        /// Builds a pattern such as .*(\.bmp|\.gif|...|\.jfif), escaping each dot. It has no end
        /// anchor and no case-insensitive option, so both depend on how the caller applies it.
        /// </summary>
        public static string IsImageRegEx => ".*(" + String.Join("|", ImageUtils.ImageExtensions.Select(x => @"\" + x)) + ")";

        /// <summary>
        /// With the single tap extension this gives .*(\.tap).
        /// </summary>
        public static string IsTapRegEx => ".*(" + String.Join("|", ImageUtils.AlphaAwalkExtensions.Select(x => @"\" + x)) + ")";

        public static bool IsVideo(string filePath)
        {
            if (String.IsNullOrEmpty(filePath)) return false;

            try
            {
                return IsVideo(new FileInfo(filePath));
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsVideo(FileInfo fileInfo)
        {
            if (fileInfo == null || !fileInfo.Exists)
                return false;

            return ImageUtils.VideoExtensions.Contains(fileInfo.Extension.ToLower());
        }

        public static bool IsAudio(string filePath)
        {
            if (String.IsNullOrEmpty(filePath)) return false;

            try
            {
                return IsAudio(new FileInfo(filePath));
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsTiff(string filePath)
        {
            if (String.IsNullOrEmpty(filePath)) return false;

            try
            {
                return IsTiff(new FileInfo(filePath));
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsAudio(FileInfo fileInfo)
        {
            if (fileInfo == null || !fileInfo.Exists)
                return false;
            return AudioExtensions.Contains(fileInfo.Extension.ToLower());
        }

        /// <summary>
        /// There is no string overload, so callers pass a FileInfo.
        /// </summary>
        public static bool IsAudioForSync(FileInfo fileInfo)
        {
            if (fileInfo == null || !fileInfo.Exists)
                return false;

            return AudioExtensionsForSync.Contains(fileInfo.Extension.ToLower());
        }

        public static bool IsTiff(FileInfo fileInfo)
        {
            if (fileInfo == null || !fileInfo.Exists)
                return false;

            return TiffExtensions.Contains(fileInfo.Extension.ToLower());
        }

        /// <summary>
        /// Unlike most predicates, this reads the extension straight from the string with
        /// Path.GetExtension and can skip the existence check. With checkIfExisted false, a path
        /// for a file not yet written can still be sorted into a kind.
        /// </summary>
        public static bool IsAwalkAudio(string filePath, bool checkIfExisted = true)
        {
            if (String.IsNullOrEmpty(filePath))
                return false;

            try
            {
                if (checkIfExisted && !new FileInfo(filePath).Exists) return false;
                return AWalkSoundExtensions.Contains(Path.GetExtension(filePath).ToLower());
            }
            catch (Exception)
            {
                return false;
            }
        }
        
        /// <summary>
        /// The FileInfo form of the public string overload. A null FileInfo gives false whatever
        /// checkIfExisted says.
        /// </summary>
        private static bool IsAwalkTranscription(FileInfo fileInfo, bool checkIfExisted = true)
        {
            if (fileInfo == null)   
                return false;

            if (checkIfExisted && !fileInfo.Exists) 
                return false;

            return AWalkTranscriptionExtensions.Contains(fileInfo.Extension.ToLower());
        }

        /// <summary>
        /// Works the same way as IsAwalkAudio(string), against the transcription extension.
        /// </summary>
        public static bool IsAwalkTranscription(string filePath, bool checkIfExisted = true)
        {
            if (String.IsNullOrEmpty(filePath)) 
                return false;

            try
            {
                if (checkIfExisted && !new FileInfo(filePath).Exists) 
                    return false;

                return AWalkTranscriptionExtensions.Contains(Path.GetExtension(filePath).ToLower());
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The FileInfo form of the public IsAwalkAudio. Null gives false.
        /// </summary>
        private static bool IsAwalkAudio(FileInfo fileInfo, bool checkIfExisted = true)
        {
            if (fileInfo == null) return false;
            if (checkIfExisted && !fileInfo.Exists) return false;
            return (AWalkSoundExtensions).Contains(fileInfo.Extension.ToLower());
        }

        /// <summary>
        /// Opens the tap file as a zip archive and reads only a root entry named exactly Data.json.
        /// It returns the distinct non-null FTMPerson values referenced by its spots, keeping the
        /// first person for each ID. The result is null when the path is not an existing .tap file
        /// or the data has no TapFile. An archive without Data.json, or any exception while reading
        /// (written to Trace), gives an empty array.
        /// </summary>
        public static IReadOnlyList<IPerson> GetAwalkLinkedPeople(string tapFilePath, IDataService dataService)
        {
            // Going through IsTap also confirms the file exists before File.OpenRead.
            if (!IsTap(tapFilePath)) return null;

            ZipFile zipFile = null;
            try
            {
                zipFile = new ZipFile(File.OpenRead(tapFilePath));
                foreach (ZipEntry zipEntry in zipFile)
                {
                    // Names are compared with ordinal equality, so data.json or a Data.json inside
                    // a folder is skipped.
                    if (zipEntry?.Name != "Data.json") continue;
                    using (var stream = zipFile.GetInputStream(zipEntry))
                    {
                        // Returning from inside the try still runs the finally block, which closes
                        // the archive.
                        return ReadAWTapData(stream)?.TapFile?.SpotReferencedPersons.Select(a=>a.FTMPerson).Where(a=>a != null).DistinctBy(a=>a.ID).ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
            finally
            {
                if (zipFile != null)
                {
                    // Setting IsStreamOwner before Close makes SharpZipLib dispose the FileStream
                    // from File.OpenRead as well, which releases the file handle.
                    zipFile.IsStreamOwner = true;
                    zipFile.Close();
                }
            }
            return Array.Empty<IPerson>();
        }

        /// <summary>
        /// Returns Json.NET's untyped result, which for JSON object text is a JObject. A missing
        /// file throws from the StreamReader constructor.
        /// </summary>
        private static object ReadJsonDataObject(string jsonFilePath)
        {
            string jsonString;
            using (StreamReader reader = new StreamReader(jsonFilePath))
            {
                jsonString = reader.ReadToEnd();
            }

            return JsonConvert.DeserializeObject(jsonString);
        }

        /// <summary>
        /// Disposing the StreamReader also closes jsonStream, so the caller cannot read from it
        /// afterwards.
        /// </summary>
        private static AWTapDataJSON ReadAWTapData(Stream jsonStream)
        {
            string jsonString;
            using (StreamReader reader = new StreamReader(jsonStream))
            {
                jsonString = reader.ReadToEnd();
            }

            var obj = JsonConvert.DeserializeObject<AWTapDataJSON>(jsonString);
            if (obj.TapFile?.Spots != null)
            {
                foreach (var spot in obj.TapFile.Spots)
                {
                    // Only spots whose runtime type is AWTapSpot get DataJson pointed back at the
                    // root object, so each such spot can reach the whole parsed file. Other spot
                    // types are left as they are.
                    if (spot is AWTapSpot awSpot)
                    {
                        awSpot.DataJson = obj;
                    }
                }
            }
            return obj;
        }

        public static bool IsIcon(string filePath)
        {
            if (String.IsNullOrEmpty(filePath)) return false;

            try
            {
                return IsIcon(new FileInfo(filePath));
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsIcon(FileInfo fileInfo)
        {
            if (fileInfo == null || !fileInfo.Exists) return false;
            return (IconExtensions).Contains(fileInfo.Extension.ToLower());
        }

        public static bool IsNonConvertableImage(string filePath)
        {
            if (String.IsNullOrEmpty(filePath)) return false;

            try
            {
                return IsNonConvertableImage(new FileInfo(filePath));
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsNonConvertableImage(FileInfo fileInfo)
        {
            if (fileInfo == null || !fileInfo.Exists) return false;
            // Only .pcx is in NotConvertableImageExtensions.
            return (NotConvertableImageExtensions).Contains(fileInfo.Extension.ToLower());
        }

        public static bool IsPdf(string filePath)
        {
            if (String.IsNullOrEmpty(filePath)) return false;

            try
            {
                return IsPdf(new FileInfo(filePath));
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsPdf(FileInfo fileInfo)
        {
            if (fileInfo == null || !fileInfo.Exists) return false;
            return (PdfExtensions).Contains(fileInfo.Extension.ToLower());
        }

        public static bool IsWebArchive(string filePath)
        {
            if (String.IsNullOrEmpty(filePath)) return false;

            try
            {
                return IsWebArchive(new FileInfo(filePath));
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsWebArchive(FileInfo fileInfo)
        {
            if (fileInfo == null || !fileInfo.Exists) return false;
            // Both .mht and .webarchive count.
            return (WebArchiveExtensions).Contains(fileInfo.Extension.ToLower());
        }

        public static bool IsStory(string filePath)
        {
            if (String.IsNullOrEmpty(filePath)) return false;

            try
            {
                return IsStory(new FileInfo(filePath));
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsStory(FileInfo fileInfo)
        {
            if (fileInfo == null || !fileInfo.Exists) return false;
            // A .pdf file is true both here and in IsPdf, so the order in which a caller tests
            // them decides how a PDF is treated.
            return (StoryExtensions).Contains(fileInfo.Extension.ToLower());
        }

        public static bool IsStoryForSync(FileInfo fileInfo)
        {
            if (fileInfo == null || !fileInfo.Exists) return false;
            return (StoryExtensionsForSync).Contains(fileInfo.Extension.ToLower());
        }

        /// <summary>
        /// An album-walk file: one with the album-walk extension (IsTap).
        /// </summary>
        public static bool IsAwalk(string filePath) => IsTap(filePath);

        public static bool IsAwalk(FileInfo fileInfo) => IsTap(fileInfo);

        public static bool IsTap(string filePath)
        {
            if (String.IsNullOrEmpty(filePath)) return false;

            try
            {
                return IsTap(new FileInfo(filePath));
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// .tap is the only album-walk extension, so IsAwalk and IsTap always agree.
        /// </summary>
        public static bool IsTap(FileInfo fileInfo)
        {
            if (fileInfo == null || !fileInfo.Exists) return false;
            return (AlphaAwalkExtensions).Contains(fileInfo.Extension.ToLower());
        }

        public static bool IsAlbum(string filePath)
        {
            if (String.IsNullOrEmpty(filePath)) return false;

            try
            {
                return IsAlbum(new FileInfo(filePath));
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsAlbum(FileInfo fileInfo)
        {
            if (fileInfo == null || !fileInfo.Exists) return false;
            // .album files are sorted apart from .tap files; neither predicate accepts the other's
            // extension.
            return (AlphaAlbumExtensions).Contains(fileInfo.Extension.ToLower());
        }

        public static bool IsTransparent(string filePath)
        {
            if (String.IsNullOrEmpty(filePath)) return false;
            try
            {
                return IsTransparent(new FileInfo(filePath));
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsTransparent(FileInfo fileInfo)
        {
            if (fileInfo == null || !fileInfo.Exists) return false;
            // Decided by extension only: every GIF, PNG or ICO file counts, whether or not its
            // pixels use transparency.
            return (TransparentExtensions).Contains(fileInfo.Extension.ToLower());
        }

        #endregion

        #region Image Format to Extension Mapping

        /// <summary>
        /// Story content types are tried first, so application/pdf maps to .pdf before the image
        /// switch runs. Example: image/jpeg gives .jpg and image/x-xbitmap gives .bmp. Any other
        /// value, including null or a different letter case, gives .tmp.
        /// </summary>
        public static string GetImageExtension(string contentType)
        {
            var storyExtension = GetStoryExtension(contentType);
            if (!string.IsNullOrEmpty(storyExtension)) return storyExtension;

            string extension;
            switch (contentType)
            {
                case ImageFormatGif:
                    extension = ImageExtensionGif;
                    break;
                case ImageFormatJpeg:
                    extension = ImageExtensionJpg;
                    break;
                case ImageFormatTiff:
                    extension = ImageExtensionTif;
                    break;
                case ImageFormatXPng:
                    extension = ImageExtensionPng;
                    break;
                case ImageFormatBmp:
                case ImageFormatXBitmap:
                    extension = ImageExtensionBmp;
                    break;
                case ImageFormatXJg:
                    extension = ImageExtensionArt;
                    break;
                case ImageFormatXEmf:
                    extension = ImageExtensionEmf;
                    break;
                case ImageFormatXWmf:
                    extension = ImageExtensionWmf;
                    break;
                default:
                    extension = ".tmp";
                    break;
            }

            return extension;

        }

        /// <summary>
        /// Returns an empty string, not null, for anything that is not a story type.
        /// GetImageExtension relies on that to fall through to the image types.
        /// </summary>
        private static string GetStoryExtension(string contentType)
        {
            string extension;
            switch (contentType)
            {
                case StoryFormat:
                    extension = StoryExtension;
                    break;
                case StoryFormatHtm:
                    extension = StoryExtensionHtm;
                    break;
                case StoryFormatHtml:
                    extension = StoryExtensionHtml;
                    break;
                case StoryFormatDoc:
                    extension = StoryExtensionDoc;
                    break;
                case StoryFormatDocx:
                    extension = StoryExtensionDocx;
                    break;
                case StoryFormatRtf:
                    extension = StoryExtensionRtf;
                    break;
                case StoryFormatPdf:
                    extension = PdfExtension;
                    break;
                case StoryFormatTxt:
                    extension = StoryExtensionTxt;
                    break;
                default:
                    extension = string.Empty;
                    break;
            }

            return extension;

        }

        #endregion

        #region GDI Image Helpers
        /// <summary>
        /// Null or empty input gives an empty string with no prefix. Example: the bytes 1, 2, 3
        /// give base64:AQID, or AQID when usePrefix is false.
        /// </summary>
        public static string GetBase64FromByteArray(byte[] bytearray, bool usePrefix = true)
        {
            return bytearray == null || bytearray.Length == 0 ? string.Empty : (usePrefix ? "base64:" : string.Empty) + Convert.ToBase64String(bytearray);
        }
        #endregion

        #region Image processing implementation interface
        /// <summary>
        /// Static and process-wide: assigning it switches the implementation for every caller, and
        /// there is no default implementation.
        /// </summary>
        public static IImageUtilsProcessor ImageUtilsProcessor
        {
            get => _imageUtilsProcessor;
            set => _imageUtilsProcessor = value;
        }

        private static IImageUtilsProcessor _imageUtilsProcessor = null;

        /// <summary>
        /// Falls back to 100 when no processor is set.
        /// </summary>
        internal static int GetScalingFactor() => ImageUtilsProcessor?.GetScalingFactor() ?? 100;
        public static string ConvertImageToJpg(string fileSavePath) => ImageUtilsProcessor?.ConvertImageToJpg(fileSavePath);
        public static object CreateThumbnail(string filename) => ImageUtilsProcessor?.CreateThumbnail(filename);
        public static object CreateThumbnail(string fileName, object cropShape) => ImageUtilsProcessor?.CreateThumbnail(fileName, cropShape);
        /// <summary>
        /// The media's picture for display: the image file itself when it is an image that can be
        /// read (copied, so the file is not kept open), otherwise its thumbnail.
        /// </summary>
        public static Image GetMediaImage(IMedia media)
        {
            if (media == null) return null;
            // If the file cannot be decoded, the empty catch swallows the error and the thumbnail
            // is returned instead.
            if (IsImage(media.Filename) && File.Exists(media.Filename))
            {
                try
                {
                    using (Image image = Image.FromFile(media.Filename))
                        return new Bitmap(image);
                }
                catch (Exception)
                {
                }
            }
            return media.Thumbnail;
        }

        /// <summary>
        /// The largest rectangle with the image's aspect that fits in bounds, centred in it; an
        /// image smaller than bounds keeps its size. A null image gives bounds.
        /// </summary>
        public static Rectangle GetScaledRectangle(Image image, Rectangle bounds)
        {
            if (image == null || image.Width <= 0 || image.Height <= 0) return bounds;
            // Example: a 400x200 image in bounds (10, 20, 100, 100) gives scale min(1, 0.25, 0.5)
            // = 0.25 and size 100x50, placed at (10, 45). A 50x40 image in (0, 0, 100, 100) keeps
            // scale 1 and lands at (25, 30).
            double scale = Math.Min(1.0, Math.Min((double)bounds.Width / image.Width, (double)bounds.Height / image.Height));
            // The cast truncates, so each side can come out up to a pixel short of the exact
            // scaled size.
            int width = (int)(image.Width * scale), height = (int)(image.Height * scale);
            return new Rectangle(bounds.X + (bounds.Width - width) / 2, bounds.Y + (bounds.Height - height) / 2, width, height);
        }

        public static byte[] SaveThumbnail(object source) => ImageUtilsProcessor?.SaveThumbnail(source);
        public static object ImageFromBytes(byte[] bytes) => ImageUtilsProcessor?.ImageFromBytes(bytes);
        public static string GetBase64Image(object img, bool usePrefix = true) => ImageUtilsProcessor?.GetBase64Image(img, usePrefix);
        public static Stream GetHomePersonThumbnailStream(long personID) => ImageUtilsProcessor?.GetHomePersonThumbnailStream(personID);
        /// <summary>
        /// The ?? false makes both SaveProfilePicture overloads return false, not null, when no
        /// processor is set.
        /// </summary>
        public static bool SaveProfilePicture(string sourcePath, string targetPath, object rectangle) => ImageUtilsProcessor?.SaveProfilePicture(sourcePath, targetPath, rectangle)??false;
        public static bool SaveProfilePicture(object imageSource, string targetPath, object rectangle) => ImageUtilsProcessor?.SaveProfilePicture(imageSource, targetPath, rectangle)??false;
        public static Stream GetProfilePictureStream(string sourcePath) => ImageUtilsProcessor?.GetProfilePictureStream(sourcePath);
        /// <summary>
        /// The image in the file: a GDI Bitmap, or a WPF BitmapSource when asBitmapSource is set.
        /// </summary>
        public static object ImageFromFile(string filePath, bool asBitmapSource) => ImageUtilsProcessor?.ImageFromFile(filePath, asBitmapSource);
        /// <summary>
        /// Returns null when no processor is set.
        /// </summary>
        public static Image Resize(Image source, Size size, Color color) => ImageUtilsProcessor?.Resize(source, size, color);
        /// <summary>
        /// Does nothing and writes no file when no processor is set.
        /// </summary>
        public static void Save(Bitmap source, System.Drawing.Imaging.ImageFormat format, long quality, string path) => ImageUtilsProcessor?.Save(source, format, quality, path);
        public static bool TryGetImageSize(string fileName, out int width, out int height)
        {
            // Out parameters must be assigned before returning, so both sizes are zeroed when
            // there is no processor.
            if (ImageUtilsProcessor == null)
            {
                width = height = 0;
                return false;
            }
            return ImageUtilsProcessor.TryGetImageSize(fileName, out width, out height);
        }
        /// <summary>
        /// Null gives false, and the prefix test ignores case, so DATA: also matches.
        /// </summary>
        public static bool IsDataSource(string src) => src?.StartsWith("data:", StringComparison.InvariantCultureIgnoreCase) ?? false;
        /// <summary>
        /// string.GetHashCode is not guaranteed to match across processes or runtime versions, so
        /// the name holds only within one run. The hash can be negative, giving a name such as
        /// base64_img-42, null gives base64_img0, and different sources can share a name.
        /// </summary>
        public static string GetNameForDataSource(string src) => $"base64_img{src?.GetHashCode() ?? 0}";

        /// <summary>
        /// A 96-DPI picture of the element as it is drawn now, at its rendered size.
        /// </summary>
        public static System.Windows.Media.ImageSource RenderToImage(System.Windows.UIElement element)
        {
            // Must be called on the element's UI thread. RenderSize is the last layout result, so
            // an element that has not been laid out has zero size. Fractional sizes round up to
            // whole pixels.
            var size = element.RenderSize;
            var bitmap = new System.Windows.Media.Imaging.RenderTargetBitmap((int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height),
                96, 96, System.Windows.Media.PixelFormats.Pbgra32);
            // Drawn through a VisualBrush so the element's own offset in its parent is not rendered.
            var visual = new System.Windows.Media.DrawingVisual();
            using (var context = visual.RenderOpen())
            {
                context.DrawRectangle(new System.Windows.Media.VisualBrush(element), null, new System.Windows.Rect(size));
            }
            bitmap.Render(visual);
            // Freezing makes the bitmap read-only and usable from other threads.
            bitmap.Freeze();
            return bitmap;
        }
        #endregion

        #region Process Helpers

        /// <summary>
        /// Example: 3 pixels at 24 bits is 9 bytes, rounded up to a stride of 12; at 32 bits it is
        /// 12 with no padding. Integer division makes bytesPerPixel 0 for depths below 8 bits, so
        /// the stride then comes out as 0.
        /// </summary>
        public static int GetStride(int widthPixels, int bitsPerPixel)
        {
            // pixel size in bytes
            var bytesPerPixel = bitsPerPixel / 8;

            // stride is width*bytePerPixels rounded up to a 4 byte boundary 
            return ((widthPixels * bytesPerPixel + 3) / 4) * 4;
        }

        #endregion

        #region System icons
        /// <summary>
        /// Returns the icon handle the shell gives for the file or folder at path, or IntPtr.Zero
        /// when the call throws. The handle comes from SHGetFileInfo with the icon flag, so the
        /// caller owns it and must release it with DestroyIcon.
        /// </summary>
        public static IntPtr ExtractApplicationIcon(string path, bool largeIcon)
        {
            IntPtr iconHandle = IntPtr.Zero;
            try
            {
                var shinfo = new SHFILEINFO();
                // Only the small-icon flag differs between the two requests.
                SHGFI flags = (SHGFI)(SHGFI.Icon | (largeIcon ? 0 : SHGFI.SmallIcon));
                SafeNativeMethods.SHGetFileInfo(path, 0, ref shinfo, (uint)Marshal.SizeOf(shinfo), flags);
                iconHandle = shinfo.hIcon;
            }
            catch
            {

            }
            return iconHandle;
        }
        #endregion
    }
}
