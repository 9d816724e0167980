using System.Drawing;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Utilities;

namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// A text box the user puts anywhere on a chart.
    /// </summary>
    public class BasicTextAnywhereView : TexterGadget
    {
        public BasicTextAnywhereView(string text, BaseChartOptions chartOptions, IChartPrintDocument chartPrintDoc, IGraphicsGenerator graphicsGenerator)
            : base(text, new Font(FontFamily.GenericSansSerif, 10, GraphicsUnit.Point), Color.Black, StringFormat.GenericDefault, RectangleF.Empty)
        {
            GraphicsGenerator = graphicsGenerator;
            userMoveable = true;
            userSizeable = true;
            selectable = true;
        }

        /// <summary>
        /// The saved text box of the chart.
        /// </summary>
        public BasicTextAnywhereView(MetaChart metaChart, TextGadgetMetaData metaData)
            : this(metaData.Text ?? string.Empty, metaChart.ChartOptions, metaChart.ChartPrintDocument, metaChart.GraphicsGenerator)
        {
            Bounds = metaData.Bounds;
        }

        /// <summary>
        /// The box's text.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value ?? string.Empty; }
        }

        public virtual void PageViewUpdated()
        {
        }
    }
}
