using System.Drawing;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Utilities;

namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// The header line of a chart page: the chart's title across the top of the drawing area.
    /// </summary>
    public class BasicHeaderTextView : TexterGadget
    {
        protected int pageNumber;

        public BasicHeaderTextView(int pageNumber, BaseChartOptions chartOptions, IChartPrintDocument chartPrintDoc)
            : base(chartOptions.ChartTitle ?? string.Empty, new Font(FontFamily.GenericSansSerif, 10, GraphicsUnit.Point), Color.Black,
                   StringFormat.GenericTypographic, new RectangleF(PointF.Empty, new SizeF(chartPrintDoc.DrawingAreaSizeInInches.Width, 0.25f)))
        {
            this.pageNumber = pageNumber;
        }
    }
}
