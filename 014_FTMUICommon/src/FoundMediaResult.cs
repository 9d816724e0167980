/*
 * Steps a regular-expression search through a media item's caption and then its description, one
 * match at a time, and writes replacements back into the item. DoFind picks the current field, and
 * findInFieldHandler scans it. Once that field has no match left, findInFieldHandler moves
 * fieldSwitch on and calls DoFind again, until a field matches or Done is reached. DoReplace edits
 * the current field and clears _matches, so the next DoFind rescans the edited text.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
	/// <summary>
	/// Finds text in media.
	/// </summary>
	class FoundMediaResult : FoundResult
	{
		IMedia _result;
		Regex _searchCriteria;
		int _matchIndex;

		/// <summary>
		/// Label and full text of the field holding the current match, read by WhereFound and
		/// WhatFound.
		/// </summary>
		string _fieldFoundIn = "";
		string _fieldText = "";
		/// <summary>
		/// Starts at Caption, the enum's first value, and only moves forward, so one instance walks
		/// its fields once.
		/// </summary>
		FieldSwitch fieldSwitch;
		enum FieldSwitch
		{
			Caption,
			Description,
			Done
		}

		public FoundMediaResult(IMedia result, Regex searchCriteria)
			: base(result)
		{
			_result = result;
			_searchCriteria = searchCriteria;
		}

		public override void DoFind(bool next)
		{
			// True moves to the following match; false keeps the index and clears the done flag,
			// which is how the first search and each move to a new field start.
			if (next)
				_matchIndex++;
			else
				_doneMatching = false;

			if (!_doneMatching)
			{
				switch (fieldSwitch)
				{
					case FieldSwitch.Caption:
						findInFieldHandler(_result.Caption, GlobalStrings.CaptionInSentence, FieldSwitch.Description);
						break;
					case FieldSwitch.Description:
						findInFieldHandler(_result.Description, GlobalStrings.DescriptionInSentence, FieldSwitch.Done);
						break;
					case FieldSwitch.Done:
						_doneMatching = true;
						break;
				}
			}
		}

		private void findInFieldHandler(string matchString, string fieldFoundIn, FieldSwitch nextField)
		{
			if (_matches == null)
			{
				_matches = _searchCriteria.Matches(matchString);
				_matchIndex = 0;
				// After a replace, skips matches that end at or before the end of the inserted
				// text. Replacing the first 'cat' in 'cat cat' with 'cats' leaves _replacePosition
				// at 4, and the rescan of 'cats cat' finds matches ending at 3 and 8, so the index
				// lands on the second one.
				while (_matches.Count > 0 && _replacePosition != 0 && _matches.Count > _matchIndex &&_replacePosition >= _matches[_matchIndex].Index + _matches[_matchIndex].Length)
					_matchIndex++;

				_replacePosition = 0;
			}
			if (_matches.Count > _matchIndex)
			{
				_fieldFoundIn = fieldFoundIn;
				_fieldText = matchString;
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
				return;
			
			switch (fieldSwitch)
			{
				case FieldSwitch.Caption:
					_result.Caption = ReplaceText(_matches[_matchIndex], _result.Caption, replaceText);
					break;
				case FieldSwitch.Description:
					_result.Description = ReplaceText(_matches[_matchIndex], _result.Description, replaceText);
					break;
			}
			_matches = null;
			if (_matchIndex != 0)
				_matchIndex--;
		}
		
		public override string WhatFound()
		{
			string whatFound = "";
			if (_matches == null || _matchIndex >= _matches.Count)
				return "";

			const string StartEndTag = "<span class='highlight'>{0}</span>";
			Match match = _matches[_matchIndex];
			string before = HttpUtility.HtmlEncode(_fieldText.Substring(0, match.Index));
			whatFound = before + String.Format(StartEndTag, HttpUtility.HtmlEncode(match.Value)) + HttpUtility.HtmlEncode(_fieldText.Substring(match.Index + match.Length));
			// The template less its three-character placeholder is 31 characters of markup, so the
			// centre point sits that far past the encoded prefix.
			var centerWordIndex = before.Length + StartEndTag.Length - 3;
			whatFound = ShortenString(whatFound, centerWordIndex);
			return String.Format("<b>{0}:</b><br>{1}", GlobalStrings.MediaLabel, whatFound);
		}

		public override string WhereFound()
		{
			return string.Format(GlobalStrings.FindReplaceMediaWhereFound, _fieldFoundIn, _result.Caption);
		}
	}
}
