/*
 * Holds the options of a single-person report and decides whether a data change should refresh it.
 * Each option setter returns early on an unchanged value and otherwise calls InvalidateItems, so
 * any real toggle rebuilds the items. SetPerson hands the chosen person to the base context
 * through ItemsSource. CheckDataChangesImpl widens the base check so that edits to the root
 * person's spouses or children also count as relevant.
 */
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Data;
using FTM.Reports;
using FTM.Themes;
using FTM.UI.PublishModule;
using FTM.UI.PublishModule.Utilities;

namespace FTM.Workspace.Publish.Reports.Individual
{
    /// <summary>
    /// IndividualContext is an individual report context.
    /// </summary>
    public class IndividualContext : BaseReportContext
    {
        /// <summary>
        /// All four options share one pattern. Setting the same value again does nothing, so no
        /// rebuild is triggered. A real change calls InvalidateItems, so the items are rebuilt
        /// rather than only laid out again.
        /// </summary>
        private bool _useChronologicalOrder = false;
        public bool UseChronologicalOrder
        {
            get => _useChronologicalOrder;
            set
            {
                if (_useChronologicalOrder == value)
                    return;
                _useChronologicalOrder = value;
                InvalidateItems ();
            }
        }

        private bool _showBlendedFamilies = false;
        public bool ShowBlendedFamilies
        {
            get => _showBlendedFamilies;
            set
            {
                if (_showBlendedFamilies == value)
                    return;
                _showBlendedFamilies = value;
                InvalidateItems ();
            }
        }

        private bool _showLifespan = false;
        public bool ShowLifespan
        {
            get => _showLifespan;
            set
            {
                if (_showLifespan == value)
                    return;
                _showLifespan = value;
                InvalidateItems ();
            }
        }

        private bool _showIndThumbnail = false;
        public bool ShowIndThumbnail
        {
            get => _showIndThumbnail;
            set
            {
                if (_showIndThumbnail == value)
                    return;
                _showIndThumbnail = value;
                InvalidateItems ();
            }
        }

        public IndividualContext (IDataService ds)
          : base (ds)
        {
        }

        /// <summary>
        /// Sets the person for the report.
        /// </summary>
        /// <param name="p">The person for the report.</param>
        public void SetPerson (IPerson p)
        {
            // The person is stored only as the base context's ItemsSource, and no option is reset
            // here.
            ItemsSource = p;
        }

        #region REAL_TIME_UPDATE

        /// <summary>
        /// Returns true when the base check reports a change. Otherwise it returns true only if
        /// some person changed and that person is a spouse of the root person in one of its
        /// relationships, or one of its children. Returns false when no root person is set.
        /// </summary>
        protected override bool CheckDataChangesImpl(IReportDataChangeWatcher dcw)
        {
            // Check the obvious
            if (base.CheckDataChangesImpl(dcw))
                return true;

            // If person nothing is changed
            if (!dcw.HasChangedPerson)
                return false;

            // Then consider person's relationships
            if (null != RootPerson)
            {
                // If "our" spouses or person itself or children were changed
                foreach (IRelationship rel in RootPerson.GetRelationships(false))
                {
                    // Relationships whose spouse lookup yields null are skipped.
                    IPerson person = ReportUtils.GetSpouse(RootPerson, rel);
                    if (null != person && dcw.DidPersonChanged((int)person.ID))
                        return true;
                }
                foreach (var child in RootPerson.GetChildren())
                {
                    // Children are wrapped, so the ID is read from child.Person and cast to int,
                    // as DidPersonChanged expects.
                    if (dcw.DidPersonChanged((int)child.Person.ID))
                        return true;
                }
            }
            return false;
        }

        #endregion REAL_TIME_UPDATE
    }
}
