using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Utilities;

namespace FTM.UI.PublishModule.Models.ChartOptions
{
    /// <summary>
    /// Specialized chart options for BowTie charts.
    /// </summary>
    public class BowTieChartOptions : BasicChartOptions
    {
        #region constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public BowTieChartOptions()
        {
            base.ChartReportType = ChartReportType.BowTie;
            // The bow-tie chart is horizontal; overlap and orientation are written through base
            // because their overrides ignore assignment.
            base.Overlap = Overlap.HorizontalOverlap;
            base.PrimaryOrientation = ChartsPrimaryOrientation.HorizontalChart;

            //overrides
            base.IncludeSiblingsOfRootNode = false;
            base.IncludeSpousesOfRootNode = false;
            base.IncludeEmptyNodes = true;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="src"></param>
        public BowTieChartOptions(BasicChartOptions src)
            : this()
        {
            // Set cannot change the type, overlap, orientation or root spouses, whose setters are
            // empty.
            Set(src);
        }
        #endregion constructors

        #region setting methods
        /// <summary>
        /// Creates the layout options for this chart type.
        /// </summary>
        public override void InternalFactory()
        {
            layoutOptions = new BowTieLayoutOptions();
        }

        /// <summary>
        /// Override the local setting for the chart options.
        /// </summary>
        protected override void SetToBowTieChartOptions(bool useFactorySettings)
        {
            // Landscape is set before the base setup so that setup can still change it.
            ChartPrintDocument.Landscape = true;
            base.SetToBowTieChartOptions(useFactorySettings);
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
        public override string ChartTypeName { get { return BasePublicationType.TypeString(ChartReportType.BowTie); } }
        /// <summary>
        /// The overlap; always horizontal.
        /// </summary>
        public override Overlap Overlap { get { return FTM.Charting.Shared.Models.Overlap.HorizontalOverlap; } set {} }
        /// <summary>
        /// The primary orientation; always horizontal.
        /// </summary>
        public override ChartsPrimaryOrientation PrimaryOrientation { get { return ChartsPrimaryOrientation.HorizontalChart; } set {} }
        /// <summary>
        /// Spouses of the root are never included.
        /// </summary>
        public override bool IncludeSpousesOfRootNode { get { return false; } set{}}
        #endregion overrides
    }
}
