/*
 * Describes a table header for one report section: whether it is the first occurrence and whether
 * it is first on its page, with optional text and format extras. Text set through SetHeaderText
 * gains a localized continuation suffix on every occurrence after the first.
 */
using FTM.Shared;
using FTM.Themes;
using PersonFormatUtilities = FTM.Shared.PersonFormatUtilities;

namespace FTM.Reports {
    public class ReportTableHeader {
        public ReportContext Context { get; }
        public bool IsFirst { get; }
        public bool IsFirstOnPage { get; }
        public string HeaderText { get; private set; }

        public PersonFormatUtilities.FormatExtras HeaderExtras { get; private set; }

        public ReportTableHeader(string headerStr, bool isFirst, bool firstOnPage, ReportContext ctx) : this(headerStr, null, isFirst, firstOnPage, ctx) { }

        public ReportTableHeader(string headerStr, PersonFormatUtilities.FormatExtras extras, bool isFirst,
                                 bool firstOnPage, ReportContext ctx) : this(isFirst, firstOnPage, ctx) {
            HeaderExtras = extras;
            SetHeaderText(headerStr);
        }

        /// <summary>
        /// Leaves HeaderText and HeaderExtras null; subclasses can fill the text later through
        /// SetHeaderText.
        /// </summary>
        public ReportTableHeader(bool isFirst, bool firstOnPage, ReportContext ctx) {
            IsFirst = isFirst;
            IsFirstOnPage = firstOnPage;
            Context = ctx;
        }

        /// <summary>
        /// For a repeated header, "Births" becomes "Births (" + the localized "cont." text + ")";
        /// the first occurrence keeps the text unchanged.
        /// </summary>
        protected void SetHeaderText(string str) => HeaderText = IsFirst ? str : str + " (" + Localized.Get("cont.") + ")";
    }
}
