/*
 * Finds and replaces search-regex matches across one master source's fields for a find-and-replace
 * flow built on FoundResult. DoFind moves a field cursor through title, author, publisher,
 * publisher location, call number and comments. findInFieldHandler searches each field, caching
 * its matches and advancing to the next field when none remain. DoReplace edits the current match
 * in the current field and drops the cache so the field is searched again. WhatFound and
 * WhereFound describe the current match.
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
	class FoundMasterSourceResult : FoundResult
	{
		IMasterSource _result;
		Regex _searchCriteria;
		enum FieldSwitch
		{
			Title,
			Author,
			Publisher,
			PubLocation,
			CallNum,
			Comments,
			Done
		}
		/// <summary>
		/// Starts at Title, the enum default; Done ends the search.
		/// </summary>
		FieldSwitch fieldSwitch;
		int _matchIndex;
		string _fieldFoundIn = "";
		string _fieldText = "";

		public FoundMasterSourceResult(IMasterSource result, Regex searchCriteria) : base(result)
		{
			_result = result;
			_searchCriteria = searchCriteria;
		}

		public override void DoFind(bool next)
		{
			// next moves to the following match in the current field; a fresh find only clears the
			// done flag.
			if (next)
			{
				_matchIndex++;
			}
			else
			{
				_doneMatching = false;
			}
			if (_doneMatching) { return; }
			switch (fieldSwitch)
			{
				case FieldSwitch.Title:
					findInFieldHandler(_result.Title, GlobalStrings.TitleOfSourceInSentence, FieldSwitch.Author);
					break;
				case FieldSwitch.Author:
					findInFieldHandler(_result.Author, GlobalStrings.AuthorOriginatorInSentence, FieldSwitch.Publisher);
					break;
				case FieldSwitch.Publisher:
					findInFieldHandler(_result.PublisherName, GlobalStrings.PublisherInSentence, FieldSwitch.PubLocation);
					break;
				case FieldSwitch.PubLocation:
					findInFieldHandler(_result.PublisherLocation, GlobalStrings.PublisherLocationInSentence, FieldSwitch.CallNum);
					break;
				case FieldSwitch.CallNum:
					findInFieldHandler(_result.CallNumber, GlobalStrings.CallNumberInSentence, FieldSwitch.Comments);
					break;
				case FieldSwitch.Comments:
					findInFieldHandler(_result.Comment, GlobalStrings.CommentsInSentence, FieldSwitch.Done);
					break;
				case FieldSwitch.Done:
					_doneMatching = true;
					break;

			}
		}

		private void findInFieldHandler(string matchString, string fieldFoundIn, FieldSwitch nextField)
		{
			if (_matches == null)
			{
				_matches = _searchCriteria.Matches(matchString);
				_matchIndex = 0;
				// Skips matches ending at or before the last replace position, then clears the
				// position so it applies to this rescan only.
				while (_matches.Count > 0 && _replacePosition != 0 && _matches.Count > _matchIndex && _replacePosition >= _matches[_matchIndex].Index + _matches[_matchIndex].Length)
				{
					_matchIndex++;
				}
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
				// No match left here: advance to the next field and search it at once.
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
				case FieldSwitch.Title:
					_result.Title = ReplaceText(_matches[_matchIndex], _result.Title, replaceText);
					break;
				case FieldSwitch.Author:
					_result.Author = ReplaceText(_matches[_matchIndex], _result.Author, replaceText);
					break;
				case FieldSwitch.Publisher:
					_result.PublisherName = ReplaceText(_matches[_matchIndex], _result.PublisherName, replaceText);
					break;
				case FieldSwitch.PubLocation:
					_result.PublisherLocation = ReplaceText(_matches[_matchIndex], _result.PublisherLocation, replaceText);
					break;
				case FieldSwitch.CallNum:
					_result.CallNumber = ReplaceText(_matches[_matchIndex], _result.CallNumber, replaceText);
					break;
				case FieldSwitch.Comments:
					_result.Comment = ReplaceText(_matches[_matchIndex], _result.Comment, replaceText);
					break;
			}
			// Clearing the cache makes the next find rescan the edited field text.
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
				// The prefix is HTML-encoded on its own so its encoded length can set the offset
				// below.
				string encodedPrefix = HttpUtility.HtmlEncode(_fieldText.Substring(0, thismatch.Index));
				string fieldLookWithReplace = encodedPrefix
					+ string.Format(highlightFmt, HttpUtility.HtmlEncode(thismatch.Value))
					+ HttpUtility.HtmlEncode(_fieldText.Substring(thismatch.Index + thismatch.Length));

				// Calculate how far in we have to go, and put the found text on de middle
				int qtyCharToOmit = encodedPrefix.Length + highlightFmt.Length - 3;
				// The offset is the encoded prefix plus the span markup without its placeholder: a
				// 6-character prefix "A & B " encodes to 10 characters, and 10 + 34 - 3 = 41.
				fieldLookWithReplace = ShortenString(fieldLookWithReplace, qtyCharToOmit);

				sb.Append(fieldLookWithReplace);
			}
			else
			{
				return "";
			}
			// The snippet goes under a bold Source heading.
			return string.Format("<b>{0}:</b><br>{1}", GlobalStrings.Source, sb.ToString());

		}
		public override string WhereFound()
		{
			// Reuses the citation where-found format with the lower-cased field label and the
			// source title.
			return string.Format(GlobalStrings.FindReplaceCitationWhereFound, _fieldFoundIn.ToLower(), _result.Title);
		}
	}
}
