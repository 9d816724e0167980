/*
 * Finds and replaces search-regex matches inside one fact for a find-and-replace flow built on
 * FoundResult. The constructor captures a label for the fact's owner, a person or a relationship,
 * for WhereFound. DoFind moves a cursor through place name, place display name and description.
 * findInFieldHandler searches each field and caches HTML snippets of date, place and description
 * for WhatFound. Name facts are searched and replaced as one full name string and reparsed after
 * each edit.
 */
using FTM.Shared;
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
	class FoundFactResult : FoundResult
	{
		IFact _result;
		Regex _searchCriteria;
		enum FieldSwitch
		{
			PlaceName,
			PlaceDisplayName,
			Description,
			Done
		}
		FieldSwitch fieldSwitch;
		int _matchIndex;
		string _displayDate = "";
		string _displayPlace = "";
		string _displayDesc = "";
		string _fieldFoundIn = "";
		string _factOwnerLabel = "";
		string _factDates = "";

		public FoundFactResult(IFact result, Regex searchCriteria) : base(result)
		{
			_result = result;
			_searchCriteria = searchCriteria;

			// Owners other than a person or relationship leave both labels empty.
			var owner = (result as IOwned).Owner;
			if (owner is IPerson) {
				var person = owner as IPerson;
				_factOwnerLabel = person.Name.ToString();
				// The person's ToString("ls") text, in parentheses, follows the owner name in
				// WhereFound.
				_factDates = string.Format("({0})", person.ToString("ls"));
			}
			else if (owner is IRelationship) {
				var relationship = owner as IRelationship;
				// A missing partner shows as the lower-cased Unknown string.
				var primary = (relationship.Primary != null) ? relationship.Primary.Name.ToString() : GlobalStrings.Unknown.ToLower();
				var secondary = (relationship.Secondary != null) ? relationship.Secondary.Name.ToString() : GlobalStrings.Unknown.ToLower();
				_factOwnerLabel = string.Format(GlobalStrings.TheRelationshipOf, primary, secondary);
				_factDates = "";
			}
		}

		public override void DoFind(bool next)
		{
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
				case FieldSwitch.PlaceName:
					// Without a place both place fields are skipped and the search goes straight
					// to the description.
					if (_result.Place != null) {
						findInFieldHandler(_result.Place.ToString(), GlobalStrings.PlaceInSentence, FieldSwitch.PlaceDisplayName);
					}
					else {
						fieldSwitch = FieldSwitch.Description;
						_matchIndex = 0;
						_matches = null;
						DoFind(false);
					}
					break;
				case FieldSwitch.PlaceDisplayName:
					findInFieldHandler(_result.Place.DisplayName, GlobalStrings.PlaceInSentence, FieldSwitch.Description);
					break;
				case FieldSwitch.Description:
					if (_result.Text != null)
					{
						// Name facts search the formatted full name rather than the raw Text.
						if (_result is IPersonName)
						{
							var name = _result as IPersonName;
							// A name with empty family, given and suffix parts ends the search for
							// this fact without searching anything.
							if ((name.FamilyName + name.GivenName + name.NameSuffix) == string.Empty)
							{
								_doneMatching = true;
							}
							else
							{
								findInFieldHandler(name.ToString(), GlobalStrings.DescriptionInSentence, FieldSwitch.Done);
							}
						}
						else
							findInFieldHandler(_result.Text, GlobalStrings.DescriptionInSentence, FieldSwitch.Done);
					}
					else
					{
						// Null text ends the search for this fact.
						fieldSwitch = FieldSwitch.Done;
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

		private void findInFieldHandler(string matchString, string fieldFoundIn, FieldSwitch nextField)
		{
			if (_matches == null)
			{
				_matches = _searchCriteria.Matches(matchString);
				_matchIndex = 0;
				// Skips matches that end at or before _replacePosition, the same way the other
				// result types do, then clears the position.
				while (_matches.Count > 0 && _replacePosition != 0 && _matches.Count > _matchIndex && _replacePosition >= _matches[_matchIndex].Index + _matches[_matchIndex].Length)
				{
					_matchIndex++;
				}
				_replacePosition = 0;
			}
			if (_matches.Count > _matchIndex)
			{
				_fieldFoundIn = fieldFoundIn;
				// On a match all three display parts are rebuilt: the date HTML-encoded, the
				// matching field highlighted, and the other field HTML-encoded as plain text.
				_displayDate = (_result.Date != null) ? HttpUtility.HtmlEncode(_result.Date.ToString()) : "";
				switch (fieldSwitch)
				{
					case FieldSwitch.PlaceName:
					case FieldSwitch.PlaceDisplayName:
						_displayPlace = HighlightMatch(_matches[_matchIndex], matchString);
						_displayDesc = HttpUtility.HtmlEncode(_result.Text);
						break;
					case FieldSwitch.Description:
						_displayPlace = (_result.Place != null) ? HttpUtility.HtmlEncode(_result.Place.ToString()) : "";
						_displayDesc = HighlightMatch(_matches[_matchIndex], matchString);
						break;
				}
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
			if (_result is IPersonName)
			{
				// Need to reparse to replace!
				string build = ReplaceText(_matches[_matchIndex], (_result as IPersonName).ToString(), replaceText);
				// The edited full name is parsed with NameAuthority and the parsed Text stored;
				// ParseFailure goes to an empty handler, so a failed parse raises nothing here.
				NameAuthority auth = new NameAuthority();
				auth.ParseFailure += new EventHandler<NameParseEventArgs>(auth_ParseFailure);
				_result.Text = auth.ParseName(build).Text;
			}
			else
			{
				switch (fieldSwitch)
				{
					case FieldSwitch.Description:
						_result.Text = ReplaceText(_matches[_matchIndex], _result.Text, replaceText);
						break;
					case FieldSwitch.PlaceName:
						// A place name edit is handed to OnPlaceNameChanging rather than written
						// to the place directly.
						OnPlaceNameChanging(ReplaceText(_matches[_matchIndex], _result.Place.Name.ToString(), replaceText));
						break;
					case FieldSwitch.PlaceDisplayName:
						_result.Place.DisplayName = ReplaceText(_matches[_matchIndex], _result.Place.DisplayName, replaceText);
						break;
				}
			}
			// Clearing the cache makes the next find rescan the edited field.
			_matches = null;
			if (_matchIndex != 0) _matchIndex--;
		}

		/// <summary>
		/// Replace-all edits only names and descriptions; matches in either place field are left
		/// unchanged on this path.
		/// </summary>
		public override void DoReplaceAll(string replaceText)
		{
			if (_result is IPersonName)
			{
				// Need to reparse to replace!
				var name2 = (_result as IPersonName).ToString();
				string build = ReplaceText(_matches[_matchIndex], name2, replaceText);
                // If the edit leaves an empty name, matching stops instead of parsing it.
                if (string.IsNullOrEmpty(build))
                {
                    _doneMatching = true;
                }
                else
                {
                    NameAuthority auth = new NameAuthority();
                    auth.ParseFailure += new EventHandler<NameParseEventArgs>(auth_ParseFailure);
                    _result.Text = auth.ParseName(build).Text;
                }
			}
			else
			{
				switch (fieldSwitch)
				{
					case FieldSwitch.Description:
						_result.Text = ReplaceText(_matches[_matchIndex], _result.Text, replaceText);
						break;
				}
			}
			_matches = null;
			if (_matchIndex != 0) _matchIndex--;
		}

		private void auth_ParseFailure(object sender, NameParseEventArgs e)
		{
			
		}

		/// <summary>
		/// Encodes the text before and after the match and wraps the encoded match in a highlight
		/// span: "John Smith" with a match at 5 of length 5 gives "John ", the span around "Smith",
		/// and an empty tail.
		/// </summary>
		private static string HighlightMatch(Match match, string text)
		{
			return HttpUtility.HtmlEncode(text.Substring(0, match.Index))
				+ string.Format("<span class='highlight'>{0}</span>", HttpUtility.HtmlEncode(match.Value))
				+ HttpUtility.HtmlEncode(text.Substring(match.Index + match.Length));
		}

        public override string WhatFound()
		{

			var sb = new StringBuilder();
			// The fact type label, in bold, heads the snippet.
			sb.AppendFormat("<b>{0}:</b><br>", HttpUtility.HtmlEncode(_result.Type.Label));

			// A name shows its highlighted full name; other facts show the cached date, place and
			// description rows.
			if (_result is IPersonName)
			{
				var name = _result as IPersonName;
				sb.Append(HighlightMatch(_matches[_matchIndex], name.ToString()));
			}
			else
			{
				sb.Append("<table cellspacing='0' cellpadding='0'>");
				sb.AppendFormat("<tr><td>{0}:&nbsp;&nbsp;</td><td>{1}</td></tr>", GlobalStrings.Date, _displayDate);
				sb.AppendFormat("<tr><td>{0}:&nbsp;&nbsp;</td><td>{1}</td></tr>", GlobalStrings.Place, _displayPlace);
				sb.AppendFormat("<tr><td>{0}:&nbsp;&nbsp;</td><td>{1}</td></tr>", GlobalStrings.Description, _displayDesc);
				sb.Append("</table>");
			}

			return sb.ToString();

		}

		public override string WhereFound()
		{
			if (_result is IPersonName)
			{
				// Name facts leave out the field label.
				return string.Format(GlobalStrings.FindReplaceFactNameWhereFound, _result.Type.Label, _factOwnerLabel, _factDates);

			}
			return string.Format(GlobalStrings.FindReplaceFactWhereFound, _result.Type.Label, _fieldFoundIn, _factOwnerLabel, _factDates);
		}
	}
}
