/*
 * Turns an ICitation into reference text and leaves any other argument to the inherited RTF
 * formatting. The format code picks a full note, a short note or a source-list entry, and any
 * other code goes to the base class, whose template terms the nested formatter fills from the
 * citation and its master source. That formatter can also place marker tokens around a span, and
 * PostFormat later rewrites each marked span in lower, sentence or title case. The options flags
 * can drop the citation's detail and text from the notes.
 */
#region Using Directives

using System;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Globalization;
using System.Text.RegularExpressions;

#endregion

namespace TaldaTor.Shared.Data
{
    public class CitationFormatInfo : RtfFormatInfo
    {
        /// <summary>
        /// These constants serve as format codes in FormatCitation and as term codes in
        /// ReplaceTerm; matching is case-sensitive, so the lowercase ms, cd and ct are separate
        /// codes.
        /// </summary>
        public const string FRN = "FRN"; // Full Reference Note
        public const string SRN = "SRN"; // Short Reference Note
        public const string SLE = "SLE"; // Source List Entry
        public const string Title = "T";
        public const string Author = "A";
        public const string PublisherName = "PN";
        public const string PublisherLocation = "PL";
        public const string PublishDate = "PD";
        public const string CallNumber = "CN";
        public const string Comments = "CM";
        public const string RepositoryName = "RN";
        public const string RepositoryLocation = "RL";
        public const string Citation = "C";
        public const string MasterSource = "ms";
        public const string CitationDetail = "cd";
        public const string CitationText = "ct";
        /// <summary>
        /// Markers written by ReplaceTerm and removed by PostFormat; if these strings appear in
        /// real citation text, PostFormat will recase that text too.
        /// </summary>
        private const string TOKEN_BEGINSENTENCECASE = "##TOKEN_BSC##";
        private const string TOKEN_ENDSENTENCECASE = "##TOKEN_ESC##";
        private const string TOKEN_BEGINTITLECASE = "##TOKEN_BTC##";
        private const string TOKEN_ENDTITLECASE = "##TOKEN_ETC##";
        private const string TOKEN_BEGINLOWERCASE = "##TOKEN_BLC##";
        private const string TOKEN_ENDLOWERCASE = "##TOKEN_ELC##";

        public new static CitationFormatInfo Default
        {
            // Hides the inherited Default and returns whatever FormatInfo.GetDefault gives for
            // ICitation with TemplatizedCitationFormatInfo.
            get { return FormatInfo.GetDefault<ICitation, TemplatizedCitationFormatInfo>();}
        }

        protected override string GetCacheKey(object obj)
        {
            return null;
        }

        protected override string InnerFormat(string format, object arg, IFormatProvider formatProvider)
        {
            // Only ICitation arguments get citation formatting; everything else keeps the base
            // behaviour.
            if (arg is ICitation)
            {
                return this.FormatCitation(format, (ICitation) arg, formatProvider);
            }
            else
            {
                return base.InnerFormat(format, arg, formatProvider);
            }
        }

        /// <summary>
        /// Lowercase spans are handled first, then sentence case, then title case, so a lowercase
        /// span nested inside a sentence-case span is lowered before the outer span is recased. The
        /// lazy (.*?) pairs each begin marker with the nearest end marker. Because . does not match
        /// a newline, a span that crosses a line break keeps its markers.
        /// </summary>
        protected override string PostFormat(string s)
        {
            // replace BLC...ELC
            s = Regex.Replace(s, TOKEN_BEGINLOWERCASE + "(.*?)" + TOKEN_ENDLOWERCASE,
                delegate(Match m)
                {
                    return m.Groups[1].Value.ToLower();
                });

            // replace BSC...ESC
            s = Regex.Replace(s, TOKEN_BEGINSENTENCECASE + "(.*?)" + TOKEN_ENDSENTENCECASE,
                delegate(Match m)
                {
                    return m.Groups[1].Value.ToProper();
                });

            // replace BTC...ETC
            s = Regex.Replace(s, TOKEN_BEGINTITLECASE + "(.*?)" + TOKEN_ENDTITLECASE,
                delegate(Match m)
                {
                    // ToTitleCase uses the current culture and leaves words that are entirely
                    // uppercase unchanged.
                    return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(m.Groups[1].Value);
                });

            return base.PostFormat(s);
        }

