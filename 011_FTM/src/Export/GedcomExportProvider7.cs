/*
 * Adapts the GEDCOM export to version 7.0 by overriding the base exporter's formatting hooks.
 * Lines have no indentation, the charset is fixed to UTF-8, text is never split with CONC, line
 * breaks become spaces, and a leading at-sign is doubled. The header declares 7.0.0, and notes are
 * written inline under their record, not as separate note records. Dates are written as a DATE tag
 * with a PHRASE child. A person's preferred media is written first, with a _PHOTO marker and an
 * optional crop box. Media files, formats, inline sources, privacy and ancestral file numbers are
 * written in their 7.0 tag form.
 */
using FTM.Data.DB;
using FTM.Import;
using FTM.Shared;
using FTM.Sync.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace FTM.Export
{
	public class GedcomExportProvider7 : GedcomExportProvider
	{
		private const int AncestralFileNumberFactTypeId = 85;

		public override GedcomCharSet GedcomCharSet { 
			// GEDCOM 7.0 requires UTF8
			get => GedcomCharSet.Utf8;
			// The setter discards any value, so callers cannot switch the charset away from UTF-8.
			set { }
		}

		// CONC/CONT not allowed in GEDCOM 7.0
		protected override bool UseCONC => false;

		protected override string GetIndentation(int level)
		{
			// No indentation in GEDCOM 7.0
			return string.Empty;
		}

		protected override void WriteLine(int level, string value)
		{
			// The level and the trimmed value are joined by one space, so WriteLine(2, " VERS
			// 7.0.0 ") gives "2 VERS 7.0.0".
			Write($"{level.ToString(CultureInfo.InvariantCulture)} {value.Trim()}{Environment.NewLine}");
		}

		protected override string WrapTextValue(int level, string text, bool isNote)
		{
			if (string.IsNullOrEmpty(text))
			{
				return text;
			}
			// The escape runs before the line breaks are flattened. CRLF is replaced before the
			// lone CR and LF, so "@a\r\nb" becomes "@@a b" with a single space.
			var result = EscapeFirstAtSign(text);
			// line breaks are replaced by spaces
			return result.Replace($"\r\n", " ").Replace("\r", " ").Replace("\n", " ");
		}

		private static string EscapeFirstAtSign(string text)
		{
			// Null text gives a null int and empty text gives '\0'. Neither matches, so both are
			// returned unchanged. Only the first character is checked, so "a@b" is not altered.
			int? firstCharacter = text?.FirstOrDefault();
			//If text begins with an at-sign (@), then the value should be preceded by at-sign as an escape character (@@[anything else]).
			if (firstCharacter == '@') return $"{'@'}{text}";
			return text;
		}

		protected override void DoInitExportImpl(string charSet)
		{
			WriteLine(0, "HEAD");
			WriteLine(1, "GEDC");
			WriteLine(2, "VERS 7.0.0");

			WriteLine(1, "SOUR FTM");
			WriteLine(2, "VERS " + _appVersion);
			WriteLine(2, "NAME Family Tree Maker for Windows");
			WriteLine(2, "CORP The Software GarriVik Company");
			WriteLine(3, "ADDR 1 Example Street");
			WriteLine(4, "ADR1 Exampletown, ST 00000");
			WriteLine(3, "PHON (555) 010-0000");
			WriteLine(1, "DEST FTM");
			// The date uses DateFormat.Culture, and the month abbreviation is upper-cased.
			WriteLine(1, "DATE " + DateTime.Now.ToString("d MMM yyyy", DateFormat.Culture).ToUpper());
			// The submitter pointer is written only when a submitter is set.
			if (_submitter != null)
			{
				WriteLine(1, $"SUBM @SUBM@");
			}
		}

		protected override void WriteSumbitter(bool writeAddressAsStructure)
		{
			// The caller's flag is ignored, and the base is always asked to write the address as a
			// structure.
			base.WriteSumbitter(true);
		}

		/// <summary>
		/// The layout is OBJE at level, _PHOTO and CROP at level+1, and TOP/LEFT/WIDTH/HEIGHT at
		/// level+2, taken from the crop's Y, X, Width and Height.
		/// </summary>
		private void WritePreferredMediaXref(int level, int mediaId, ICropShape crop)
		{
			WriteLine(level, $"OBJE {GetXRefMedia(mediaId)}");
			level++;
			WriteLine(level, $"_PHOTO");
			if (crop != null)
			{
				WriteLine(level, $"CROP");
				level++;
				WriteLine(level, $"TOP {crop.Y}");
				WriteLine(level, $"LEFT {crop.X}");
				WriteLine(level, $"WIDTH {crop.Width}");
				WriteLine(level, $"HEIGHT {crop.Height}");
			}
		}

		protected override void WriteMediaXrefs(int level, IDbPerson person, bool includePrivateMedia)
		{
			IList<long> mediaIds = person.MediaFilesIds(includePrivateMedia);
			if (mediaIds == null || mediaIds.Count < 1)
			{
				return;
			}

			// The preferred media is written only if its id is positive and either private media
			// is included or the media is not private. It is then recorded for export and removed
			// from the list, so it is not written again below.
			if (person.PreferredMediaFileId > 0
				&& (this._includePrivateMedia || !person.PreferredMediaFile.IsPrivate))
			{
				WritePreferredMediaXref(level, person.PreferredMediaFileId, person.PreferredMediaFileCrop);
				this._mediaToExport.Add(person.PreferredMediaFileId);

				mediaIds.Remove(person.PreferredMediaFileId);
			}

			// The remaining ids go through the list overload at level 1.
			WriteMediaXrefs(1, mediaIds);
		}

		// no longer exists in GEDCOM 7.0
		protected override void WriteNotes()
		{
		}

		protected override void WriteNoteXrefs(int level, IList<IDbNote> notes, bool isRelationshipNotes = false)
		{
			if (notes == null || notes.Count == 0)
			{
				return;
			}

			// Private notes are dropped unless IncludePrivateNotes is set. If every note is
			// private, nothing is written.
			IList<IDbNote> filteredNotes = !this.IncludePrivateNotes
				? notes.Where(n => !n.Private).ToList()
				: notes;

			if (filteredNotes.Count == 0)
			{
				return;
			}

			WriteInlineNotes(level, filteredNotes);
		}

		/// <summary>
		/// Writes inline notes, optionally followed by a MIME type.
		/// </summary>
		protected override void WriteInlineNotes(int level, string[] lines, string mimeType = null)
		{
			// Each line is trimmed and has a leading at-sign escaped. A null line becomes empty.
			string PrepareNoteLine(string line) => EscapeFirstAtSign(line?.Trim()) ?? string.Empty;

			if (lines == null || lines.Length < 1)
			{
				return;
			}

			WriteLine(level, $"NOTE {PrepareNoteLine(lines[0])}");
			for (int i = 1; i < lines.Length; i++)
			{
				var line = PrepareNoteLine(lines[i]);
				// Blank middle lines are skipped, but the last line is always written. So ["a",""]
				// gives "NOTE a" then "CONT", because WriteLine trims the trailing space.
				if (!string.IsNullOrEmpty(line) || i + 1 == lines.Length)
					WriteLine(level + 1, $"CONT {line}");
			}

			if (!string.IsNullOrEmpty(mimeType))
			{
				WriteLine(level + 1, $"MIME {mimeType}");
			}
		}

		protected override void WriteDate(int level, IDate date)
		{
			// The text of a TextDate is written as a phrase directly. Other dates are formatted by
			// GetDateString and also end up as a phrase.
			if (date is TextDate textDate)
			{
				WriteDate(level, textDate.Text, false);
				return;
			}
			WriteDate(level, GetDateString(date));
		}

		protected override void WriteDate(int level, string date)
		{
			// write as DATE PHRASE, because not exact (means e.g. "  3 DECEMBER 1899")
			WriteDate(level, date, false);
		}

		private void WriteDate(int level, string date, bool exact)
		{
			if (exact)
			{
				WriteLine(level, $"DATE {date}");
			}
			else
			{
				// An inexact date leaves DATE empty and puts the text in a PHRASE child one level
				// deeper.
				WriteLine(level, $"DATE");
				WriteLine(level + 1, $"PHRASE {date}");
			}
		}

		protected override void WriteInlineSource(int level, string sourceContent)
		{
			// The inline source is written as a pointer to @VOID@, with the text as a COMM child.
			// Empty content writes only the pointer.
			WriteLine(level, $"SOUR @VOID@");
			if (!string.IsNullOrEmpty(sourceContent))
			{
				WriteLine(level + 1, $"COMM " + EscapeFirstAtSign(sourceContent));
			}
		}

		protected override void WriteMediaPrivateTag(int level)
		{
			WriteLine(level, "RESN PRIVACY");
		}

		protected override void WriteMediaFileTag(int level, string mediaFilePath, bool localFile)
		{
			// if it is not a local file and a valid absolute URI, write the URI in its normalized form
			string filePath;
			// A non-local value that parses as an absolute URI is written in its AbsoluteUri form.
			// Local files and other strings are written unchanged.
			if (!localFile && Uri.TryCreate(mediaFilePath, UriKind.Absolute, out var mediaFileUri))
			{
				filePath = mediaFileUri.AbsoluteUri;
			}
			else
			{
				filePath = mediaFilePath;
			}

			WriteLine(level, $"FILE {filePath}");
		}

		protected override void WriteMediaFileFormat(int level, string extension)
		{
			// unknown extensions fall back to "application/octet-stream"
			var mime = MimeUtil.Instance.LookupMimeType(extension, "application/octet-stream");
			WriteLine(level, $"FORM {mime}");
		}

		// Ancestral file numbers are written with the "_AFN" tag
		protected override string GetFactTag(IDbFact fact)
		{
			if (fact.FactTypeId == AncestralFileNumberFactTypeId)
			{
				return "_AFN";
			}
			return base.GetFactTag(fact);
		}
	}
}
