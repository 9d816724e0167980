using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Models.ChartOptions
{
    /// <summary>
    /// Specialized chart options for All-in-One charts.
    /// </summary>
    public class AllInOneChartOptions : BasicChartOptions
    {
        #region constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public AllInOneChartOptions()
        {
            // Written through base because the override setters below ignore assignment.
            base.ChartReportType = ChartReportType.AllInOneDescendantAncestorChart;
            base.PrimaryOrientation = ChartsPrimaryOrientation.VerticalChart;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="src"></param>
        public AllInOneChartOptions(BasicChartOptions src)
            : this()
        {
            // Runs after the default constructor, so Set applies on top of this chart's fixed type
            // and orientation.
            Set(src);
        }
        #endregion constructors
        /// <summary>
        /// Creates the layout options for this chart type.
        /// </summary>
        public override void InternalFactory()
        {
            layoutOptions = new AllInOneChartLayoutOptions();
        }

        /// <summary>
        /// Override the local setting for the chart options.
        /// </summary>
        /// <param name="useFactorySettings"></param>
        protected override void SetToAllInOneChartOptions(bool useFactorySettings)
        {
            // Landscape is set before the base setup so that setup can still change it.
            ChartPrintDocument.Landscape = true;
            base.SetToAllInOneChartOptions(useFactorySettings);
        }

        #region properties
        /// <summary>
        /// The chart type; cannot be changed.
        /// </summary>
        public override ChartReportType ChartReportType { get { return base.ChartReportType; } set{}}
        /// <summary>
        /// The chart type name.
        /// </summary>
        public override string ChartTypeName { get { return BasePublicationType.TypeString(ChartReportType.AllInOneDescendantAncestorChart); } }
        /// <summary>
        /// The primary orientation; always vertical.
        /// </summary>
        public override ChartsPrimaryOrientation PrimaryOrientation { get { return ChartsPrimaryOrientation.VerticalChart; } set {} }
        #endregion properties
    }
}
