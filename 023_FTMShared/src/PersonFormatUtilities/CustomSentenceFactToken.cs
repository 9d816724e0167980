/*
 * Describes one template token: the tag text that serves as the lookup key and is returned by
 * ToString, its kind, and a compiled, culture-invariant regex. InnerFormat joins these regex
 * patterns into its combined search.
 */
using System.Text.RegularExpressions;

namespace FTM.Shared.PersonFormatUtilities;

public class CustomSentenceFactToken
{
	public string DataTag { get; set; }

	public int TokenIndex { get; set; }

	public FactTokenType TokenType { get; set; }

	public Regex TokenRegularExpression { get; set; }

	public CustomSentenceFactToken(string dataTag, FactTokenType tokenType, string regexExpression)
	{
		DataTag = dataTag;
		// Starts at -1; the copy constructor carries it over and shares the same Regex object.
		TokenIndex = -1;
		TokenType = tokenType;
		TokenRegularExpression = new Regex(regexExpression, RegexOptions.CultureInvariant | RegexOptions.Compiled);
	}

	public CustomSentenceFactToken(CustomSentenceFactToken source)
	{
		DataTag = source.DataTag;
		TokenIndex = source.TokenIndex;
		TokenType = source.TokenType;
		TokenRegularExpression = source.TokenRegularExpression;
	}

	public override string ToString()
	{
		return DataTag;
	}
}
