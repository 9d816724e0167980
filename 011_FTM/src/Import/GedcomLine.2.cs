using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FTM.Import.Shared;
using TaldaTor.Shared.Extensions;


namespace FTM.Import
{
	/// <summary>
	/// One parsed file line: level, tag or xref, and text, with CONC/CONT lines joined into the
	/// text and deeper lines kept as children in lines.
	/// </summary>
	class GedcomLine
	{
		int lineNum = -1;
		int level = -1;
		string tag = "";
		string text = "";

		bool doneToString = false;
		bool isNote = false, isMedia = false, isSource = false, isRepo = false;
		static char[] xrefDelimiters = { '@', ':', '!' };

		/// <summary>
		/// Shared across all lines and imports; holds at most the first 50 DATE values seen as
		/// sibling lines.
		/// </summary>
		public static List<string> Dates = new List<string>();

		public GedcomLine() { }

		~GedcomLine()
		{
			text = null;
			tag = null;
			if (lines != null)
				lines.Clear();
			lines = null;
		}

		/// <summary>
		/// Returns false for blank or malformed lines, which the caller skips. Example: "1 NAME
		/// John /Smith/" gives level 1, tag NAME, text "John /Smith/".
		/// </summary>
		public bool Parse(string lineStr, GedcomImportProvider provider)
		{
			lineNum = provider.LineNum;
			int pos = 0, len = lineStr.Length;
			while (pos < len && Char.IsWhiteSpace(lineStr[pos]))
				pos++;
			if (pos == len)
				return false;
			level = 0;
			while (pos < len)
			{
				char ch = lineStr[pos++];
                // A space ends the level; a line holding only digits also reaches the MissingTag
                // check below.
                if (ch == ' ') break;

				if (ch < '0' || ch > '9')
				{
					provider.LogError(lineNum, GedcomErrCode.InvalidLevel);
					return false;
				}
				level = level * 10 + ch - '0';
			}
			if (level > 99)
			{
				provider.LogError(lineNum, GedcomErrCode.LevelTooLarge);
				return false;
			}
            if (pos >= len)
            {
                provider.LogError(lineNum, GedcomErrCode.MissingTag);
                return false;
            }

            int start = pos;
			while (pos < len && lineStr[pos] != ' ')
				pos++;
			int tagLen = pos - start;
			tag = lineStr.Substring(start, tagLen);

            if (string.IsNullOrEmpty(tag))
            {
                // MyHeritage lines such as "1  @...@" have an empty tag from the double space;
                // they become EMAIL with text read from after the second space.
                if (provider.ImportSource == ImportSource.MyHeritage && lineStr.IndexOf("1  ") > -1 && lineStr.LastIndexOf("@") > -1)
                {
                    //MyHeritage table formatting includes email addresses like this 1  @<name> (<number>)@
                    // so we need to find and parse then
                    tag = "EMAIL";
                    pos = lineStr.IndexOf("1  ") + 2;
                }
                else
                {
                    provider.LogError(lineNum, GedcomErrCode.InvalidRecord, lineStr);
				return false;
                }
            }
			// Xrefs over 22 characters and tags over 31 are rejected.
			if (tag[0] == '@')
			{
				if (tagLen > 22)
				{
					provider.LogError(lineNum, GedcomErrCode.InvalidXRef, tag);
					return false;
				}
			}
			else
			{
				if (tagLen > 31)
				{
					provider.LogError(lineNum, GedcomErrCode.InvalidTag, tag);
					return false;
				}
			}

			// an optimization to avoid string comparisons later
			if (tag == "NOTE")
				isNote = true;
			else if (tag == "OBJE" || tag == "OBJECT" || tag == "_PHOTO")
				isMedia = true;
			else if (tag == "SOUR" || tag == "SOURCE")
				isSource = true;
			else if (tag == "REPO" || tag == "REPOSITORY")
				isRepo = true;

			// Skip the single space after the tag; text stays empty when nothing follows.
			pos++;
			if (pos < len)
				if (tag == "CONC" || tag == "CONCATENATION" || tag == "CONT" || tag == "CONTINUED")
				{
					// these end tags should not trim away spaces
					text = lineStr.Substring(pos);
				}
				else
				{
					// trim will remove \r if generated on Windows, so we have to use TrimEnd instead
					text = lineStr.Substring(pos).TrimEnd();
				}

			// there are GEDCOM files that do not have a XREF tag start with @ sign, eg
			// 0 @ I1@ INDI
			if (level == 0 && tag[0] == '@')
			{
				if (text == "NOTE")
				{
					isNote = true;
					text = "";
				}
				else if (text.StartsWith("NOTE "))
				{
					isNote = true;
					text = lineStr.Substring(pos + 5).TrimEnd(); // Trim(null) trims whitespaces
				}
				else if (text == "OBJE" || text.StartsWith("OBJE ") || text == "OBJECT" || text.StartsWith("OBJECT "))
				{
					isMedia = true;
					text = "";
				}
				else if (text == "SOUR" || text.StartsWith("SOUR ") || text == "SOURCE" || text.StartsWith("SOURCE "))
				{
					isSource = true;
					text = "";
				}
				else if (text == "REPO" || text.StartsWith("REPO ") || text == "REPOSITORY" || text.StartsWith("REPOSITORY "))
				{
					isRepo = true;
					text = "";
				}
                else if (text.Trim().Contains(" "))
                {
                    // For other record types only the first word is kept, so "INDI extra" becomes
                    // "INDI".
                    string[] s = text.Trim().Split(new char[] { ' ' }, 2);
                    text = s[0];
                }            
			}
			return true;
		}


