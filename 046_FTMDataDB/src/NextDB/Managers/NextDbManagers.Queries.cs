using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using FTM.Data.DB;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.DataObjects;
using FTM.Data.NextDB.Sort;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// The lists, lookups and sorted views the program's managers read through the record managers.
    /// </summary>
    internal static class NextDbQueries
    {
        /// <summary>
        /// Ids in the order a sorted view of the storage keeps them; each later call sorts the view again.
        /// </summary>
        internal static Func<IList<int>> SortedIds(Task<IUpdatableSortedDataProvider> sorting)
        {
            bool sorted = true;
            return () =>
            {
                var view = sorting.Result;
                if (!sorted)
                    view.Update().Wait();
                sorted = false;
                return (view.GetOrderedIDs() ?? new List<long>()).Select(id => (int)id).ToList();
            };
        }

        internal static SortDescriptor[] MediaOrder(MediaFileSortOrder sortOrder, bool ascending)
        {
            return new[] { new SortDescriptor(sortOrder == MediaFileSortOrder.MediaCaption ? "FileCaption" : "FileName", ascending, SortDescriptorSortOrder.ForceCaseInsensetive) };
        }

        internal static string MediaText(IDbMediaFile media, MediaFileSortOrder sortOrder)
        {
            return media == null ? string.Empty : (sortOrder == MediaFileSortOrder.MediaCaption ? media.Caption : media.FileName) ?? string.Empty;
        }

        /// <summary>
        /// A date's sort key; an empty or unreadable date sorts after every known one.
        /// </summary>
        internal static uint DateKey(string date)
        {
            var decoded = string.IsNullOrEmpty(date) ? null : date.DecodeDate();
            return decoded == null ? uint.MaxValue : decoded.SortDate;
        }

        internal static int? Year(string date)
        {
            var decoded = string.IsNullOrEmpty(date) ? null : date.DecodeDate();
            return decoded == null ? null : decoded.Year;
        }

        internal static IOrderedEnumerable<T> OrderBy<T, TKey>(IEnumerable<T> items, IOrderedEnumerable<T> ordered, Func<T, TKey> key, bool ascending, IComparer<TKey> comparer = null)
        {
            comparer = comparer ?? Comparer<TKey>.Default;
            if (ordered == null)
                return ascending ? items.OrderBy(key, comparer) : items.OrderByDescending(key, comparer);
            return ascending ? ordered.ThenBy(key, comparer) : ordered.ThenByDescending(key, comparer);
        }
    }

    internal sealed partial class NextDbPersonManager : IDbPersonManagerForReports
    {
        public IPersonProvider PersonProvider { get { return Owner.Providers.GetPersonProvider(); } }

        /// <summary>
        /// One row of a person list: the person's id (negated for an also-known-as row) and the name it shows.
        /// </summary>
        private sealed class Row
        {
            public int Id;
            public IDbPerson Person;
            public string Given, Family, Full, Reversed;
        }

        private static string Text(string s) { return s ?? string.Empty; }

        private IList<Row> Rows(bool withAka)
        {
            var rows = GetAll().Select(p => new Row { Id = p.ID, Person = p, Given = Text(p.GivenName), Family = Text(p.FamilyName), Full = Text(p.FullName), Reversed = Text(p.FullNameReversed) }).ToList();
            if (!withAka)
                return rows;
            var people = rows.ToDictionary(r => r.Id);
            foreach (var aka in Owner.Where<IDbFact>(DbUtil.Fact, "LinkTableID = ? AND FactTypeID = ?", Table.LinkTableID, (int)FactTypeID.AlsoKnownAs)
                                     .GroupBy(f => f.LinkId).Select(g => g.OrderByDescending(f => f.IsPreferred).First()))
            {
                Row person;
                if (!people.TryGetValue(aka.LinkId, out person))
                    continue;
                string[] parts = Text(aka.Text).Split('/').Select(p => p.Trim()).ToArray();
                string given = parts.Length == 3 ? parts[0] : Text(aka.Text), family = parts.Length == 3 ? parts[1] : person.Family;
                rows.Add(new Row { Id = -aka.LinkId, Person = person.Person, Given = given, Family = family, Full = (given + " " + family).Trim(), Reversed = (family + ", " + given).Trim(' ', ',') });
            }
            return rows;
        }

        /// <summary>
        /// The rows ordered by each sort order in turn; names compare without regard to case and dates by their sort keys.
        /// </summary>
        private IList<int> Ordered(IList<Row> rows, IEnumerable<Tuple<PersonSortOrder, bool, PersonFormatInfo>> sortOrders)
        {
            return Ordered(rows, (sortOrders ?? new Tuple<PersonSortOrder, bool, PersonFormatInfo>[0])
                .Select(o => Tuple.Create(o.Item1, o.Item2, o.Item3, (Predicate<int>)null)));
        }

        private IList<int> Ordered(IList<Row> rows, IEnumerable<Tuple<PersonSortOrder, bool, PersonFormatInfo, Predicate<int>>> sortOrders)
        {
            IOrderedEnumerable<Row> ordered = null;
            var names = StringComparer.CurrentCultureIgnoreCase;
            foreach (var order in sortOrders)
            {
                bool asc = order.Item2;
                if (order.Item4 != null)
                {
                    var passes = order.Item4;
                    ordered = NextDbQueries.OrderBy(rows, ordered, r => passes(r.Id), asc);
                    continue;
                }
                switch (order.Item1)
                {
                    case PersonSortOrder.surname: ordered = NextDbQueries.OrderBy(rows, ordered, r => r.Family, asc, names); break;
                    case PersonSortOrder.givenname: ordered = NextDbQueries.OrderBy(rows, ordered, r => r.Given, asc, names); break;
                    case PersonSortOrder.birthdate: ordered = NextDbQueries.OrderBy(rows, ordered, r => NextDbQueries.DateKey(r.Person.BirthDate), asc); break;
                    case PersonSortOrder.deathdate: ordered = NextDbQueries.OrderBy(rows, ordered, r => NextDbQueries.DateKey(r.Person.DeathDate), asc); break;
                    case PersonSortOrder.firstmarrdate: ordered = NextDbQueries.OrderBy(rows, ordered, r => NextDbQueries.DateKey(r.Person.MarriageDate), asc); break;
                    case PersonSortOrder.fullname:
                    case PersonSortOrder.PersonNameFormatterFunction: ordered = NextDbQueries.OrderBy(rows, ordered, r => r.Full, asc, names); break;
                    default: ordered = NextDbQueries.OrderBy(rows, ordered, r => r.Reversed, asc, names); break;
                }
            }
            return (ordered ?? rows.OrderBy(r => r.Id)).ThenBy(r => Math.Abs(r.Id)).ThenBy(r => r.Id < 0).Select(r => r.Id).ToList();
        }

        private Func<int, bool, string> NameOf(Func<IList<Row>> rows)
        {
            return (id, reversed) =>
            {
                var row = rows().FirstOrDefault(r => r.Id == id);
                return row == null ? null : reversed ? row.Reversed : row.Full;
            };
        }

        public Task<IDbUpdatablePersonSortedList> GetSortedBySortOrder(IEnumerable<Tuple<PersonSortOrder, bool, PersonFormatInfo>> sortOrders)
        {
            var orders = sortOrders.ToList();
            return Task.Run<IDbUpdatablePersonSortedList>(() =>
            {
                IList<Row> rows = null;
                return new DbPersonSortedList(() => Ordered(rows = Rows(false), orders), Get, NameOf(() => rows));
            });
        }

        public Task<IDbUpdatablePersonSortedList> GetSortedBySortOrder(IEnumerable<Tuple<PersonSortOrder, bool, PersonFormatInfo, Predicate<int>>> sortOrders)
        {
            var orders = sortOrders.ToList();
            return Task.Run<IDbUpdatablePersonSortedList>(() =>
            {
                IList<Row> rows = null;
                return new DbPersonSortedList(() => Ordered(rows = Rows(false), orders), Get, NameOf(() => rows));
            });
        }

        public Task<IPersonWithAKAEntitiesSortedList> GetSortedPeopleWithAKAEntities(IEnumerable<Tuple<PersonSortOrder, bool, PersonFormatInfo>> sortOrders)
        {
            var orders = sortOrders.ToList();
            return Task.Run<IPersonWithAKAEntitiesSortedList>(() =>
            {
                IList<Row> rows = null;
                return new DbPersonWithAKAEntitiesSortedList(() => Ordered(rows = Rows(true), orders), Get, NameOf(() => rows));
            });
        }

        private List<int> Years(Func<IDbPerson, string> dateOf, bool ascending, IList<int> idFilter)
        {
            var filter = idFilter == null ? null : new HashSet<int>(idFilter);
            var years = GetAll().Where(p => filter == null || filter.Contains(p.ID)).Select(p => NextDbQueries.Year(dateOf(p)))
                .Where(y => y.HasValue).Select(y => y.Value).Distinct();
            return (ascending ? years.OrderBy(y => y) : years.OrderByDescending(y => y)).ToList();
        }

        /// <summary>
        /// An also-known-as row shows the same person's dates, so it adds no year.
        /// </summary>
        public List<int> GetAllSortedBirthDateYears(bool ascending = true, bool addAka = false, IList<int> idFilter = null) { return Years(p => p.BirthDate, ascending, idFilter); }
        public List<int> GetAllSortedDeathDateYears(bool ascending = true, bool addAka = false, IList<int> idFilter = null) { return Years(p => p.DeathDate, ascending, idFilter); }
        public List<int> GetAllSortedMarriageDateYears(bool ascending = true, bool addAka = false, IList<int> idFilter = null) { return Years(p => p.MarriageDate, ascending, idFilter); }

        /// <summary>
        /// Children through the ChildRelationship rows of the relationships the person is a partner in, to every depth.
        /// </summary>
        public List<long> GetAllDescendants(long parentId)
        {
            var found = new HashSet<long>();
            var pending = new Queue<long>();
            pending.Enqueue(parentId);
            while (pending.Count > 0)
            {
                long id = pending.Dequeue();
                foreach (var child in Owner.Where<IDbChildRelationship>(DbUtil.ChildRelationship,
                    "RelationshipID IN (SELECT ID FROM Relationship WHERE Person1ID = ? OR Person2ID = ?)", id, id))
                {
                    if (child.PersonId != parentId && found.Add(child.PersonId))
                        pending.Enqueue(child.PersonId);
                }
            }
            return found.ToList();
        }

        private IList<IDbPerson> ForReports(Func<IPersonProviderForReports, IList<IDataObject>> read)
        {
            var reports = PersonProvider as IPersonProviderForReports;
            return reports == null ? new List<IDbPerson>() : Owner.Records(Prototype, read(reports));
        }

        public IList<IDbPerson> GetAllPersonsForSurmaneReport() { return ForReports(r => r.GetAllPersonsForSurmaneReport()); }
        public IList<IDbPerson> GetAllPersonsForListOfIndividualsReport() { return ForReports(r => r.GetAllPersonsForListOfIndividualsReport()); }
        public IList<IDbPerson> GetAllPersonsForDataErrorsReport() { return ForReports(r => r.GetAllPersonsForDataErrorsReport()); }
    }

    internal sealed partial class NextDbRelationshipManager : IDbRelationshipManagerForReports
    {
        public IRelationshipProvider RelationshipProvider { get { return Owner.Providers.GetRelationshipProvider(); } }

        public IDbRelationship CreateRelationshipWithID(int id, IDbPerson person1, IDbPerson person2)
        {
            Owner.LoadMaxIds();
            return Db.CreateRelationship(id, person1, person2);
        }

        public IEnumerable<IDbRelationship> GetReleatedRelationshipsSync(IList<int> lookupPersonsIDs, bool isSortedByWife = false)
        {
            return Owner.Records(Prototype, RelationshipProvider.GetReleatedRelationships(lookupPersonsIDs, isSortedByWife));
        }

        public IDictionary<int, IDbRelationship> GetPreferredRelationships(IList<int> lookupPersonsIDs)
        {
            return RelationshipProvider.GetPreferredRelationships(lookupPersonsIDs)
                .Select(p => new KeyValuePair<int, IDbRelationship>(p.Key, Owner.ToRecord(Prototype, p.Value)))
                .Where(p => p.Value != null).ToDictionary(p => p.Key, p => p.Value);
        }

        public IDictionary<int, IEnumerable<IDbRelationship>> GetPeopleRelationships(IList<int> lookupPersonsIDs)
        {
            return RelationshipProvider.GetPeopleRelationships(lookupPersonsIDs)
                .ToDictionary(p => p.Key, p => (IEnumerable<IDbRelationship>)Owner.Records(Prototype, p.Value));
        }

        public IDictionary<int, IEnumerable<int>> GetRelationshipsByPersonID(IList<int> lookupPersonsIDs)
        {
            var reports = RelationshipProvider as IRelationshipProviderForReports;
            return reports == null ? new Dictionary<int, IEnumerable<int>>() : reports.GetRelationshipsByPersonID(lookupPersonsIDs);
        }
    }

    internal sealed partial class NextDbPlaceManager
    {
        public event EventHandler<DataEventArgs> PlaceSaved;
        protected override void OnSaved(DataEventArgs args) { PlaceSaved?.Invoke(this, args); }

        public IPlaceProvider PlaceProvider { get { return Owner.Providers.GetPlaceProvider(); } }

        public Task<IUpdatableSortedList<IDbPlace>> GetSortedByName(bool ascending)
        {
            return Task.Run<IUpdatableSortedList<IDbPlace>>(() => new DbSortedList<IDbPlace>(() =>
            {
                var places = GetAll();
                var ordered = NextDbQueries.OrderBy(places, null, p => p.Name ?? string.Empty, ascending, StringComparer.CurrentCultureIgnoreCase).ThenBy(p => p.ID);
                return ordered.Select(p => p.ID).ToList();
            }, Get, (id, reversed) => Get(id)?.Name));
        }

        public IList<IDbPlace> GetRangOfPlaces(int start, int count)
        {
            return Where("ID IN (SELECT ID FROM Place ORDER BY ID LIMIT ? OFFSET ?)", count, start).OrderBy(p => p.ID).ToList();
        }

        public IEnumerable<IDbPlace> EnumerateAllObjectsUsingNonMainDbAccessor()
        {
            return Provider.EnumerateAllObjects(true).Select(o => Owner.ToRecord(Prototype, o)).Where(r => r != null);
        }
    }

    internal sealed partial class NextDbNoteManager
    {
        public event EventHandler<DataEventArgs> NoteSaved;
        protected override void OnSaved(DataEventArgs args) { NoteSaved?.Invoke(this, args); }
    }

    internal sealed partial class NextDbFactTypeManager
    {
        public event EventHandler<DataEventArgs> FactTypeSaved;
        protected override void OnSaved(DataEventArgs args) { FactTypeSaved?.Invoke(this, args); }

        /// <summary>
        /// A fact type's info is its class with Custom for the types after the predefined ones, else Standard;
        /// a type is found when its info has any flag of info.
        /// </summary>
        public IList<IDbFactType> FindAllWithFactTypeInfo(FactTypeInfo info)
        {
            return GetAll().Where(t =>
            {
                var own = (t.ID > PredefinedFactType.Custom ? FactTypeInfo.Custom : FactTypeInfo.Standard) | (FactTypeInfo)t.FactClass;
                return (own & info) != 0;
            }).ToList();
        }
    }

    internal sealed partial class NextDbFactManager : IDbFactManagerForRepors
    {
        public IList<IDbFact> GetAllFactsOfType(int factTypeId) { return Where("FactTypeID = ?", factTypeId); }

        private IFactProvider Facts { get { return Owner.Providers.GetFactProvider(); } }

        private IDictionary<int, IEnumerable<IDbFact>> ByOwner(IDictionary<int, IEnumerable<IDataObject>> facts)
        {
            return facts.ToDictionary(p => p.Key, p => (IEnumerable<IDbFact>)Owner.Records(Prototype, p.Value));
        }

        public IDictionary<int, IEnumerable<IDbFact>> GetFactsForPeople(IList<int> peopleIds, IList<int> factTypeIds = null, bool onlyPreferred = false)
        {
            return ByOwner(Facts.GetFactsForPeople(peopleIds, factTypeIds, onlyPreferred));
        }

        public IDictionary<int, IEnumerable<IDbFact>> GetFactsForRelationships(IList<int> relationshipsIds, IList<int> factTypeIds = null, bool onlyPreferred = false)
        {
            return ByOwner(Facts.GetFactsForRelationships(relationshipsIds, factTypeIds, onlyPreferred));
        }

        public int GetFactCountAssociatedWithPersons(IList<int> personIds)
        {
            return Facts.GetFactsForPeople(personIds, null, false).Sum(p => p.Value.Count());
        }

        public IList<Tuple<IDbPerson, IDbFact>> GetPersonsFactsForPlace(IEnumerable<long> placeIds)
        {
            var persons = Owner.DbPersonManager;
            return Facts.GetPeopleAndFactsForPlace(placeIds)
                .Select(t => Tuple.Create(persons.Get((int)t.Item1), Get((int)t.Item2)))
                .Where(t => t.Item1 != null && t.Item2 != null).ToList();
        }

        public IEnumerable<Tuple<int, IDbFact>> GetPersonFactsForUnDocumentedFactsReport(IEnumerable<int> personIds, bool preferredOnly)
        {
            var reports = Facts as FTM.Data.DF.SQLiteImpl.DataObjectProvider.IFactProviderForReports;
            if (reports == null)
                return new List<Tuple<int, IDbFact>>();
            return reports.GetPersonFactsForUnDocumentedFactsReport(personIds, preferredOnly)
                .Select(t => Tuple.Create(t.Item1, Owner.ToRecord(Prototype, t.Item2))).Where(t => t.Item2 != null).ToList();
        }
    }

    internal sealed partial class NextDbCitationManager
    {
        public event EventHandler<DataEventArgs> CitationSaved;
        protected override void OnSaved(DataEventArgs args) { CitationSaved?.Invoke(this, args); }

        public IList<IDbSource> GetUnlinkedSources(SourceListFilterType filterType)
        {
            return Owner.Records(Prototype, Owner.Providers.GetSourceProvider().GetUnlinkedSources(filterType));
        }
    }

    internal sealed partial class NextDbMasterSourceManager
    {
        public Task<IDbUpdatableMasterSourceSortedList> GetSortedByTitle(object formatInfo, bool ascending)
        {
            return Task.Run<IDbUpdatableMasterSourceSortedList>(() => new DbMasterSourceSortedList(() =>
            {
                var sources = GetAll();
                return NextDbQueries.OrderBy(sources, null, s => s.Title ?? string.Empty, ascending, StringComparer.CurrentCultureIgnoreCase)
                    .ThenBy(s => s.ID).Select(s => s.ID).ToList();
            }, Get, (id, reversed) => Get(id)?.Title));
        }
    }

    internal sealed partial class NextDbMediaFileManager
    {
        public IFtmDatabaseNext NextDB { get { return (IFtmDatabaseNext)Owner; } }

        private IMediaFileProvider Files { get { return Owner.Providers.GetMediaFileProvider(); } }

        public IDbMediaFile CreateMediaFile(MediaData mediaData) { return CreateMediaFile(null, mediaData, -1); }

        public IDbMediaFile CreateMediaFile(IDbDataObject dataObject, MediaData mediaData, int order)
        {
            Owner.LoadMaxIds();
            return Db.CreateMediaFile(dataObject, mediaData, order);
        }

        public IList<IDbMediaFile> GetMediaFiles(IDbDataObject dataObject)
        {
            return Where("ID IN (SELECT MediaFileID FROM MediaLink WHERE LinkID = ? AND LinkTableID = ?)", dataObject.ID, dataObject.Table.LinkTableID);
        }

        public int GetMediaFilesCount(IDbDataObject dataObject)
        {
            return (int)Provider.GetNumberOfObjectsByFilter("ID IN (SELECT MediaFileID FROM MediaLink WHERE LinkID = ? AND LinkTableID = ?)", dataObject.ID, dataObject.Table.LinkTableID);
        }

        private Task<IDbUpdatableMediaSortedList> Sorted(MediaFileSortOrder sortOrder, Func<Task<IUpdatableSortedDataProvider>> sorting)
        {
            return Task.Run<IDbUpdatableMediaSortedList>(() =>
                new DbMediaSortedList(NextDbQueries.SortedIds(sorting()), Get, (id, reversed) => NextDbQueries.MediaText(Get(id), sortOrder)));
        }

        public Task<IDbUpdatableMediaSortedList> GetSortedPhotosMedia(MediaFileSortOrder sortOrder, IDbDataObject linkedObject, bool ascending)
        {
            var order = NextDbQueries.MediaOrder(sortOrder, ascending);
            return Sorted(sortOrder, () => linkedObject == null ? Files.GetSortedPhotosMedia(order)
                : Files.GetSortedPhotosMediaLinkedToObject(order, linkedObject.ID, linkedObject.Table.LinkTableID));
        }

        public Task<IDbUpdatableMediaSortedList> GetSortedStoriesMedia(MediaFileSortOrder sortOrder, IDbDataObject linkedObject, bool ascending)
        {
            var order = NextDbQueries.MediaOrder(sortOrder, ascending);
            return Sorted(sortOrder, () => linkedObject == null ? Files.GetSortedStoriesMedia(order)
                : Files.GetSortedStoriesMediaLinkedToObject(order, linkedObject.ID, linkedObject.Table.LinkTableID));
        }

        /// <summary>
        /// For a tag, the media tagged so; for another record, the media linked to it.
        /// </summary>
        public Task<IDbUpdatableMediaSortedList> GetSortedForSpecificObjectBySortOrder(MediaFileSortOrder sortOrder, IDbDataObject dataObject, bool isImageOnly, bool ascending)
        {
            var order = NextDbQueries.MediaOrder(sortOrder, ascending);
            return Sorted(sortOrder, () => dataObject is IDbTag ? Files.GetSortedMediaLinkedToTag(order, dataObject.ID, isImageOnly)
                : Files.GetSorted(order, dataObject.ID, dataObject.Table.LinkTableID, isImageOnly));
        }

        public Task<IDbUpdatableMediaSortedList> GetSortedUncategorizedMedia(MediaFileSortOrder sortOrder, bool ascending)
        {
            return Sorted(sortOrder, () => Files.GetSortedUncategorizedMedia(NextDbQueries.MediaOrder(sortOrder, ascending)));
        }

        public Task<IDbUpdatableMediaSortedList> GetSortedUnlinkedPersonMedia(MediaFileSortOrder sortOrder, bool ascending)
        {
            return Sorted(sortOrder, () => Files.GetSortedMediaIDsNotLinkedToPersons(NextDbQueries.MediaOrder(sortOrder, ascending)));
        }

        public Task<IDbUpdatableMediaSortedList> GetSortedUnlinkedMasterSourceMedia(MediaFileSortOrder sortOrder, bool ascending)
        {
            return Sorted(sortOrder, () => Files.GetSortedMediaIDsNotLinkedToMasterSources(NextDbQueries.MediaOrder(sortOrder, ascending)));
        }

        public IList<IDbMediaFile> GetMediaByFileCaption(string caption, bool startsWith)
        {
            return startsWith ? Where("substr(FileCaption, 1, length(?)) = ?", caption, caption) : Where("FileCaption = ?", caption);
        }
    }

    internal sealed partial class NextDbMediaLinkManager
    {
        public event EventHandler<DataEventArgs> MediaLinkSaved;
        protected override void OnSaved(DataEventArgs args) { MediaLinkSaved?.Invoke(this, args); }

        public bool RemoveMediaFile(IDbDataObject dataObject, IDbMediaFile mediaFile) { return Db.Remove(dataObject, mediaFile); }

        /// <summary>
        /// The links ordered by their files' names or captions, then by their place in the record's list.
        /// </summary>
        private Task<IDbUpdatableMediaLinkSortedList> Sorted(MediaFileSortOrder sortOrder, bool isImageOnly, bool ascending, bool distinct, string whereClause, params object[] parameters)
        {
            var files = Owner.DbMediaFileManager;
            return Task.Run<IDbUpdatableMediaLinkSortedList>(() => new DbMediaLinkSortedList(() =>
            {
                var links = Where(whereClause, parameters).Select(l => new { Link = l, File = files.Get(l.MediaFileID) })
                    .Where(l => l.File != null && (!isImageOnly || ImageUtils.IsImage(l.File.FileName ?? string.Empty))).ToList();
                if (distinct)
                    links = links.GroupBy(l => l.Link.MediaFileID).Select(g => g.OrderBy(l => l.Link.ID).First()).ToList();
                return NextDbQueries.OrderBy(links, null, l => NextDbQueries.MediaText(l.File, sortOrder), ascending, StringComparer.CurrentCultureIgnoreCase)
                    .ThenBy(l => l.Link.FileOrder).ThenBy(l => l.Link.ID).Select(l => l.Link.ID).ToList();
            }, Get, id => files.Get(Get(id)?.MediaFileID ?? 0)));
        }

        /// <summary>
        /// deep adds the links of the record's facts and of the citations of the record and its facts.
        /// </summary>
        public Task<IDbUpdatableMediaLinkSortedList> GetSortedAllMediaLinksForObject(MediaFileSortOrder sortOrder, IDbDataObject dataObject, bool isImageOnly, bool ascending, bool deep, bool distinct)
        {
            if (!deep)
                return GetSortedForSpecificObjectBySortOrder(sortOrder, dataObject, isImageOnly, ascending, distinct);
            int id = dataObject.ID, table = dataObject.Table.LinkTableID, fact = DbFact.Table.LinkTableID, source = DbSource.Table.LinkTableID;
            const string Facts = "SELECT ID FROM Fact WHERE LinkID = ? AND LinkTableID = ?";
            return Sorted(sortOrder, isImageOnly, ascending, distinct,
                "(LinkID = ? AND LinkTableID = ?) OR (LinkTableID = ? AND LinkID IN (" + Facts + ")) OR (LinkTableID = ? AND LinkID IN " +
                "(SELECT SourceID FROM SourceLink WHERE (LinkID = ? AND LinkTableID = ?) OR (LinkTableID = ? AND LinkID IN (" + Facts + "))))",
                id, table, fact, id, table, source, id, table, fact, id, table);
        }

        public Task<IDbUpdatableMediaLinkSortedList> GetSortedForSpecificObjectBySortOrder(MediaFileSortOrder sortOrder, IDbDataObject dataObject, bool isImageOnly, bool ascending)
        {
            return GetSortedForSpecificObjectBySortOrder(sortOrder, dataObject, isImageOnly, ascending, false);
        }

        private Task<IDbUpdatableMediaLinkSortedList> GetSortedForSpecificObjectBySortOrder(MediaFileSortOrder sortOrder, IDbDataObject dataObject, bool isImageOnly, bool ascending, bool distinct)
        {
            return Sorted(sortOrder, isImageOnly, ascending, distinct, "LinkID = ? AND LinkTableID = ?", dataObject.ID, dataObject.Table.LinkTableID);
        }
    }
}
