/*
 * Creates one database fact for a person or a relationship from a GEDCOM event or attribute line,
 * then folds that line's sub-lines into it: date, place, privacy, preferred flag, sources, notes
 * and media. Contact details are gathered into a single note on the fact. Some sub-lines create
 * separate person facts, such as a title, nickname or cause of death. Title and nickname facts are
 * remembered so that a later DATE sub-line can copy its date onto them.
 */
using FTM.Data.NextDB;
using FTM.Data.DB;
using System;
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared;
using FTM.Shared;

namespace FTM.Import
{
	/// <summary>
	/// A GEDCOM record representing an individual fact for an individual or a family.
	/// </summary>
	class GedcomFact : GedcomRecord
	{
		#region Data Members
		/// <summary>
		/// Stays null when IsFactEmpty rejects the line; the constructors then return before
		/// reading any sub-lines.
		/// </summary>
		public IDbFact fact;
    /// <summary>
    /// Holds the title and nickname facts created from NPFX and NICK, and is created on first use.
    /// A DATE sub-line copies its date only to facts already in this list, so facts added after the
    /// DATE line get no date.
    /// </summary>
    public List<IDbFact> linkedFacts;
		public bool forInd;
    private IDbPerson _person;
    private IDbRelationship _relationship;
    /// <summary>
    /// Set by dateAuth_ParseFailure and reset before each parse attempt, so it reflects only the
    /// latest ParseDate call.
    /// </summary>
    private DateParseError dateError;
    private IDbNote _note;
		#endregion

    ~GedcomFact()
    {
      fact = null;
      _person = null;
      _relationship = null;
      dateError = null;
      linkedFacts = null;
    }
		public GedcomFact(IDbPerson ind, ImportFactType factType, Boolean preferred,
						  GedcomLine line, GedcomImportProvider provider)
		{
			if (IsFactEmpty(line, factType))
			{
				fact = null;
				return;
			}

			_person = ind;
			this.forInd = true;

			// A bare Y with no sub-lines on a preferred fact only marks that the event happened,
			// so the fact is created with empty text instead of the letter.
			bool bUsePreferredValue = (line.Text.ToUpper() == "Y" && line.NumLines == 0) && preferred;

			this.fact = provider.DbWrapper.CreateFact(ind, factType._factTypeId, bUsePreferredValue ? String.Empty : line.Text, preferred);

			ProcessLines(line, provider);

      if (line.HasPrivacy)
      {
        this.fact.Private = line.HasPrivacy;
        this.fact.Save();
      }
      provider.DbWrapper.Save(this.fact);
		}

    /// <summary>
    /// Wraps a fact that already exists and only applies the sub-lines and privacy. Unlike the
    /// other constructors it does not call DbWrapper.Save, and no owner is set, so a _PRIM sub-line
    /// does nothing here.
    /// </summary>
    public GedcomFact(IDbFact dbFact, GedcomLine line, GedcomImportProvider provider)
    {
      fact = dbFact;
      ProcessLines(line, provider);

      if (line.HasPrivacy)
      {
        this.fact.Private = line.HasPrivacy;
        this.fact.Save();
      }
    }

    public GedcomFact(IDbRelationship relationship, ImportFactType factType, Boolean preferred,
						  GedcomLine line, GedcomImportProvider provider)
		{
			if (IsFactEmpty(line, factType))
			{
				fact = null;
				return;
			}

      _relationship = relationship;
			this.forInd = false;

			this.fact = provider.DbWrapper.CreateFact(relationship, (FactTypeID)factType.FactTypeId, line.Text, preferred);

			ProcessLines(line, provider);
      if (line.HasPrivacy)
      {
        this.fact.Private = line.HasPrivacy;
        this.fact.Save();
      }

      provider.DbWrapper.Save(this.fact);
		}

		/// <summary>
		/// Only birth, death and christening lines count as empty, and only when they have neither
		/// text nor sub-lines; every other fact type is created even when blank.
		/// </summary>
		private bool IsFactEmpty(GedcomLine line, ImportFactType ft)
		{
			if (ft._factTypeId == FactTypeID.Birth || ft._factTypeId == FactTypeID.Death ||
				ft._factTypeId == FactTypeID.Christening)
			{
				// If any of these are empty, do not create the fact at all
				if (line.NumLines == 0 && (line.Text == null || line.Text.Length == 0))
				{
					return true;
				}
			}
			return false;
		}

    private void AddLinkedFact(IDbFact linkedFact)
    {
      if (linkedFacts == null)
      {
        linkedFacts = new List<IDbFact>();
      }
      linkedFacts.Add(linkedFact);
    }

		internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
		{
			string l = line.Tag;
			switch (l)
			{
       // With no date text, the sub-lines are read through a GedcomDateTime record so that a
       // GEDCOM 7 PHRASE can supply the date. If that also gives nothing, the DATE line is
       // skipped.
       case "DATE":
          string text = line.Text.Trim();
          if (string.IsNullOrEmpty(text))
          {
            GedcomDateTime dateTimeRec = new GedcomDateTime();
            dateTimeRec.ProcessLines(line, provider);
            if (string.IsNullOrEmpty(dateTimeRec.Date))
            {
              break;
            }
            text = dateTimeRec.Date;
          }
          // Parse the (probably) GEDCOM date into an encoded date value.
          // The ParseFailure event is redirected so failures can be relaxed
          // to just warnings, since these fields don't have a proper or
          // precise conversion.

          DateAuthority dateAuth = new DateAuthority();
          // The handler stores reported failures in dateError. The finally block detaches it,
          // which works with a new delegate instance because delegates with the same target and
          // method compare equal.
          dateAuth.ParseFailure += new EventHandler<DateParseEventArgs>(dateAuth_ParseFailure);
          try
          {
            bool parsed = false;
            // Try up to 2 times; if parsing still fails on the last attempt,
            // keep the raw text as the date...
            for (int attempts = 0, max = 2; !parsed && attempts < max; attempts++)
            {
              dateError = null;
              Date parsedDate = (Date)dateAuth.ParseDate(text);
              // A result with no error, or with only a warning, is stored encoded. After the last
              // failed attempt the raw text is kept as the date instead.
              if (dateError == null || dateError.Severity == DateParseError.SeverityLevel.Warning)
              {
                fact.Date = parsedDate.EncodeDate();
                parsed = true;
              }
              else if (attempts == (max - 1))
              {
                fact.Date = text;
              }
            }
          }
          finally
          {
            dateAuth.ParseFailure -= new EventHandler<DateParseEventArgs>(dateAuth_ParseFailure);
          }
          if (linkedFacts != null && linkedFacts.Count > 0)
          {
            foreach (IDbFact linkedFact in linkedFacts)
            {
              linkedFact.Date = fact.Date;
              linkedFact.Save();
            }
          }
          break;

        case "RESN":
					if (line.Text.ToLower().Trim() == "privacy")
					{
						fact.Private = true;
					}
					break;

				// A y value, in any case, makes this the preferred fact of whichever owner is set.
				case "_PRIM":
					if (line.Text.ToLower().Trim() == "y")
					{
            if (_person != null)
            {
              _person.SetFactPreferred(fact);
            }
            else if (_relationship != null)
            {
              _relationship.SetFactPreferred(fact);
            }
					}
					break;

				case "PLAC":
				case "PLACE":
					if (provider.ImportSource == ImportSource.PAF)
					{
						// For PAF imports, fact types 85 and 82 keep the place text as the fact's
						// text instead of resolving it as a place.
						if (fact.FactTypeId == 85 || fact.FactTypeId == 82)
						{
							fact.Text = line.Text;
						}
						else
						{
							GedcomPlace.ProcessPlace(fact, line, provider);
						}
					}
					else
					{
						GedcomPlace.ProcessPlace(fact, line, provider);
					}
					break;

        case "ADDR":
        case "ADDRESS":
          // Built with no owner object, so it creates no fact of its own. Its labelled text is
          // appended to the shared note, separated from earlier entries by a blank line, and the
          // note is saved after each addition.
          GedcomAddress address = new GedcomAddress(line, provider, null);
          if (_note == null)
          {
            _note = fact.CreateNote();
          }
          else
          {
              _note.Text += "\r\n\r\n";
          }
          _note.Text += address.AddressForNote();

          provider.FtmDatabase.DbNoteManager.SaveObject(_note);
          break;

        case "PHON":
        case "PHONE":
          if (_note == null)
          {
            _note = fact.CreateNote();
          }
          else
          {
            _note.Text += "\r\n\r\n";
          }
          _note.Text += GlobalStrings.Phone + line.Text;
          provider.FtmDatabase.DbNoteManager.SaveObject(_note);
          break;

        case "EMAIL":
          if (_note == null)
          {
            _note = fact.CreateNote();
          }
          else
          {
            _note.Text += "\r\n\r\n";
          }
          _note.Text += GlobalStrings.EmailWithColon + line.Text;
          provider.FtmDatabase.DbNoteManager.SaveObject(_note);
          break;

        case "FAX":
          if (_note == null)
          {
            _note = fact.CreateNote();
          }
          else
          {
            _note.Text += "\r\n\r\n";
          }
          _note.Text += GlobalStrings.FaxWithColon + line.Text;
          provider.FtmDatabase.DbNoteManager.SaveObject(_note);
          break;

        case "WWW":
          if (_note == null)
          {
            _note = fact.CreateNote();
          }
          else
          {
            _note.Text += "\r\n\r\n";
          }
          _note.Text += GlobalStrings.W3WithColon + line.Text;
          provider.FtmDatabase.DbNoteManager.SaveObject(_note);
          break;

        // These only come for individual nodes...

				case "NPFX":
          IDbFact prefixFact = provider.DbWrapper.CreatePreferredFact(_person, FactTypeID.Title, line.Text);
          AddLinkedFact(prefixFact);
					break;

        // These only come for individual nodes...

				case "GIVN":
					// GIVN replaces the PersonName text. SURN and NSFX are appended after a space
					// only once some text exists, so GIVN John followed by SURN Smith gives John
					// Smith, while a SURN that arrives while the text is still empty is dropped.
					if (fact.FactTypeId == (int)FactTypeID.PersonName)
					{
						fact.Text = line.Text;
					}
					break;

        case "SURN":
        case "NSFX":
          if (fact.FactTypeId == (int)FactTypeID.PersonName && fact.Text != null && fact.Text.Length > 0)
          {
            fact.Text += " " + line.Text;
          }
          break;

        case "NICK":
          // Reuses the fact type named Nickname when one exists and otherwise creates it under the
          // NICK tag, so repeated nicknames share one type.
          IDbFactType nickFactType = provider.DbWrapper.GetFactType(a => a.Name == "Nickname") ??
            provider.DbWrapper.CreateFactType("NICK", "Nickname", true, false);
          IDbFact nicknameFact = provider.DbWrapper.CreateFact(_person, (FactTypeID)nickFactType.ID, line.Text);
          AddLinkedFact(nicknameFact);
          break;

        case "CAUS":
        case "CAUSE":
          IDbFact causeFact = null;
          // On a death fact the cause becomes its own preferred cause-of-death fact. On any other
          // fact it is appended to the text after a semicolon, or becomes the text when that is
          // empty.
          if (fact.FactTypeId == (int)FactTypeID.Death)
          {
            causeFact = provider.DbWrapper.CreatePreferredFact(_person, FactTypeID.CauseOfDeath, line.Text);
            if (line.HasPrivacy)
            {
              causeFact.Private = line.HasPrivacy;
              causeFact.Save();
            }
          }
          else if (fact.Text != null && fact.Text.Length > 0)
          {
            fact.Text += "; " + line.Text;
          }
					else
					{
						fact.Text = line.Text;
					}

					// Only the first child of the cause line is checked for a source. It is
					// attached to the cause fact when one was made, otherwise to this fact.
					if (line.Lines != null && line.Lines.Count > 0 &&
						 (line.Lines[0].Tag.ToUpper() == "SOUR" || line.Lines[0].Tag.ToUpper() == "SOURCE"))
					{
						provider.DoImportSource(line.Lines[0], (causeFact != null ? causeFact : fact));
					}
					break;

				case "NOTE":
					provider.ImportNote(line, this.fact, this._note);
					break;

				case "SNOTE":
					if (provider.IsGedcom7xx)
					{
              provider.ImportNote(line, this.fact, this._note);
						break;
					}
					return false;

				case "SOUR":
				case "SOURCE":
					provider.DoImportSource(line, this.fact);
					break;

				case "OBJE":
				case "OBJECT":
					provider.ImportMediaObject(line, this.fact);
					provider._hasFactMedia = true;
					break;

				case "TEMP":
				case "TEMPLE":
					provider.DbWrapper.CreateOrGetPlace(fact, line.Text, null, true);
					break;

				case "STAT":
				case "STATUS":
					fact.Text = line.Text.Trim();
					break;

				// Skip all these tags...

				case "FAMC":
				// These tags are accepted without action, so they count as handled rather than
				// falling through to the default false.
				case "HUSB":
				case "WIFE":
				case "AGNC":
				case "CHAN":
				case "HUSBAND":
				case "CHANGE":
				case "TYPE":
        case "AGENCY":		// Handled elsewhere
				case "AGE":			// Handled elsewhere
				case "FAMILY_CHILD":	// Handled elsewhere
					break;

				default:
					return false;
			}

			return true;
		}

    void dateAuth_ParseFailure(object sender, DateParseEventArgs e)
    {
      this.dateError = e.Error;
    }
	}
}
