// Stand-in for the Itenso RTF text converter's settings (Itenso.Rtf.Converter.Text
// .RtfTextConvertSettings): the text written for each special character and break.
namespace Itenso.Rtf.Converter.Text
{
    public class RtfTextConvertSettings
    {
        public bool IsShowHiddenText { get; set; }
        public string NonBreakingSpaceText { get; set; } = " ";
        public string EmSpaceText { get; set; } = " ";
        public string EnSpaceText { get; set; } = " ";
        public string QmSpaceText { get; set; } = " ";
        public string EmDashText { get; set; } = "-";
        public string EnDashText { get; set; } = "-";
        public string OptionalHyphenText { get; set; } = "-";
        public string NonBreakingHyphenText { get; set; } = "-";
        public string BulletText { get; set; } = "°";
        public string LeftSingleQuoteText { get; set; } = "`";
        public string RightSingleQuoteText { get; set; } = "'";
        public string LeftDoubleQuoteText { get; set; } = "``";
        public string RightDoubleQuoteText { get; set; } = "''";
        public string UnknownSpecialCharText { get; set; }
        public string LineBreakText { get; set; } = "\r\n";
        public string PageBreakText { get; set; } = "\r\n\r\n";
        public string ParagraphBreakText { get; set; } = "\r\n";
        public string SectionBreakText { get; set; } = "\r\n\r\n";
        public string UnknownBreakText { get; set; } = "\r\n";

        /// <summary>Uses the one text for line, page, paragraph, section and unknown breaks.</summary>
        public void SetBreakText(string text)
        {
            LineBreakText = PageBreakText = ParagraphBreakText = SectionBreakText = UnknownBreakText = text;
        }
    }
}
