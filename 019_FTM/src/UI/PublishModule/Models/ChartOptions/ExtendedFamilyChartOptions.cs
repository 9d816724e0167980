using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Models.ChartOptions
{
    /// <summary>
    /// Specialized chart options for Extended Family charts.
    /// </summary>
    public class ExtendedFamilyChartOptions : BasicChartOptions
    {
        #region constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public ExtendedFamilyChartOptions()
        {
            // Written through base because the override setters below ignore assignment.
            base.ChartReportType = ChartReportType.ExtendedFamilyChart;
            base.PrimaryOrientation = ChartsPrimaryOrientation.VerticalChart;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="src"></param>
        public ExtendedFamilyChartOptions(BasicChartOptions src)
            : this()
        {
            // Set runs after the default constructor, so the fixed type and orientation are kept.
            Set(src);
        }
        #endregion constructors

        #region setting methods
        /// <summary>
        /// Creates the layout options for this chart type.
        /// </summary>
        public override void InternalFactory()
        {
            layoutOptions = new ExtendedFamilyChartLayoutOptions();
        }

        /// <summary>
        /// Override the local setting for the chart options.
        /// </summary>
        protected override void SetToExtendedFamilyChartOptions(bool useFactorySettings)
        {
            // Landscape is set before the base setup so that setup can still change it.
            ChartPrintDocument.Landscape = true;
            base.SetToExtendedFamilyChartOptions(useFactorySettings);
        }
        #endregion setting methods

        #region properties
        /// <summary>
        /// The chart type; cannot be changed.
        /// </summary>
        public override ChartReportType ChartReportType { get { return base.ChartReportType; } set{}}
        /// <summary>
        /// The chart type name.
        /// </summary>
        public override string ChartTypeName { get { return BasePublicationType.TypeString(ChartReportType.ExtendedFamilyChart); } }
        /// <summary>
        /// The primary orientation; always vertical.
        /// </summary>
        public override ChartsPrimaryOrientation PrimaryOrientation { get { return ChartsPrimaryOrientation.VerticalChart; } set {} }
        #endregion properties
    }
}
