/*
 * Holds the options of a family group report and decides when its items must be rebuilt. Every
 * property setter stores the new value and calls InvalidateItems only when the value actually
 * changed, so assigning the same value again does no work. CheckDataChangesImpl extends the base
 * change test. After the base check, it asks the change watcher about the root person's children,
 * then the spouse, then the spouse's children, and stops at the first person reported as changed.
 */
using FTM.Reports;
using FTM.UI.PublishModule;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.FamilyGroup
{
    public class FamilyGroupContext : BaseReportContext
    {
        private IMedia _familyPicture;
        private IPerson _spouse;
        private bool _showBlendedFamilies;
        private bool _useChronologicalOrder;
        private bool _includeThumbnails;
        private bool _useSilhouettes;
        private int _extraChildren;
        private bool _includeOtherSpouses;

        public IMedia FamilyPicture
        {
            get => _familyPicture;
            set
            {
                // Reference equality is tried first, then the static object.Equals, which copes
                // with null on either side; an equal but distinct media object therefore does not
                // trigger a rebuild.
                if (_familyPicture == value || Equals(_familyPicture, value))
                    return;
                _familyPicture = value;
                InvalidateItems();
            }
        }

        public IPerson Spouse
        {
            get => _spouse;
            set
            {
                // When the current spouse is null and a non-null value arrives, the
                // null-conditional call yields null and ?? false lets the assignment through, so
                // setting a first spouse always invalidates.
                if (_spouse == value || (_spouse?.Equals(value) ?? false))
                    return;
                _spouse = value;
                InvalidateItems();
            }
        }

        public bool ShowBlendedFamilies
        {
            get => _showBlendedFamilies;
            set
            {
                if (_showBlendedFamilies == value) return;
                _showBlendedFamilies = value;
                InvalidateItems();
            }
        }

        public bool UseChronologicalOrder
        {
            get => _useChronologicalOrder;
            set
            {
                if (_useChronologicalOrder == value) return;
                _useChronologicalOrder = value;
                InvalidateItems();
            }
        }

        public bool IncludeThumbnails
        {
            get => _includeThumbnails;
            set
            {
                if (_includeThumbnails == value) return;
                _includeThumbnails = value;
                InvalidateItems();
            }
        }

        public bool UseSilhouettes
        {
            get => _useSilhouettes;
            set
            {
                if (_useSilhouettes == value) return;
                _useSilhouettes = value;
                InvalidateItems();
            }
        }

        public int ExtraChildren
        {
            get => _extraChildren;
            set
            {
                if (_extraChildren == value) return;
                _extraChildren = value;
                InvalidateItems();
            }
        }

        public bool IncludeOtherSpouses
        {
            get => _includeOtherSpouses;
            set
            {
                if (_includeOtherSpouses == value) return;
                _includeOtherSpouses = value;
                InvalidateItems();
            }
        }


        public FamilyGroupContext(IDataService ds) : base(ds)
        {
        }


        protected override bool CheckDataChangesImpl(IReportDataChangeWatcher dcw)
        {
            // A change already found by the base check makes the walk over children unnecessary,
            // so it returns at once.
            if (base.CheckDataChangesImpl(dcw)) return true;


            if (RootPerson != null)
            {
                foreach (var child in RootPerson.GetChildren())
                {
                    // IDs are cast to int because the watcher takes an int; each child's person is
                    // checked in the order GetChildren returns them.
                    if (dcw.DidPersonChanged((int)child.Person.ID))
                        return true;
                }
            }

            if (Spouse != null)
            {
                // The spouse is tested before their children, so a change to the spouse alone is
                // enough to report a change.
                if (dcw.DidPersonChanged((int)Spouse.ID)) return true;

                foreach (var child in Spouse.GetChildren())
                {
                    if (dcw.DidPersonChanged((int)child.Person.ID))
                        return true;
                }
            }

            // Reached only when no watched person changed; with no root person and no spouse this
            // is the result straight after the base check.
            return false;
        }
    }
}
