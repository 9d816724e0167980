using System.Drawing;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Utilities;
using FTM.Shared;

namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// The submitter's name and address block, set under the chart's bottom left corner unless the
    /// user has placed it.
    /// </summary>
    public class BasicSubmitterInfoView : TexterGadget
    {
        protected RectangleF chartBounds;

        public BasicSubmitterInfoView(BaseChartOptions chartOptions, IChartPrintDocument chartPrintDoc, RectangleF chartBounds, SubmitterInfo submitterInfo)
            : base(SubmitterText(submitterInfo), new Font(FontFamily.GenericSansSerif, 8, GraphicsUnit.Point), Color.Black, StringFormat.GenericTypographic, RectangleF.Empty)
        {
            this.chartBounds = chartBounds;
            userMoveable = true;
            selectable = true;
        }

        static string SubmitterText(SubmitterInfo submitterInfo)
        {
            if (submitterInfo == null)
            {
                return string.Empty;
            }
            string cityLine = string.Join(" ", new[] { submitterInfo.City, submitterInfo.State, submitterInfo.PostalCode });
            string text = string.Empty;
            foreach (string line in new[] { submitterInfo.FullName, submitterInfo.Address, submitterInfo.AddressLine2, cityLine.Trim(), submitterInfo.Country, submitterInfo.Telephone, submitterInfo.Email })
            {
                if (!string.IsNullOrWhiteSpace(line))
                {
                    text += (text.Length > 0 ? "\n" : string.Empty) + line;
                }
            }
            return text;
        }

        /// <summary>
        /// Whether the user moved the block to where it is.
        /// </summary>
        public bool UserPositioned { get; set; }

        /// <summary>
        /// Measures the block and sets it under the chart's bottom left corner.
        /// </summary>
        public virtual void SizeAndPosition(Graphics graphics)
        {
            bool fontShouldDispose;
            Font font = GenerateFont(out fontShouldDispose);
            try
            {
                SizeF size = SmlDocument.Measure(graphics, text, font);
                Bounds = new RectangleF(chartBounds.Left, chartBounds.Bottom - size.Height, size.Width, size.Height);
            }
            finally
            {
                if (fontShouldDispose)
                {
                    font.Dispose();
                }
            }
        }

        public virtual void PageViewUpdated()
        {
        }
    }
}
