using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Models.ChartOptions
{
    /// <summary>
    /// Specialized chart options for Fan charts.
    /// </summary>
    public class FanChartOptions : BasicChartOptions
    {
        #region constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public FanChartOptions()
        {
            // Set through base because the overrides below ignore assignment.
            base.ChartReportType = ChartReportType.FanChart;
            base.PrimaryOrientation = ChartsPrimaryOrientation.VerticalChart;

            //override defaults
            base.BoxesOverlapPageBreaks = true;
            // These defaults are written through base; the overrides below then fix the same
            // values for any later assignment.
            base.IncludeSiblingsOfRootNode = false;
            base.IncludeSpousesOfRootNode = false;
            // Empty nodes are included by default and, unlike the root options, can still be
            // changed.
            base.IncludeEmptyNodes = true;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="src"></param>
        public FanChartOptions(BasicChartOptions src)
            : this()
        {
            // Set from the source cannot change type, orientation, overlap of page breaks or root
            // siblings/spouses, since those setters are empty.
            Set(src);
        }
        #endregion constructors

        #region setting methods
        /// <summary>
        /// Creates the layout options for this chart type.
        /// </summary>
        public override void InternalFactory()
        {
            layoutOptions = new FanChartLayoutOptions();
        }

        /// <summary>
        /// Override the local setting for the chart options.
        /// </summary>
        protected override void SetToFanChartOptions(bool useFactorySettings)
        {
            // Landscape is set before the base setup so that setup can still change it.
            ChartPrintDocument.Landscape = true;
            base.SetToFanChartOptions(useFactorySettings);
        }
        #endregion setting methods

        #region overrides
        /// <summary>
        /// The chart type; cannot be changed.
        /// </summary>
        public override ChartReportType ChartReportType { get { return base.ChartReportType; } set{}}
        /// <summary>
        /// The chart type name.
        /// </summary>
        public override string ChartTypeName { get { return BasePublicationType.TypeString(ChartReportType.FanChart); } }
        /// <summary>
        /// The primary orientation; always vertical.
        /// </summary>
        public override ChartsPrimaryOrientation PrimaryOrientation { get { return ChartsPrimaryOrientation.VerticalChart; } set {} }
        /// <summary>
        /// Boxes always overlap page breaks.
        /// </summary>
        public override bool BoxesOverlapPageBreaks { get { return true; } set{} }
        /// <summary>
        /// Siblings of the root are never included.
        /// </summary>
        public override bool IncludeSiblingsOfRootNode { get { return false; } set {} }
        /// <summary>
        /// Spouses of the root are never included.
        /// </summary>
        public override bool IncludeSpousesOfRootNode { get { return false; } set {} }
        #endregion overrides
    }
}
