using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Models;

namespace FTM.Charting.Shared.Utilities
{
    /// <summary>
    /// Makes a chart away from the screen: the meta chart of the options, loaded and cut into its
    /// pages, for printing, books and export; and the chart drawn into a picture.
    /// </summary>
    public class BaseChartPageGenerator : IDisposable
    {
        protected MetaChart metaChart;
        protected BitMapGraphicsGenerator bitMapGraphicsGenerator;

        protected BaseChartPageGenerator()
        {
        }

        public BaseChartPageGenerator(BaseChartOptions chartOptions)
        {
            Setup(chartOptions);
        }

        /// <summary>
        /// The meta chart of the options, measured against a bitmap, loaded.
        /// </summary>
        protected virtual void Setup(BaseChartOptions chartOptions)
        {
            metaChart = new MetaChart();
            metaChart.ChartOptions = chartOptions;
            metaChart.ChartPrintDocument = chartOptions.ChartPrintDocument;
            bitMapGraphicsGenerator = new BitMapGraphicsGenerator();
            metaChart.GraphicsGenerator = bitMapGraphicsGenerator;
            LoadChart();
        }

        public MetaChart MetaChart
        {
            get { return metaChart; }
        }

        protected void LoadChart()
        {
            metaChart.LoadChart();
        }

        /// <summary>
        /// The chart's area drawn at dpi dots per inch on white.
        /// </summary>
        public static Bitmap ChartToBitMap(RectangleF area, float dpi, MetaChart chart)
        {
            if (area.Width <= 0 || area.Height <= 0)
            {
                throw new EmptyChartException();
            }
            Bitmap bitmap = new Bitmap((int)Math.Ceiling(area.Width * dpi), (int)Math.Ceiling(area.Height * dpi));
            bitmap.SetResolution(dpi, dpi);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                DrawChart(graphics, area, chart);
            }
            return bitmap;
        }

        /// <summary>
        /// Writes the whole chart (every gadget) to the file as a picture of the format; a
        /// metafile format records the drawing itself.
        /// </summary>
        public static void SaveToFile(MetaChart metaChart, ImageFormat imageFormat, string fileName)
        {
            RectangleF area = metaChart.CalculateGadgetsBounds();
            if (area.Width <= 0 || area.Height <= 0)
            {
                throw new EmptyChartException();
            }
            if (imageFormat.Guid == ImageFormat.Wmf.Guid || imageFormat.Guid == ImageFormat.Emf.Guid)
            {
                using (Bitmap reference = new Bitmap(1, 1))
                using (Graphics referenceGraphics = Graphics.FromImage(reference))
                {
                    IntPtr hdc = referenceGraphics.GetHdc();
                    try
                    {
                        using (Metafile metafile = new Metafile(fileName, hdc, new RectangleF(PointF.Empty, area.Size), MetafileFrameUnit.Inch, EmfType.EmfPlusDual))
                        using (Graphics graphics = Graphics.FromImage(metafile))
                        {
                            DrawChart(graphics, area, metaChart);
                        }
                    }
                    finally
                    {
                        referenceGraphics.ReleaseHdc(hdc);
                    }
                }
                return;
            }
            using (Bitmap bitmap = ChartToBitMap(area, 96, metaChart))
            {
                bitmap.Save(fileName, imageFormat);
            }
        }

        static void DrawChart(Graphics graphics, RectangleF area, MetaChart chart)
        {
            graphics.PageUnit = chart.ChartOptions.GraphicsUnit;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.TranslateTransform(-area.X, -area.Y);
            DrawableEventArgs eventArgs = new DrawableEventArgs(graphics);
            foreach (var gadget in chart.Gadgets.ToList())
            {
                gadget.Draw(chart, eventArgs);
            }
        }

        public virtual void Dispose()
        {
            if (metaChart != null)
            {
                metaChart.Dispose();
                metaChart = null;
            }
            if (bitMapGraphicsGenerator != null)
            {
                bitMapGraphicsGenerator.Dispose();
                bitMapGraphicsGenerator = null;
            }
        }
    }
}
