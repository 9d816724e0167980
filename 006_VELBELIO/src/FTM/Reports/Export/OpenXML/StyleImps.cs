/*
 * Wraps Open XML style definitions so the report model can name them, mark one as the default,
 * base one on another and set their paragraph and character formatting. StyleImpBase holds the
 * shared W.Style and sends names and base-style IDs through the owning document part. The
 * paragraph and run subclasses add format wrappers over the style's property blocks, created on
 * first use.
 */
using DocumentFormat.OpenXml;
using FTM.BaseWPF.Reports.Document;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace FTM.Reports.Export.OpenXML
{
    class StyleImpBase : IStyleBase
    {
        readonly protected W.Style _style;
        private OpenXMLDocPart _part;

        protected StyleImpBase(W.Style style, OpenXMLDocPart part)
        {
            _style = style;
            _part = part;
        }

        public void SetDefault() { _style.Default = true; }
        public void SetName(string name) { _style.StyleName = new W.StyleName() { Val = _part.GetStyleNameString(name) }; }
        protected void SetBasedOn(string styleId) { _style.BasedOn = new W.BasedOn() { Val = _part.GetStyleIDString(styleId) }; }
    }
    class ParagraphStyleImp : StyleImpBase, IParagraphStyle
    {
        private ParagraphFormatImp _parFormat;
        private RunFormatImp _runFormat;

        internal ParagraphStyleImp(W.Style style, OpenXMLDocPart part) : base(style, part)
        {

        }

        public IParagraphFormat ParagraphFormat
        {
            // The wrapper is cached, and an existing StyleParagraphProperties is reused when
            // present. Repeated access therefore neither appends a second block nor loses earlier
            // settings.
            get { return _parFormat ?? (_parFormat = new ParagraphFormatImp(_style.StyleParagraphProperties ?? _style.AppendChild(new W.StyleParagraphProperties()))); }
        }

        public IRunFormat RunFormat
        {
            get { return _runFormat ?? (_runFormat = new RunFormatImp(_style.StyleRunProperties ?? _style.AppendChild(new W.StyleRunProperties()))); }
        }

        public void SetBasedOn(ParagraphStyleID styleId)
        {
            SetBasedOn(styleId.ID);
        }
    }

    class RunStyleImp : StyleImpBase, IRunStyle
    {
        private RunFormatImp _runFormat;

        internal RunStyleImp(W.Style style, OpenXMLDocPart part) : base(style, part)
        {

        }

        public IRunFormat RunFormat
        {
            // Same lazy pattern as the paragraph style: one RunFormatImp per style, over an
            // existing or newly appended StyleRunProperties.
            get { return _runFormat ?? (_runFormat = new RunFormatImp(_style.StyleRunProperties ?? _style.AppendChild(new W.StyleRunProperties()))); }
        }
        public void SetBasedOn(RunStyleID styleId)
        {
            SetBasedOn(styleId.ID);
        }
    }
}
