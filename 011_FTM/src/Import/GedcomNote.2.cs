/*
 * Imports GEDCOM notes and attaches them to a database object. Process handles xref notes, mapping
 * each xref to a note ID in _noteXRefs; a repeated xref appends its text to the mapped note.
 * ProcessEmbedded adds inline note text to the object's first note or to a new one. ProcessLine
 * marks a note private on RESN and accepts a fixed set of other tags without storing them.
 */
using System;
using System.Collections.Generic;
using FTM.Data.DB;

namespace FTM.Import
{
	class GedcomNote : GedcomRecord
	{
		public string xref;
        public IDbNote note = null;


		public void Process(GedcomLine line, GedcomImportProvider provider, IDbDataObject DbObject)
		{
			if (! line.IsNote)
				provider.CriticalError();
			if (! line.IsXRef && ! line.HasXRef)
			{
				provider.LogError(line.LineNum, GedcomErrCode.NoteNoXRef);
				return;
			}

			xref = line.XRef;
            string category = "0";
            bool isPerson = DbObject is IDbPerson;
            // An xref containing "H" on a person selects category "1", which maps to the
            // Emigration note category; everything else is General.
            if (xref.Contains("H") & isPerson)
                category = "1";

			NoteID noteID;
			// For an xref already seen, the new text is appended after the existing text, with
			// trailing whitespace trimmed and a blank CRLF line between them, and the note is
			// saved.
			if (provider._noteXRefs.TryGetValue(xref, out noteID))
			{
                note = provider.FtmDatabase.DbNoteManager.Get((int)noteID);

                if (!string.IsNullOrEmpty(note.Text))
                    note.Text = note.Text.TrimEnd() + "\r\n\r\n" + line.Text;
                else
                    note.Text = line.Text;

                ProcessLines(line, provider);
                provider.FtmDatabase.DbNoteManager.SaveObject(note);
			}
			else
			{
                //get existing note if there is one
                note = DbObject != null ? provider.FtmDatabase.DbNoteManager.GetFirstNoteWithCategory(DbObject, category, true) : null;

                //create if we didn't find one
                if (note == null)
                    note = provider.FtmDatabase.DbNoteManager.CreateNote(DbObject, category.Equals("1") ? ((int)FTM.Data.NextDB.DbPersonNoteManager.NoteCategoryType.Emigration).ToString() : ((int)FTM.Data.NextDB.DbPersonNoteManager.NoteCategoryType.General).ToString());
                else
                {
                    //update it
                    if (category.Equals("1"))
                        note.Category = ((int)FTM.Data.NextDB.DbPersonNoteManager.NoteCategoryType.Emigration).ToString();
                    else
                        note.Category = ((int)FTM.Data.NextDB.DbPersonNoteManager.NoteCategoryType.General).ToString();
                    note.Save();
                }

                if (note != null)
				    provider._noteXRefs[xref] = (NoteID)note.ID;
            }
		}
		public IDbNote ProcessEmbedded(GedcomLine line, GedcomImportProvider provider, FTM.Data.DB.IDbDataObject DbObject, IDbNote note)
		{
			if (line.Tag != "NOTE")
				provider.CriticalError();
			// The incoming note parameter is replaced: the object's first existing note is reused,
			// or a new note created.
			IList<IDbNote> existingNotes = DbObject != null ? provider.FtmDatabase.DbNoteManager.GetNotes(DbObject) : null;
			if (existingNotes != null && existingNotes.Count > 0)
				note = existingNotes[0];
			else
				note = provider.FtmDatabase.DbNoteManager.CreateNote(DbObject);
            if (note != null)
            {
                note.Category = ((int)FTM.Data.NextDB.DbPersonNoteManager.NoteCategoryType.General).ToString();
                // Text is appended after a blank line, here with "\n\n" rather than CRLF.
                if (String.IsNullOrEmpty(note.Text))
                    note.Text = line.Text;
                else
                    note.Text += ("\n\n" + line.Text);
                ProcessLines(line, provider);
                provider.FtmDatabase.DbNoteManager.SaveObject(note);
            }
			return note;
		}

		internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
		{
			switch (line.Tag)
			{
				case "RESTRICTION":
				case "RESN":
					// Any RESN marks the note private, whatever its value.
					note.Private = true;
					break;
				case "SOURCE":
				case "SOUR":
					// source not supported for Note, but line tag must be processed to avoid error (250)
					break;
				case "TITLE" :
				case "TITL" :
				case "REFERENCE" :
				case "REFN" :
				case "REC_ID_NUMBER" :
				case "RIN":
				case "CHANGE" :
				case "CHAN" :
					break;
				default :
					return false;
			}
			return true;
		}
	}
}
