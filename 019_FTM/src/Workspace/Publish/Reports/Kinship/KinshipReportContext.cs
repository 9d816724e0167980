/*
 * Holds the options of a kinship report and turns two of them into the column layout used for
 * display. Options that affect how items are built call InvalidateItems; in KinshipSource these
 * decide which rows exist and in what order. ShowDeathDate and ShowCivilCanon only call
 * InvalidateLayout, since they just hide or show columns of rows already built.
 * ReportGenerationWillStart uses those two flags to pick one row of a precomputed star-width
 * table, then publishes six column widths and two visibilities. Those properties therefore reflect
 * the options only after it has run.
 */
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Data;
using FTM.Reports;
using System.Windows;

namespace FTM.Workspace.Publish.Reports.Kinship
{
    /// <summary>
    /// KinshipReportContext is a kinship report context.
    /// </summary>
    public class KinshipReportContext : BasePersonsReportContext
    {
        #region Report Options

        private bool _showUnrelatedIndividuals = false;
        public bool ShowUnrelatedIndividuals
        {
            get => _showUnrelatedIndividuals;
            set
            {
                if (_showUnrelatedIndividuals == value)
                    return;
                _showUnrelatedIndividuals = value;
                InvalidateItems ();
            }
        }
        /// <summary>
        /// Only the death column changes, so items built earlier stay valid and just the layout is
        /// redone.
        /// </summary>
        private bool _showDeathDate = false;
        public bool ShowDeathDate
        {
            get => _showDeathDate;
            set
            {
                if (_showDeathDate == value)
                    return;

                _showDeathDate = value;

                // No need to invalidate items
                InvalidateLayout ();
            }
        }

        private bool _showCivilCanon = false;
        public bool ShowCivilCanon
        {
            get => _showCivilCanon;
            set
            {
                if (_showCivilCanon == value)
                    return;

                _showCivilCanon = value;

                // No need to invalidate items
                InvalidateLayout ();
            }
        }
        #endregion

        #region General options
        private bool _showAKA = false;
        public bool ShowAKA
        {
            get => _showAKA;
            set
            {
                if (_showAKA == value)
                    return;
                _showAKA = value;
                InvalidateItems ();
            }
        }

        private bool _showMultiple = false;
        public bool ShowMultiple
        {
            get => _showMultiple;
            set
            {
                if (_showMultiple == value)
                    return;
                _showMultiple = value;
                InvalidateItems ();
            }
        }

        private bool _sortByKinship = false;
        public bool SortByKinship
        {
            get => _sortByKinship;
            set
            {
                if (_sortByKinship == value)
                    return;
                _sortByKinship = value;
                InvalidateItems ();
            }
        }
        #endregion

        #region Column Widths

        // 4 columns show/hide options:
        //  ShowCivilCanon          ShowDeathDate
        //          -                   -
        //          -                   +
        //          +                   -
        //          +                   +
        //
        // 6 columns widths:
        //  Name, Birthday, Death, Relationship, Civil, Canon
        //
        private static int[] _widthDefault      = new[] { 3, 1, 0, 3, 0, 0 };
        /// <summary>
        /// Each array gives star weights for Name, Birthday, Death, Relationship, Civil and Canon.
        /// A 0 weight gives a column no share of the width, which is how hidden columns collapse.
        /// </summary>
        private static int[] _widthDeath        = new[] { 5, 2, 2, 5, 0, 0 };
        private static int[] _widthCivCan       = new[] { 3, 2, 0, 3, 1, 1 };
        private static int[] _widthDeathCivCan  = new[] { 3, 2, 2, 3, 1, 1 };

        /// <summary>
        /// The row index is 2 when civil and canon are shown, plus 1 when the death date is shown,
        /// matching the order of the four arrays.
        /// </summary>
        private static GridLength[,] _allWidths = new GridLength[4, 6];

        /// <summary>
        /// Fills the table once for the type. The switch order must match the index computed in
        /// ReportGenerationWillStart, or columns would get another case's widths.
        /// </summary>
        static KinshipReportContext()
        {
            for (int one = 0; one < 4; ++one)
            {
                int[] row = null;
                switch (one)
                {
                    case 0: row = _widthDefault; break;
                    case 1: row = _widthDeath; break;
                    case 2: row = _widthCivCan; break;
                    case 3: row = _widthDeathCivCan; break;
                }
                for (int two = 0; two < 6; ++two)
                    _allWidths[one, two] = new GridLength (row[two], GridUnitType.Star);
            }
        }

        /// <summary>
        /// These bindable widths are set only by ReportGenerationWillStart.
        /// </summary>
        public GridLength CoulumnWidth0 { get; private set; }

        public GridLength CoulumnWidth1 { get; private set; }

        public GridLength CoulumnWidth2 { get; private set; }

        public GridLength CoulumnWidth3 { get; private set; }

        public GridLength CoulumnWidth4 { get; private set; }

        public GridLength CoulumnWidth5 { get; private set; }

        /// <summary>
        /// Set together with the widths, so a column's visibility and its zero or non-zero width
        /// agree.
        /// </summary>
        public Visibility DeathDateVisibility { get; private set; }

        public Visibility CivilCanonVisibility { get; private set; }

        #endregion

        public KinshipReportContext (IDataService ds)
          : base (ds)
        {
        }

        // Calculate column widths based on the options
        protected internal override void ReportGenerationWillStart ()
        {
            // Base preparation runs first, then the options are read as they stand when generation
            // starts.
            base.ReportGenerationWillStart ();

            int idx;
            // Example: ShowCivilCanon on and ShowDeathDate off give idx 2 and widths 3, 2, 0, 3,
            // 1, 1. Death gets no share, while Civil and Canon get one star each.
            if (ShowCivilCanon) idx = ShowDeathDate ? 3 : 2;
            else idx = ShowDeathDate ? 1 : 0;

            CoulumnWidth0 = _allWidths [idx, 0];
            CoulumnWidth1 = _allWidths [idx, 1];
            CoulumnWidth2 = _allWidths [idx, 2];
            CoulumnWidth3 = _allWidths [idx, 3];
            CoulumnWidth4 = _allWidths [idx, 4];
            CoulumnWidth5 = _allWidths [idx, 5];

            DeathDateVisibility = ShowDeathDate ? Visibility.Visible : Visibility.Collapsed;
            CivilCanonVisibility = ShowCivilCanon ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
