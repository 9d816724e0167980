using System.Drawing;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Utilities;
using FTM.Shared;

namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// The footer line of a chart page: the submitter's name (when given) and the page number.
    /// </summary>
    public class BasicFooterTextView : TexterGadget
    {
        protected int pageNumber;

        public BasicFooterTextView(int pageNumber, BaseChartOptions chartOptions, IChartPrintDocument chartPrintDoc, SubmitterInfo submitterInfo)
            : base(FooterText(pageNumber, chartPrintDoc, submitterInfo), new Font(FontFamily.GenericSansSerif, 8, GraphicsUnit.Point), Color.Black,
                   StringFormat.GenericTypographic, new RectangleF(PointF.Empty, new SizeF(chartPrintDoc.DrawingAreaSizeInInches.Width, 0.2f)))
        {
            this.pageNumber = pageNumber;
        }

        static string FooterText(int pageNumber, IChartPrintDocument chartPrintDoc, SubmitterInfo submitterInfo)
        {
            string page = string.Format(GlobalStrings.PageXofY, pageNumber, chartPrintDoc.PageCount());
            return submitterInfo != null && !string.IsNullOrEmpty(submitterInfo.FullName) ? submitterInfo.FullName + "    " + page : page;
        }
    }
}