        private string FormatCitation(string format, ICitation citation, IFormatProvider formatProvider)
        {
            string t = string.Empty;
            // "G" and FRN both give the full note; a null or unknown code falls to the default
            // branch.
            switch (format)
            {
                case "G":
                case FRN:
                    t = FormatFullReferenceNote(citation, formatProvider);
                    break;
                case SLE:
                    t = FormatSourceListEntry(citation, formatProvider);
                    break;
                case SRN:
                    t = FormatShortReferenceNote(citation, formatProvider);
                    break;
                default:
                    t = base.InnerFormat(format, citation, formatProvider);
                    break;
            }
            return t;
        }

        protected virtual string FormatSourceListEntry(ICitation citation, IFormatProvider formatProvider)
        {
            // Builds a short note from the detail and text without checking the ved and wl flags,
            // then strips any trailing run of periods, commas and spaces. For example, "p. 5.
            // Entry." ends as "p. 5. Entry".
            return Regex.Replace(FormatShortReferenceNote(Page(citation), Text(citation), citation.Url), "[\\. ,]+$", string.Empty);
        }

        protected virtual string FormatFullReferenceNote(ICitation citation, IFormatProvider formatProvider)
        {
            // A stored footnote wins outright and is returned unchanged, ignoring both the options
            // and the flags.
            if (!string.IsNullOrEmpty(citation.Footnote))
            {
                return citation.Footnote;
            }

            // The ved and wl bits of Info control whether the text and link are included; the
            // detail depends only on the options, through Page.
            bool allowText = (citation.Info & CitationField.ved) > 0;
            bool allowLink = (citation.Info & CitationField.wl) > 0;
            return FormatFullReferenceNote(citation.Master, Page(citation), allowText ? Text(citation) : null, allowLink ? citation.Url : null);
        }

        protected virtual string FormatShortReferenceNote(ICitation citation, IFormatProvider formatProvider)
        {
            // Uses the same flag checks as the full note, but the result has no master source.
            bool allowText = (citation.Info & CitationField.ved) > 0;
            bool allowLink = (citation.Info & CitationField.wl) > 0;
            return FormatShortReferenceNote(Page(citation),  allowText ? Text(citation) : null, allowLink ? citation.Url : null);
        }

        /// <summary>
        /// The citation's detail, or null when the options leave it out.
        /// </summary>
        private string Page(ICitation citation)
        {
            return (_options & FormatOptions.ExcludeSourcePage) != 0 ? null : citation.Location;
        }

        /// <summary>
        /// The citation's text, or null when the options leave it out.
        /// </summary>
        private string Text(ICitation citation)
        {
            return (_options & FormatOptions.ExcludeSourceText) != 0 ? null : citation.CitationText;
        }

        /// <summary>
        /// Joins the master source, detail, text and link. Before the text and before the link,
        /// periods and spaces are trimmed from both ends and ". " is added as a separator. With
        /// source "Book", detail "p. 5", text "Entry" and no link, "Book, p. 5. " is trimmed to
        /// "Book, p. 5", becomes "Book, p. 5. Entry", and the final "." gives "Book, p. 5. Entry.".
        /// An empty result becomes the UnknownCitation resource text.
        /// </summary>
        private string FormatFullReferenceNote(IMasterSource source, string citationDetail, string citationText, string webLink)
        {
            string t = string.Empty;

            if (source != null)
            {
                // The master source must implement IFormattableEx, or this cast throws
                // InvalidCastException.
                t += ((IFormattableEx) source).ToString();
            }
            if (!string.IsNullOrEmpty(citationDetail))
            {
                if (t != string.Empty)
                {
                    t += ", ";
                }
                t = t + citationDetail + ". ";
            }
            if (!string.IsNullOrEmpty(citationText))
            {
                t = t.Trim(new char[] { '.', ' ' });
                if (t != string.Empty)
                {
                    t += ". ";
                }
                t += citationText;
            }
            if (!string.IsNullOrEmpty(webLink))
            {
                t = t.Trim(new char[] { '.', ' ' });
                if (t != string.Empty)
                {
                    t += ". ";
                }
                t += webLink;
            }

            t = t.Trim();
            if (t == string.Empty)
            {
                t = Properties.Resources.UnknownCitation;
            }
            return t + ".";
        }

        /// <summary>
        /// Uses the same joining steps as the full note but starts from the detail; detail "p. 5"
        /// with text "Entry" returns "p. 5. Entry.".
        /// </summary>
        private string FormatShortReferenceNote(string citationDetail, string citationText, string webLink)
        {
            string t = string.Empty;

            if (!string.IsNullOrEmpty(citationDetail))
            {
                t = t + citationDetail + ". ";
            }
            if (!string.IsNullOrEmpty(citationText))
            {
                t = t.Trim(new char[] { '.', ' ' });
                if (t != string.Empty)
                {
                    t += ". ";
                }
                t += citationText;
            }

            t = t.Trim();
            if (t.Trim() == string.Empty)
            {
                t = Properties.Resources.UnknownCitation;
            }
            return t + ".";
        }

