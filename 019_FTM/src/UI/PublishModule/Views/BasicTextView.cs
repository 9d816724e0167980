using System.Drawing;
using System.Globalization;
using System.Xml.Linq;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// A block of text on a chart page: a view rectangle the width of the page's drawing area
    /// holding one SML document, which the presenter makes from the text and its font settings.
    /// </summary>
    public class BasicTextView : ViewRect
    {
        /// <summary>
        /// The rectangle that draws the text's SML document.
        /// </summary>
        protected SMLViewRect smlViewRect;

        /// <summary>
        /// Makes the SML document of the text; set by SetupPresenter.
        /// </summary>
        protected BasicTextViewPresenter presenter;

        public BasicTextView(BaseChartOptions chartOptions, IChartPrintDocument chartPrintDoc)
            : base(new RectangleF(PointF.Empty, new SizeF(chartPrintDoc.DrawingAreaSizeInInches.Width, 0.25f)), PointF.Empty)
        {
            smlViewRect = new SMLViewRect();
            AddContentGadget(smlViewRect);
            SetupPresenter();
        }

        /// <summary>
        /// Sets the presenter; a derived view puts its own in place.
        /// </summary>
        public virtual void SetupPresenter()
        {
            presenter = new BasicTextViewPresenter();
        }
    }

    /// <summary>
    /// Makes the SML document of a text view: one line of text in the given font, colour and
    /// alignment.
    /// </summary>
    public class BasicTextViewPresenter
    {
        private const string TextFont = "TextFont";
        private const string TextBrush = "TextBrush";
        private const string TextAlign = "TextAlign";

        public SmlDocument GetSMLText(string text, string fontFamily, float fontSize, FontStyle fontStyle, string brushColor,
            StringAlignment alignment, bool outline)
        {
            XElement sml = new XElement(SmlConsts.SML,
                new XElement(SmlConsts.FONTDESC, new XAttribute(SmlConsts.name, TextFont),
                    new XAttribute(SmlConsts.family, fontFamily),
                    new XAttribute(SmlConsts.size, fontSize.ToString(CultureInfo.InvariantCulture)),
                    new XAttribute(SmlConsts.style, fontStyle),
                    new XAttribute(SmlConsts.outline, outline)),
                new XElement(SmlConsts.BRUSHDESC, new XAttribute(SmlConsts.name, TextBrush), new XAttribute(SmlConsts.color, brushColor)),
                new XElement(SmlConsts.TEXTALIGNMENTDESC, new XAttribute(SmlConsts.name, TextAlign), new XAttribute(SmlConsts.alignment, alignment)),
                new XElement(SmlConsts.LINE,
                    new XElement(SmlConsts.FONT, new XAttribute(SmlConsts.name, TextFont)),
                    new XElement(SmlConsts.BRUSH, new XAttribute(SmlConsts.name, TextBrush)),
                    new XElement(SmlConsts.TEXTALIGNMENT, new XAttribute(SmlConsts.name, TextAlign)),
                    new XElement(SmlConsts.TEXT, text)));
            return new SmlDocument(sml.ToString());
        }
    }
}