		public bool VerifyTextLength(int maxLen, GedcomImportProvider provider) 
		{
			if ( ! IsTextNullOrEmpty && text.Length > maxLen)
			{
				provider.LogError(lineNum, GedcomErrCode.TextTooLong, tag, text.Length);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reads following lines into this one until a line at this level or above appears, and
		/// returns that line for the caller; null at end of file.
		/// </summary>
		public GedcomLine Read(GedcomImportProvider provider)
		{
			string lineStr;
			StringBuilder sb = new StringBuilder(text);

			while ((lineStr = provider.ReadLine()) != null)
			{
				if (lineStr.Length > 0)
				{
					GedcomLine newline = new GedcomLine();
					if (newline.Parse(lineStr, provider))
					{
						if (newline.level == 0)
						{
							text = sb.ToString();
							sb = null;
							return newline;
						}

						if (newline.tag == "CONC" || newline.tag == "CONCATENATION")
						{
							// CONC or CONT at the same or a higher level is logged and dropped.
							if (newline.level > level)
							{
								// In GEDCOM a CONC tag contains continuation of the in-line value
								// To keep spaces between lines, strings are always split at a space
								// A compliant GEDCOM file should have a CONC tag where the split is done
								// We might need to append a space to be able to distinguish
								if (provider.AppendSpaceOnConc && sb.Length > 0 && ! sb.ToString().EndsWith(" "))
									sb.Append(" ");
								sb.Append(newline.text);
							}
							else
							{
								provider.LogError(lineNum, GedcomErrCode.ConcWrong);
							}
						}
						else if (newline.tag == "CONT" || newline.tag == "CONTINUED")
						{
							if (newline.level > level)
								// a single \r is used as line break, otherwise Romanian characters are not displayed
								sb.Append("\r" + newline.text);
							else
							{
								provider.LogError(lineNum, GedcomErrCode.ContWrong);
							}
						}
						else
						{
							// Each deeper line reads its own subtree and hands back the first line
							// not belonging to it; the loop goes on while that line is still under
							// this one.
							while (newline != null && newline.level > level)
							{
								if (lines == null)
									lines = new List<GedcomLine>();
								lines.Add(newline);
								newline = newline.Read(provider); // recursively parse subtree
							}
							if (newline != null && newline.Tag == "DATE" && Dates.Count < 50)
							{
								Dates.Add(newline.Text);
							}
							// Text is finished only when this line's subtree ends, so any
							// CONC/CONT lines that followed are already in it.
							text = sb.ToString();
							sb = null;
							return newline;
						}
					}
				}
			}
			return null;
		}

		public static string GetXRef(string str)
		{
			if (String.IsNullOrEmpty(str) || str[0] != '@')
				return null;
			// if text is something like 
			//     0 @S1@1 SOUR
			// it is an XRef tag 
			// It could also be two XRef tags in a row, eg from Rootsmagic:
			//     0 @S1@@S2@ SOUR
			// We should split and strip off the trailing '@' sign

			string[] tmp = str.Split(xrefDelimiters, 2, StringSplitOptions.RemoveEmptyEntries);

			if (tmp.Length == 0)
				return null;

			if (tmp[0].Length <= 22)
				return tmp[0].TrimEnd(xrefDelimiters);

			return tmp[0].Substring(0, 22);
		}

		/// <summary>
		/// Expects lines to be non-null; a line with no sub-lines throws here.
		/// </summary>
		public GedcomLine FindSubTag(string tag)
		{
			foreach (GedcomLine subLine in lines)
			{
				if (subLine.Tag == tag)
					return subLine;
			}
			return null;
		}


		public override string ToString()
		{
			if (!doneToString)
			{
				doneToString = true;
			}
			return String.Format("{0} {1} {2} {3}", Level, XRef, Tag, Text);
		}

		public int LineNum
		{
			get { return lineNum; }
		}
		public int Level
		{
			get { return level; }
		}
		public string Tag
		{
			get { return tag; }
		}
		public string Text
		{
			get { return text; }
		}
		public bool IsTextNullOrEmpty
		{
			get { return (text == null || text.Length == 0); }
		}
		public bool IsNote
		{
			get { return isNote; }
		}
		public bool IsMedia
		{
			get { return isMedia; }
		}
		public bool IsSource
		{
			get { return isSource; }
		}
		public bool IsRepo
		{
			get { return isRepo; }
		}
		public int NumLines
		{
			get { return lines == null ? 0 : lines.Count; }
		}
		public bool IsXRef
		{
			get { return tag.Length > 0 && tag[0] == '@'; }
		}
		public bool HasXRef
		{
			get { return text.Length > 0 && text[0] == '@'; }
		}
		public string XRef
		{
			get
			{
				if (IsXRef)
					return GetXRef(tag);
				else if (HasXRef)
					return GetXRef(text);
				return null;
			}
		}

		/// <summary>
		/// Determine if the gedcom line is privacy 
		/// </summary>
		/// <returns><b>true</b> The line has privacy</returns>        
		public bool HasPrivacy
		{
			get
			{
                // True when any direct sub-line is RESN or RESTRICTION with text "privacy" in any
                // case; RESN with other text does not count.
                if ((this.NumLines > 0) && this.lines != null)
					return lines.Any(l => l != null && (l.Tag != null && l.Tag == "RESN" || l.Tag == "RESTRICTION") && l.Text?.ToLowerInvariant() == "privacy");
				else
					return false;				
			}
		}
		public List<GedcomLine> lines;


        public int streamPosition;
	}
}