        protected override FormatInfo.CustomFormatter GetCustomFormatter(object arg)
        {
            // Casts the argument to ICitation, so this formatter only accepts citations; the
            // current options go with it.
            return new MyCustomFormatter((ICitation) arg, this._options);
        }

        /// <summary>
        /// Fills template terms for one citation, answering the citation codes itself and passing
        /// every other term to the RTF formatter it extends.
        /// </summary>
        protected class MyCustomFormatter : RtfFormatInfo.MyCustomFormatter
        {
            protected ICitation _citation;

            public MyCustomFormatter(ICitation citation, FormatOptions options)
                : base(options)
            {
                this._citation = citation;
            }

            /// <summary>
            /// Master-source terms go to the master's own IFormattableEx.ToString with the same
            /// code, so that type must handle them, and they yield an empty string when there is no
            /// master. Uppercase SC, TC and LC open a case span and lowercase sc, tc and lc close
            /// it. These only emit markers; the recasing happens later in PostFormat, so each
            /// opening code needs its closing one.
            /// </summary>
            public override string ReplaceTerm(string term)
            {
                switch (term)
                {
                    case MasterSource:
                        return _citation.Master != null ? _citation.Master.ToString() : string.Empty;
                    case Title:
                        return _citation.Master != null ? ((IFormattableEx) _citation.Master).ToString(Title) : string.Empty;
                    case Author:
                        return _citation.Master != null ? ((IFormattableEx)_citation.Master).ToString(Author) : string.Empty;
                    case PublisherName:
                        return _citation.Master != null ? ((IFormattableEx)_citation.Master).ToString(PublisherName) : string.Empty;
                    case PublisherLocation:
                        return _citation.Master != null ? ((IFormattableEx)_citation.Master).ToString(PublisherLocation) : string.Empty;
                    case PublishDate:
                        return _citation.Master != null ? ((IFormattableEx)_citation.Master).ToString(PublishDate) : string.Empty;
                    case CallNumber:
                        return _citation.Master != null ? ((IFormattableEx)_citation.Master).ToString(CallNumber) : string.Empty;
                    case Comments:
                        return _citation.Master != null ? ((IFormattableEx)_citation.Master).ToString(Comments) : string.Empty;
                    case RepositoryName:
                        return _citation.Master != null ? ((IFormattableEx)_citation.Master).ToString(RepositoryName) : string.Empty;
                    case RepositoryLocation:
                        return _citation.Master != null ? ((IFormattableEx)_citation.Master).ToString(RepositoryLocation) : string.Empty;
                    case Citation:
                        return FormatCitation();
                    case CitationDetail:
                        return _citation.Location ?? string.Empty;
                    case CitationText:
                        return _citation.CitationText ?? string.Empty;
                    case "SC":
                        return TOKEN_BEGINSENTENCECASE;
                    case "sc":
                        return TOKEN_ENDSENTENCECASE;
                    case "TC":
                        return TOKEN_BEGINTITLECASE;
                    case "tc":
                        return TOKEN_ENDTITLECASE;
                    case "LC":
                        return TOKEN_BEGINLOWERCASE;
                    case "lc":
                        return TOKEN_ENDLOWERCASE;
                    default:
                        return base.ReplaceTerm(term);
                }
            }

            /// <summary>
            /// Works like the short note, but the ved and wl flags decide what is included instead
            /// of the options, and no trailing period is added. With location "p. 5", ved set, text
            /// "Entry" and wl clear, "p. 5" survives the trim and becomes "p. 5. Entry".
            /// </summary>
            private string FormatCitation()
            {
                string t = string.Empty;

                if (!string.IsNullOrEmpty(_citation.Location))
                {
                    t += _citation.Location;
                }

                if ((_citation.Info & CitationField.ved) > 0 && !string.IsNullOrEmpty(_citation.CitationText))
                {
                    t = t.Trim(new char[] { '.', ' ' });
                    if (t != string.Empty)
                    {
                        t += ". ";
                    }
                    t += _citation.CitationText;
                }

                if ((_citation.Info & CitationField.wl) > 0 && !string.IsNullOrEmpty(_citation.Url))
                {
                    t = t.Trim(new char[] { '.', ' ' });
                    if (t != string.Empty)
                    {
                        t += ". ";
                    }
                    t += _citation.Url;
                }

                t = t.Trim();
                if (t.Trim() == string.Empty)
                {
                    t = Properties.Resources.UnknownCitation;
                }
                return t;
            }
        }
    }
}
