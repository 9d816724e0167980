/*
 * Imports GEDCOM notes into database notes attached to an object. Process handles a note that
 * carries an xref and maps each xref to a NoteID in provider._noteXRefs, so later lines with the
 * same xref reach the same note. ProcessEmbedded reuses or creates the object's first note and
 * adds the line's text to it. Both set the note field before running subtags, because ProcessLine
 * writes privacy to it, and both add the text through AddTextToNote.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Data.DB;
using FTM.Data.NextDB;

namespace FTM.Import
{
	/// <summary>
	/// Processes a GEDCOM value into a note.
	/// </summary>
	class GedcomNote : GedcomRecord
	{
		/// <summary>
		/// Defaults to text/plain; only a GEDCOM 7 MIME subtag changes it, trimmed and lowercased.
		/// </summary>
		public string MimeType { get; private set; } = "text/plain";

		public string xref;
		public IDbNote note;

		public void Process(GedcomLine line, GedcomImportProvider provider, IDbDataObject DbObject)
		{
			// This also could be used for a local note, in which case no xref is provided.
			if (!line.IsNote)
				provider.OnCriticalError();

			// A line with neither an xref nor an xref value is logged and skipped.
			if (!line.IsXRef && !line.HasXRef)      // No xref is required when the not is embedded in an object.
			{
				provider.LogError(line.LineNum, GedcomErrCode.NoteNoXRef);
				return;
			}

			if (!line.HasVoidXRef)
			{
				xref = line.XRef;

				string category = "0";

				bool isPerson = (DbObject is IDbPerson);

				// A person note whose xref contains "H" gets category "1", which maps to the
				// Research note type; all other notes are General.
				if (xref.Contains("H") && isPerson)
				{
					category = "1";
				}

				// An xref seen before reloads its note and appends this line's text; a new xref
				// only finds or creates the note, sets its category and records the mapping.
				if(provider._noteXRefs.TryGetValue(xref, out NoteID xId))
				{
					note = provider.FtmDatabase.DbNoteManager.Get((int)xId);

					string str = line.Text;

					ProcessLines(line, provider);

					if (!AddTextToNote(note, MimeType, str, provider))
					{
						provider.LogError(line.LineNum, GedcomErrCode.InvalidData);
					}

					provider.FtmDatabase.DbNoteManager.SaveObject(note);
				}
				else
				{
					// Without an object there is nothing to search, so a note is created directly.
					note = DbObject != null ? provider.FtmDatabase.DbNoteManager.GetFirstNoteWithCategory(DbObject, category, true) : null;

					if (note == null)
						note = provider.FtmDatabase.DbNoteManager.CreateNote(DbObject, category.Equals("1") ? ((int)NoteType.Research).ToString() : ((int)NoteType.General).ToString());
					else
					{
						if (category.Equals("1"))
							note.Category = ((int)NoteType.Research).ToString();
						else
							note.Category = ((int)NoteType.General).ToString();

						note.Save();
					}

					if (note != null)
						provider._noteXRefs[xref] = (NoteID)note.ID;
				}
			}
		}

		/// <summary>
		/// Process an embedded note.
		/// </summary>
		/// <param name="line">The line containing the NOTE tag.</param>
		/// <param name="provider">The Import Provider</param>
		/// <remarks>
		/// The embedded note is always shared.  No need to check for duplicates.
		/// </remarks>
		public IDbNote ProcessEmbedded(GedcomLine line, GedcomImportProvider provider, IDbDataObject DbObject, IDbNote note)
		{
			if (line.Tag != "NOTE" && (line.Tag != "COMM" || !provider.IsGedcom7xx))
				provider.OnCriticalError();

			// Check for an existing note first.
			IList<IDbNote> notes = DbObject != null ? provider.FtmDatabase.DbNoteManager.GetNotes(DbObject) : null;

			// The object's first existing note is reused, so repeated embedded notes accumulate in
			// one note.
			if (notes != null && notes.Count > 0)
				note = notes[0];
			else
				note = provider.FtmDatabase.DbNoteManager.CreateNote(DbObject);

			if (note != null)
			{
				// Assigned before ProcessLines because the RESN case writes to this field.
				this.note = note;
				note.Category = ((int)NoteType.General).ToString();
				string str = line.Text;

				//process sub-lines
				ProcessLines(line, provider);

				if (!AddTextToNote(note, MimeType, str, provider))
				{
					provider.LogError(line.LineNum, GedcomErrCode.InvalidData);
				}

				provider.FtmDatabase.DbNoteManager.SaveObject(note);
			}

			return note;
		}

		// Process GEDCOM note subtags.
		internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
		{
			switch (line.Tag)
			{
				case "RESTRICTION":
				case "RESN":
					// BRATAVO hides private notes
					note.Private = true;
					break;

				case "LANG":
					// LANG is accepted and dropped under GEDCOM 7; earlier versions return false
					// so the tag is logged.
					if (!provider.IsGedcom7xx)
						return false;
					break;

				case "MIME":
					if (!provider.IsGedcom7xx)
						return false;
					else
					{
						MimeType = line.Text?.Trim().ToLowerInvariant();
					}
					break;

				// These subtags are accepted without storing anything, which keeps them out of the
				// invalid-tag log.
				case "SOUR":
				case "SOURCE":
					break;

				case "TITL":
				case "TITLE":
					break;

				case "CHAN":
				case "CHANGE":
					break;
				
				case "RIN":
				case "REC_ID_NUMBER":
					break;
				
				case "REFN":
				case "REFERENCE":
					break;

				default:
					return false;
			}
			return true;
		}

		private static bool AddTextToNote(IDbNote note, string mimeType, string text, GedcomImportProvider provider)
		{
			if (provider.IsGedcom7xx)
			{
				// Under GEDCOM 7 the converter merges the new text with the existing note text and
				// the result replaces it; false means conversion failed and the note is left
				// unchanged.
				if (NoteConverter.TryConvertAndAppendContent2Note(text, prepend: true, note.Text, out string strg))
				{
					note.Text = strg;

					return true;
				}
				else
					return false;
			}
			else
			{
				// Older versions separate appended text with a blank line, for example existing
				// "A" plus "B" gives "A\n\nB".
				if (string.IsNullOrEmpty(note.Text))
				{
					note.Text = text;
				}
				else
				{
					note.Text += "\n\n" + text;
				}

				return true;
			}
		}
	}
}
