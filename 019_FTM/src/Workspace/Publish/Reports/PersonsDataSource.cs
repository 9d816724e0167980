/*
 * Report data source over a person dictionary supplied as the items source. Loading copies the
 * keys into an ID list and lets subclasses sort it, and that order decides which person each item
 * index gets. Items are built on request from the ID at that index.
 */
using FTM.Reports;
using FTM.Reports.Interfaces;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;
using System.Threading;
using FTM.Shared;


namespace FTM.Workspace.Publish.Reports
{
    public abstract class PersonsDataSource<T> : BaseReportSource<T> where T : BasePersonsReportContext
    {
        IReadOnlyList<int> _personIds;
        IReadOnlyDictionary<int, IPerson> _personsMap;

        protected IReadOnlyList<int> PersonIds => _personIds;
        protected IReadOnlyDictionary<int, IPerson> PersonsMap => _personsMap;

        /// <summary>
        /// A null map gives zero items.
        /// </summary>
        protected override int ItemsCountImpl => _personsMap?.Count ?? 0;

        protected PersonsDataSource(T ctx, PersonManager people) : base(ctx)
        {
        }

        protected IPerson GetPersonById(int id)
        {
            IPerson person = null;
            // Returns null both when no map is loaded and when the ID is absent.
            if (_personsMap?.TryGetValue(id, out person) ?? false)
            {
                return person;
            }
            return null;
        }

        protected override ReportDataItem CreateItemAtIndexImpl(int idx)
        {
            // The index goes through the sorted ID list, so idx 0 is whichever ID SortPersons put
            // first. An index out of range throws.
            IPerson p = _personsMap[_personIds[idx]];
            return CreateDataItemWithPerson(idx, p);
        }

        /// <summary>
        /// Sources that build their items from prototypes override CreateItemAtIndexImpl instead
        /// and leave this unused.
        /// </summary>
        protected virtual ReportDataItem CreateDataItemWithPerson(int idx, IPerson p) => null;

        protected override void LoadItemsSource(object src, CancellationToken token)
        {
            // The source must be a person dictionary or null; null leaves an empty ID list.
            _personsMap = (IReadOnlyDictionary<int, IPerson>)src; 
            List<int> idList = new List<int>(_personsMap?.Keys ?? new List<int>());
            _personIds = idList;
            // The default SortPersons leaves the keys in the dictionary's enumeration order.
            SortPersons(idList, _personsMap);
            // The base load runs after the map and ID list are set, so they are ready for anything
            // it triggers.
            base.LoadItemsSource(src, token);
        }

        protected virtual void SortPersons(List<int> personIds, IReadOnlyDictionary<int, IPerson> personsMap) { }
    }
}
