/*
 * Formats output as plain text or RTF depending on the Options flags. The custom formatter turns
 * the terms "I" and "i" into italic marker tokens when the RTF flag is set, and drops them
 * otherwise. PostFormat then trims trailing duplicate punctuation and normalizes line breaks, or
 * turns them into spaces when NEWLINE is off. After that it either wraps the text in an RTF
 * template and swaps the markers for \i and \i0 control words, or converts existing RTF back to
 * text through a Windows Forms RichTextBox when RTF is off.
 */
using System;
using System.Linq;
using System.Text;

using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Data.Properties;
using System.Text.RegularExpressions;

namespace TaldaTor.Shared.Data
{
    public class RtfFormatInfo : FormatInfo
    {
        protected class MyCustomFormatter : FormatInfo.CustomFormatter
        {
            protected RtfFormatInfo.FormatOptions _options;

            public MyCustomFormatter(RtfFormatInfo.FormatOptions options)
            {
                _options = options;
            }

            /// <summary>
            /// Terms other than "I" and "i" are returned unchanged.
            /// </summary>
            public override string  ReplaceTerm(string term)
            {
                if (term == "I")
                {
                    if ((_options & RtfFormatInfo.FormatOptions.RTF) > 0)
                    {
                        return RtfFormatInfo.TOKEN_BEGINITALIC;
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                else if (term == "i")
                {
                    if ((_options & RtfFormatInfo.FormatOptions.RTF) > 0)
                    {
                        return RtfFormatInfo.TOKEN_ENDITALIC;
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                return term;
            }
        }

        public RtfFormatInfo()
        {
        }
        /// <summary>
        /// Matches a trailing run of two or more dots, spaces or commas unless it starts right
        /// after \i0; for example "Smith, ." becomes "Smith.".
        /// </summary>
        static readonly Regex s_dupPunctuation = new Regex(@"(?<!\\i0)[\. ,][\. ,]+$", RegexOptions.Compiled);
        /// <summary>
        /// Collapses any run of CR and LF characters into one CRLF; for example "a\n\n\nb" becomes
        /// "a\r\nb".
        /// </summary>
        static readonly Regex s_dupCRLF = new Regex(@"([\r\n][\r\n]?)+", RegexOptions.Compiled);
        /// <summary>
        /// Used only when the NEWLINE flag is off, to turn each run of line breaks into one space.
        /// </summary>
        static readonly Regex s_CRLF = new Regex(@"([\r\n]+)", RegexOptions.Compiled);
        protected FormatOptions _options = FormatOptions.RTF | FormatOptions.NEWLINE;
        /// <summary>
        /// Gets or sets the formatting options
        /// </summary>
        public FormatOptions Options
        {
            get { return _options; }
            set { _options = value; }
        }
        protected override string PostFormat(string s)
        {
            string rslt = s;
            // Punctuation and line breaks are normalized before any RTF wrapping, so EscapeRTF
            // sees only CRLF pairs to turn into \line.
            rslt = s_dupPunctuation.Replace(rslt, ".");
            rslt = s_dupCRLF.Replace(rslt, "\r\n");
            //remove all of the CRLF if the newline option isn't set
            if ((_options & FormatOptions.NEWLINE) == 0)
            {
                rslt = s_CRLF.Replace(rslt, " ");
            }

            // Text is wrapped only when it is not already RTF, the RTF flag is set and it contains
            // an italic marker. Text without markers stays plain even with RTF on.
            if (!IsRTF(rslt) && (_options & FormatOptions.RTF) > 0
                && rslt.Contains(TOKEN_BEGINITALIC) && rslt.Contains(TOKEN_BEGINITALIC))
            {
                // Escaping runs before the markers are replaced. The markers hold no backslash or
                // brace, so they pass through escaping, and the \i and \i0 put in afterwards are
                // not escaped. The current UI culture's LCID fills the \lang value.
                rslt = string.Format(RTF_TEMPLATE, EscapeRTF(rslt), System.Globalization.CultureInfo.CurrentUICulture.LCID);
                rslt = rslt.Replace(TOKEN_BEGINITALIC, RTF_BEGINITALIC);
                rslt = rslt.Replace(TOKEN_ENDITALIC, RTF_ENDITALIC);
            }
            else if (IsRTF(rslt) && (_options & FormatOptions.RTF) == 0)
            {
                rslt = StripRtf(rslt);
            }
            return rslt;
        }
        [Flags]
        public enum FormatOptions
        {
            None = 0x00,
            RTF = 0x01,
            /// <summary>
            /// Rtf is another name for the same bit as RTF.
            /// </summary>
            Rtf = RTF,
            NEWLINE = 0x02,
            /// <summary>The master source's title in bold, and in italics.</summary>
            BoldMaster = 0x04,
            ItalicMaster = 0x08,
            /// <summary>A citation's detail (page), and its text, left out.</summary>
            ExcludeSourcePage = 0x10,
            ExcludeSourceText = 0x20,
            /// <summary>Plain text: the master's title without bold or italics.</summary>
            NoEmbellishments = 0x40,
            /// <summary>Links in the text kept as links (plain-text callers clear it).</summary>
            Hyperlink = 0x80,
            /// <summary>The RTF of notes and texts cleaned before it is written (report callers clear it).</summary>
            SanitizeRtf = 0x100,
            /// <summary>Citation markers written as superscript, and links underlined.</summary>
            Superscript = 0x200,
            Underline = 0x400,
            All = 0x1fff
        }
        private const string TOKEN_BEGINITALIC = "##TOKEN_BEGINITALIC##";
        private const string TOKEN_ENDITALIC = "##TOKEN_ENDITALIC##";
        private const string RTF_BEGINITALIC = @"\i ";
        private const string RTF_ENDITALIC = @"\i0 ";
        /// <summary>
        /// Doubled braces are literal braces for string.Format. {1} receives the language id and
        /// {0} receives the escaped body.
        /// </summary>
        private const string RTF_TEMPLATE = @"{{\rtf1\ansi\viewkind4\uc1\pard\lang{1} {0}\par}}";
        private bool IsRTF(string s)
        {
            return s.Contains("rtf1");
        }
        private string EscapeRTF(string s)
        {
            // Braces, and backslashes not followed by "i " or "i0 ", get a backslash in front, and
            // each CRLF becomes \line; for example "a{b}" becomes "a\{b\}".
            return System.Text.RegularExpressions.Regex.Replace(s, @"(\\(?!i |i0 )|[{}])", @"\$1").Replace("\r\n", @"\line ");
        }

        /// <summary>
        /// With Multiline, ^ matches at the start of any line, so an RTF header on a later line
        /// still counts.
        /// </summary>
        private static Regex _regex = new Regex(@"^{\\rtf[0-9]", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

        public static bool StringIsRtf(string s)
        {
            return (!string.IsNullOrEmpty(s) && _regex.IsMatch(s));
        }

        public static string FastRtfToText(string rtfString)
        {
            // Null, empty or non-RTF input is returned unchanged.
            if (!RtfFormatInfo.StringIsRtf(rtfString))
            {
                return rtfString;
            }

            string ret;

            // A RichTextBox is created and disposed on each call to parse the RTF. Every line is
            // added with AppendLine, so the result ends with a line break.
            using (System.Windows.Forms.RichTextBox rtf = new System.Windows.Forms.RichTextBox())
            {
                rtf.Rtf = rtfString;
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                foreach (string s in rtf.Lines)
                {
                    builder.AppendLine(s);
                }

                ret = builder.ToString();
            }
            return ret;
        }

        public static string StripRtf(string rtf)
        {
            return RtfFormatInfo.FastRtfToText(rtf);
        }
    }
}
