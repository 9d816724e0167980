/*
 * Turns a fact into a sentence by filling a template that holds brace tokens such as {person},
 * {onDate} or {inPlace}. InnerFormat builds one case-insensitive regex from
 * TokenExpressions.Tokens and repeatedly takes the leftmost token. It asks
 * ExtractChunkForTokenType to render that token into a PlainStringFormatProcessor, then splices
 * the trimmed text back into the template. Alongside the text it records in FormattedElements
 * where located pieces of the fact (names, date, place, text) ended up. Options, NameFormat,
 * PlaceFormat and the root person steer pronouns, hiding of private facts and name or place
 * formatting, so set them before formatting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Shared.PersonFormatUtilities;

public class CustomFactSentenceFormatInfo : FormatInfo
{
	protected IPerson _rootPerson;

	protected bool showPrivateFacts;

	/// <summary>
	/// Obtained through Clone of the default date format; the constructor sets SuppressModifier on
	/// it. OnDate output and the element lookup in ExtractFactElements both use it, while DateOnly
	/// formats with Settings.Default.DateOutputFormatString instead.
	/// </summary>
	private readonly DateFormatInfo _dateFormatter = (DateFormatInfo)DateFormatInfo.Default.Clone();

	private readonly PlaceFormatInfo _placeFormatter = new PlaceFormatInfo();

	protected readonly string _privateFormattedString = "(" + GlobalStrings.Private + ")";

	/// <summary>
	/// Replaced with a new list on every InnerFormat call, so it only describes the most recent
	/// sentence; StartIndex values are positions in the returned string.
	/// </summary>
	public List<FormattedElementTypeInfo> FormattedElements { get; private set; }

	public string NameFormat { get; set; }

	public string PlaceFormat { get; set; }

	public FormatOptions Options { get; set; }

	/// <summary>
	/// Write-only. InnerFormat passes the value to the person, spouse and element helpers. When it
	/// is null, relationship-owned facts resolve no person and only the unknown-spouse text.
	/// </summary>
	public IPerson RootPerson
	{
		set
		{
			_rootPerson = value;
		}
	}

	/// <summary>
	/// Only the Pronoun context sets the Pronoun flag; any other value clears it, leaving the other
	/// Options bits untouched.
	/// </summary>
	public PersonTokenContext PersonTokenContext
	{
		set
		{
			switch (value)
			{
			case PersonTokenContext.Pronoun:
				Options |= FormatOptions.Pronoun;
				break;
			default:
				Options &= ~FormatOptions.Pronoun;
				break;
			}
		}
	}

	/// <summary>
	/// Toggles the ShowPrivateFacts flag in Options, which is what InnerFormat checks when a fact
	/// is private.
	/// </summary>
	public bool ShowPrivateFacts
	{
		set
		{
			if (value)
			{
				Options |= FormatOptions.ShowPrivateFacts;
			}
			else
			{
				Options &= ~FormatOptions.ShowPrivateFacts;
			}
		}
	}

	public CustomFactSentenceFormatInfo()
	{
		NameFormat = "G";
		PlaceFormat = "G";
		Options = FormatOptions.Default;
		_dateFormatter.SuppressModifier = true;
	}

	/// <summary>
	/// Arguments that are not facts go to the base formatter. For a fact, the regex is run again
	/// from the start after every replacement, so tokens are consumed left to right. Each match
	/// index is therefore the token's position in the partly filled string. Example: in "{person}
	/// was born {onDate}", {person} is replaced first, and the next search finds {onDate} at its
	/// shifted index.
	/// </summary>
	protected override string InnerFormat(string format, object arg, IFormatProvider formatProvider)
	{
		IFact fact = arg as IFact;
		bool is_description_first = DescriptionIsBeforeDateOrPlace(format);
		FormattedElements = new List<FormattedElementTypeInfo>();
		if (fact != null)
		{
			// Keys are upper-cased tags, so a match found with IgnoreCase can be looked up by
			// upper-casing its text. Two tags that are equal after upper-casing would make
			// ToDictionary throw.
			Dictionary<string, CustomSentenceFactToken> dictionary = TokenExpressions.Tokens.ToDictionary((CustomSentenceFactToken token) => token.DataTag.ToUpper());
			StringBuilder stringBuilder = new StringBuilder();
			foreach (string key in dictionary.Keys)
			{
				stringBuilder.AppendFormat("|{0}", dictionary[key].TokenRegularExpression);
			}
			// Each token regex's pattern is appended after a '|', and ToString(1, Length - 1)
			// drops the first bar, leaving a plain alternation.
			Regex regex = new Regex(stringBuilder.ToString(1, stringBuilder.Length - 1), RegexOptions.IgnoreCase);
			Match match = regex.Match(format);
			PlainStringFormatProcessor plainStringFormatProcessor = new PlainStringFormatProcessor();
			while (match.Success)
			{
				plainStringFormatProcessor.Clear();
				// match.Index is passed as the token index, so the pronoun and capitalised forms
				// are chosen only for a token at position 0.
				ExtractChunkForTokenType(plainStringFormatProcessor, _rootPerson, Options, dictionary[match.Value.ToUpper()].TokenType, match.Index, fact);
				string text = plainStringFormatProcessor.ToString().Trim();
				format = format.Remove(match.Index, match.Length);
				if (!string.IsNullOrEmpty(text))
				{
					string text2 = text;
					// For a private fact without ShowPrivateFacts, date, place and description
					// tokens are blanked, while person, spouse, couple and possessive tokens still
					// render.
					if (fact.IsPrivate && (Options & FormatOptions.ShowPrivateFacts) == 0 && TokenIsSensitiveDataElement(dictionary[match.Value.ToUpper()]))
					{
						text2 = string.Empty;
					}
					format = format.Insert(match.Index, text2);
					// A blanked token leaves a double space, and removing the space before it
					// closes the gap. Example: "born {onDate} in" becomes "born  in" and then
					// "born in".
					if (text2.Length == 0 && match.Index > 0 && format[match.Index - 1] == ' ')
					{
						format = format.Remove(match.Index - 1, 1);
					}
					// Element offsets come back relative to the inserted text and are shifted by
					// match.Index to become positions in the whole string.
					IEnumerable<FormattedElementTypeInfo> enumerable = text2.Length == 0 ? null : ExtractFactElements(_rootPerson, fact, text2);
					if (enumerable != null)
					{
						foreach (FormattedElementTypeInfo item in enumerable)
						{
							FormattedElementTypeInfo formattedElementTypeInfo = item;
							formattedElementTypeInfo.StartIndex = match.Index + formattedElementTypeInfo.StartIndex;
							FormattedElements.Add(formattedElementTypeInfo);
						}
					}
				}
				else
				{
					// A token that renders nothing is handled like a blanked one: the token is
					// gone and its leading space is dropped.
					if (match.Index > 0 && format[match.Index - 1] == ' ')
					{
						format = format.Remove(match.Index - 1, 1);
					}
					// If a description token renders empty and the template names a description
					// before any date or place, the whole sentence is abandoned. The method then
					// returns an empty string with no elements.
					if ((dictionary[match.Value.ToUpper()].TokenType is FactTokenType.Description or FactTokenType.ParenthDescription) & is_description_first)
					{
						FormattedElements = new List<FormattedElementTypeInfo>();
						format = string.Empty;
						break;
					}
				}
				match = regex.Match(format);
			}
			// Only the first character is upper-cased; an empty result stays empty.
			return string.IsNullOrEmpty(format) ? string.Empty : (format.Substring(0, 1).ToUpper() + format.Substring(1));
		}
		return base.InnerFormat(format, arg, formatProvider);
	}

	/// <summary>
	/// Scans tokens in template order and reports whether a description token comes before the
	/// first date or place token; person, spouse, couple and possessive tokens are skipped.
	/// Example: "{person} {description} {inPlace}" gives true, "{person} {onDate} {description}"
	/// gives false, and a template with neither kind gives false.
	/// </summary>
	private static bool DescriptionIsBeforeDateOrPlace(string format)
	{
		Dictionary<string, CustomSentenceFactToken> dictionary = TokenExpressions.Tokens.ToDictionary((CustomSentenceFactToken token) => token.DataTag.ToUpper());
		StringBuilder stringBuilder = new StringBuilder();
		foreach (string key in dictionary.Keys)
		{
			stringBuilder.AppendFormat("|{0}", dictionary[key].TokenRegularExpression);
		}
		Regex regex = new Regex(stringBuilder.ToString(1, stringBuilder.Length - 1), RegexOptions.IgnoreCase);
		MatchCollection matchCollection = regex.Matches(format);
		foreach (Match item in matchCollection)
		{
			if (TokenIsDescription(dictionary[item.Value.ToUpper()]))
			{
				return true;
			}
			if (TokenIsDateOrPlace(dictionary[item.Value.ToUpper()]))
			{
				return false;
			}
		}
		return false;
	}

	private static bool TokenIsDescription(CustomSentenceFactToken customSentenceFactToken)
	{
		return customSentenceFactToken.TokenType is FactTokenType.Description or FactTokenType.ParenthDescription;
	}

	private static bool TokenIsDateOrPlace(CustomSentenceFactToken customSentenceFactToken)
	{
		return customSentenceFactToken.TokenType is FactTokenType.PlaceOnly or FactTokenType.InPlace or FactTokenType.FromPlace or FactTokenType.ToPlace or FactTokenType.DateOnly or FactTokenType.OnDate;
	}

	/// <summary>
	/// The token kinds that InnerFormat blanks for private facts.
	/// </summary>
	private static bool TokenIsSensitiveDataElement(CustomSentenceFactToken customSentenceFactToken)
	{
		return customSentenceFactToken.TokenType is FactTokenType.OnDate or FactTokenType.DateOnly or FactTokenType.InPlace or FactTokenType.FromPlace or FactTokenType.ToPlace or FactTokenType.PlaceOnly or FactTokenType.Description or FactTokenType.ParenthDescription;
	}

	/// <summary>
	/// Loops over FormattedElementType values 0 through 4. For each one present in the map it finds
	/// the first literal occurrence of its text; Regex.Escape makes characters such as '(' or '.'
	/// match themselves. Later occurrences and strings that are absent are not reported. Example:
	/// Date "1900" in "in 1900, 1900" yields one element at index 3 with length 4.
	/// </summary>
	public static IEnumerable<FormattedElementTypeInfo> ExtractElementsFromString(Dictionary<FormattedElementType, string> elements, string formattedString)
	{
		List<FormattedElementTypeInfo> list = new List<FormattedElementTypeInfo>();
		for (int i = 0; i <= 4; i++)
		{
			MatchCollection matchCollection = null;
			FormattedElementType formattedElementType = (FormattedElementType)i;
			if (elements.ContainsKey(formattedElementType))
			{
				string pattern = Regex.Escape(elements[formattedElementType]);
				matchCollection = Regex.Matches(formattedString, pattern);
			}
			if (matchCollection != null && matchCollection.Count > 0)
			{
				FormattedElementTypeInfo item = new FormattedElementTypeInfo
				{
					FormattedElementType = (FormattedElementType)i,
					StartIndex = matchCollection[0].Index,
					Length = matchCollection[0].Length
				};
				list.Add(item);
			}
		}
		return list;
	}

	/// <summary>
	/// Builds the strings to look for: the owner's name, or the focus person's when a relationship
	/// owns the fact; the spouse for facts whose type has the Married flag; the date via
	/// _dateFormatter; and the fact's "p" and "t" string forms. Empty strings are skipped so they
	/// never match.
	/// </summary>
	private IEnumerable<FormattedElementTypeInfo> ExtractFactElements(IPerson focusPerson, IFact fact, string formattedString)
	{
		Dictionary<FormattedElementType, string> dictionary = new Dictionary<FormattedElementType, string>();
		List<FormattedElementTypeInfo> list = new List<FormattedElementTypeInfo>();
		if (fact != null)
		{
			object owner = ((IOwned)fact).Owner;
			IPerson iPerson = null;
			if (owner is IPerson)
			{
				iPerson = owner as IPerson;
			}
			else if (owner is IRelationship)
			{
				iPerson = focusPerson;
			}
			if (iPerson != null)
			{
				dictionary.Add(FormattedElementType.PersonName, iPerson.Name.ToString());
			}
			IPerson iPerson2 = null;
			if ((fact.Type.Info & FactTypeFlags.Married) > FactTypeFlags.None)
			{
				object owner2 = (fact as IOwned).Owner;
				if (owner2 is IRelationship rel)
				{
					iPerson2 = SpouseUtil.GetSpouse(iPerson, rel);
				}
			}
			if (iPerson2 != null)
			{
				dictionary.Add(FormattedElementType.SpouseName, iPerson2.Name.ToString());
			}
			if (fact.Date != null)
			{
				string text = fact.Date.ToString(_dateFormatter);
				if (!string.IsNullOrEmpty(text))
				{
					dictionary.Add(FormattedElementType.Date, text);
				}
			}
			string text2 = fact.ToString("p");
			if (!string.IsNullOrEmpty(text2))
			{
				dictionary.Add(FormattedElementType.Place, text2);
			}
			string text3 = fact.ToString("t");
			if (!string.IsNullOrEmpty(text3))
			{
				dictionary.Add(FormattedElementType.Text, text3);
			}
			return ExtractElementsFromString(dictionary, formattedString);
		}
		return list;
	}

	/// <summary>
	/// Dispatches on the token kind and appends chunks to result; kinds not listed add nothing.
	/// DateOnly and PlaceOnly write the bare value, while the other date and place kinds put a
	/// helper word or preposition in front.
	/// </summary>
	public void ExtractChunkForTokenType(IInlinedTextProcessor result, IPerson rootPerson, FormatOptions options, FactTokenType factTokenType, int tokenIndex, IFact fact)
	{
		switch (factTokenType)
		{
		case FactTokenType.DateOnly:
			if (fact.Date != null)
			{
				result.AddChunk(fact.Date.ToString(Settings.Default.DateOutputFormatString), ChunkType.Date);
			}
			break;
		case FactTokenType.PlaceOnly:
			if (fact.Place != null)
			{
				result.AddChunk(fact.Place.ToString(PlaceFormat), ChunkType.Place);
			}
			break;
		case FactTokenType.OnDate:
			GetFormattedDate(fact, result);
			break;
		case FactTokenType.Description:
			GetFormattedDescription(fact, parenthetical: false, result);
			break;
		case FactTokenType.ParenthDescription:
			GetFormattedDescription(fact, parenthetical: true, result);
			break;
		case FactTokenType.Person:
			GetFormattedPerson(fact, rootPerson, tokenIndex, result, options);
			break;
		case FactTokenType.Spouse:
			GetFormattedSpouse(fact, rootPerson, result, options);
			break;
		case FactTokenType.Couple:
			GetFormattedCouple(fact, result, options);
			break;
		case FactTokenType.HisHerTheir:
			GetFormattedPosessive(fact, tokenIndex, result, options);
			break;
		case FactTokenType.InPlace:
			GetFormattedPlace(fact.Place, GlobalStrings.In, result);
			break;
		case FactTokenType.FromPlace:
			GetFormattedPlace(fact.Place, GlobalStrings.From, result);
			break;
		case FactTokenType.ToPlace:
			GetFormattedPlace(fact.Place, GlobalStrings.To, result);
			break;
		}
	}

	/// <summary>
	/// A person owner supplies its own Spouse, while a relationship owner needs rootPerson to pick
	/// the other partner. Anything else, including a missing root, falls back to the unknown-spouse
	/// text. Facts that are not IOwned add nothing.
	/// </summary>
	protected virtual void GetFormattedSpouse(IFact fact, IPerson rootPerson, IInlinedTextProcessor result, FormatOptions options)
	{
		if (fact is IOwned owned)
		{
			IPerson person = null;
			if (owned.Owner is IPerson person2)
			{
				person = person2.Spouse;
			}
			else if (owned.Owner is IRelationship rel && rootPerson != null)
			{
				person = SpouseUtil.GetSpouse(rootPerson, rel);
			}
			if (person != null)
			{
				result.AddChunk(person.ToString(NameFormat), ChunkType.SpouseName);
			}
			else
			{
				result.AddChunk(GlobalStrings.AnUnknownSpouse, ChunkType.SpouseUnknown);
			}
		}
	}

	/// <summary>
	/// Only relationship-owned facts render: the pronoun option gives "they", otherwise the
	/// relationship's formatted form.
	/// </summary>
	protected virtual void GetFormattedCouple(IFact fact, IInlinedTextProcessor result, FormatOptions options)
	{
		if (fact is IOwned owned && owned.Owner is IRelationship value)
		{
			if ((options & FormatOptions.Pronoun) != 0)
			{
				result.AddChunk(BioSentences.They, ChunkType.HeSheThey);
			}
			else
			{
				result.AddChunk(RelationshipFormatInfo.Format(value), ChunkType.Relationship);
			}
		}
	}

	/// <summary>
	/// Picks his, her or this person's from the owner's sex, or their for a relationship. The word
	/// is lower-cased unless the token sits at index 0 of the template.
	/// </summary>
	protected virtual void GetFormattedPosessive(IFact fact, int tokenIndex, IInlinedTextProcessor result, FormatOptions options)
	{
		if (fact is IOwned owned)
		{
			string text = null;
			if (owned.Owner is IPerson person)
			{
				text = person.Sex switch
				{
					Sex.Male => BioSentences.His, 
					Sex.Female => BioSentences.Her, 
					_ => BioSentences.ThisPersons, 
				};
			}
			else if (owned.Owner is IRelationship)
			{
				text = BioSentences.Their;
			}
			if (tokenIndex != 0)
			{
				text = text.ToLower();
			}
			result.AddChunk(text, ChunkType.HisHerTheir);
		}
	}

	/// <summary>
	/// A null place adds nothing, so InPlace, FromPlace and ToPlace tokens disappear together with
	/// their preposition.
	/// </summary>
	protected virtual void GetFormattedPlace(IPlace place, string preposition, IInlinedTextProcessor result)
	{
		if (place != null)
		{
			result.AddChunk(preposition + " ", ChunkType.PlacePreposition);
			result.AddChunk(((IFormattable)place).ToString(PlaceFormat, _placeFormatter), ChunkType.Place);
		}
	}

	/// <summary>
	/// Resolves the person from a person owner, or from a relationship only when rootPerson is one
	/// of its two partners. With the pronoun option and the token at index 0, it writes he or she;
	/// for other sexes it writes the given name, or the family name if the given name is empty.
	/// Otherwise it writes the full name in NameFormat with a hyperlink extra, and the chunk type
	/// depends on the IsForChild option.
	/// </summary>
	protected virtual void GetFormattedPerson(IFact fact, IPerson rootPerson, int tokenIndex, IInlinedTextProcessor result, FormatOptions options)
	{
		if (fact is IOwned owned)
		{
			IPerson person = null;
			if (owned.Owner is IPerson value)
			{
				person = value;
			}
			else if (owned.Owner is IRelationship owner && MatchesRootPersonFromRelationship(owner, rootPerson))
			{
				person = rootPerson;
			}
			if (person != null)
			{
				if ((options & FormatOptions.Pronoun) != 0 && tokenIndex == 0)
				{
					string chunkText = string.Empty;
					switch (person.Sex)
					{
					case Sex.Male:
						chunkText = BioSentences.He;
						break;
					case Sex.Female:
						chunkText = BioSentences.She;
						break;
					default:
						chunkText = (string.IsNullOrEmpty(person.Name.GivenName) ? person.Name.FamilyName : person.Name.GivenName);
						break;
					}
					result.AddChunk(chunkText, ChunkType.HeSheThey);
				}
				else
				{
					result.AddChunkWithExtras(person.ToString(NameFormat), (ChunkType)((((options & FormatOptions.IsForChild) == FormatOptions.None) ? 1 : 4)), FormatExtras.ExtrasWithHyperlinkToPerson(person));
				}
			}
		}
	}

	/// <summary>
	/// Compares IDs against Primary and then Secondary; a null root or owner gives false.
	/// </summary>
	private bool MatchesRootPersonFromRelationship(IRelationship owner, IPerson rootPerson)
	{
		bool result = false;
		if (rootPerson != null && owner != null)
		{
			if (owner.Primary != null && owner.Primary.ID == rootPerson.ID)
			{
				result = true;
			}
			else if (owner.Secondary != null && owner.Secondary.ID == rootPerson.ID)
			{
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Requires non-empty IText text. Alias, AKA and sex facts use the fact's own formatting
	/// instead of the raw text (a sex fact keeps its sex as a number).
	/// </summary>
	private static void GetFormattedDescription(IFact fact, bool parenthetical, IInlinedTextProcessor result)
	{
		if (!string.IsNullOrEmpty((fact as IText)?.Text))
		{
			string text = ((fact.Type.ID == FactTypeID.Alias || fact.Type.ID == FactTypeID.AKA || fact.Type.ID == FactTypeID.Sex) ? fact.ToString() : fact.Text);
			// The parenthetical form adds the brackets as separate Unknown chunks around the
			// description chunk.
			if (parenthetical)
			{
				result.AddChunk("(", ChunkType.Unknown);
				result.AddChunk(text, ChunkType.Description);
				result.AddChunk(")", ChunkType.Unknown);
			}
			else
			{
				result.AddChunk(text, ChunkType.Description);
			}
		}
	}

	/// <summary>
	/// Each branch writes a helper word plus a space, then the date text. Ranges use Between, a
	/// keyword date with the People keyword uses the lower-cased word for date, and other dates
	/// choose by the numeric Modifier. The listed groups map to About, After, Before or In, and 0
	/// or any unlisted value uses On.
	/// </summary>
	protected virtual void GetFormattedDate(IFact fact, IInlinedTextProcessor result)
	{
		if (fact.Date != null)
		{
			string text = fact.Date.ToString(_dateFormatter);
			if (fact.Date is IRange<IDate>)
			{
				result.AddChunk(BioSentences.Between + " ", ChunkType.DateHelperWord);
				result.AddChunk(text, ChunkType.OnDate);
			}
			else if (fact.Date is KeywordDate && (fact.Date as KeywordDate).Keyword == DateKeyword.People)
			{
				result.AddChunk(GlobalStrings.Date.ToLower(System.Globalization.CultureInfo.InvariantCulture) + " ", ChunkType.DateHelperWord);
				result.AddChunk(text, ChunkType.OnDate);
			}
			else
			{
				switch ((int)fact.Date.Modifier)
				{
				case 0:
					result.AddChunk(BioSentences.On + " ", ChunkType.DateHelperWord);
					result.AddChunk(text, ChunkType.OnDate);
					break;
				case 3:
				case 67:
				case 131:
				case 195:
					result.AddChunk(BioSentences.About + " ", ChunkType.DateHelperWord);
					result.AddChunk(text, ChunkType.OnDate);
					break;
				case 2:
				case 66:
				case 130:
				case 194:
					result.AddChunk(BioSentences.After + " ", ChunkType.DateHelperWord);
					result.AddChunk(text, ChunkType.OnDate);
					break;
				case 1:
				case 65:
				case 129:
				case 193:
					result.AddChunk(BioSentences.Before + " ", ChunkType.DateHelperWord);
					result.AddChunk(text, ChunkType.OnDate);
					break;
				case 64:
				case 128:
					result.AddChunk(BioSentences.In + " ", ChunkType.DateHelperWord);
					result.AddChunk(text, ChunkType.OnDate);
					break;
				case 160:
				case 192:
					result.AddChunk(BioSentences.In + " ", ChunkType.DateHelperWord);
					result.AddChunk(text, ChunkType.OnDate);
					break;
				default:
					result.AddChunk(BioSentences.On + " ", ChunkType.DateHelperWord);
					result.AddChunk(text, ChunkType.OnDate);
					break;
				}
			}
		}
	}
}
