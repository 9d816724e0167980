/*
 * One options class for each chart type. Each constructor writes the type through
 * base.ChartReportType, because every override here ignores writes. InternalFactory gives each
 * type its own layout options class. The SetTo method overrides fix the print document's
 * orientation before the base applies the type's settings. Properties that a chart type does not
 * let vary are overridden with a getter that returns a fixed value and a setter that drops what it
 * is given, so callers read the fixed value whatever is assigned or copied in.
 */
using FTM.Charting.Shared.Models;
using Microsoft.Practices.CompositeUI.SmartParts;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.ChartOptions
{
    public class Fan180ChartOptions : BasicChartOptions
    {
        #region Constructors

        public Fan180ChartOptions()
        {
            // The chart type is written through base, as its overridden setter ignores writes. The
            // other assignments go through the overridden setters, most of which ignore the value.
            // They are kept so the constructor reads as the type's defaults; the getters return
            // the fixed values either way.
            base.ChartReportType = ChartReportType.Fan180;
            PrimaryOrientation = ChartsPrimaryOrientation.RowsHorizontal;
            BoxesOverlapPageBreaks = true;
            IncludeSiblingsOfRootNode = false;
            IncludeSpousesOfRootNode = false;
            // IncludeEmptyNodes is not overridden in this class, so this assignment sets a real
            // default that later settings can change.
            IncludeEmptyNodes = true;
        }

        /// <summary>
        /// The type's defaults are built first, then Set copies the source; the fixed getters below
        /// still return their fixed values afterwards.
        /// </summary>
        public Fan180ChartOptions(BasicChartOptions src)
            : this()
        {
            Set(src);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Replaces the layout options with this type's own class; every subclass here does the
        /// same with its own layout class.
        /// </summary>
        public override void InternalFactory()
        {
            layoutOptions = new Fan180LayoutOptions();
        }

        /// <summary>
        /// Landscape is forced on before the base settings run. Of the types here, Fan180,
        /// Hourglass, Tree and VerticalPedigree use landscape, and HorizontalHourglass and
        /// StandardPedigree use portrait.
        /// </summary>
        protected override void SetTo180FanChartOptions(bool useFactorySettings)
        {
            ChartPrintDocument.Landscape = true;
            base.SetTo180FanChartOptions(useFactorySettings);
        }

        #endregion

        #region Properties Overrides

        /// <summary>
        /// The getter passes through to the base, so the type is whatever the constructor wrote;
        /// only writes through this property are dropped.
        /// </summary>
        public override ChartReportType ChartReportType
        {
            get
            {
                return base.ChartReportType;
            }
            set
            {
                //do nothing
            }
        }

        /// <summary>
        /// Built from the fixed enum value rather than from ChartReportType, so the name does not
        /// depend on the base field.
        /// </summary>
        public override string ChartTypeName
        {
            get
            {
                return BasePublicationType.TypeString(ChartReportType.Fan180);
            }
        }

        /// <summary>
        /// For this type, rows are always horizontal, boxes may always overlap page breaks, and the
        /// root's siblings and spouses are never included.
        /// </summary>
        public override ChartsPrimaryOrientation PrimaryOrientation
        {
            get
            {
                return ChartsPrimaryOrientation.RowsHorizontal;
            }
            set
            {
                //do nothing
            }
        }

        public override bool BoxesOverlapPageBreaks
        {
            get
            {
                return true;
            }
            set
            {
                // do nothing
            }
        }

        public override bool IncludeSiblingsOfRootNode
        {
            get
            {
                return false;
            }
            set
            {
                // do nothing
            }
        }

        public override bool IncludeSpousesOfRootNode
        {
            get
            {
                return false;
            }
            set
            {
                // do nothing
            }
        }
        #endregion

    }

    public class HorizontalHourglassChartOptions : BasicChartOptions
    {
        #region Constructors

        /// <summary>
        /// Overlap is not overridden here, so Overlap.Page is a real default that later settings
        /// may change. The orientation assignment is dropped by the override below.
        /// </summary>
        public HorizontalHourglassChartOptions()
        {
            base.ChartReportType = ChartReportType.HorizontalHourglass;
            Overlap = Overlap.Page;
            PrimaryOrientation = ChartsPrimaryOrientation.RowsVertical;
        }

        public HorizontalHourglassChartOptions(BasicChartOptions src)
            : this()
        {
            Set(src);
        }

        #endregion

        #region Internal Methods

        public override void InternalFactory()
        {
            layoutOptions = new HorizontalHourglassLayoutOptions();
        }

        /// <summary>
        /// Portrait is forced before the base settings are applied.
        /// </summary>
        protected override void SetToHorizontalHourglassChartOptions(bool useFactorySettings)
        {
            ChartPrintDocument.Landscape = false;
            base.SetToHorizontalHourglassChartOptions(useFactorySettings);
        }

        #endregion

        #region Properties Overrides

        public override ChartReportType ChartReportType
        {
            get
            {
                return base.ChartReportType;
            }
            set
            {
                //do nothing
            }
        }

        public override string ChartTypeName
        {
            get
            {
                return BasePublicationType.TypeString(ChartReportType.HorizontalHourglass);
            }
        }
        
        /// <summary>
        /// Fixed at RowsVertical; assignments, including the constructor's, have no effect.
        /// </summary>
        public override ChartsPrimaryOrientation PrimaryOrientation
        {
            get
            {
                return ChartsPrimaryOrientation.RowsVertical;
            }
            set
            {
                //do nothing
            }
        }

        #endregion
    }

    public class HourglassChartOptions : BasicChartOptions
    {
        #region Constructors

        public HourglassChartOptions()
        {
            // The orientation assignment is dropped; the override below fixes rows as horizontal.
            base.ChartReportType = ChartReportType.Hourglass;
            PrimaryOrientation = ChartsPrimaryOrientation.RowsHorizontal;
        }

        public HourglassChartOptions(BasicChartOptions src)
            : this()
        {
            Set(src);
        }

        #endregion

        #region Internal Methods

        public override void InternalFactory()
        {
            layoutOptions = new HourglassLayoutOptions();
        }

        /// <summary>
        /// Landscape is forced before the base settings are applied.
        /// </summary>
        protected override void SetToHourglassChartOptions(bool useFactorySettings)
        {
            ChartPrintDocument.Landscape = true;
            base.SetToHourglassChartOptions(useFactorySettings);
        }

        #endregion

        #region Properties Overrides

        public override ChartReportType ChartReportType
        {
            get
            {
                return base.ChartReportType;
            }
            set
            {
                //do nothing
            }
        }

        public override string ChartTypeName
        {
            get
            {
                return BasePublicationType.TypeString(ChartReportType.Hourglass);
            }
        }
        
        public override ChartsPrimaryOrientation PrimaryOrientation
        {
            get
            {
                return ChartsPrimaryOrientation.RowsHorizontal;
            }
            set
            {
                //do nothing
            }
        }
        #endregion
    }

    public class StandardPedigreeChartOptions : BasicChartOptions
    {
        #region Constructors

        public StandardPedigreeChartOptions()
        {
            // This class does not override the root sibling and spouse properties, so these two
            // assignments are real defaults that can be changed later.
            base.ChartReportType = ChartReportType.StandardPedigree;
            IncludeSiblingsOfRootNode = false;
            IncludeSpousesOfRootNode = false;
        }

        public StandardPedigreeChartOptions(BasicChartOptions src)
            : this()
        {
            Set(src);
        }

        #endregion

        #region Internal Methods

        public override void InternalFactory()
        {
            layoutOptions = new StandardPedigreeLayoutOptions();
        }

        /// <summary>
        /// Portrait is forced before the base settings are applied.
        /// </summary>
        protected override void SetToStandardPedigreeChartOptions(bool useFactorySettings)
        {
            ChartPrintDocument.Landscape = false;
            base.SetToStandardPedigreeChartOptions(useFactorySettings);
        }
        #endregion

        #region Properties Overrides

        public override ChartReportType ChartReportType
        {
            get
            {
                return base.ChartReportType;
            }
            set
            {
                //do nothing
            }
        }

        public override string ChartTypeName
        {
            get
            {
                return BasePublicationType.TypeString(ChartReportType.StandardPedigree);
            }
        }

        /// <summary>
        /// Unlike the other overrides, this setter does reach the base, but it always stores
        /// RowsVertical, so the stored value and the getter agree. Example: assigning
        /// RowsHorizontal stores RowsVertical, and RowsVertical is what is read back.
        /// </summary>
        public override ChartsPrimaryOrientation PrimaryOrientation
        {
            get
            {
                return ChartsPrimaryOrientation.RowsVertical;
            }
            set
            {
                // Required for the chart settings workflow. The client will decide which clartsOption default to use then the default will be changed via this property setter.
                base.PrimaryOrientation = ChartsPrimaryOrientation.RowsVertical;
            }
        }
        #endregion
    }

    public class TreeChartOptions : BasicChartOptions
    {
        #region Constructors

        public TreeChartOptions()
        {
            // Only the IncludeEmptyNodes assignment reaches a real field; orientation, overlap,
            // siblings and spouses are fixed by the overrides below.
            base.ChartReportType = ChartReportType.Tree;
            PrimaryOrientation = ChartsPrimaryOrientation.RowsHorizontal;
            Overlap = Overlap.Page;
            IncludeSiblingsOfRootNode = false;
            IncludeSpousesOfRootNode = false;
            IncludeEmptyNodes = true;
        }

        public TreeChartOptions(BasicChartOptions src)
            : this()
        {
            Set(src);
        }

        #endregion

        #region Internal Methods

        public override void InternalFactory()
        {
            layoutOptions = new TreeLayoutOptions();
        }

        /// <summary>
        /// Landscape is forced before the base settings are applied.
        /// </summary>
        protected override void SetToTreeChartOptions(bool useFactorySettings)
        {
            ChartPrintDocument.Landscape = true;
            base.SetToTreeChartOptions(useFactorySettings);
        }

        #endregion

        #region Properties Overrides

        public override ChartReportType ChartReportType
        {
            get
            {
                return base.ChartReportType;
            }
            set
            {
                //do nothing
            }
        }

        public override string ChartTypeName
        {
            get
            {
                return BasePublicationType.TypeString(ChartReportType.Tree);
            }
        }

        public override ChartsPrimaryOrientation PrimaryOrientation
        {
            get
            {
                return ChartsPrimaryOrientation.RowsHorizontal;
            }
            set
            {
                // do nothing
            }
        }

        public override Overlap Overlap
        {
            get
            {
                return Overlap.Page;
            }
            set
            { 
                //Tree Charts always have their overlap set to Page
            }
        }

        /// <summary>
        /// Root siblings and spouses are never included in this type, whatever is assigned.
        /// </summary>
        public override bool IncludeSiblingsOfRootNode
        {
            get
            {
                return false;
            }
            set
            {
                // do nothing
            }
        }

        public override bool IncludeSpousesOfRootNode
        {
            get
            {
                return false;
            }
            set
            {
                // do nothing
            }
        }
        #endregion
    }

    public class VerticalPedigreeChartOptions : BasicChartOptions
    {
        #region Constructors

        public VerticalPedigreeChartOptions()
        {
            // The orientation assignment is dropped; the override below fixes rows as horizontal.
            base.ChartReportType = ChartReportType.VerticalPedigree;
            PrimaryOrientation = ChartsPrimaryOrientation.RowsHorizontal;
        }

        public VerticalPedigreeChartOptions(BasicChartOptions src)
            : this()
        {
            Set(src);
        }

        #endregion

        #region Internal Methods

        public override void InternalFactory()
        {
            layoutOptions = new VerticalPedigreeLayoutOptions();
        }

        /// <summary>
        /// Landscape is forced before the base settings are applied, unlike the standard pedigree,
        /// which forces portrait.
        /// </summary>
        protected override void SetToVerticalPedigreeChartOptions(bool useFactorySettings)
        {
            ChartPrintDocument.Landscape = true;
            base.SetToVerticalPedigreeChartOptions(useFactorySettings);
        }
        #endregion

        #region Properties Overrides

        public override ChartReportType ChartReportType
        {
            get
            {
                return base.ChartReportType;
            }
            set
            {
                //do nothing
            }
        }

        public override string ChartTypeName
        {
            get
            {
                return BasePublicationType.TypeString(ChartReportType.VerticalPedigree);
            }
        }

        /// <summary>
        /// Fixed at RowsHorizontal, while the standard pedigree reports RowsVertical.
        /// </summary>
        public override ChartsPrimaryOrientation PrimaryOrientation
        {
            get
            {
                return ChartsPrimaryOrientation.RowsHorizontal;
            }
            set
            {
                // do nothing
            }
        }
        #endregion
    }

}
