/*
 * Imports a GEDCOM file into the database in three passes, after InitializeImport has read the
 * header and, if the header names ANSEL or UTF-8, reopened the file in that encoding. Pass one
 * reads submitter records and caches top-level note texts. Pass two imports level-0 media, source,
 * repository and place records. Pass three sends every other record to the record classes, which
 * call back into the Import methods and share the xref dictionaries. Records already handled are
 * keyed by line number so that later passes skip them.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using FTM.Shared;
using FTM.Import;
using FTM.Data.DB;
using FTM.Data.NextDB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Import
{
	public class GedcomImportProvider : ImportProvider
	{
		const int bufferSize = 4096;

		/// <summary>
		/// Lookup tables shared with the record classes during one import, mapping xrefs and hashes
		/// to database ids; Import sets them all to null when it ends or is cancelled.
		/// </summary>
		internal Dictionary<string, bool> _unionFacts = new Dictionary<string, bool>(250000);
		internal Dictionary<string, MrgID> _mrgXRefs = new Dictionary<string, MrgID>();
		internal Dictionary<string, IndID> _indXRefs = new Dictionary<string, IndID>(200000);
		internal Dictionary<string, NoteID> _noteXRefs = new Dictionary<string, NoteID>(20000);
		internal Dictionary<string, FileID> _mediaXRefs = new Dictionary<string, FileID>();
		internal Dictionary<string, MasterSourceID> _sourceXRefs = new Dictionary<string, MasterSourceID>();
		internal Dictionary<string, MasterSourceID> _sourceHash = new Dictionary<string, MasterSourceID>();
		internal Dictionary<string, SourceID> _sourceCitations = new Dictionary<string, SourceID>(50000);
		internal Dictionary<string, SourceID> _sourceCitationHash = new Dictionary<string, SourceID>(50000);
		internal Dictionary<string, RepositoryID> _repoXRefs = new Dictionary<string, RepositoryID>(50000);
		internal Dictionary<IndID, IndID> _unionized = new Dictionary<IndID, IndID>(250000);
		internal Dictionary<string, string> _noteTexts = new Dictionary<string, string>(50000);

		/// <summary>
		/// Starts as the platform default; the StreamReader still detects a byte-order mark, and
		/// InitializeImport swaps in ANSEL or UTF-8 when the header asks for it.
		/// </summary>
		Encoding _encoding = Encoding.Default;
		StreamReader _reader;

		public int LineNum {
			get { return _numLines; }
		}

		GedcomHeader _headerRecord = new GedcomHeader();
		/// <summary>
		/// Collects error lines while it is non-null; Import writes them to the log and sets it to
		/// null, after which LogError writes straight to the log.
		/// </summary>
		StringCollection _headerErrors = new StringCollection();

		bool _appendSpaceOnConc = false;
		public bool AppendSpaceOnConc {
			get { return _appendSpaceOnConc; }
			set { _appendSpaceOnConc = value; }
		}

		bool _changeTimeInUTC = true;
		public bool ChangeTimeInUTC {
			get { return _changeTimeInUTC; }
			set { _changeTimeInUTC = value; }
		}

		public bool _isGedzImport = false;

		GedcomImportProvider() {
		}

		
		public GedcomImportProvider(string filename)
		{
			_performsPreProcess = true;
			_fileToImport = filename;
			// A file whose directory name contains FTM_gedz_ is flagged as a gedz import.
			if (Path.GetDirectoryName(filename).IndexOf("FTM_gedz_")>-1)
			{
				this._isGedzImport = true;
			}
		}

		private GedcomLine _lastLine;
		internal GedcomFactTypes _gedcomFactTypes;
		private IDbDataObject _lastDbOjectNote;
		private IDbNote _lastDbNote;

		/// <summary>
		/// Reopens the file from the start and resets the line count, parses the first non-empty
		/// line and sets _lastLine from gline.Read, so that every pass starts at the same record.
		/// Only the first open processes the header. It accepts version 5.5, version 5.5.1 or a
		/// destination of Gedcom55; any other header, or one with no GEDC part, sets the error text
		/// and returns false. Any exception closes the reader before it is rethrown.
		/// </summary>
		private bool OpenReader(bool firstOpen)
		{
			bool bReturn = true;
			try
			{
				if (_reader != null)
				{
					_numLines = 0;
					_reader.Close();
					_reader.Dispose();
					_reader = null;
				}
				_reader = new StreamReader(_fileToImport, _encoding, /*detectEncoding=*/true, bufferSize);

				string line;
				while ((line = _reader.ReadLine()) != null)
				{
					_numLines++;
					if (line.Length > 0)
						break;
				}
				// A file with only blank lines, or none at all, is rejected.
				if (line == null)
					CriticalError();
				GedcomLine gline = new GedcomLine();
				gline.Parse(line,this);
				_lastLine = gline.Read(this);
				if (firstOpen)
				{
					_headerRecord.Process(gline, this);
					_numRecords++;
					if (_headerRecord.gedcom == null || 
						(_headerRecord.gedcom.version != "5.5" && 
						  _headerRecord.dst != "Gedcom55" && 
						  _headerRecord.gedcom.version != "5.5.1"))
					{
						_critcalError = ImportStrings.GedcomErrorWrongVersion;
						bReturn = false;
					}
				}
			}
			catch (Exception)
			{
				Close();
				throw;
			}
			return bReturn;
		}

		protected override bool InitializeImport()
		{
			_importDbWrapper.UsePlaceAuthorityForMatchingPlace = false;
			GedcomLine.Dates = new List<string>();
			if (!OpenReader(true))
				return false;

			// When the header declares ANSEL or UTF-8, _lastLine is cleared and the file is
			// reopened in that encoding without processing the header again.
			if (_headerRecord.isAnsel)
			{
				_lastLine = null;
				_encoding = new GedcomParser.AnselEncoding();
				if (!OpenReader(false))
					return false;
			}
			else if (_headerRecord.isUTF8)
			{
				_lastLine = null;
				_encoding = new UTF8Encoding();
				if (!OpenReader(false))
					return false;
			}
			NotifyImportInitialized(GetImportPreviewInfo());
			return true;
		}

		public override ImportPreviewInfo GetImportPreviewInfo()
		{
			ImportPreviewInfo ipi = new ImportPreviewInfo();

			ipi.Title = ImportMode == ImportMode.Merge ? ImportStrings.MergeTitle : ImportStrings.GedcomImportTitle;
			ipi.Maximum = (int)_reader.BaseStream.Length;
			List<string> labels = new List<string>(5);
			labels.Add("inds||" + ImportStrings.LabelIndividuals + "|" + 0);
			labels.Add("fams||" + ImportStrings.LabelFamilies + "|" + 0);
			ipi.Labels = labels.ToArray();

			return ipi;
		}

		public override ImportSummaryInfo GetImportSummaryInfo()
		{
			ImportSummaryInfo isi = new ImportSummaryInfo(_fileToImport, _databaseFilename, LogFilename,
				_numInds, _numFamilies, _numMedia, _numSources, _numRecords, NumErrors,
				ImportTime, ImportTimeSpan);

			return isi;
		}

		protected override bool Import()
		{
			if (IsLogOpen)
			{
				WriteLog(ImportStrings.GedcomImportTitle);
				WriteLog();
				WriteLog(string.Format(ImportStrings.ImportSummaryFile, _fileToImport));

				WriteLog(string.Format(ImportStrings.ImportSummaryCreatedBy, _headerRecord.CreatedBy));

				if (_headerRecord.created != null)
				{
					WriteLog(string.Format(ImportStrings.ImportSummaryCreatedOn, ((DateTime)_headerRecord.created).ToString("D")));
				}
			}

			if (_headerErrors != null)
			{
				foreach (string error in _headerErrors)
				{
					WriteLogError(error);
				}
				_headerErrors = null;
			}

			_gedcomFactTypes = new GedcomFactTypes(this.FtmDatabase, this);
			// Maps line numbers of records already handled to their tags; the second and third
			// passes skip any record whose line number is in it.
			Hashtable preProcessedLines = new Hashtable(50000);
			while (_lastLine != null && _lastLine.Tag != "TRLR")
			{
				bool bProcessed = false;

				// _lastLine is read one record ahead, so lines is the current record and the loop
				// stops when the next one is null or TRLR.
				GedcomLine lines = _lastLine;
				_lastLine = lines.Read(this);

				if (lines.Level == 0 && lines.Text == "SUBM" && lines.IsXRef)
				{
					GedcomSubmitter subm = new GedcomSubmitter();
					subm.Process(lines, this);
					_submitterInfo = subm.SubmitterInfo;
					bProcessed = true;
				}
				else if (lines.Level == 0 && lines.IsNote && lines.IsXRef)
				{
					//Add all top level note xrefs to pre-process - this can speed up import noticeably
					_noteTexts.Add(lines.XRef, lines.Text);
				}
				else if (lines.Text == "TRLR")
				{
					_lastLine = null;
				}

				if (bProcessed)
				{
					preProcessedLines[lines.LineNum] = lines.Tag;
					_numRecords++;
				}
				else if (_lastLine != null)
				{
					lines.streamPosition = (int)_reader.BaseStream.Position;
				}

				if (IsCancelling)
					return false;
			}
			int preProcessErrors = 0;
			_lastLine = null;
			// Second pass: reopening restarts the line count, so line numbers match those stored
			// in preProcessedLines.
			OpenReader(false);
			while (_lastLine != null && _lastLine.Tag != "TRLR")
			{
				bool bProcessed;

				GedcomLine lines = _lastLine;
				_lastLine = lines.Read(this);
				if (lines.LineNum >= 0 && !preProcessedLines.Contains(lines.LineNum))
				{
					bProcessed = false;

					if (lines.Level == 0)
					{
						bProcessed = true;
						// Media, sources, repositories and places are imported here, before any
						// individual or family in the third pass; _EVENT_DEFN records are marked
						// handled without doing anything.
						if (lines.IsMedia)
						{
							ImportMediaObject(lines, null);
						}
						else if (lines.IsSource)
						{
							DoImportSource(lines, null);
						}
						else if (lines.IsRepo)
						{
							ImportRepository(lines);
						}
						else if (lines.Tag == "_PLAC")
						{
							ImportPlace(lines);
						}
						//Custom Event Types do not care about "SUB" Type
						else if (lines.Tag == "_EVENT_DEFN")
						{
						}
						else
							bProcessed = false;

					}
					else if (lines.Text == "TRLR")
					{
						_lastLine = null;
					}

					if (bProcessed)
					{
						preProcessedLines[lines.LineNum] = lines.Tag;
						_numRecords++;
					}
					else if (_lastLine != null)
					{
						lines.streamPosition = (int)_reader.BaseStream.Position;
						// Each record left for the third pass, other than the last one read, adds
						// to the count passed to NotifyPreProcessCompleted.
						preProcessErrors++;
					}
					if (IsCancelling)
						return false;
					lines = null;

				}
			}
			
			GC.Collect();
			// If no date input format has been set, every string in GedcomLine.Dates is parsed in
			// parallel, counting failures reported as having no year. If these make up 15% or more
			// of the dates (integer percent), the day/month order is flipped. Example: 30 of 200
			// gives 100*30/200 = 15, so it flips; 29 gives 14, so it does not.
			if (!(FTM.UI.Common.Properties.DateSettings.Default.DateInputFormatDefaultSet) && GedcomLine.Dates != null)
			{

				if (GedcomLine.Dates.Count > 0)
				{
					uint? date1;
					uint? date2;
					int dateErrors = 0;

					DateAuthority dateAuth = new DateAuthority();
					System.Threading.Tasks.Parallel.ForEach(GedcomLine.Dates, date =>
					{
						try
						{
							dateAuth.ParseDate(date.Trim(), out date1, out date2);
						}
						catch (DateParseException dpe)
						{
							if ((dpe.Error.ErrorInfo != null) && dpe.Error.ErrorInfo.Any((info) => info.Reason == DateParseErrorType.NoYear))
							{
								System.Threading.Interlocked.Increment(ref dateErrors);
							}
						}
					});

					if (dateErrors > 0 && (100 * dateErrors/GedcomLine.Dates.Count) >= 15)
					{
						DateAuthority.DayBeforeMonth = !DateAuthority.DayBeforeMonth;
					}
				}
			}
			
			NotifyPreProcessCompleted(preProcessErrors);

			int mainProcessedCount = 0;
			int mainLineCount = 0;
			// Third pass: reopen again and import every record not marked in preProcessedLines.
			_lastLine = null;
			OpenReader(false);
			while (_lastLine != null && _lastLine.Tag != "TRLR")
			{
				GedcomLine lines = _lastLine;
				_lastLine = lines.Read(this);

				//Main Process Part
				if (lines.LineNum >= 0 && !preProcessedLines.Contains(lines.LineNum))
				{
					mainLineCount++;

					_numRecords++;
					if (lines.IsNote)
					{
						ImportNote(lines, null, null);
					}
					else if (lines.IsMedia)
					{
						ImportMediaObject(lines, null);
					}
					else if (lines.IsSource)
					{
						DoImportSource(lines, null);
					}
					else if (lines.IsRepo)
					{
						ImportRepository(lines);
					}
					else
					{
						// Other records are dispatched on Text, the field the first pass checks
						// for SUBM; submission and submitter records here only raise counters.
						switch (lines.Text)
						{
							case "TRAILER":
							case "TRLR":
								_lastLine = null;
								break;
							case "INDIVIDUAL":
							case "INDI":
								ImportInd(lines);
								NotifyIncrementedIndividuals();
								break;
							case "FAMILY":
							case "FAM":
								ImportFamily(lines);
								NotifyIncrementedFamilies();
								break;
							case "REPOSITORY":
							case "REPO":
								ImportRepository(lines);
								NotifyIncrementedRepositories();
								break;
							case "SUBMISSION":
							case "SUBN":
								NotifyIncrementedSubmissions();
								break;
							case "SUBMITTER":
							case "SUBM":
								NotifyIncrementedSubmitters();
								break;
							default:
								// Unrecognised record types are logged and skipped, but they still
								// count in _numRecords.
								LogError(lines.LineNum, GedcomErrCode.InvalidRecord, lines.Text);
								break;
						}
					}
					NotifyRecordsProcessed(++mainProcessedCount);
					if (IsCancelling)
					{
						// On cancel, drop the handled-line table and every lookup dictionary
						// before returning false, as the normal end does below.
						preProcessedLines.Clear();
						preProcessedLines = null;

						_indXRefs = null;
						_unionFacts = null;
						_mrgXRefs = null;
						_noteXRefs = null;
						_mediaXRefs = null;
						_sourceXRefs = null;
						_sourceHash = null;
						_sourceCitations = null;
						_sourceCitationHash = null;
						_repoXRefs = null;
						_unionized = null;
						GC.Collect();
						return false;
					}
					lines = null;
					if (mainLineCount % 10000 == 0)
						GC.Collect();
				}
			}

			preProcessedLines.Clear();
			preProcessedLines = null;

			_indXRefs = null;
			_unionFacts = null;
			_mrgXRefs = null;
			_noteXRefs = null;
			_mediaXRefs = null;
			_sourceXRefs = null;
			_sourceHash = null;
			_sourceCitations = null;
			_sourceCitationHash = null;
			_repoXRefs = null;
			_unionized = null;
			GC.Collect();

			if (!IsCancelling)
			{
				if (FtmDatabase != null)
				{
					_numSources = ((IDbManagersProvider)FtmDatabase).DbCitationManager.SourceCount;
				}
				NotifyImportCompleted(GetImportSummaryInfo());
			}

			return !IsCancelling;
		}

		protected override void Close()
		{
			if (_reader != null)
			{
				_reader.Close();
				_reader = null;
			}
		}

		public override void Cleanup(bool importComplete)
		{
			Close();

			if (importComplete)
			{
				// Only a completed import repairs relationships; otherwise Cleanup just closes the
				// reader.
				IDbManagersProvider managers = (IDbManagersProvider)_ftmDatabase;
				if (managers != null && managers.DbRelationshipManager != null)
				{
					managers.DbRelationshipManager.FixRelationShips();
				}
			}
		}

		#region ImportMethods

		internal void ImportInd(GedcomLine lines)
		{
			GedcomInd ind = new GedcomInd();
			ind.Process(lines, this);
		}

		internal void ImportPlace(GedcomLine lines)
		{
			GedcomPlace.ProcessPlace(null, lines, this);
		}

		internal bool ImportFactType(GedcomLine lines)
		{
			// Built-in fact types (below Custom) need nothing more. Custom ones are rebuilt only
			// for PAF or AncestQuest headers, using the PAF 3 handler below major version 5 and
			// the PAF 5 handler otherwise; any other source returns false without storing the
			// type.
			ImportFactType it = _gedcomFactTypes.Get(lines.Text);
			if (it._factTypeId < TypeEnumerations.FactTypeEnum.Custom)
				return true;
			string source;
			it.IsForInd = false;
			it.IsForMrg = false;

			source = _headerRecord.Source;


			if (source == "PAF" || source == "AncestQuest")
			{
				if (_headerRecord.MajorVersion < 5)
					it = new GedcomFactType_Paf3(it, lines, this).factType;
				else
					it = new GedcomFactType_Paf5(it, lines, this).factType;
			}
			else return false;
			_gedcomFactTypes.Put(it);
			return true;
		}

		internal void ImportFamily(GedcomLine lines)
		{
			GedcomFamily famly = new GedcomFamily();
			famly.Process(lines, this);
		}

		internal IDbNote ImportNote(GedcomLine lines, IDbDataObject DbObject, IDbNote DbNote = null)
		{
			if (!lines.IsNote)
			{
				CriticalError();
			}
			GedcomNote note = new GedcomNote();
			if (!lines.HasXRef && !lines.IsXRef)
			{
				// Consecutive embedded notes on the same object continue one database note. The
				// remembered note is kept only when DbObject equals the last object, and a DbNote
				// passed in replaces it. A null or different object starts afresh.
				if (DbObject == null || _lastDbOjectNote == null || DbObject != _lastDbOjectNote)
				{
					_lastDbOjectNote = null;
					_lastDbNote = null;
				}

				_lastDbNote = DbNote ?? _lastDbNote;

				NotifyIncrementedNotes();
				_lastDbNote = note.ProcessEmbedded(lines, this, DbObject, _lastDbNote);
				_lastDbOjectNote = DbObject;
			}
			else
			{
				// Only calls with no owning object add to the note count.
				if (DbObject == null)
				{
					NotifyIncrementedNotes();
				}
				note.Process(lines, this, DbObject);
			}
			return note.note;
		}

		internal void ImportMediaObject(GedcomLine lines, IDbDataObject DbObject)
		{
			if (!lines.IsMedia)
			{
				CriticalError();
			}
			GedcomObject obj = new GedcomObject();
			// Embedded media count only when ProcessEmbedded succeeds; a pointer below level 0
			// becomes a link, and a level-0 record counts only without an owner.
			if (!lines.HasXRef && !lines.IsXRef)
			{
				if (obj.ProcessEmbedded(lines, this, DbObject))
				{
					NotifyIncrementedMedia();
				}
			}
			else
			{
				if (lines.Level > 0)
				{
					obj.ProcessLink(lines, this, DbObject);
				}
				else
				{
					if (DbObject == null)
					{
						NotifyIncrementedMedia();
					}
					obj.Process(lines, this, DbObject);
				}
			}
		}

		internal void DoImportSource(GedcomLine lines, IDbDataObject DbObject)
		{
			if (!lines.IsSource)
			{
				CriticalError();
			}
			GedcomSource src = new GedcomSource();
			// A source below level 0 is a citation and always counts; a level-0 record counts only
			// without an owning object.
			if (lines.Level > 0)
			{
				NotifyIncrementedSources();
				src.ProcessCitation(lines, this, DbObject);
			}
			else
			{
				if (DbObject == null)
				{
					NotifyIncrementedSources();
				}
				src.Process(lines, this, DbObject);
			}
			src = null;
		}

		internal void ImportRepository(GedcomLine lines)
		{
			GedcomRepository repo = new GedcomRepository();
			repo.Process(lines, this);
		}


		#endregion

		/// <summary>
		/// Record parsers read through here so that _numLines stays in step and error line numbers
		/// refer to the file.
		/// </summary>
		public string ReadLine()
		{
			string line = _reader.ReadLine();
			if (line != null)
				_numLines++;
			return line;
		}

		public void CriticalError()
		{
			throw new Exception(GlobalStrings.ImportErrorWhileImportingFile + _fileToImport + "\n\n" + GlobalStrings.FileIsNotACorrectlyFormattedGedcomFile);
		}

		public void LogError(int lineNum, GedcomErrCode errCode, params object[] args)
		{
			// The prefix carries the line number and numeric error code. The line is buffered
			// while _headerErrors exists; otherwise it is written to the log, except for one
			// import source.
			string line = string.Format(ImportStrings.GedcomErrorLinePrefix, lineNum, ((int)errCode).ToString()) + GedcomStrings.FormatErrorString(errCode, args);
			if (_headerErrors != null)
				_headerErrors.Add(line);
			else
			{
				if (ImportSource != ImportSource.FenberaDotComTrees)
					WriteLogError(line);
			}
		}

		public void LogError(int lineNum, string errType, string errMsg)
		{
			string line = string.Format(ImportStrings.GedcomErrorLinePrefix, lineNum, errType) + errMsg;
			if (_headerErrors != null)
				_headerErrors.Add(line);
			else
			{
				if (ImportSource != ImportSource.FenberaDotComTrees)
					WriteLogError(line);
			}
		}

		void WriteLogError(string errStr)
		{
			if (IsLogOpen)
			{
				// The first error written adds a heading block; with no open log, the base method
				// gets null instead of the text.
				if (NumErrors == 0)
				{
					WriteLog();
					WriteLog(ImportStrings.ImportContainsErrors);
					WriteLog();
				}
				base.WriteLogError(errStr);
			}
			else
				base.WriteLogError(null);
		}

		public void LogError(int lineNum, GedcomErrCode errCode)
		{
			LogError(lineNum, errCode, null);
		}

		static bool IsNullOrEmpty(string s)
		{
			return (s == null || s.Length == 0);
		}

		/// <summary>
		/// Checks a 36-hex-digit UID: the first 16 bytes form the GUID and the last 2 are a
		/// checksum. c1 sums the bytes and c2 sums the running c1 values, both wrapping at 256.
		/// Byte 17 must equal c1 and byte 18 must equal c2. A short, non-hex or mismatched string
		/// is logged and replaced by a new GUID.
		/// </summary>
		internal Guid UidStringToGuid(string s, int lineNum)
		{
			if (s.Length < 36)
			{
				LogError(lineNum, GedcomErrCode.InvalidUid);
				return Guid.NewGuid();
			}

			// Example: 01 followed by thirty 0s gives c1 = 1, with c2 rising by 1 per byte to 16,
			// so the last four digits must be 0110.
			byte c1 = 0;
			byte c2 = 0;
			byte c3 = 0;
			int i = 0;
			while (i < 36)
			{
				byte b = 0;
				char digit = s[i++];
				if (digit >= '0' && digit <= '9')
				{
					b = (byte)((digit - '0') << 4);
				}
				else if (digit >= 'A' && digit <= 'F')
				{
					b = (byte)(((digit - 'A') + 10) << 4);
				}
				else if (digit >= 'a' && digit <= 'f')
				{
					b = (byte)(((digit - 'a') + 10) << 4);
				}
				else
				{
					LogError(lineNum, GedcomErrCode.InvalidUid);
					return Guid.NewGuid();
				}
				digit = s[i++];
				if (digit >= '0' && digit <= '9')
				{
					b += (byte)(digit - '0');
				}
				else if (digit >= 'A' && digit <= 'F')
				{
					b += (byte)((digit - 'A') + 0xa);
				}
				else if (digit >= 'a' && digit <= 'f')
				{
					b += (byte)((digit - 'a') + 0xa);
				}
				else
				{
					LogError(lineNum, GedcomErrCode.InvalidUid);
					return Guid.NewGuid();
				}
				// i has just passed the 34th or 36th digit here, so these branches see the two
				// checksum bytes; all earlier bytes feed the sums.
				if (i == 34)
				{
					c3 = b;
				}
				else if (i == 36)
				{
					if (c3 != c1 || b != c2)
					{
						LogError(lineNum, GedcomErrCode.InvalidUid);
						return Guid.NewGuid();
					}
				}
				else
				{
					c1 += b;
					c2 += c1;
				}
			}

			// Characters past the 36th are ignored; the first 32 digits are parsed in Guid's plain
			// digit format.
			return new Guid(s.Substring(0, 32));
		}

	}
}
