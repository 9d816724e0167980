/*
 * Report context for a set of persons keyed by ID, held in ItemsSource together with a root
 * person. SetPersons invalidates items only when the root or the set of keys changes. Data-change
 * checks also report a change when any held person has changed.
 */
using FTM.Reports;
using FTM.Reports.Interfaces;
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;
using System.Linq;
using FTM.Shared;
using FTM.UI.PublishModule;


namespace FTM.Workspace.Publish.Reports
{
    public class BasePersonsReportContext : BaseReportContext
    {
        /// <summary>
        /// Casts ItemsSource, which throws if it holds some other type; a null source gives null.
        /// </summary>
        public IReadOnlyDictionary<int, IPerson> PersonsLookup { get { return (IReadOnlyDictionary<int, IPerson>)ItemsSource; } }

        protected BasePersonsReportContext(IDataService ds) : base(ds)
        {
            DisplaySeparators = true;
        }

        public void SetPersons(IReadOnlyDictionary<int, IPerson> objectIds, IPerson rootPerson)
        {
            // Compared by reference, so a different object for the same person still counts as a
            // root change.
            bool changedRoot = RootPerson != rootPerson;
            RootPerson = rootPerson;
            bool changedIds = false;
            // Keys are compared only when the root is unchanged; a changed root already forces
            // invalidation.
            if (!changedRoot)
            {
                if (ItemsSource == null || objectIds == null)
                {
                    // This is true when exactly one of the old and new sources is null, and false
                    // when both are.
                    changedIds = ItemsSource != null || objectIds != null;
                }
                else
                {
                    // If the old source is not such a dictionary, changedIds stays false.
                    IReadOnlyDictionary<int, IPerson> oldIds = ItemsSource as IReadOnlyDictionary<int, IPerson>;
                    if (oldIds != null)
                    {
                        if (oldIds.Count != objectIds.Count)
                        {
                            changedIds = true;
                        }
                        else
                        {
                            // Compares keys only, never values. For example, old keys {1,2} and
                            // new keys {2,1} with other person objects count as unchanged, though
                            // the new map is still stored below.
                            foreach (var kvp in oldIds)
                            {
                                if (!objectIds.ContainsKey(kvp.Key))
                                {
                                    changedIds = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // The new map is always stored, even when no invalidation follows.
            ItemsSource = objectIds;
            if (changedRoot || changedIds)
            {
                InvalidateItems();
            }
        }

        protected override bool CheckDataChangesImpl(IReportDataChangeWatcher dcw)
        {
            bool changed = base.CheckDataChangesImpl(dcw);
            if (changed)
                return changed;

            // With no dictionary source there are no persons to check.
            if (!(ItemsSource is IReadOnlyDictionary<int, IPerson> personById))
                return false;

            // Stops at the first person whose ID the watcher reports as changed.
            return personById.Any(kvp => dcw.DidPersonChanged((int)kvp.Value.ID));
        }

    }
}
