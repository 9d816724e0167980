/*
 * Searches a repository's address, email, name and phone, in that order, for a regular expression,
 * one match at a time, and replaces matches in whichever field holds the current one. DoFind
 * dispatches on fieldSwitch to findInFieldHandler, which scans the field. When no match is left,
 * findInFieldHandler advances to the next field and recurses until one matches or Done sets the
 * done flag. DoReplace writes the edited field back and nulls _matches, so the next DoFind
 * rescans.
 */
using System;
using System.Text.RegularExpressions;
using System.Web;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
	/// <summary>
	/// Finds text in repositories.
	/// </summary>
	class FoundRepositoryResult : FoundResult
	{
		IRepository _result;
		Regex _searchCriteria;
		int _matchIndex;
		string _fieldFoundIn = "";
		string _fieldText = "";
		FieldSwitch fieldSwitch;
		/// <summary>
		/// The order of these values is the order in which fields are searched; the default value,
		/// Address, is where searching starts.
		/// </summary>
		enum FieldSwitch
		{
			Address,
			Email,
			Name,
			Phone,
			Done
		}

		public FoundRepositoryResult(IRepository result, Regex searchCriteria)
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
					case FieldSwitch.Address:
						findInFieldHandler(_result.Address, GlobalStrings.FindReplaceAddressLabel, FieldSwitch.Email);
						break;
					case FieldSwitch.Email:
						findInFieldHandler(_result.Email, GlobalStrings.EmailInSentence, FieldSwitch.Name);
						break;
					case FieldSwitch.Name:
						findInFieldHandler(_result.Name, GlobalStrings.NameInSentence, FieldSwitch.Phone);
						break;
					case FieldSwitch.Phone:
						findInFieldHandler(_result.Phone, GlobalStrings.PhoneInSentence, FieldSwitch.Done);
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
				while (_matches.Count > 0 && _replacePosition != 0 && _matches.Count > _matchIndex &&_replacePosition >= _matches[_matchIndex].Index + _matches[_matchIndex].Length)
					_matchIndex++;

				_replacePosition = 0;
			}
			// A match at the current index keeps this field and records its label and text for
			// WhereFound and WhatFound.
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
				case FieldSwitch.Address:
					_result.Address = ReplaceText(_matches[_matchIndex], _result.Address, replaceText);
					break;
				case FieldSwitch.Email:
					_result.Email = ReplaceText(_matches[_matchIndex], _result.Email, replaceText);
					break;
				case FieldSwitch.Name:
					_result.Name = ReplaceText(_matches[_matchIndex], _result.Name, replaceText);
					break;
				case FieldSwitch.Phone:
					_result.Phone = ReplaceText(_matches[_matchIndex], _result.Phone, replaceText);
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

			Match match = _matches[_matchIndex];
			// Text before and after the match is HTML-encoded, and the match is wrapped in the
			// highlight span, without shortening.
			whatFound = HttpUtility.HtmlEncode(_fieldText.Substring(0, match.Index)) + String.Format("<span class='highlight'>{0}</span>", HttpUtility.HtmlEncode(match.Value)) + HttpUtility.HtmlEncode(_fieldText.Substring(match.Index + match.Length));
			return String.Format("<b>{0}:</b><br>{1}", GlobalStrings.Repository, whatFound);
		}

		public override string WhereFound()
		{
			// Fills the format with the field label and the repository name.
			return string.Format(GlobalStrings.FindReplaceCitationWhereFound, _fieldFoundIn, _result.Name);
		}
	}
}
