/*
 * Searches a task's text with a regular expression, one match at a time, and replaces matches in
 * it, in the same single-field pattern as the note result. DoFind rescans when _matches is null
 * and sets the done flag past the last match. DoReplace rewrites the text and clears _matches.
 */
using System;
using System.Text.RegularExpressions;
using System.Web;
using TaldaTor.Shared;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
	class FoundTaskResult : FoundResult
	{
		ITask _result;
		Regex _searchCriteria;
		int _matchIndex;

		public FoundTaskResult(ITask result, Regex searchCriteria)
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
				if (_matches == null)
				{
					_matches = _searchCriteria.Matches(_result.Text);
					_matchIndex = 0;
					// After a replace, skips matches that end at or before the end of the inserted
					// text, then clears the position so later rescans keep every match.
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

		public override string WhatFound()
		{
			string whatFound = "";
			if (_matches == null || _matchIndex >= _matches.Count)
				return "";

			const string StartEndTag = "<span class='highlight'>{0}</span>";
			Match match = _matches[_matchIndex];
			string before = HttpUtility.HtmlEncode(_result.Text.Substring(0, match.Index));
			whatFound = before + String.Format(StartEndTag, HttpUtility.HtmlEncode(match.Value)) + HttpUtility.HtmlEncode(_result.Text.Substring(match.Index + match.Length));

			var centerWordIndex = before.Length + StartEndTag.Length - 3;
			whatFound = ShortenString(whatFound, centerWordIndex);
			return String.Format("<b>{0}:</b><br>{1}", GlobalStrings.Task, whatFound);
		}

		public override string WhereFound()
		{
			// The message shows the task's full text, not a shortened excerpt.
			return String.Format(GlobalStrings.FindReplaceTaskWhereFound, _result.Text);
		}
	}
}
