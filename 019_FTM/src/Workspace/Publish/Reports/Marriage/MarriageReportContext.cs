/*
 * Adds a sort choice to the persons-report context. Changing SortBySecondary invalidates the built
 * items so they get rebuilt, while assigning the same value again does nothing.
 */
using FTM.Reports;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.Marriage {
public class MarriageReportContext : BasePersonsReportContext {
    public MarriageReportContext(IDataService ds) : base(ds) { }
    private bool _sortBySecondary;

    public bool SortBySecondary {
        get => _sortBySecondary;
        set {
            if (_sortBySecondary == value) return;
            _sortBySecondary = value;
            InvalidateItems();
        }
    }
}
} // end of namespace
