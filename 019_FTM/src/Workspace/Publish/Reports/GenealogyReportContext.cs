using FTM.Reports.Utils;
using FTM.Reports;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Data;
using FTM.Data.NextDB;
using System.Windows;
using FTM.UI.PublishModule;
using FTM.Sync;
using Newtonsoft.Json;
using FTM.Shared;
using System.Windows.Threading;
using FTM.Reports.Export;
using FTM.Charting.Shared.Models;

namespace FTM.Workspace.Publish.Reports
{
    /// <summary>
    /// Holds the options of a genealogy report and tells the report what to redo when one changes.
    /// Every setter returns early when the value is unchanged. Options that change which items
    /// exist call InvalidateItems: generation type, parent/child relation type, generation count
    /// and non-vital facts. Options that only change appearance call InvalidateLayout: the divider
    /// line and the parent and child image settings. Read-only properties turn the image options
    /// into WPF Visibility values and grid column numbers for the item templates. The constructor
    /// sets the defaults through the same setters.
    /// </summary>
    public class GenealogyReportContext : BaseReportContext
    {
        private AncestorGenerationType _ancestorGenerationType;
        public AncestorGenerationType AncestorGenerationType
        {
            get { return _ancestorGenerationType; }
            // The equality check keeps repeated assignments of the same value from forcing a
            // costly rebuild of all items.
            set
            {
                if (_ancestorGenerationType == value)
                    return;

                _ancestorGenerationType = value;
                InvalidateItems();
            }
        }

        private bool _includeParentChildRelationType;
        public bool IncludeParentChildRelationType
        {
            get { return _includeParentChildRelationType; }
            set
            {
                if (_includeParentChildRelationType == value)
                    return;

                _includeParentChildRelationType = value;
                InvalidateItems();
            }
        }

        private int _numGenerations;
        public int NumGenerations
        {
            get { return _numGenerations; }
            // A new generation count changes which people appear, so the items are rebuilt rather
            // than only laid out again.
            set
            {
                if (_numGenerations == value)
                    return;

                _numGenerations = value;
                InvalidateItems();
            }
        }

        private bool _showGenerationDividerLine;
        public bool ShowGenerationDividerLine
        {
            get { return _showGenerationDividerLine; }
            // The divider only changes how items are drawn, so a layout pass is enough.
            set
            {
                if (_showGenerationDividerLine == value)
                    return;

                _showGenerationDividerLine = value;
                InvalidateLayout();
            }
        }

        private bool _listNonVitalFacts;
        public bool ListNonVitalFacts
        {
            get { return _listNonVitalFacts; }
            // Only code in this assembly can set this; outside code can read it.
            internal set
            {
                if (_listNonVitalFacts == value)
                    return;

                _listNonVitalFacts = value;
                InvalidateItems();
            }
        }


        /// <summary>
        /// Parent and child images start enabled, and so does the placeholder, through field
        /// initializers; the constructor does not set these.
        /// </summary>
        private bool _parentImageEnabled = true;
        public bool ParentImageEnabled
        {
            get { return _parentImageEnabled; }
            set
            {
                if (_parentImageEnabled == value)
                    return;

                _parentImageEnabled = value;
                InvalidateLayout();
            }
        }

        private ImagePosition _parentImagePosition;
        public ImagePosition ParentImagePosition
        {
            get { return _parentImagePosition; }
            set
            {
                if (_parentImagePosition == value)
                    return;

                _parentImagePosition = value;
                InvalidateLayout();
            }
        }

        private double _parentImageSize;
        public double ParentImageSize
        {
            get { return _parentImageSize; }
            set
            {
                if (_parentImageSize == value)
                    return;

                _parentImageSize = value;
                InvalidateLayout();
            }
        }

        private bool _parentUsePlaceholder = true;
        public bool ParentUsePlaceholder
        {
            get { return _parentUsePlaceholder; }
            set
            {
                if (_parentUsePlaceholder == value)
                    return;

                _parentUsePlaceholder = value;
                InvalidateLayout();
            }
        }


        private bool _childImageEnabled = true;
        public bool ChildImageEnabled
        {
            get { return _childImageEnabled; }
            set
            {
                if (_childImageEnabled == value)
                    return;

                _childImageEnabled = value;
                InvalidateLayout();
            }
        }

        private ImagePosition _childImagePosition;
        public ImagePosition ChildImagePosition
        {
            get { return _childImagePosition; }
            set
            {
                if (_childImagePosition == value)
                    return;

                _childImagePosition = value;
                InvalidateLayout();
            }
        }

        private double _childImageSize;
        public double ChildImageSize
        {
            get { return _childImageSize; }
            set
            {
                if (_childImageSize == value)
                    return;

                _childImageSize = value;
                InvalidateLayout();
            }
        }

        private bool _childUsePlaceholder = true;
        public bool ChildUsePlaceholder
        {
            get { return _childUsePlaceholder; }
            set
            {
                if (_childUsePlaceholder == value)
                    return;

                _childUsePlaceholder = value;
                InvalidateLayout();
            }
        }

        /// <summary>
        /// Collapsed, not Hidden, so a disabled image takes no space in the row.
        /// </summary>
        public Visibility ParentImageVisibility
        {
            get
            {
                if (!ParentImageEnabled)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Parent images sit in grid column 1 for any position except Right, and in column 3 for
        /// Right; for example, Left gives 1.
        /// </summary>
        public int ParentImageColumn
        {
            get
            {
                if (ParentImagePosition != ImagePosition.Right)
                    return 1;

                return 3;
            }
        }

        public Visibility ChildImageVisibility
        {
            get
            {
                if (!ChildImageEnabled)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Child images use the same rule moved two columns over: column 3 unless the position is
        /// Right, which gives 5.
        /// </summary>
        public int ChildImageColumn
        {
            get
            {
                if (ChildImagePosition != ImagePosition.Right)
                    return 3;

                return 5;
            }
        }

        /// <summary>
        /// Defaults go through the setters after the base constructor has run.
        /// IncludeParentChildRelationType is already false, so that setter returns early.
        /// NumGenerations changes from 0 to 11 and calls InvalidateItems. The two image sizes
        /// change from 0 to 72 and 48 and call InvalidateLayout.
        /// </summary>
        protected GenealogyReportContext(IDataService ds) : base(ds)
        {
            IncludeParentChildRelationType = false;
            NumGenerations = 11;
            ParentImageSize = 72;
            ChildImageSize = 48;
        }

        /// <summary>
        /// Reports a data change for any watcher without looking at it, so every check counts as
        /// changed.
        /// </summary>
        protected override bool CheckDataChangesImpl(IReportDataChangeWatcher dcw)
        {
            return true;
        }
    }
}
