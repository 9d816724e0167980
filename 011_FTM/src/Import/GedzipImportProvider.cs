/*
 * Reads a GEDCOM file packed in a zip archive. InitializeImport opens the archive and finds the
 * gedcom.ged entry, and the inherited import then reads that entry through OpenStreamReader. Media
 * named in the data are copied out of the archive into the database media directory on request.
 * Every other entry name is collected once at the start, each can be extracted only once, and
 * Cleanup closes the archive.
 */
using System.IO;
using System.Linq;
using System.Text;
using FTM.Data.DB;
using FTM.Shared;
using ICSharpCode.SharpZipLib.Zip;
using System.Collections.Generic;

namespace FTM.Import
{
    /// <summary>
    /// Imports genealogical data from a Gedzip file
    /// </summary>
    public class GedzipImportProvider : GedcomImportProvider
    {
        private const string GedcomEntryName = "gedcom.ged";

        /// <summary>
        /// -1 until the entry is found; every read of the GEDCOM text uses this index.
        /// </summary>
        int _gedcomEntryIndex = -1;
        ZipFile _gedzipFile = null;

        /// <summary>File names except gedcom.ged. Used to keep track of the media files, which
        /// can be TryPostSaved with multiple calls with exists=false.</summary>
        HashSet<string> _gedzipFiles = null;

        /// <summary>
        /// Creates a new <see cref="GedzipImportProvider"/> instance.
        /// </summary>
        /// <param name="filename">The name of the file to import</param>
        public GedzipImportProvider(string filename)
            : base()
        {
            this._performsPreProcess = true;
            this._fileToImport = filename;
        }

        /// <summary>
        /// Initializes the process of importing genealogy data.
        /// </summary>
        /// <returns><i>true</i> if the import can proceed; otherwise <i>false</i>.</returns>
        protected override bool InitializeImport()
        {
            var inputStream = File.OpenRead(this._fileToImport);
            try
            {
                _gedzipFile = new ZipFile(inputStream);
                // The name is matched ignoring case; a missing entry throws, so the catch below
                // reports a format error.
                _gedcomEntryIndex = _gedzipFile.FindEntry(GedcomEntryName, true);
                if (_gedcomEntryIndex < 0)
                    throw new FileNotFoundException("File not found", GedcomEntryName);
                ProcessFileNames(_gedcomEntryIndex);
                return base.InitializeImport();
            }
            catch
            {
                this._critcalError = ImportStrings.GedzipFormatError;
                // On failure the file stream is released here; after success it stays with the
                // archive until Cleanup.
                inputStream.Dispose();
                return false;
            }
        }

        public override void Cleanup(bool importComplete)
        {
            // The null check covers a failed or repeated initialization where no archive is open.
            _gedzipFile?.Close();
            _gedzipFile = null;

            base.Cleanup(importComplete);
        }

        protected override StreamReader OpenStreamReader(Encoding enc, int bufferSize)
        {
            // Byte order mark detection is on, so a mark at the start of the entry overrides enc.
            return new StreamReader(_gedzipFile.GetInputStream(_gedcomEntryIndex), enc, true, bufferSize);
        }

        /// <summary>
        /// The header record is not read here; the result is whatever IsGedcom7xx already holds.
        /// </summary>
        internal override bool CheckGedcomVersion(GedcomHeader headerRecord)
        {
            // Gedzip files are always Gedcom 7
            return IsGedcom7xx;
        }

        protected override int GetSourceLength()
        {
            // The entry's uncompressed size cast to int, not the size of the archive.
            return (int)_gedzipFile.GetEntry(GedcomEntryName).Size;
        }

        internal override bool TryPostSaveMediaFile(string originalFileName, bool exists, out string newFileName)
        {
            // Only files the caller reports as missing are taken from the archive; all others go
            // to the base provider.
            if (!exists)
            {
                var entry = _gedzipFile.GetEntry(originalFileName);
                if (entry == null || _gedzipFiles == null || !_gedzipFiles.Any())
                {
                    newFileName = null;
                    return false;
                }
                // A name that was already extracted has been removed from the set, so a second
                // request for it returns false with no file name.
                if (!_gedzipFiles.Contains(originalFileName))
                {
                    newFileName = null;
                    return false;
                }
                if (!Directory.Exists(((IFtmDatabaseCore)this.FtmDatabase).MediaDirectory))
                {
                    Directory.CreateDirectory(((IFtmDatabaseCore)this.FtmDatabase).MediaDirectory);
                }

                var name = Path.GetFileNameWithoutExtension(originalFileName);
                var ext = Path.GetExtension(originalFileName);
                // A free name is chosen in the media directory with "-" as the separator, so an
                // existing file is not overwritten.
                newFileName = Utils.FindNextAvailableFileName(((IFtmDatabaseCore)this.FtmDatabase).MediaDirectory,
                    name, ext, "-");

                using (var outputStream = File.Create(newFileName))
                using (var inputStream = _gedzipFile.GetInputStream(entry))
                {
                    inputStream.CopyTo(outputStream);
                    outputStream.Flush();
                }
                _gedzipFiles.Remove(originalFileName);
                return true;
            }
            return base.TryPostSaveMediaFile(originalFileName, exists, out newFileName);
        }

        private void ProcessFileNames(int idxToIgnore)
        {
            _gedzipFiles = new HashSet<string>();
            // Every entry except the GEDCOM text is recorded by name.
            for (int i = 0; i < _gedzipFile.Count; i++)
            {
                if (i == idxToIgnore)
                {
                    continue;
                }
                _gedzipFiles.Add(_gedzipFile[i].Name);
            }
        }
    }
}
