/*
 * Walks the regex matches of one citation field by field, in the fixed order citation text,
 * location, abbreviation, footnote, for a find-and-replace flow built on FoundResult. DoFind moves
 * to the next match and falls through to later fields when one runs out, until the None state
 * marks the citation done. DoReplace rewrites the current match in the active field and clears the
 * cached matches. WhatFound and WhereFound then describe the current match for display.
 */
using FTM.Shared;
using FTM.Sources;
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
	class FoundCitationResult : FoundResult
	{
		ICitation _result;
		Regex _searchCriteria;
		/// <summary>
		/// Field order is the member order; the default value, CitationText, is where searching
		/// starts.
		/// </summary>
		enum FieldSwitch
		{
			CitationText,
			Location,
			Abbreviation,
			Footnote,
			None
		}
		FieldSwitch fieldSwitch;
		int _matchIndex;
		string _fieldFoundIn = "";
		string _fieldText = "";

		public FoundCitationResult(ICitation result, Regex searchCriteria) : base(result)
		{
			_result = result;
			_searchCriteria = searchCriteria;
		}

		public override void DoFind(bool next)
		{
			if (next)
			{
				_matchIndex++;
			}
			else
			{
				// A fresh search clears the done flag, but once fieldSwitch is None it sets the
				// flag again at once.
				_doneMatching = false;
			}
			if (_doneMatching) { return; }
			switch (fieldSwitch)
			{
				case FieldSwitch.CitationText:
					findInFieldHandler(_result.CitationText, Shared.GlobalStrings.CitationText, FieldSwitch.Location);
					break;
				case FieldSwitch.Location:
					findInFieldHandler(_result.Location, Shared.GlobalStrings.CitationDetail, FieldSwitch.Abbreviation);
					break;
				case FieldSwitch.Abbreviation:
					findInFieldHandler(_result.Abbreviation, Shared.GlobalStrings.ReferenceNote, FieldSwitch.Footnote);
					break;
				case FieldSwitch.Footnote:
					// A footnote flagged as holding extra HTML is never searched or replaced; the
					// search goes straight to the None state.
					if ((_result.Info & SourceCitationInfo.FootnoteContainsExtraHTML) != SourceCitationInfo.FootnoteContainsExtraHTML)
					{
						findInFieldHandler(_result.Footnote, Shared.GlobalStrings.Footnote, FieldSwitch.None);
					}
					else
					{
						fieldSwitch = FieldSwitch.None;
						_matchIndex = 0;
						_matches = null;
						DoFind(false);
					}
					break;
				default:
					_doneMatching = true;
					break;

			}
		}

		/// <summary>
		/// Matches are computed lazily once per field; when the field has no match left at
		/// _matchIndex, the method moves to nextField and recurses.
		/// </summary>
		private void findInFieldHandler(string matchString, string fieldFoundIn, FieldSwitch nextField)
		{
			if (_matches == null)
			{
				_matches = _searchCriteria.Matches(matchString);
				_matchIndex = 0;
				// Skips matches ending at or before _replacePosition, so text just replaced is not
				// found again. With position 10 and matches at 2 (length 3) and 12, index 0 is
				// skipped and the match at 12 is chosen.
				while (_matches.Count > 0 && _replacePosition != 0 && _matches.Count > _matchIndex && _replacePosition >= _matches[_matchIndex].Index + _matches[_matchIndex].Length)
				{
					_matchIndex++;
				}
				// The skip applies only to the first rescan after a replace.
				_replacePosition = 0;
			}
			if (_matches.Count > _matchIndex)
			{
				_fieldFoundIn = fieldFoundIn;
				_fieldText = matchString;
				return;
			}
			else
			{
				fieldSwitch = nextField;
				_matchIndex = 0;
				_matches = null;
				DoFind(false);
			}
		}
		public override void DoReplace(string replaceText)
		{
			if (_matches == null)
			{
				return;
			}
			switch (fieldSwitch)
			{
				case FieldSwitch.CitationText:
					_result.CitationText = ReplaceText(_matches[_matchIndex], _result.CitationText, replaceText);
					break;
				case FieldSwitch.Location:
					_result.Location = ReplaceText(_matches[_matchIndex], _result.Location, replaceText);
					break;
				case FieldSwitch.Abbreviation:
					_result.Abbreviation = ReplaceText(_matches[_matchIndex], _result.Abbreviation, replaceText);
					break;
				case FieldSwitch.Footnote:
					if ((_result.Info & SourceCitationInfo.FootnoteContainsExtraHTML) != SourceCitationInfo.FootnoteContainsExtraHTML)
					{
						_result.Footnote = ReplaceText(_matches[_matchIndex], _result.Footnote, replaceText);
					}
					else
					{
						fieldSwitch = FieldSwitch.None;
					}
					break;
			}
			// Clearing the matches makes the next DoFind rescan the changed field text.
			_matches = null;
			if (_matchIndex != 0) _matchIndex--;
		}

		public override string WhatFound()
		{
			var sb = new StringBuilder();
			if (_matches != null && _matchIndex < _matches.Count)
			{
				string highlightFmt = "<span class='highlight'>{0}</span>";
				var thismatch = _matches[_matchIndex];
				// The highlight is no replace, so the search position stays as it was.
				int replacePosition = _replacePosition;
				string fieldLookWithReplace = ReplaceText(thismatch, _fieldText, string.Format(highlightFmt, HttpUtility.HtmlEncode(thismatch.Value)));
				_replacePosition = replacePosition;

				// Calculate how far in we have to go, and put the found text on de middle
				int qtyCharToOmit = _matches[_matchIndex].Index + highlightFmt.Length - 3;
				// The format is 34 characters, and subtracting 3 drops its placeholder, so a match
				// at index 40 gives 71.
				fieldLookWithReplace = ShortenString(fieldLookWithReplace, qtyCharToOmit);

				sb.Append(fieldLookWithReplace);
			}
			else
			{
				return "";
			}

			// The highlighted snippet goes through RtfToText before it is placed into the
			// localized message.
			return string.Format(GlobalStrings.FindReplaceCitationWhatFound, Shared.Utils.RtfToText(sb.ToString(), false));
		}
		public override string WhereFound()
		{
			// Names the field label saved by the last successful find, together with the
			// citation's text.
			return string.Format(GlobalStrings.FindReplaceCitationWhereFound, _fieldFoundIn, Shared.Utils.RtfToText(_result.ToString(), false));
		}
	}
}
