/*
 * Searches a place's name, as a string, and then its display name for a regular expression, one
 * match at a time, and replaces matches in them. DoFind dispatches on fieldSwitch, and
 * findInFieldHandler scans the field. When no match is left, findInFieldHandler moves on with a
 * recursive DoFind(false). DoReplace clears _matches to force a rescan.
 */
using System;
using System.Text.RegularExpressions;
using System.Web;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared;

namespace FTM.UI.Common
{
	class FoundPlaceResult : FoundResult
	{
		IPlace _result;
		Regex _searchCriteria;
		/// <summary>
		/// Text of the field holding the current match, either the name string or the display name;
		/// WhatFound cuts the highlight out of it.
		/// </summary>
		string _displayName = "";
		FieldSwitch fieldSwitch;
		enum FieldSwitch
		{
			PlaceName,
			DisplayName,
			Done
		}

		int _matchIndex;

		public FoundPlaceResult(IPlace result, Regex searchCriteria)
			: base(result)
		{
			_result = result;
			_searchCriteria = searchCriteria;
		}

		public override void DoFind(bool next)
		{
			if (next)
				_matchIndex++;
			else
				_doneMatching = false;

			if (!_doneMatching)
			{
				switch (fieldSwitch)
				{
					case FieldSwitch.PlaceName:
						findInFieldHandler(_result.Name.ToString(), FieldSwitch.DisplayName);
						break;
					case FieldSwitch.DisplayName:
						findInFieldHandler(_result.DisplayName, FieldSwitch.Done);
						break;
					case FieldSwitch.Done:
						_doneMatching = true;
						break;
				}
			}
		}

		private void findInFieldHandler(string matchString, FieldSwitch nextField)
		{
			if (_matches == null)
			{
				_matches = _searchCriteria.Matches(matchString);
				_matchIndex = 0;
				while (_matches.Count > 0 && _replacePosition != 0 && _matches.Count > _matchIndex && _replacePosition >= _matches[_matchIndex].Index + _matches[_matchIndex].Length)
					_matchIndex++;

				_replacePosition = 0;
			}
			if (_matches.Count > _matchIndex)
			{
				switch (fieldSwitch)
				{
					case FieldSwitch.PlaceName:
						_displayName = _result.Name.ToString();
						break;
					case FieldSwitch.DisplayName:
						_displayName = _result.DisplayName;
						break;
				}
			}
			else
			{
				// Moving on resets the index and the collection, so the next field is scanned from
				// its first match.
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
				case FieldSwitch.PlaceName:
					// The edited string is parsed back with DecodePlaceName and cast to IPlaceName
					// before it is stored.
					_result.Name = (IPlaceName)ReplaceText(_matches[_matchIndex], _result.Name.ToString(), replaceText).DecodePlaceName();
					break;
				case FieldSwitch.DisplayName:
					_result.DisplayName = ReplaceText(_matches[_matchIndex], _result.DisplayName, replaceText);
					break;
			}
			_matches = null;
		}

		public override string WhatFound()
		{
			Match match = _matches[_matchIndex];
			// Unlike the note, media and task results, the highlighted text here is not shortened.
			return string.Format("<b>{0}:</b><br>{1}", GlobalStrings.Place, HttpUtility.HtmlEncode(_displayName.Substring(0, match.Index)) + string.Format("<span class='highlight'>{0}</span>", HttpUtility.HtmlEncode(match.Value)) + HttpUtility.HtmlEncode(_displayName.Substring(match.Index + match.Length)));
		}
		
		public override string WhereFound()
		{
			return string.Format(GlobalStrings.FindReplacePlaceWhereFound, _displayName);
		}
	}
}
