/*
 * Lists the twelve tokens a custom fact sentence may contain. Each tag is the literal template
 * text, and InnerFormat upper-cases it as its lookup key, so tags must stay unique regardless of
 * case.
 */
namespace FTM.Shared.PersonFormatUtilities
{
	public static class TokenExpressions
	{
		/// <summary>
		/// Patterns equal their tags except for the parenthesised description, whose parentheses
		/// are escaped so they match literally instead of forming a regex group.
		/// </summary>
		public static readonly CustomSentenceFactToken[] Tokens = new CustomSentenceFactToken[12]
		{
			new CustomSentenceFactToken("{person}", FactTokenType.Person, "{person}"),
			new CustomSentenceFactToken("{spouse}", FactTokenType.Spouse, "{spouse}"),
			new CustomSentenceFactToken("{couple}", FactTokenType.Couple, "{couple}"),
			new CustomSentenceFactToken("{his/her/their}", FactTokenType.HisHerTheir, "{his/her/their}"),
			new CustomSentenceFactToken("{onDate}", FactTokenType.OnDate, "{onDate}"),
			new CustomSentenceFactToken("{dateOnly}", FactTokenType.DateOnly, "{dateOnly}"),
			new CustomSentenceFactToken("{inPlace}", FactTokenType.InPlace, "{inPlace}"),
			new CustomSentenceFactToken("{fromPlace}", FactTokenType.FromPlace, "{fromPlace}"),
			new CustomSentenceFactToken("{toPlace}", FactTokenType.ToPlace, "{toPlace}"),
			new CustomSentenceFactToken("{placeOnly}", FactTokenType.PlaceOnly, "{placeOnly}"),
			new CustomSentenceFactToken("{(description)}", FactTokenType.ParenthDescription, "{\\(description\\)}"),
			new CustomSentenceFactToken("{description}", FactTokenType.Description, "{description}")
		};
	}
}
