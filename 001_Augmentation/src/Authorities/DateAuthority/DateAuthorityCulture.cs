/*
 * Loads one culture's date vocabulary from an XML element. During construction the month, weekday
 * and day-of-month parts are indexed into a case-insensitive term dictionary, and the optional
 * word lists are kept as trimmed strings. A regular expression for numeric dates is built
 * separately, from a CultureInfo's short date pattern, through CompileDateFormat.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Augmentation.Shared.Utility;
namespace Augmentation.Authorities.DateAuthority
{
	public class DateAuthorityCulture
	{
		public const string TagCulture = "culture";
		public const string TagMonthOfYear = "month_of_year";
		public const string TagMonth = "month";
		public const string TagDayOfMonth = "day_of_month";
		public const string TagDayOfWeek = "day_of_week";
		public const string TagDay = "day";
		public const string TagYearWords = "year_words";
		public const string TagMonthWords = "month_words";
		public const string TagWeekWords = "week_words";
		public const string TagDayWords = "day_words";
		public const string TagHourWords = "hour_words";
		public const string TagZeroWords = "zero_words";
		public const string AttributeId = "id";
		internal const sbyte minDaysMonth = 1;
		internal const sbyte maxDaysMonth = 31;
		internal const string spaceString = " ";
		internal const string regexOrString = "|";
		internal const string regexOrStringReplacement = "$|^";
		internal const char spaceChar = ' ';
		internal const char regexOr = '|';
		internal const char regexStartsWith = '^';
		internal const char regexEndsWith = '$';
		internal const char leftParen = '(';
		internal const char rightParen = ')';
		private CultureInfo culture = CultureInfo.InvariantCulture;
		private string id = string.Empty;
		private List<MonthDatePart> monthOfYearList = new List<MonthDatePart>();
		private List<DatePart> dayOfWeekList = new List<DatePart>();
		private List<DatePart> dayOfMonthList = new List<DatePart>();
		private string yearWords = string.Empty;
		private string monthWords = string.Empty;
		private string weekWords = string.Empty;
		private string dayWords = string.Empty;
		private string hourWords = string.Empty;
		private string zeroWords = string.Empty;
		/// <summary>
		/// Keys use ordinal ignore-case comparison, so 'March' and 'MARCH' reach the same DateNode,
		/// and one node may hold parts of several date types.
		/// </summary>
		private Dictionary<string, DateNode> terms = new Dictionary<string, DateNode>(StringComparer.OrdinalIgnoreCase);
		private Regex dateFormatExpression;
		/// <summary>
		/// Builds the numeric date expression from the given culture's short date pattern; that
		/// culture must share the stored culture's two-letter language, or the call throws.
		/// </summary>
		internal void CompileDateFormat(CultureInfo culture)
		{
			if (this.culture.TwoLetterISOLanguageName != culture.TwoLetterISOLanguageName)
			{
				throw new InvalidOperationException(string.Format("Cannot compile date format, language mismatch {0} != {1}",
					this.culture.TwoLetterISOLanguageName, culture.TwoLetterISOLanguageName));
			}
			// CultureInfo has no == overload, so this compares references. Passing the very object
			// already stored returns here, and so does a neutral culture or any call made after
			// the expression exists.
			if (dateFormatExpression != null ||
				culture.IsNeutralCulture ||
				this.culture == culture)
			{
				return;
			}
			// Splits the pattern on the culture's date separator and drops blank pieces;
			// 'M/d/yyyy' with '/' gives 'M', 'd' and 'yyyy'.
			var parts = culture.DateTimeFormat.ShortDatePattern.Split(
				new[] { culture.DateTimeFormat.DateSeparator }, StringSplitOptions.RemoveEmptyEntries)
				.Select(p => p.Trim()).Where(p => p.Length > 0).ToArray();
			var builder = new StringBuilder();
			foreach (var part in parts)
			{
				if (builder.Length > 0)
				{
					// The class holds an escaped dot and the range from space through '/', so '.',
					// '-', '/' or a space separates fields, whatever the culture's own separator
					// is.
					builder.Append(@"[\. -/]");
				}
				// Only a field's first letter decides its kind, so 'M/d/yyyy' yields
				// (?<month>\d\d?)[\. -/](?<day>\d\d?)[\. -/](?<year>-?\d{1,4}).
				if (part[0] == 'm' || part[0] == 'M')
				{
					builder.AppendFormat(@"(?<{0}>\d\d?)", TagMonth);
				}
				else if (part[0] == 'y' || part[0] == 'Y')
				{
					builder.AppendFormat(@"(?<{0}>-?\d{{1,4}})", "year");
				}
				else if (part[0] == 'd' || part[0] == 'D')
				{
					builder.AppendFormat(@"(?<{0}>\d\d?)", TagDay);
				}
				else
				{
					throw new InvalidOperationException("Invalid date format string " +
						culture.DateTimeFormat.ShortDatePattern);
				}
			}
			dateFormatExpression = new Regex(builder.ToString(), RegexOptions.IgnoreCase);
		}
		/// <summary>
		/// A key that already exists gets the part added to its node rather than replaced, so a
		/// month and a day of month that both have value 3 share the key '3'.
		/// </summary>
		private void AddKeyToDictionary(string key, DatePart part, DateType type)
		{
			DateNode node;
			if (terms.TryGetValue(key, out node))
			{
				node.AddPart(part, type);
			}
			else
			{
				node = new DateNode();
				node.AddPart(part, type);
				terms.Add(key, node);
			}
		}
		/// <summary>
		/// Keys are the name, the value, the abbreviation when present and each variant; the text
		/// keys are normalized to Unicode form C so that composed and decomposed spellings match.
		/// </summary>
		private void AddPartToDictionary(DatePart part, DateType type)
		{
			AddKeyToDictionary(part.Name.Normalize(), part, type);
			AddKeyToDictionary(part.Value.ToString(), part, type);
			// Single-digit values also get a zero-padded key, so 5 is found as both '5' and '05'.
			if (part.Value <= 9 && part.Value >= 0)
			{
				AddKeyToDictionary(part.Value.ToString().PadLeft(2, '0'), part, type);
			}
			if (!string.IsNullOrEmpty(part.Abbreviation))
			{
				AddKeyToDictionary(part.Abbreviation.Normalize(), part, type);
			}
			foreach (var variant in part.Variants)
			{
				AddKeyToDictionary(variant.Normalize(), part, type);
			}
		}
		private void CompileDictionary()
		{
			foreach (var part in monthOfYearList)
			{
				AddPartToDictionary(part, DateType.MonthOfYear);
			}
			foreach (var part in dayOfWeekList)
			{
				AddPartToDictionary(part, DateType.DayOfWeek);
			}
			foreach (var part in dayOfMonthList)
			{
				AddPartToDictionary(part, DateType.DayOfMonth);
			}
		}
		public DateAuthorityCulture(XmlNode cultureNode)
		{
			id = cultureNode.Attributes[AttributeId].Value;
			culture = new CultureInfo(id);
			CompileDateFormat(culture);
			string path = string.Format("{0}/{1}", TagDayOfMonth, TagDay);
			var dayOfMonthNodes = cultureNode.SelectNodes(path);
			for (int i = 0; i < dayOfMonthNodes.Count; i++)
			{
				dayOfMonthList.Add(new DatePart(dayOfMonthNodes[i]));
			}
			path = string.Format("{0}/{1}", TagDayOfWeek, TagDay);
			var dayOfWeekNodes = cultureNode.SelectNodes(path);
			for (int i = 0; i < dayOfWeekNodes.Count; i++)
			{
				dayOfWeekList.Add(new DatePart(dayOfWeekNodes[i]));
			}
			path = string.Format("{0}/{1}", TagMonthOfYear, TagMonth);
			var monthOfYearNodes = cultureNode.SelectNodes(path);
			for (int i = 0; i < monthOfYearNodes.Count; i++)
			{
				monthOfYearList.Add(new MonthDatePart(monthOfYearNodes[i]));
			}
			// Must come after the three loops above, because CompileDictionary reads the filled
			// lists.
			CompileDictionary();
			// Each word-list element is optional; a missing one leaves its field as the empty
			// string.
			var tempNode = cultureNode.SelectSingleNode(TagYearWords);
			if (tempNode != null)
			{
				yearWords = tempNode.InnerText.Trim();
			}
			tempNode = cultureNode.SelectSingleNode(TagMonthWords);
			if (tempNode != null)
			{
				monthWords = tempNode.InnerText.Trim();
			}
			tempNode = cultureNode.SelectSingleNode(TagWeekWords);
			if (tempNode != null)
			{
				weekWords = tempNode.InnerText.Trim();
			}
			tempNode = cultureNode.SelectSingleNode(TagDayWords);
			if (tempNode != null)
			{
				dayWords = tempNode.InnerText.Trim();
			}
			tempNode = cultureNode.SelectSingleNode(TagHourWords);
			if (tempNode != null)
			{
				hourWords = tempNode.InnerText.Trim();
			}
			tempNode = cultureNode.SelectSingleNode(TagZeroWords);
			if (tempNode != null)
			{
				zeroWords = tempNode.InnerText.Trim();
			}
		}
		public void Validate()
		{
		}
		public CultureInfo Culture
		{
			get { return culture; }
		}
		public string Id
		{
			get { return id; }
		}
		public Dictionary<string, DateNode> Terms
		{
			get { return terms; }
		}
		/// <summary>
		/// Stays null until CompileDateFormat has run with a specific CultureInfo object other than
		/// the one stored here.
		/// </summary>
		public Regex DateExpression
		{
			get { return dateFormatExpression; }
		}
	}
}
