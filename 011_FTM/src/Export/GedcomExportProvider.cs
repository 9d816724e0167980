using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using FTM.Data.DB;
using FTM.Import;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Export
{
    /// <summary>
    /// Writes the tree as a GEDCOM 5.5 file: header, submitter, individuals, families, sources,
    /// repositories, notes and media objects, then the trailer. GedcomExportProvider7 overrides the
    /// line, text, note, date, source and media writers for GEDCOM 7.0.
    /// </summary>
    public class GedcomExportProvider : ExportProvider
    {
        /// <summary>
        /// The most characters of a value on one line; GEDCOM 5.5 lines hold at most 255
        /// characters with the indentation, level, cross-reference and tag in front of it.
        /// </summary>
        internal const int MaxValueLength = 230;

        /// <summary>
        /// GEDCOM months and header dates are English whatever the user's culture.
        /// </summary>
        protected static class DateFormat
        {
            public static readonly CultureInfo Culture = CultureInfo.InvariantCulture;
        }

        private static readonly string[] s_months = { "JAN", "FEB", "MAR", "APR", "MAY", "JUN", "JUL", "AUG", "SEP", "OCT", "NOV", "DEC" };

        internal string _appVersion;
        internal SubmitterInfo _submitter;
        internal HashSet<int> _mediaToExport = new HashSet<int>();
        private readonly Dictionary<int, IDbNote> _notesToExport = new Dictionary<int, IDbNote>();
        private readonly HashSet<int> _sourcesToExport = new HashSet<int>();
        private readonly HashSet<int> _repositoriesToExport = new HashSet<int>();
        private StreamWriter _writer;

        #region Constructor
        public GedcomExportProvider()
        {
            _appVersion = typeof(GedcomExportProvider).Assembly.GetName().Version.ToString();
        }
        #endregion

        #region Public Properties
        public virtual GedcomCharSet GedcomCharSet { get; set; }

        public SubmitterInfo SubmitterInfo
        {
            get { return _submitter; }
            set { _submitter = value; }
        }

        public GedcomDest GedcomDest { get; set; }
        public GedcomTarget GedcomTarget { get; set; }

        /// <summary>
        /// Writes each person's GUID under a _GUID tag.
        /// </summary>
        public bool IncludeGUID { get; set; }

        /// <summary>
        /// The file goes into a GEDZ package: media paths are written relative to the package.
        /// </summary>
        public bool IsGedzExport { get; set; }
        #endregion

        #region Protected Properties
        protected override string ExportFileExtension
        {
            get { return ".ged"; }
        }

        /// <summary>
        /// Long values are split with CONC lines.
        /// </summary>
        protected virtual bool UseCONC
        {
            get { return true; }
        }
        #endregion

        #region ExportProvider
        protected override bool DoInitExport()
        {
            if (File.Exists(_outputDataFile))
            {
                File.Delete(_outputDataFile);
            }
            _writer = new StreamWriter(_outputDataFile, false, GetEncoding());
            DoInitExportImpl(GetCharSetName());
            return true;
        }

        protected override bool DoQuickExport()
        {
            return false;
        }

        protected override bool DoExport()
        {
            try
            {
                FilterPeopleToProcess();
                NotifyPreProcessCompleted(_people.Count + _relationships.Count);

                if (_submitter != null)
                {
                    WriteSumbitter(false);
                    NotifyIncrementedSubmitters();
                }
                if (!WritePhase(_people.Values, WriteIndividual, NotifyIncrementedIndividuals)
                    || !WritePhase(_relationships.Values, WriteFamily, NotifyIncrementedFamilies))
                {
                    return false;
                }
                WriteSources();
                WriteRepositories();
                WriteNotes();
                if (IncludeMedia)
                {
                    WriteMedia();
                }
                WriteLine(0, "TRLR");
            }
            finally
            {
                CloseWriter();
            }
            NotifyExportWorkFinished();
            return !IsCancelling;
        }

        /// <summary>
        /// Writes each record, counting it; false when the user cancels, else the phase is completed.
        /// </summary>
        private bool WritePhase<T>(IEnumerable<T> records, Action<T> write, Action notifyIncremented)
        {
            foreach (T record in records)
            {
                write(record);
                notifyIncremented();
                if (!NotifyIncrementRecordsProcessed())
                {
                    return false;
                }
            }
            NotifyPhaseCompleted();
            return true;
        }

        protected override void DoCleanup(bool success)
        {
            CloseWriter();
        }
        #endregion

        #region Lines and text
        protected void Write(string text)
        {
            _writer.Write(text);
            _numLines++;
        }

        /// <summary>
        /// Lines are indented by their level, e.g. WriteLine(2, "DATE 1900") gives "  2 DATE 1900".
        /// </summary>
        protected virtual string GetIndentation(int level)
        {
            return new string(' ', level);
        }

        protected virtual void WriteLine(int level, string value)
        {
            Write(FormatLine(level, value) + Environment.NewLine);
        }

        private string FormatLine(int level, string value)
        {
            return GetIndentation(level) + level.ToString(CultureInfo.InvariantCulture) + " " + value;
        }

        /// <summary>
        /// Makes a text value fit GEDCOM 5.5 lines: "@" is doubled, each line break starts a CONT
        /// line one level down and a line longer than MaxValueLength goes on in CONC lines. The
        /// result holds the first piece followed by the continuation lines, ready for WriteLine.
        /// Text that is not a note loses its leading and trailing blanks.
        /// </summary>
        protected virtual string WrapTextValue(int level, string text, bool isNote)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            if (!isNote)
            {
                text = text.Trim();
            }
            string[] lines = text.Replace("@", "@@").Replace("\r\n", "\n").Replace("\r", "\n").Split('\n');
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < lines.Length; i++)
            {
                List<string> pieces = SplitLongLine(lines[i]);
                for (int j = 0; j < pieces.Count; j++)
                {
                    if (i == 0 && j == 0)
                    {
                        result.Append(pieces[j]);
                    }
                    else
                    {
                        result.Append(Environment.NewLine);
                        result.Append(FormatLine(level + 1, (j == 0 ? "CONT " : "CONC ") + pieces[j]));
                    }
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Cuts a line into pieces of at most MaxValueLength characters. A cut is moved back so that
        /// no piece starts or ends with a blank, because readers drop blanks at line ends; a line
        /// with no such place is cut at the limit.
        /// </summary>
        private List<string> SplitLongLine(string line)
        {
            List<string> pieces = new List<string>();
            if (!UseCONC)
            {
                pieces.Add(line);
                return pieces;
            }
            while (line.Length > MaxValueLength)
            {
                int cut = MaxValueLength;
                while (cut > 1 && (line[cut - 1] == ' ' || line[cut] == ' '))
                {
                    cut--;
                }
                if (cut <= 1)
                {
                    cut = MaxValueLength;
                }
                pieces.Add(line.Substring(0, cut));
                line = line.Substring(cut);
            }
            pieces.Add(line);
            return pieces;
        }
        #endregion

        #region Header and submitter
        protected virtual void DoInitExportImpl(string charSet)
        {
            WriteLine(0, "HEAD");
            WriteLine(1, "SOUR FTM");
            WriteLine(2, "VERS " + _appVersion);
            WriteLine(2, "CORP The Software GarriVik Company");
            WriteLine(3, "ADDR 1 Example Street");
            WriteLine(4, "CONT Exampletown, ST 00000");
            WriteLine(3, "PHON (555) 010-0000");
            // Other receivers get a plain GEDCOM; FTM versions and the FTW target get their own name.
            WriteLine(1, "DEST " + (GedcomTarget == GedcomTarget.FTW ? "FTW" : GedcomDest == GedcomDest.Other ? "ANY" : "FTM"));
            WriteLine(1, "DATE " + DateTime.Now.ToString("d MMM yyyy", DateFormat.Culture).ToUpper());
            WriteLine(1, "CHAR " + charSet);
            WriteLine(1, "FILE " + Path.GetFileName(_outputDataFile));
            if (_submitter != null)
            {
                WriteLine(1, "SUBM @SUBM@");
            }
            WriteLine(1, "GEDC");
            WriteLine(2, "VERS 5.5");
            WriteLine(2, "FORM LINEAGE-LINKED");
        }

        /// <summary>
        /// The submitter record. Its address is either one ADDR value with CONT lines, or (as a
        /// structure) the ADR1, ADR2, CITY, STAE, POST and CTRY parts.
        /// </summary>
        protected virtual void WriteSumbitter(bool writeAddressAsStructure)
        {
            WriteLine(0, "@SUBM@ SUBM");
            WriteLine(1, "NAME " + WrapTextValue(1, _submitter.FullName, false));
            string cityLine = string.Join(" ", new[] { _submitter.City, _submitter.State, _submitter.PostalCode }.Where(s => !string.IsNullOrEmpty(s)));
            if (writeAddressAsStructure)
            {
                WriteLine(1, "ADDR");
                WriteValueLine(2, "ADR1", _submitter.Address);
                WriteValueLine(2, "ADR2", _submitter.AddressLine2);
                WriteValueLine(2, "CITY", _submitter.City);
                WriteValueLine(2, "STAE", _submitter.State);
                WriteValueLine(2, "POST", _submitter.PostalCode);
                WriteValueLine(2, "CTRY", _submitter.Country);
            }
            else
            {
                string address = string.Join("\n", new[] { _submitter.Address, _submitter.AddressLine2, cityLine, _submitter.Country }.Where(s => !string.IsNullOrEmpty(s)));
                WriteValueLine(1, "ADDR", address);
            }
            WriteValueLine(1, "PHON", _submitter.Telephone);
            WriteValueLine(1, "EMAIL", _submitter.Email);
        }

        /// <summary>
        /// Writes "TAG value" only when the value is not empty.
        /// </summary>
        private void WriteValueLine(int level, string tag, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                WriteLine(level, tag + " " + WrapTextValue(level, value, false));
            }
        }
        #endregion

        #region Individuals and families
        private static string GetXRefPerson(int id)
        {
            return "@I" + id.ToString(CultureInfo.InvariantCulture) + "@";
        }

        private static string GetXRefFamily(int id)
        {
            return "@F" + id.ToString(CultureInfo.InvariantCulture) + "@";
        }

        protected string GetXRefMedia(int id)
        {
            return "@M" + id.ToString(CultureInfo.InvariantCulture) + "@";
        }

        private void WriteIndividual(IDbPerson person)
        {
            // A living person is privatized unless living people are included: only the family
            // name and the links to families are written.
            bool privatized = !IncludeLivingPeople && person.IsLiving(true);
            if (privatized)
            {
                _listPeoplePrivate.Add(person.ID);
            }

            WriteLine(0, GetXRefPerson(person.ID) + " INDI");
            string given = privatized ? "Living" : person.GivenName;
            string name = string.Format("{0} /{1}/ {2}", given, person.FamilyName, privatized ? null : person.NameSuffix).Trim();
            WriteLine(1, "NAME " + WrapTextValue(1, name, false));
            WriteLine(1, "SEX " + GetSexValue(person.Sex));
            if (IncludeGUID)
            {
                WriteLine(1, "_GUID " + person.Guid.ToString("D").ToUpperInvariant());
            }
            if (!privatized)
            {
                foreach (IDbFact fact in person.Facts)
                {
                    if (fact.FactTypeId == FactTypeID.Sex || fact.ID == person.NameFactId)
                    {
                        continue;
                    }
                    WriteFact(1, fact);
                }
            }
            foreach (IDbChildRelationship child in _listChildren.Where(c => c.PersonId == person.ID && _relationships.ContainsKey(c.RelationshipId)))
            {
                WriteLine(1, "FAMC " + GetXRefFamily(child.RelationshipId));
            }
            foreach (IDbRelationship relationship in person.Relationships.Where(r => _relationships.ContainsKey(r.ID)))
            {
                WriteLine(1, "FAMS " + GetXRefFamily(relationship.ID));
            }
            if (!privatized)
            {
                WriteNoteXrefs(1, person.Notes);
                if (IncludeMedia)
                {
                    WriteMediaXrefs(1, person, IncludePrivateMedia);
                }
            }
        }

        /// <summary>
        /// The sex fact's value is the number of the Sex enum: 0 gives M, 1 gives F, anything else U.
        /// </summary>
        private static string GetSexValue(string sex)
        {
            int value;
            if (int.TryParse(sex, out value))
            {
                if (value == (int)Sex.Male) return "M";
                if (value == (int)Sex.Female) return "F";
            }
            return "U";
        }

        private void WriteFamily(IDbRelationship relationship)
        {
            WriteLine(0, GetXRefFamily(relationship.ID) + " FAM");
            // The first partner is the husband unless the second is the male or the first the female.
            IDbPerson first, second;
            _people.TryGetValue(relationship.Person1ID, out first);
            _people.TryGetValue(relationship.Person2ID, out second);
            bool swap = (first != null && GetSexValue(first.Sex) == "F") || (second != null && GetSexValue(second.Sex) == "M");
            IDbPerson husband = swap ? second : first;
            IDbPerson wife = swap ? first : second;
            if (husband != null)
            {
                WriteLine(1, "HUSB " + GetXRefPerson(husband.ID));
            }
            if (wife != null)
            {
                WriteLine(1, "WIFE " + GetXRefPerson(wife.ID));
            }
            // A family with a privatized partner keeps its links but not its facts and notes.
            bool privatized = _listPeoplePrivate.Contains(relationship.Person1ID) || _listPeoplePrivate.Contains(relationship.Person2ID);
            if (!privatized)
            {
                foreach (IDbFact fact in relationship.Facts)
                {
                    WriteFact(1, fact);
                }
            }
            foreach (IDbChildRelationship child in _listChildren.Where(c => c.RelationshipId == relationship.ID).OrderBy(c => c.Order))
            {
                WriteLine(1, "CHIL " + GetXRefPerson(child.PersonId));
            }
            if (!privatized)
            {
                WriteNoteXrefs(1, relationship.Notes, true);
            }
        }
        #endregion

        #region Facts, dates and citations
        /// <summary>
        /// The fact type's GEDCOM tag; a fact type without one is written as EVEN.
        /// </summary>
        protected virtual string GetFactTag(IDbFact fact)
        {
            string tag = fact.FactType != null ? fact.FactType.Tag : null;
            return string.IsNullOrEmpty(tag) ? "EVEN" : tag;
        }

        private void WriteFact(int level, IDbFact fact)
        {
            if (fact.Private && !IncludePrivateFacts)
            {
                return;
            }
            string tag = GetFactTag(fact);
            WriteLine(level, (tag + " " + WrapTextValue(level, fact.Text, false)).TrimEnd());
            if ((tag == "EVEN" || tag == "FACT") && fact.FactType != null)
            {
                WriteLine(level + 1, "TYPE " + WrapTextValue(level + 1, fact.FactType.Name, false));
            }
            IDate date = fact.Date.DecodeDate();
            if (date != null)
            {
                WriteDate(level + 1, date);
            }
            // The place name is kept encoded in the tree file.
            string place = fact.Place != null && !string.IsNullOrEmpty(fact.Place.Name) ? fact.Place.Name.DecodePlaceName().ToString() : null;
            if (!string.IsNullOrEmpty(place))
            {
                WriteLine(level + 1, "PLAC " + WrapTextValue(level + 1, place, false));
            }
            if (fact.Private)
            {
                WriteLine(level + 1, "RESN privacy");
            }
            foreach (IDbSource citation in fact.Sources)
            {
                WriteCitation(level + 1, citation);
            }
            WriteNoteXrefs(level + 1, fact.Notes);
        }

        /// <summary>
        /// A text date is written as a date phrase in brackets, e.g. "(in the spring)".
        /// </summary>
        protected virtual void WriteDate(int level, IDate date)
        {
            if (date is TextDate)
            {
                WriteDate(level, "(" + ((TextDate)date).Text + ")");
                return;
            }
            WriteDate(level, GetDateString(date));
        }

        protected virtual void WriteDate(int level, string date)
        {
            WriteLine(level, "DATE " + date);
        }

        /// <summary>
        /// A GEDCOM date: "BET 1900 AND 3 MAR 1910" for a range, else the day, the English month
        /// and the year after ABT, BEF, AFT or CAL as the modifier says, e.g. "ABT MAR 1900".
        /// </summary>
        protected string GetDateString(IDate date)
        {
            DateRange range = date as DateRange;
            if (range != null)
            {
                return "BET " + GetDateString(range.Begin) + " AND " + GetDateString(range.End);
            }
            string prefix = string.Empty;
            DateModifier modifier = date.Modifier;
            if ((modifier & DateModifier.About) == DateModifier.About)
            {
                prefix = "ABT ";
            }
            else if ((modifier & DateModifier.Before) == DateModifier.Before)
            {
                prefix = "BEF ";
            }
            else if ((modifier & DateModifier.After) == DateModifier.After)
            {
                prefix = "AFT ";
            }
            else if ((modifier & DateModifier.Calculated) == DateModifier.Calculated)
            {
                prefix = "CAL ";
            }
            List<string> parts = new List<string>();
            if (date.Day.HasValue && date.Month.HasValue)
            {
                parts.Add(date.Day.Value.ToString(CultureInfo.InvariantCulture));
            }
            if (date.Month.HasValue && date.Month.Value >= 1 && date.Month.Value <= 12)
            {
                parts.Add(s_months[date.Month.Value - 1]);
            }
            if (date.Year.HasValue)
            {
                parts.Add(date.Year.Value.ToString(CultureInfo.InvariantCulture));
            }
            return prefix + string.Join(" ", parts);
        }

        /// <summary>
        /// A citation points at its master source's record with the page under it; a citation
        /// without a master source is written inline from its footnote or page.
        /// </summary>
        private void WriteCitation(int level, IDbSource citation)
        {
            IDbMasterSource master = citation.MasterSource;
            if (master == null)
            {
                WriteInlineSource(level, !string.IsNullOrEmpty(citation.Footnote) ? citation.Footnote : citation.PageNumber);
                return;
            }
            _sourcesToExport.Add(master.ID);
            WriteLine(level, "SOUR @S" + master.ID.ToString(CultureInfo.InvariantCulture) + "@");
            if (!string.IsNullOrEmpty(citation.PageNumber))
            {
                WriteLine(level + 1, "PAGE " + WrapTextValue(level + 1, citation.PageNumber, false));
            }
            WriteNoteXrefs(level + 1, citation.Notes);
        }

        protected virtual void WriteInlineSource(int level, string sourceContent)
        {
            WriteLine(level, ("SOUR " + WrapTextValue(level, sourceContent, true)).TrimEnd());
        }

        private void WriteSources()
        {
            foreach (int id in _sourcesToExport.OrderBy(i => i))
            {
                IDbMasterSource source = _dbFrom.DbMasterSourceManager.Get(id);
                if (source == null)
                {
                    continue;
                }
                WriteLine(0, "@S" + id.ToString(CultureInfo.InvariantCulture) + "@ SOUR");
                WriteValueLine(1, "TITL", source.Title);
                WriteValueLine(1, "AUTH", source.Author);
                string publication = string.Join(", ", new[] { source.PublisherLocation, source.PublisherName, source.PublishDate }.Where(s => !string.IsNullOrEmpty(s)));
                WriteValueLine(1, "PUBL", publication);
                if (source.RepositoryID > 0)
                {
                    _repositoriesToExport.Add(source.RepositoryID);
                    WriteLine(1, "REPO @R" + source.RepositoryID.ToString(CultureInfo.InvariantCulture) + "@");
                    WriteValueLine(2, "CALN", source.CallNumber);
                }
                if (!string.IsNullOrEmpty(source.Comments))
                {
                    WriteInlineNotes(1, new[] { source.Comments });
                }
                NotifyIncrementedSources();
            }
        }

        private void WriteRepositories()
        {
            foreach (int id in _repositoriesToExport.OrderBy(i => i))
            {
                IDbRepository repository = _dbFrom.DbRepositoryManager.Get(id);
                if (repository == null)
                {
                    continue;
                }
                WriteLine(0, "@R" + id.ToString(CultureInfo.InvariantCulture) + "@ REPO");
                WriteValueLine(1, "NAME", repository.Name);
                WriteValueLine(1, "ADDR", repository.Address);
                WriteValueLine(1, "PHON", repository.Phone);
                NotifyIncrementedRepositories();
            }
        }
        #endregion

        #region Notes
        /// <summary>
        /// Points at a NOTE record for each note (private ones only when private notes are
        /// included); WriteNotes writes the records.
        /// </summary>
        protected virtual void WriteNoteXrefs(int level, IList<IDbNote> notes, bool isRelationshipNotes = false)
        {
            if (notes == null)
            {
                return;
            }
            foreach (IDbNote note in notes)
            {
                if ((note.Private && !IncludePrivateNotes) || string.IsNullOrEmpty(note.Text))
                {
                    continue;
                }
                _notesToExport[note.ID] = note;
                WriteLine(level, "NOTE @N" + note.ID.ToString(CultureInfo.InvariantCulture) + "@");
            }
        }

        protected virtual void WriteNotes()
        {
            foreach (IDbNote note in _notesToExport.Values.OrderBy(n => n.ID))
            {
                WriteLine(0, "@N" + note.ID.ToString(CultureInfo.InvariantCulture) + "@ NOTE " + WrapTextValue(0, note.Text, true));
                NotifyIncrementedNotes();
            }
        }

        protected void WriteInlineNotes(int level, IList<IDbNote> notes)
        {
            foreach (IDbNote note in notes)
            {
                WriteInlineNotes(level, (note.Text ?? string.Empty).Replace("\r\n", "\n").Split('\n'));
            }
        }

        /// <summary>
        /// One NOTE with the lines joined by CONT lines, long lines going on in CONC lines. The
        /// MIME type has no GEDCOM 5.5 tag and is not written.
        /// </summary>
        protected virtual void WriteInlineNotes(int level, string[] lines, string mimeType = null)
        {
            if (lines == null || lines.Length < 1)
            {
                return;
            }
            WriteLine(level, ("NOTE " + WrapTextValue(level, string.Join("\n", lines), true)).TrimEnd());
        }
        #endregion

        #region Media
        protected virtual void WriteMediaXrefs(int level, IDbPerson person, bool includePrivateMedia)
        {
            WriteMediaXrefs(level, person.MediaFilesIds(includePrivateMedia));
        }

        protected void WriteMediaXrefs(int level, IList<long> mediaIds)
        {
            if (mediaIds == null)
            {
                return;
            }
            foreach (long id in mediaIds)
            {
                WriteLine(level, "OBJE " + GetXRefMedia((int)id));
                _mediaToExport.Add((int)id);
            }
        }

        /// <summary>
        /// A media object record for each media file a person links to. When the file is zipped
        /// the media go into the package under their file names and FILE names them so; otherwise
        /// FILE holds the full path.
        /// </summary>
        private void WriteMedia()
        {
            bool relative = IsGedzExport || _createZipFile;
            if (_createZipFile && _mediaFilesToZip == null)
            {
                _mediaFilesToZip = new Dictionary<string, string>();
            }
            foreach (int id in _mediaToExport.OrderBy(i => i))
            {
                IDbMediaFile media = _dbFrom.DbMediaFileManager.Get(id);
                if (media == null || string.IsNullOrEmpty(media.FileName))
                {
                    continue;
                }
                string fullPath = Path.IsPathRooted(media.FileName) || string.IsNullOrEmpty(_origMediaDirectory)
                    ? media.FileName
                    : Path.Combine(_origMediaDirectory, media.FileName);
                string filePath = fullPath;
                if (relative)
                {
                    filePath = Path.GetFileName(fullPath);
                    // Two files of the same name get the later one's ID in front.
                    if (_mediaFilesToZip != null && _mediaFilesToZip.ContainsKey(filePath))
                    {
                        filePath = id.ToString(CultureInfo.InvariantCulture) + "_" + filePath;
                    }
                }
                if (_createZipFile)
                {
                    _mediaFilesToZip[filePath] = fullPath;
                }
                WriteLine(0, GetXRefMedia(id) + " OBJE");
                WriteMediaFileTag(1, filePath, true);
                WriteMediaFileFormat(2, Path.GetExtension(fullPath).TrimStart('.').ToLowerInvariant());
                WriteValueLine(2, "TITL", media.Caption);
                if (media.IsPrivate)
                {
                    WriteMediaPrivateTag(1);
                }
                NotifyIncrementedMedia();
            }
        }

        protected virtual void WriteMediaPrivateTag(int level)
        {
            WriteLine(level, "_PRIV Y");
        }

        protected virtual void WriteMediaFileTag(int level, string mediaFilePath, bool localFile)
        {
            WriteLine(level, "FILE " + mediaFilePath);
        }

        protected virtual void WriteMediaFileFormat(int level, string extension)
        {
            WriteLine(level, "FORM " + extension);
        }
        #endregion

        #region Character sets
        private string GetCharSetName()
        {
            switch (GedcomCharSet)
            {
                case GedcomCharSet.Utf8:
                    return "UTF-8";
                case GedcomCharSet.Ansi:
                    return "ANSI";
                case GedcomCharSet.Ascii:
                    return "ASCII";
                default:
                    return "ANSEL";
            }
        }

        /// <summary>
        /// ANSI is Windows code page 1252. No part holds an ANSEL encoder, so ANSEL files are written
        /// with ASCII, the part of ANSEL below 128; other characters become "?".
        /// </summary>
        private Encoding GetEncoding()
        {
            switch (GedcomCharSet)
            {
                case GedcomCharSet.Utf8:
                    return new UTF8Encoding(false);
                case GedcomCharSet.Ansi:
                    return Encoding.GetEncoding(1252);
                default:
                    return Encoding.ASCII;
            }
        }

        private void CloseWriter()
        {
            if (_writer != null)
            {
                _writer.Close();
                _writer = null;
            }
        }
        #endregion
    }
}
