/*
 * Reads a GEDCOM file into a tree of GedcomLine nodes. Parse splits one text line into level, tag
 * and text. It sets the note, media, source and repository flags from the tag or, for level-0
 * records, from the record type, and then unescapes @ signs. Read, called on a parsed line, keeps
 * pulling lines from the provider: CONC and CONT lines are folded into this line's text, and
 * deeper lines become children that read their own subtrees recursively. The first line that is
 * not deeper is returned as the next line for the caller to handle. Xref detection and extraction
 * differ between GEDCOM 7 and older files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Import.Constants;

namespace FTM.Import
{
	/// <summary>
	/// Lines holds only direct children, so FindSubTag and HasPrivacy look exactly one level down.
	/// </summary>
	internal class GedcomLine // One line from a Gedcom file
	{
		// === line reader functions end =====================================================
		private static char[] _xrefDelimiters = { '@', ':', '!' };
		/// <summary>
		/// Set by ToString only; it does not change the output.
		/// </summary>
		bool _doneToString;

		// to save memory on Winpdows MOBILE 6.1 --> 300 + 64kB per individual
		// while many people do not take notes
		public List<GedcomLine> Lines;
		public int StreamPosition;
		/// <summary>
		/// Stays -1 until Parse copies the provider's current line number into it.
		/// </summary>
		int _lineNum = -1;        // line # in the Gedcom file
		/// <summary>
		/// Stays -1 until Parse runs; Read compares levels to decide which following lines belong
		/// under this one.
		/// </summary>
		int _level = -1;           // level
		string _tag = Constants.C.Empty;            // tag
		string _text = Constants.C.Empty;           // text


		public int LineNum
		{
			get { return _lineNum; }
		}

		public int Level
		{
			get { return _level; }
		}

		public string Tag
		{
			get { return _tag; }
		}

		public string Text
		{
			get { return _text; }
		}

		public bool IsTextNullOrEmpty
		{
			get { return _text == null || _text.Length == 0; }
		}

		bool _isNote = false;
		public bool IsNote
		{
			get { return _isNote; }
		}

		bool _isMedia = false;
		public bool IsMedia
		{
			get { return _isMedia; }
		}

		bool _isSource = false;
		public bool IsSource
		{
			get { return _isSource; }
		}

		bool _isRepo = false;
		public bool IsRepo
		{
			get { return _isRepo; }
		}


		public int NumLines
		{
			get
			{
				if (Lines == null)
				{
					return 0;
				}
				return Lines.Count;
			}
		}


		public bool IsXRef
		{
			// True for a level-0 record such as '0 @I1@ INDI', where the xref is the tag.
			get { return _tag.Length > 0 && _tag[0] == Constants.C.at; }
		}
		public bool HasXRef
		{
			get
			{
				// GEDCOM 7 accepts an @id@ anywhere in the text, while older files need the text
				// to start with @.
				if (_provider.IsGedcom7xx)
				{
					try
					{
						return !string.IsNullOrEmpty(_text) && System.Text.RegularExpressions.Regex.IsMatch(_text, XRefMatchPattern);
					}
					catch
					{
						return false;
					}
				}
				else
				{
					return _text.Length > 0 && _text[0] == Constants.C.at;
				}
			}
		}
		public bool HasVoidXRef
		{
			// Requires an exact ordinal match with the void-pointer constant.
			get { return _text.Length > 0 && _text.Equals(Constants.C.VOIDXREF, StringComparison.Ordinal); }
		}
		public string XRef
		{
			get
			{
				// An xref in the tag takes precedence over one in the text.
				if (IsXRef)
				{
					return GetXRef(_tag);
				}
				if (HasXRef)
				{
					return GetXRef(_text);
				}
				return null;
			}
		}

		public GedcomLine(GedcomImportProvider p)
		{
			// The provider is kept for HasXRef and GetXRef, which need to know the GEDCOM version.
			_provider = p;
		}

		~GedcomLine()
		{
			_text = null;
			_tag = null;

			if (Lines != null)
			{
				Lines.Clear();
			}
			Lines = null;
		}

		private GedcomImportProvider _provider;

		// This function parses a Gedcom line into the various parameters
		public bool Parse(string lineStr, GedcomImportProvider provider)
        {
            // Returns false for lines to skip: blank ones, or ones whose error has already been
            // logged.
            _lineNum = provider.LineNum;

            int i = 0; // curr pos
            int count;  // num chars read

            // skip over any leading whitespace
            for (; i < lineStr.Length && Char.IsWhiteSpace(lineStr[i]); ++i) ; ;

            if (i == lineStr.Length)    // empty line
                return false;

            // read the number into level
            _level = 0;
            // The digits before the first space form the level; for example, '12 NOTE' gives 12.
            // Any other character before the space rejects the line.
            while (i < lineStr.Length)
            {
                char ch = lineStr[i++];
                if (ch == Constants.C.SpaceChar)
                {
                    break;
                }
                if (ch < '0' || ch > '9')
                {
                    provider.LogError(_lineNum, GedcomErrCode.InvalidLevel);
                    return false;
                }
                _level = _level * 10 + (ch - '0');
            }
            // Levels over 99 are rejected except in GEDCOM 7.
            if (_level > 99 && !provider.IsGedcom7xx)
            {
                provider.LogError(_lineNum, GedcomErrCode.LevelTooLarge);
                return false;
            }
            // A level with nothing after it, such as '1' or '1 ', has no tag.
            if (i >= lineStr.Length)
            {
                provider.LogError(_lineNum, GedcomErrCode.MissingTag);
                return false;
            }

            // read the tag
            // skip over any leading whitespace
            int save = i;

            // The tag runs to the next space or the end of the line, so a second space right after
            // the level leaves it empty.
            for (; i < lineStr.Length; ++i)
            {
                if (lineStr[i] == Constants.C.SpaceChar)
                    break;
            }
            count = i - save;

            _tag = lineStr.Substring(save, count);
            if (string.IsNullOrEmpty(_tag))
            {
                // CloudFamilyTree lines of the form '1  text' that contain an @ are read as an
                // EMAIL tag; i is set so the text begins after the two spaces.
                if (provider.ImportSource == ImportSource.CloudFamilyTree && lineStr.IndexOf("1  ") > -1 && lineStr.LastIndexOf("@") > -1)
                {
                    _tag = "EMAIL";
                    i = lineStr.IndexOf("1  ") + 2;
                }
                else
                {
                    provider.LogError(_lineNum, GedcomErrCode.InvalidRecord, lineStr);
                    return false;
                }
            }
            else if (_tag[0] == Constants.C.at)
            {
                // Xref tags are limited to 22 characters and other tags to 31; a longer one
                // rejects the line.
                if (count > 22)
                {
                    provider.LogError(_lineNum, GedcomErrCode.InvalidXRef, _tag);
                    return false;
                }
            }
            else if (count > 31)
            {
                provider.LogError(_lineNum, GedcomErrCode.InvalidTag, _tag);
                return false;
            }

            if (_tag == Constants.C.NOTE || ((_tag == Constants.C.SNOTE || _tag == Constants.C.COMM) && provider.IsGedcom7xx))
                _isNote = true;

            // MyHeritage hybrid
            if (_tag == Constants.C.OBJE || _tag == Constants.C.OBJECT || (_tag == Constants.C._PHOTO && !provider.IsGedcom7xx))
                _isMedia = true;

            if (_tag == Constants.C.SOUR || _tag == Constants.C.SOURCE)
                _isSource = true;

            if (_tag == Constants.C.REPO || _tag == Constants.C.REPOSITORY)
                _isRepo = true;

            // read the line text
            if (++i < lineStr.Length)
            {
                // i stopped on the space after the tag, so the text starts one character past it.
                // A line with no text keeps the empty default.
                _text = lineStr.Substring(i);
                //save the first INDI NOTE or OBJE as the TEXT instead of the pointer
                if (_level == 0 && _tag[0] == Constants.C.at)
                {
                    // For a level-0 record the text is the record type. A bare NOTE (SNOTE in
                    // GEDCOM 7), OBJE, SOUR or REPO gets empty text. A NOTE with inline text keeps
                    // only that text, so '0 @N1@ NOTE Hello ' gives 'Hello'.
                    if ((_text == Constants.C.NOTE && !provider.IsGedcom7xx) || (provider.IsGedcom7xx && _text == Constants.C.SNOTE))
                    {
                        _isNote = true;
                        _text = Constants.C.Empty;
                    }
                    else if ((_text.StartsWith(Constants.C.noteSpace) && !provider.IsGedcom7xx) ||
                               (provider.IsGedcom7xx && _text.StartsWith(Constants.C.snoteSpace)))
                    {
                        _isNote = true;
                        _text = lineStr.Substring(i + 5).TrimEnd();
                    }
                    else if (_text == Constants.C.OBJE || _text.StartsWith(Constants.C.objeSpace) || _text == Constants.C.OBJECT || _text.StartsWith(Constants.C.objectSpace))
                    {
                        _isMedia = true;
                        _text = Constants.C.Empty;
                    }
                    else if (_text == Constants.C.SOUR || _text.StartsWith(Constants.C.sourSpace) || _text == Constants.C.SOURCE || _text.StartsWith(Constants.C.sourceSpace))
                    {
                        _isSource = true;
                        _text = Constants.C.Empty;
                    }
                    else if (_text == Constants.C.REPO || _text.StartsWith(Constants.C.repoSpace) || _text == Constants.C.REPOSITORY || _text.StartsWith(Constants.C.repositorySpace))
                    {
                        _isRepo = true;
                        _text = Constants.C.Empty;
                    }
                    else // if(tag == "SUBM" || tag == "SUBN" || tag == "HEAD")
                    {
                        // For other record types only the first word is kept, so 'INDI extra'
                        // gives 'INDI'. A single word with a trailing space is trimmed only if it
                        // appears in TextTrimExpected's list.
                        string trimText = _text.Trim();
                        if (trimText.Contains(Constants.C.SpaceString))
                        {
                            string[] splitBits = trimText.Split(new char[] { Constants.C.SpaceChar }, 2);
                            _text = splitBits[0];
                        }
                        // SUBM @SUBMITTER@
                        // FAM @FAMILYHUSBAND@
                        // SUBN @SUBMISSION@
                        else if (TextTrimExpected(_text))
                        {
                            _text = trimText;
                        }
                    }
                }
            }
            // Applied to the text of every line, including xref pointers and record types.
            _text = provider.IsGedcom7xx ? ProcessAts7(_text) : ProcessAts(_text);

            return true;
        }

        private bool TextTrimExpected(string text)
        {
            switch (text)
            {
                case "INDI ":
                case "SUBN ":
                case "SUBM ":
                case "INDIVIDUAL ":
                case "SUBMISSION ":
                case "FAM ":
                case "FAMILY ":
                case "SUBMITTER ":
                    return true;

                default:
                    return false;
            }
        }

        private string ProcessAts(string text)
        {
            //Always handle if @word@@ in the text - or never on an pointer
            if (string.IsNullOrEmpty(text) || !text.Contains(Constants.C.at))
            {
                return text;
            }

            int last = 0;
            System.Text.StringBuilder sb = new System.Text.StringBuilder(text.Length);
            //if concatenated line continue until last character is not an @
            bool linecontinue = false;
            while (last < text.Length)
            {
                //handle doubled-@@ before detecting @#?
                int at = text.IndexOf(Constants.C.at, last);
                // If there is no further @, or the @ is the last character, the rest is copied as
                // is.
                if (at < 0 || at >= text.Length - 1)
                {
                    sb.Append(text.Substring(last, text.Length - last));
                    last = text.Length;
                    break;
                }
                //detect continued lines ending with @
                if (linecontinue)
                {
                    if (text[at + 1] != Constants.C.at)
                    {
                        linecontinue = false;
                    }
                    sb.Append(text.Substring(last, at - last + 2));
                }
                else if (text[at + 1] == Constants.C.hash)
                {
                    //start of line continue at an @#X@
                    linecontinue = true;
                    sb.Append(text.Substring(last, at - last + 2));
                }
                else if (text[at + 1] == Constants.C.at)
                {
                    //handle doubled-@@
                    sb.Append(text.Substring(last, at - last + 1));
                }
                else
                {
                    //@word@
                    sb.Append(text.Substring(last, at - last + 2));
                }
                // Each handled @ consumes two characters: the @ and the one after it.
                last = at + 2;
            }
            return sb.ToString();
        }

        private string ProcessAts7(string text)
        {
            // GEDCOM 7 only escapes a leading @@, so '@@me' gives '@me' and any later @ signs are
            // left untouched.
            if (text != null && text.Length >= 2 && text[0] == '@' && text[1] == '@')
            {
                return text.Substring(1);
            }
            return text;
        }

		// This function verifies that this Gedcom lines text does not exceed maxLen
		public bool VerifyTextLength(int maxLen, GedcomImportProvider provider)
		{
			// Empty text always passes; text longer than maxLen logs TextTooLong with the tag and
			// the length.
			if (IsTextNullOrEmpty || _text.Length <= maxLen)
			{
				return true;
			}

            provider.LogError(_lineNum, GedcomErrCode.TextTooLong, _tag, _text.Length.ToString());
            return false;
		}

		// === line reader functions begin ===================================================
		public GedcomLine Read(GedcomImportProvider provider)
        {
            // READ THE NEXT LINE
            string lineStr;
            // The builder starts from this line's own text, so CONC and CONT pieces are appended
            // after it.
            System.Text.StringBuilder longText = new System.Text.StringBuilder(_text);
            while ((lineStr = provider.ReadLine()) != null)
            {
                if (lineStr.Length == 0)   // ignore empty lines
                    continue;

                // parse the line
                GedcomLine line = new GedcomLine(provider); // Parse the line into the various parameters
                // Lines that fail to parse are skipped, since Parse has already logged why.
                if (line.Parse(lineStr, provider))
                {
                    // if reached a new record
                    if (line._level == 0)
                    {
                        // A level-0 line starts the next record and ends this line, however deep
                        // it is.
                        _text = longText.ToString();
                        longText = null;
                        return line;
                    }

                    // CONC is folded only before GEDCOM 7; in GEDCOM 7 it falls through and, if
                    // deeper, becomes an ordinary child.
                    if (!provider.IsGedcom7xx)
                    {
                        // restore backwards CONC
                        if (line._tag == Constants.C.CONC || line._tag == Constants.C.CONCATENATION)
                        {
                            // A CONC must be deeper than this line, or it is logged under this
                            // line's number and dropped. For example, '1 NOTE abc' followed by '2
                            // CONC def' gives 'abcdef', or 'abc def' when AppendSpaceOnConc is
                            // set.
                            if (line._level > _level)
                        {
                            if (provider.AppendSpaceOnConc && longText.Length > 0 && !longText.ToString().EndsWith(" "))
                            {
                                longText.Append(" "); // add space if there is not already one
                                // this is in response to EDITS KEEP byte count limitation on VI
                            }
                            longText.Append(line._text);
                        }
                        else
                        {
                            provider.LogError(_lineNum, GedcomErrCode.ConcWrong);
                        }
                            continue;
                        }
                    }

                    if (line._tag == Constants.C.CONT || line._tag == Constants.C.CONTINUED)
                    {
                        if (line._level > _level)
                        {
                            // CONT starts a new line in the text, marked by a carriage return:
                            // 'abc' plus '2 CONT ghi' gives 'abc\rghi'.
                            longText.Append("\r" + line._text);
                        }
                        else
                        {
                            provider.LogError(_lineNum, GedcomErrCode.ContWrong);
                        }
                        continue;
                    }

                    // Each deeper line becomes a child and reads its own subtree; its Read returns
                    // the line after that subtree, which is tested again. A sibling or shallower
                    // line ends the loop and is handed back to the caller.
                    while (line != null && line._level > _level)
                    {
                        if (Lines == null)
                        {
                            Lines = new List<GedcomLine>();
                        }
                        Lines.Add(line);
                        line = line.Read(provider); // recursive
                    } // while line>level
                    // Only a DATE line that ends a subtree and is handed back here is sampled; the
                    // static list keeps at most 50 entries.
                    if (line != null && line.Tag == C.DATE)
                    {
                        if (GedcomLine.Dates.Count < 50)
                        {
                            GedcomLine.Dates.Add(line.Text);
                        }
                    }

                    // moved finish code here
                    // WE'RE DONE WITH EVERYTHING BUT OUR NEXT LINE IS REQUIRED
                    _text = longText.ToString();
                    longText = null;
                    return line; // return the next line
                }
            } // while lineStr!=null
            // there is no more data in the file (AND IT SAID THERE WOULD BE :D)
            return null;
        }

		string GetXRef(string str)
		{
			// Both modes require the string to start with @.
			if (string.IsNullOrEmpty(str) || str[0] != Constants.C.at)
			{
				return null;
			}

			if (_provider.IsGedcom7xx)
			{
				try
				{
					// In GEDCOM 7 the whole match is returned with its @ signs, such as '@I1@',
					// while the branch below strips them.
					var xref = System.Text.RegularExpressions.Regex.Match(str, XRefMatchPattern);
					return xref.Success ? xref.Value : null;
				}
				catch
				{
					_provider.LogError(_lineNum, GedcomErrCode.InvalidXRef);
					return null;
				}
			}
			else
			{
				// Clean up the @S8887@ to strip off ':', '@' & '!' chars
				var splits = str.Split(_xrefDelimiters, 2, StringSplitOptions.RemoveEmptyEntries);
				if (splits.Length == 0)
				{
					return null; // @ or :
				}
				// For example, '@I12@' gives 'I12'; a first piece longer than 22 characters is cut
				// to 22.
				if (splits[0].Length <= 22)
				{
					return splits[0].TrimEnd(_xrefDelimiters);
				}
				return splits[0].Substring(0, 22);
			}
		}

		/// <summary>
		/// Searches direct children only and returns the first match, or null if there is none.
		/// </summary>
		public GedcomLine FindSubTag(string tag)
		{
			if (Lines == null)
			{
				return null;
			}
			foreach (GedcomLine line in Lines)
			{
				if (line.Tag == tag)
				{
					return line;
				}
			}
			return null;
		}

		public override string ToString()
		{
			if (!_doneToString)
			{ // for debugging a breakpoint or such
				_doneToString = true;
			}
			// XRef may be null, which string.Format prints as empty.
			return string.Format("{0} {1} {2} {3}", Level, XRef, Tag, Text);
		}

        /// <summary>
        /// Used only in GEDCOM 7 mode: an id of letters, digits or underscores between @ signs.
        /// </summary>
        private const string XRefMatchPattern = "@([a-zA-Z0-9_]+)@";

        public bool HasPrivacy
        {
            get
            {
                if (NumLines > 0 && Lines != null)
                {
                    // True when any direct child is RESN or RESTRICTION and its text, lowercased,
                    // equals the privacy constant.
                    return Lines.Any(l =>
                    {
                        if (l != null)
                        {
                            if (l.Tag != null && (l.Tag == C.RESN || l.Tag == C.RESTRICTION))
                            {
                                return l.Text?.ToLowerInvariant() == C.privacy;
                            }
                        }

                        return false;
                    });
                }
                return false;
            }
        }

        /// <summary>
        /// Output all of the dates encountered in the import file so they can be tested against known problem date formats
        /// </summary>
        public static List<string> Dates = new List<string>();
	}
}
