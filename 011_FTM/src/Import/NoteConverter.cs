using System;
using System.Net;
using System.Text.RegularExpressions;

namespace FTM.Import
{
	/// <summary>
	/// Puts the text of a GEDCOM 7 note into a note of the tree file. The note may be HTML
	/// (MIME text/html): its line breaks and paragraphs become new lines, other tags are dropped and
	/// character references decoded, since the tree keeps plain text.
	/// </summary>
	internal static class NoteConverter
	{
		static readonly Regex s_break = new Regex(@"<\s*br\s*/?\s*>|<\s*/\s*p\s*>", RegexOptions.IgnoreCase | RegexOptions.Compiled);
		static readonly Regex s_tag = new Regex(@"<[^>]*>", RegexOptions.Compiled);

		/// <summary>
		/// Joins the converted content to the note's text with a blank line, before it when prepend
		/// is set; false when there is no content.
		/// </summary>
		internal static bool TryConvertAndAppendContent2Note(string content, bool prepend, string noteText, out string result)
		{
			result = noteText;
			if (content == null)
				return false;

			string text = s_break.Replace(content, "\n");
			text = WebUtility.HtmlDecode(s_tag.Replace(text, string.Empty)).Trim();

			if (string.IsNullOrEmpty(noteText))
				result = text;
			else
				result = prepend ? text + "\n\n" + noteText : noteText + "\n\n" + text;
			return true;
		}
	}
}
