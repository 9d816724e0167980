/*
 * Searches the text of one note with a regular expression, one match at a time, and replaces
 * matches in place. The constructor works out, from the note's owner, a type label and an owner
 * description that WhereFound and WhatFound put into their messages. DoFind scans the text when
 * _matches is null and sets the done flag once the index runs past the last match. DoReplace
 * rewrites the text and clears _matches so the next DoFind rescans it.
 */
using System;
using System.Text.RegularExpressions;
using System.Web;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
	/// <summary>
	/// Finds text in notes.
	/// </summary>
	class FoundNoteResult : FoundResult
	{
		INote _result;
		Regex _searchCriteria;
		string _notetype;
		string _noteOwnerString;
		int _matchIndex;

		public FoundNoteResult(INote result, Regex searchCriteria)
			: base(result)
		{
			_result = result;
			_searchCriteria = searchCriteria;

			// The owner's type picks the label; an owner matching none of the branches leaves both
			// strings null.
			object owner = ((IOwned)_result).Owner;

			if (owner is IPerson)
			{
				_notetype = GlobalStrings.PersonInSentence;
				// Research notes on a person take the research label instead of the person label.
				if (_result.Type == NoteType.Research)
					_notetype = GlobalStrings.Research;
				_noteOwnerString = getPersonNoteOwnerString(owner as IPerson);
			}
			else if (owner is IFact)
			{
				IFact fact = owner as IFact;
				_notetype = string.Format(GlobalStrings.X_fact, fact.Type.Label);

				// A fact's note is described by the fact's own owner, either a person or a
				// relationship.
				if (((IOwned)fact).Owner is IPerson)
					_noteOwnerString = getPersonNoteOwnerString(((IOwned)fact).Owner as IPerson);
				else if (((IOwned)fact).Owner is IRelationship)
					_noteOwnerString = getRelationshipNoteOwnerString(((IOwned)fact).Owner as IRelationship);
			}
			else if (owner is IRelationship)
			{
				IRelationship rel = owner as IRelationship;
				_notetype = GlobalStrings.RelationshipInSentence;
				_noteOwnerString = getRelationshipNoteOwnerString(rel);
			}
			else if (owner is ICitation)
			{
				ICitation cit = owner as ICitation;
				_notetype = GlobalStrings.SourceCitationInSentence;
				_noteOwnerString = cit.ToString();
			}
			else if (owner is IMasterSource)
			{
				IMasterSource source = owner as IMasterSource;
				_notetype = GlobalStrings.SourceTitleTitleInSentence;
				_noteOwnerString = source.ToString();
			}
			else if (owner is IMedia)
			{
				IMedia media = owner as IMedia;
				_notetype = GlobalStrings.MediaLabelInSentence;
				_noteOwnerString = media.ToString();
			}
		}

		private string getRelationshipNoteOwnerString(IRelationship r)
		{
			// A missing partner is shown as the Unknown text in lower case.
			var pString = r.Primary != null ? r.Primary.Name.ToString() : GlobalStrings.Unknown.ToLower();
			var sString = r.Secondary != null ? r.Secondary.Name.ToString() : GlobalStrings.Unknown.ToLower();

			return string.Format(GlobalStrings.TheRelationshipOf, pString, sString);
		}

		private string getPersonNoteOwnerString(IPerson p)
		{
			return string.Format("{0} ({1})", p.Name.ToString(), p.ToString("ls"));
		}

		public override string WhereFound()
		{
			return string.Format(GlobalStrings.FoundInTheNoteFor, _notetype, _noteOwnerString);
		}

		public override string WhatFound()
		{
			string whatFound = "";
			if (_matches == null || _matchIndex >= _matches.Count)
				return "";

			const string StartEndTag = "<span class='highlight'>{0}</span>";
			Match match = _matches[_matchIndex];
			// The highlight is no replace, so the search position stays as it was.
			int replacePosition = _replacePosition;
			// The span replaces the match in the raw note text, and only the matched value is
			// HTML-encoded before the result goes through Utils.RtfToText.
			whatFound = ReplaceText(match, _result.Text, String.Format(StartEndTag, HttpUtility.HtmlEncode(match.Value)));
			_replacePosition = replacePosition;
			// The centre point is the match's start in the raw text plus the 31 characters of span
			// markup.
			var centerWordIndex = _matches[_matchIndex].Index + StartEndTag.Length - 3;
			whatFound = ShortenString(whatFound, centerWordIndex);

			return string.Format(GlobalStrings.FindReplaceNoteWhatFound, _notetype.ToProper(), Utils.RtfToText(whatFound, false));
		}

		public override void DoFind(bool next)
		{
			if (next)
				_matchIndex++;
			else
				_doneMatching = false;

			if (!_doneMatching)
			{
				if (_matches == null)
				{
					_matches = _searchCriteria.Matches(_result.Text);
					_matchIndex = 0;
					// Skips matches that end inside or before the text just replaced, so a
					// replacement that itself matches is not found again.
					while (_matches.Count > 0 && _replacePosition != 0 && _matches.Count > _matchIndex && _replacePosition >= _matches[_matchIndex].Index + _matches[_matchIndex].Length)
						_matchIndex++;
					_replacePosition = 0;
				}
				if (_matches.Count <= _matchIndex)
				{
					_matches = null;
					_doneMatching = true;
				}
			}
		}

		public override void DoReplace(string replaceText)
		{
			if (_matches == null)
				return;

			_result.Text = ReplaceText(_matches[_matchIndex], _result.Text, replaceText);

			_matches = null;
			if (_matchIndex != 0)
				_matchIndex--;
		}
	}
}
