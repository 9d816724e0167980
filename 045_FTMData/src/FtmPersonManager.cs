/*
 * Serves people to the rest of the program by wrapping a database person manager: fetched records
 * are inflated into FtmPerson objects and cached through the PersonManager base, with negative ids
 * giving AKA-formatted persons. The constructor subscribes to the database's PersonSaved and
 * FactSaved events. Their handlers pass each save to the matching person, keep a lazily loaded
 * surname-count map current, and evict deleted people; Dispose detaches them again. Sorted lists
 * are built asynchronously by the database manager from converted sort orders and wrapped so rows
 * inflate on demand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using FTM.Data.DB;
using FTM.Data.NextDB.Managers;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Objects;
using FTM.Shared;
using FTM.Data.Sort;
using FTM.Data.NextDB.Sort;
using FTM.Data.DF.Utils;
using FtmSettings = FTM.Shared.Settings;
using PersonFormatOption = TaldaTor.Shared.PersonFormatInfo.FormatOptions;

namespace FTM.Data
{
    public partial class FtmPersonManager : PersonManager, ICaching, IFtmPersonManager, IFtmSortedPersonProvider, IFtmPersonManagerForReports
    {
        /// <summary>
        /// Maps each surname to the number of people bearing it. It is null until GetSurnames loads
        /// it and is set back to null by a surname flush; while it is null the increment and
        /// decrement helpers do nothing.
        /// </summary>
        private IDictionary<string, int> _surnames;
        /// <summary>
        /// Guards only the lazy load in GetSurnames; the save handlers change the map without
        /// taking this lock.
        /// </summary>
        private readonly object _syncObj = new object();
        /// <summary>
        /// Set by GetAverageLifespan and read back by EarliestBirthdate; the next field works the
        /// same way for MostRecentBirthdate.
        /// </summary>
        private IPerson _earliestPerson;
        private IPerson _mostRecentPerson;
        private IDbPersonManager _dbPersonManager;
        private IManagersProvider _managersProvider;
        /// <summary>
        /// Disposed and set to null in Dispose when it is not null.
        /// </summary>
        private IFtmPersonSortedList _listSortedBySequence;

        #region IFtmPersonManager    
        /// <summary>
        /// Primary order used by GetSorted, re-read from settings on every get. It is reversed full
        /// name unless the AKA, title or married-name option is on; any one of those selects the
        /// reversed name-formatter sort instead.
        /// </summary>
        public FtmPersonSortOrder DefSortPrimarySortOrder
        {
            get
            {
                if (!(FtmSettings.Default.NameOptionsUseAKA || FtmSettings.Default.NameOptionsUseTitle || FtmSettings.Default.NameOptionsUseMarriedName))
                {
                    return FtmPersonSortOrder.FullNameReversed;
                }

                return FtmPersonSortOrder.PersonNameFormatterFunctionReversed;
            }
        }
        /// <summary>
        /// Secondary key passed to the database sort alongside the primary one.
        /// </summary>
        public FtmPersonSortOrder DefSortAlternateSortOrder { get; } = FtmPersonSortOrder.BirthDate;

        /// <summary>
        /// Takes the database person manager from the provider's NextDB and subscribes to person
        /// and fact saves; useCache goes to the base. Dispose has to run for these handlers to be
        /// detached.
        /// </summary>
        public FtmPersonManager(IManagersProvider managersProvider, bool useCache = true): base(useCache)
        {
            _dbPersonManager = managersProvider.NextDB.DbPersonManager;
            _managersProvider = managersProvider;
            _dbPersonManager.PersonSaved += DB_PersonSaved;
            _managersProvider.NextDB.DbFactManager.FactSaved += DB_FactSaved;
        }

        /// <summary>
        /// Only when disposing does it detach the two handlers the constructor attached and dispose
        /// the sequence-sorted list; the base is disposed in either case, last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _dbPersonManager.PersonSaved -= DB_PersonSaved;
                _managersProvider.NextDB.DbFactManager.FactSaved -= DB_FactSaved;

                if (_listSortedBySequence != null)
                {
                    _listSortedBySequence.Dispose();
                    _listSortedBySequence = null;
                }
            }

            base.Dispose(disposing);
        }
        /// <summary>
        /// Handles a person row save, where old and new values are row arrays. Null old values mean
        /// an insert and null new values mean a delete. An update, with both set, moves one count
        /// from the surname in column 27 of the old row to the one in the new row. Example: Smith
        /// to Jones lowers Smith by one, removing it at zero, and raises Jones by one or adds it at
        /// 1.
        /// </summary>
        private void DB_PersonSaved(object sender, DataEventArgs e)
        {
            // The person object returned by Get is told of the save first, before any surname or
            // cache change.
            FtmPerson person = Get(e.Data.ID) as FtmPerson;

            if (person != null)
            {
                person.OnRecordSaved(e);
            }

            if (e.OldValues == null)
            {
                AddPerson((PersonID)e.Data.ID);
            }

            if (e.OldValues != null)
            {
                string surname = ((object[])e.OldValues)[27]?.ToString();
                _DecrementSurnameCount(surname);
            }

            if (e.NewValues != null)
            {
                string surname = ((object[])e.NewValues)[27]?.ToString();
                UpdatePerson((PersonID)e.Data.ID);
                _IncrementSurnameCount(surname);
            }

            if (e.NewValues == null)
            {
                // A delete evicts the cached object and disposes it.
                this.DeletePerson(e.Data.ID);
            }
        }

        /// <summary>
        /// Passes a fact save on only when the fact belongs to a person row. For an update or
        /// delete the table id comes from column 2 of the old row, and for an insert from the fact
        /// itself; either must equal the person table's link-table id. The owner id is taken the
        /// same way, from column 1 or from the fact's LinkId, and the person Get finds receives the
        /// event.
        /// </summary>
        private void DB_FactSaved(object sender, DataEventArgs e)
        {
            IDbFact fact = e.Data as IDbFact;
            int peopleFacttable = NextDbPersonMetaData.Table.LinkTableID;
            int? o2_l_number = null;

            //Get o2_l_number for old value
            try
            {
                // If the read or conversion throws, the value stays null; with old values present,
                // null then fails the check below and the handler returns.
                o2_l_number = ((object[])e.OldValues)?[2].ToNInt32();
            }
            catch
            {
            }


            if (e.OldValues != null && o2_l_number != peopleFacttable)
            {
                return;
            }

            if (e.OldValues == null && fact.TableId != peopleFacttable)
            {
                return;
            }

            int linkId = 0;

            if (e.OldValues != null)
            {
                //Update linkId if exists in row with old value
                try
                {
                    // If the read throws, linkId stays at 0.
                    linkId = ((object[])e.OldValues)?[1].ToNInt32() ?? 0;
                }
                catch { }
            }
            else
            {
                linkId = fact.LinkId;
            }

            if (Get(linkId) is FtmPerson person)
            {
                person.DB_FactSaved(sender, e);
            }

            // Preferred facts of type 46 or 47 also lead to UpdatePerson. This uses the fact's
            // current LinkId, not the linkId read from the old row.
            if (fact.IsPreferred)
            {
                if (fact.FactTypeId == 46 || fact.FactTypeId == 47)
                {
                    UpdatePerson((PersonID)fact.LinkId);
                }
            }
        }
        #endregion
        #region Public Methods


        /// <summary>
        /// Exposes the wrapped database manager; the methods here use this property and the field
        /// interchangeably.
        /// </summary>
        public IDbPersonManager DbManager => _dbPersonManager;

        /// <summary>
        /// Counts rows through the database provider rather than cached objects, casting the count
        /// to int.
        /// </summary>
        public override int Count => (int)_dbPersonManager.PersonProvider.GetCount();

        #endregion
        #region Protected Methods

        /// <summary>
        /// Loads the record by the absolute id, so -5 and 5 fetch the same row. It inflates with
        /// the signed id, so -5 gets the AKA formatter in InnerInflate.
        /// </summary>
        protected override IPerson InnerGet(int id)
        {
            IPerson person = null;
            IDbPerson dbPerson = _dbPersonManager.Get(Math.Abs(id));

            if (dbPerson != null)
            {
                person = base.Inflate(id, dbPerson);
            }

            return person;
        }

        [Obsolete("Should be removed")]
        protected override IList<IPerson> InnerGetAll()
        {
            // Inflates every record with its own id, so no AKA forms result.
            return DbManager.GetAll().ToList()
                .ConvertAll(dbPerson => base.Inflate(dbPerson.ID, dbPerson));
        }

        /// <summary>
        /// Wraps the record in a new FtmPerson, and for an id below zero wraps that person's
        /// formatter in a PersonAKAFormatInfo. A dbObj that is not an IDbPerson reaches the
        /// constructor as null through the as cast.
        /// </summary>
        protected override IPerson InnerInflate(int id, object dbObj)
        {
            IPerson person = new FtmPerson(_managersProvider, dbObj as IDbPerson);

            if (id < 0)
            {
                person.Formatter = new PersonAKAFormatInfo(person.Formatter);
            }

            return person;
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Lowers a surname's count and removes the key when it reaches zero, so stored counts stay
        /// at one or more. An unloaded map, an empty or null name, or an unknown name is ignored.
        /// </summary>
        private void _DecrementSurnameCount(string surname)
        {
            if (_surnames != null && !string.IsNullOrEmpty(surname) && _surnames.ContainsKey(surname))
            {
                _surnames[surname]--;

                if (_surnames[surname] == 0)
                {
                    _surnames.Remove(surname);
                }
            }
        }

        /// <summary>
        /// Raises the count or adds the surname at 1; does nothing while the map is unloaded or the
        /// name is empty.
        /// </summary>
        private void _IncrementSurnameCount(string surname)
        {
            if (_surnames != null && !string.IsNullOrEmpty(surname))
            {
                if (_surnames.ContainsKey(surname))
                {
                    _surnames[surname]++;
                }
                else
                {
                    _surnames.Add(surname, 1);
                }
            }
        }

        private void UpdatePerson(PersonID id)
        {
        }

        private void AddPerson(PersonID id)
        {
        }

        /// <summary>
        /// Removes the id from the base cache and disposes the removed object if it is IDisposable;
        /// a null result from Remove ends the method.
        /// </summary>
        private void DeletePerson(int id)
        {
            var personToDelete = Cache.Remove(id);
            if (personToDelete != null)
            {
                if (personToDelete is IDisposable disposableObject)
                {
                    disposableObject.Dispose();
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns null in read-only mode, or when creating the record or inflating it yields null.
        /// Otherwise it adds Name and Sex facts to the new person. Sex is stored as text from
        /// ToString("D"), its decimal number: a value of 1 becomes "1".
        /// </summary>
        protected override IPerson InnerCreate(PersonData data)
        {
            if (_managersProvider.CheckReadOnly())
            {
                return null;
            }

            // A valid PID is reused through its string form, and new Guid throws if that string
            // does not parse; an invalid PID gets a fresh Guid.
            Guid pid = data.PID.IsValid ? new Guid(data.PID.ToString()) : Guid.NewGuid();
            IDbPerson dbPerson = _dbPersonManager.CreatePerson((int)data.ID, pid);
            if (dbPerson == null)
            {
                return null;
            }
            IPerson person = Inflate(dbPerson.ID, dbPerson);
            if (person == null)
            {
                return null;
            }

            person.Facts.Create(new FactData(new FactTypeData(_managersProvider.FactTypeManager.Get(FactTypeID.Name)), data.Name, null, null));
            person.Facts.Create(new FactData(new FactTypeData(_managersProvider.FactTypeManager.Get(FactTypeID.Sex)), new Text(data.Sex.ToString("D")), null, null));
            return person;
        }

        /// <summary>
        /// Returns a snapshot of the person taken before the record is removed, or null in
        /// read-only mode. The argument must be an FtmPerson or the cast throws.
        /// </summary>
        protected override PersonData InnerDelete(IPerson p)
        {
            if (_managersProvider.CheckReadOnly())
            {
                return null;
            }

            var personBack = new PersonData(p);
            var id = p.ID;
            _dbPersonManager.RemoveObject(((FtmPerson)p).Record);

            // When names include marriage info, the default format cache is flushed so formatted
            // names are rebuilt.
            if ((PersonFormatInfo.Default.Options & PersonFormatOption.ShowMarriageInfo) > 0)
            {
                PersonFormatInfo.Default.FlushCache();
            }

            return personBack;
        }

        #region IPersonManager

        /// <summary>
        /// Picks a relative to move to. Among the children, in ChildDateComparer birth-date order,
        /// it takes the first who is an ancestor of the home person, else the first child in that
        /// order. With no children it tries father, then mother, then spouse, then the home person
        /// unless id already is the home person, else id 0.
        /// </summary>
        public PersonID FindNextOfKin(PersonID id)
        {
            IPerson person = Get(id);
            List<IChild> children = new List<IChild>(person.GetChildren());

            if (children.Count > 0)
            {
                IPerson homePerson = Get(_managersProvider.HomePerson);
                children.Sort(new ChildDateComparer(FactTypeID.BirthDate));
                IChild nextOfKin = children[0];

                foreach (IChild child in children)
                {
                    // Kinship is measured from the home person to each child, so the loop favours
                    // a child on the home person's line.
                    IKinship kinship = _managersProvider.KinshipManager.CalculateKinship(homePerson.ID, child.Person.ID);
                    if (_managersProvider.KinshipManager.IsAncestor(kinship))
                    {
                        nextOfKin = child;
                        break;
                    }
                }

                return nextOfKin.Person.ID;
            }

            if (person.Father != null)
            {
                return person.Father.ID;
            }

            if (person.Mother != null)
            {
                return person.Mother.ID;
            }

            if (person.Spouse != null)
            {
                return person.Spouse.ID;
            }

            if (_managersProvider.HomePerson != id)
            {
                return _managersProvider.HomePerson;
            }

            return (PersonID)0;
        }

        #endregion

        #region Public People Support

        /// <summary>
        /// Scans every database record once. For birth dates that have a year it tracks the
        /// earliest and the latest, inflating a person each time a new extreme is found. Only
        /// people whose birth and death dates are both SDNDate and whose age is over zero days
        /// count toward the mean.
        /// </summary>
        public double GetAverageLifespan()
        {
            double count = 0;
            double totaldays = 0;
            // Reset first, so a scan that finds no dated birth leaves both null.
            _mostRecentPerson = null;
            _earliestPerson = null;
            IDate earliestDate = null;
            IDate mostRecentDate = null;
            IComparer<IDate> dateComparer = new DateComparer();

            foreach (IDbPerson person in _dbPersonManager.GetAll())
            {
                IDate birthDate = person.BirthDate.DecodeDate();
                IDate deathDate = person.DeathDate.DecodeDate();

                if (birthDate != null)
                {
                    if (birthDate.Year != null)
                    {
                        if (earliestDate == null)
                        {
                            earliestDate = birthDate;
                            _earliestPerson = base.Inflate(person.ID, person);
                        }
                        else if (dateComparer.Compare(earliestDate, birthDate) == 1)
                        {
                            earliestDate = birthDate;
                            _earliestPerson = base.Inflate(person.ID, person);
                        }

                        if (mostRecentDate == null)
                        {
                            mostRecentDate = birthDate;
                            _mostRecentPerson = base.Inflate(person.ID, person);
                        }
                        else if (dateComparer.Compare(mostRecentDate, birthDate) == -1)
                        {
                            mostRecentDate = birthDate;
                            _mostRecentPerson = base.Inflate(person.ID, person);
                        }
                    }
                }

                if (birthDate is SDNDate && deathDate is SDNDate)
                {
                    Age age = new Age((SDNDate)birthDate, (SDNDate)deathDate, false);
                    if (age.InDays > 0)
                    {
                        count++;
                        totaldays += age.InDays;
                    }
                }
            }

            // Mean in 365-day years: lives of 36500 and 29200 days give 65700 / 365 / 2 = 90. With
            // nobody counted the result is 0/0, which is NaN.
            return totaldays / 365 / count;
        }

        /// <summary>
        /// Loads the counts from the database on the first call, under the lock, and returns a copy
        /// of the keys. A failed load leaves the map null so the next call retries, and the
        /// exception propagates.
        /// </summary>
        public IList<string> GetSurnames()
        {
            lock (_syncObj)
            {
                if (_surnames == null)
                {
                    try
                    {
                        _surnames = _managersProvider.NextDB.DbPersonManager.GetSurnames();
                    }
                    catch
                    {
                        _surnames = null;

                        throw;
                    }
                }
            }

            return new List<string>(_surnames.Keys);
        }

        /// <summary>
        /// Returns the result of the last GetAverageLifespan run; null before any run.
        /// </summary>
        public IPerson MostRecentBirthdate()
        {
            return _mostRecentPerson;
        }
        public IPerson EarliestBirthdate()
        {
            return _earliestPerson;
        }
        #endregion

        #region IFtmSortedPersonProvider

        /// <summary>
        /// Uses the default primary and alternate orders, both ascending, with the default person
        /// format.
        /// </summary>
        public Task<IFtmPersonSortedList> GetSorted()
        {
            var t = GetSortedBySortOrder(DefSortPrimarySortOrder, DefSortAlternateSortOrder, PersonFormatInfo.Default);

            return t;
        }

        /// <summary>
        /// Lists all database ids, ordered by a comparer that resolves each id through Get. It
        /// compares people with PersonComparer("R") and then birth date, wrapped in
        /// CachableComparer.
        /// </summary>
        public PersonList GetSorted_Old()
        {
            // get the people from the nextDB
            IList<int> peopleIds = DbManager.GetAllIDs();

            IComparer<PersonID> idComparer = new PersonIDComparer(Get, new CachableComparer<IPerson>(new PersonComparer("R"), new PersonDateComparer(FactTypeID.BirthDate)));

            var result = new PersonList(peopleIds.ToList().ConvertAll(id => (PersonID)id), idComparer);

            return result;
        }

        /// <summary>
        /// Returns the same pair GetSorted uses.
        /// </summary>
        public Tuple<FtmPersonSortOrder, FtmPersonSortOrder> GetCurrentSortedOrder()
        {
            return new Tuple<FtmPersonSortOrder, FtmPersonSortOrder>(DefSortPrimarySortOrder, DefSortAlternateSortOrder);
        }
        #endregion
        #region ICaching Support

        /// <summary>
        /// Acts only when the Surname flag is set: it drops the surname map so GetSurnames reloads
        /// it, then flushes the base cache with false. Other flags do nothing here.
        /// </summary>
        void ICaching.FlushCache(FlushOption option)
        {
            if ((option & FlushOption.Surname) > 0)
            {
                if (_surnames != null)
                {
                    _surnames.Clear();
                    _surnames = null;
                }

                FlushCache(false);
            }
        }

        void ICaching.DisableCache()
        {
        }

        void ICaching.EnableCache()
        {
        }

        #endregion

        #region Search Support

        /// <summary>
        /// Inflates with the record's own id; this is the row inflater for sorted lists and search
        /// results.
        /// </summary>
        private IPerson InflateImpl(IDbPerson dbPerson)
        {
            return base.Inflate(dbPerson.ID, dbPerson);
        }

        /// <summary>
        /// A predicate whose target is a PersonMediaFilter is answered by the media link manager
        /// rather than by testing each person. The filter's deep flag chooses all associated people
        /// over directly associated ones. Other predicates go to the base, and a null result
        /// becomes an empty list.
        /// </summary>
        protected override IList<IPerson> InnerFindAll(Predicate<IPerson> match)
        {
            IList<IPerson> result = null;
            if (match.Target is DataManager.PersonMediaFilter)
            {
                DataManager.PersonMediaFilter pmf = ((DataManager.PersonMediaFilter)match.Target);
                var dbPM = _managersProvider.NextDB.DbMediaFileManager.Get((int)pmf._media.ID);
                if (pmf._deep)
                {
                    result = _managersProvider.NextDB.DbMediaLinkManager.GetAllAssociatedPeople(dbPM)
                        .ToList().ConvertAll(InflateImpl);
                }
                else
                {
                    result = _managersProvider.NextDB.DbMediaLinkManager.GetAssociatedPeople(dbPM)
                        .ToList().ConvertAll(InflateImpl);
                }
            }
            else
            {
                result = base.InnerFindAll(match);
            }

            return result ?? new List<IPerson>();
        }
        #endregion
        #region IFtmPersonManagerForReports
        /// <summary>
        /// The citation must be an FtmSourceCitation; the people linked to its record are inflated
        /// with their own ids.
        /// </summary>
        public IList<IPerson> GetLinkedPersons(ICitation citation)
        {
            var citationRecord = ((FtmSourceCitation)citation).Record;
            return DbManager.GetAssociatedPeople(citationRecord).ToList().ConvertAll(InflateImpl);
        }
        #endregion

        #region IFtmPersonManagerForReports

        /// <summary>
        /// Returns an empty list when the database manager lacks the report interface. Otherwise
        /// records go straight to InnerInflate rather than through base.Inflate as used elsewhere;
        /// the next two methods work the same way.
        /// </summary>
        public IList<IPerson> GetAllPersonsForSurmaneReport()
        {
            if (!(DbManager is IDbPersonManagerForReports dbPersonManagerForReports))
            {
                return new List<IPerson>();
            }

            return dbPersonManagerForReports.GetAllPersonsForSurmaneReport().ToList()
                .ConvertAll(dbPerson => InnerInflate(dbPerson.ID, dbPerson));
        }

        public IList<IPerson> GetAllPersonsForListOfIndividualsReport()
        {
            if (!(DbManager is IDbPersonManagerForReports dbPersonManagerForReports))
            {
                return new List<IPerson>();
            }

            return dbPersonManagerForReports.GetAllPersonsForListOfIndividualsReport().ToList()
                .ConvertAll(dbPerson => InnerInflate(dbPerson.ID, dbPerson));
        }

        public IList<IPerson> GetAllPersonsForDataErrorsReport()
        {
            if (!(DbManager is IDbPersonManagerForReports dbPersonManagerForReports))
            {
                return new List<IPerson>();
            }

            return dbPersonManagerForReports.GetAllPersonsForDataErrorsReport().ToList()
                .ConvertAll(dbPerson => InnerInflate(dbPerson.ID, dbPerson));
        }

        /// <summary>
        /// Everyone, loaded as for the data errors report (the report reads each person's LDS facts).
        /// </summary>
        public IList<IPerson> GetAllPersonsForLdsSummaryReport()
        {
            return GetAllPersonsForDataErrorsReport();
        }

        #endregion

        #region IFtmSortedPersonProvider
        /// <summary>
        /// Converts both orders and asks the database for a list sorted with the same format on
        /// both keys, then wraps the result so rows inflate through InflateImpl. A faulted database
        /// task rethrows its first inner exception from the continuation, and IgnoreExceptions is
        /// applied to the task returned.
        /// </summary>
        public Task<IFtmPersonSortedList> GetSortedBySortOrder(FtmPersonSortOrder primarySortOrder, bool isPrimaryAscending, FtmPersonSortOrder alternateSortOrder, bool isAlternateAscending, PersonFormatInfo formatInfo)
        {
            PersonSortOrder primarySortOrderConverted = ConvertFtmPersonSortOrderToPersonOrderEnum(primarySortOrder);
            PersonSortOrder alternateSortOrderConverted = ConvertFtmPersonSortOrderToPersonOrderEnum(alternateSortOrder);

            Task<IDbUpdatablePersonSortedList> taskCreatingSortedList = DbManager.GetSortedBySortOrder(
                new[] { new Tuple<PersonSortOrder, bool, PersonFormatInfo>(primarySortOrderConverted, isPrimaryAscending, formatInfo),
                        new Tuple<PersonSortOrder, bool, PersonFormatInfo>(alternateSortOrderConverted, isAlternateAscending, formatInfo)
                });

            Task<IFtmPersonSortedList> resultTask = taskCreatingSortedList.ContinueWith<IFtmPersonSortedList>(t =>
                {
                    if (t.Status == TaskStatus.Faulted)
                    {
                        throw t.Exception.InnerException;
                    }

                    return new FtmPersonSortedList(
                        t.Result,
                        InflateImpl);
                }
            ).IgnoreExceptions();

            return resultTask;
        }

        /// <summary>
        /// The descriptor form: each (order, ascending, argument) in turn; the argument of
        /// IfPassesFilter is a Predicate&lt;int&gt; on the person's id, of the other orders the
        /// PersonFormatInfo (Name sorts by the name as it writes it).
        /// </summary>
        public Task<IFtmPersonSortedList> GetSortedBySortOrder((FtmPersonSortOrder, bool, object)[] sortOrders)
        {
            // Name maps to the formatter-function sort without going through the converter. The
            // format is kept only when the third item is a PersonFormatInfo, and the predicate
            // only for IfPassesFilter; any other argument becomes null. IfPassesFilter itself
            // converts through the default branch to surname.
            var orders = sortOrders.Select(o => Tuple.Create(
                o.Item1 == FtmPersonSortOrder.Name ? PersonSortOrder.PersonNameFormatterFunction : ConvertFtmPersonSortOrderToPersonOrderEnum(o.Item1),
                o.Item2, o.Item3 as PersonFormatInfo, o.Item1 == FtmPersonSortOrder.IfPassesFilter ? o.Item3 as Predicate<int> : null)).ToList();
            return DbManager.GetSortedBySortOrder(orders).ContinueWith<IFtmPersonSortedList>(t =>
            {
                if (t.Status == TaskStatus.Faulted)
                {
                    throw t.Exception.InnerException;
                }
                return new FtmPersonSortedList(t.Result, InflateImpl);
            }).IgnoreExceptions();
        }

        /// <summary>
        /// Both keys sort ascending.
        /// </summary>
        public Task<IFtmPersonSortedList> GetSortedBySortOrder(FtmPersonSortOrder primarySortOrder, FtmPersonSortOrder alternateSortOrder, PersonFormatInfo formatInfo)
        {
            Task<IFtmPersonSortedList> recordsTask = this.GetSortedBySortOrder(primarySortOrder, true, alternateSortOrder, true, formatInfo);
            return recordsTask;
        }

        /// <summary>
        /// Maps one enum onto the database's. Values not listed, such as Name and IfPassesFilter,
        /// fall back to surname.
        /// </summary>
        private static PersonSortOrder ConvertFtmPersonSortOrderToPersonOrderEnum(FtmPersonSortOrder sortOrder)
        {
            switch (sortOrder)
            {
                case FtmPersonSortOrder.FamilyName:
                    return PersonSortOrder.surname;
                case FtmPersonSortOrder.GivenName:
                    return PersonSortOrder.givenname;
                case FtmPersonSortOrder.BirthDate:
                    return PersonSortOrder.birthdate;
                case FtmPersonSortOrder.MarrDate:
                    return PersonSortOrder.firstmarrdate;
                case FtmPersonSortOrder.DeathDate:
                    return PersonSortOrder.deathdate;
                case FtmPersonSortOrder.FullName:
                    return PersonSortOrder.fullname;
                case FtmPersonSortOrder.FullNameReversed:
                    return PersonSortOrder.fullnamereversed;
                case FtmPersonSortOrder.PersonNameFormatterFunction:
                    return PersonSortOrder.PersonNameFormatterFunction; 
                case FtmPersonSortOrder.PersonNameFormatterFunctionReversed:
                    return PersonSortOrder.PersonNameFormatterFunctionReversed;
                default:
                    return PersonSortOrder.surname;
            }
        }
        #endregion

        #region IFtmSortedPersonFilterProvider
        /// <summary>
        /// Forwards to the database manager as is, including a null idFilter; the two methods after
        /// it do the same for death and marriage years.
        /// </summary>
        public List<int> GetAllSortedBirthDateYears(bool bAscending = true, bool addAka = false, IList<int> idFilter = null)
        {
            return _dbPersonManager.GetAllSortedBirthDateYears(bAscending, addAka, idFilter);
        }

        public List<int> GetAllSortedDeathDateYears(bool bAscending = true, bool addAka = false, IList<int> idFilter = null)
        {
            return _dbPersonManager.GetAllSortedDeathDateYears(bAscending, addAka, idFilter);
        }

        public List<int> GetAllSortedMarriageDateYears(bool bAscending = true, bool addAka = false, IList<int> idFilter = null)
        {
            return _dbPersonManager.GetAllSortedMarriageDateYears(bAscending, addAka, idFilter);
        }
        #endregion

        /// <summary>
        /// Both keys sort ascending.
        /// </summary>
        public Task<IFtmPersonWithAKAEntitiesSortedList> GetSortedWithAKAEntitiesBySortOrder(FtmPersonSortOrder primarySortOrder, FtmPersonSortOrder alternateSortOrder, PersonFormatInfo formatInfo)
        {
            Task<IFtmPersonWithAKAEntitiesSortedList> recordsTask = this.GetSortedWithAKAEntitiesBySortOrder(primarySortOrder, true, alternateSortOrder, true, formatInfo);
            return recordsTask;
        }

        /// <summary>
        /// Follows the flow of GetSortedBySortOrder, but the database returns a list that includes
        /// AKA entries, which is wrapped in FtmPersonWithAKAEntitiesSortedList.
        /// </summary>
        public Task<IFtmPersonWithAKAEntitiesSortedList> GetSortedWithAKAEntitiesBySortOrder(FtmPersonSortOrder primarySortOrder, bool isPrimaryAscending, FtmPersonSortOrder alternateSortOrder, bool isAlternateAscending, PersonFormatInfo formatInfo)
        {
            PersonSortOrder primarySortOrderConverted = ConvertFtmPersonSortOrderToPersonOrderEnum(primarySortOrder);
            PersonSortOrder alternateSortOrderConverted = ConvertFtmPersonSortOrderToPersonOrderEnum(alternateSortOrder);

            Task<IPersonWithAKAEntitiesSortedList> taskCreatingSortedList = this.DbManager.GetSortedPeopleWithAKAEntities(
                 new[] { new Tuple<PersonSortOrder, bool, PersonFormatInfo>(primarySortOrderConverted, isPrimaryAscending, formatInfo),
                        new Tuple<PersonSortOrder, bool, PersonFormatInfo>(alternateSortOrderConverted, isAlternateAscending, formatInfo)
                });

            Task<IFtmPersonWithAKAEntitiesSortedList> resultTask = taskCreatingSortedList.ContinueWith<IFtmPersonWithAKAEntitiesSortedList>(t =>
            {
                if (t.Status == TaskStatus.Faulted)
                {
                    throw t.Exception.InnerException;
                }

                return new FtmPersonWithAKAEntitiesSortedList(
                    t.Result,
                    InflateImpl);
            }
            ).IgnoreExceptions();

            return resultTask;
        }

        /// <summary>
        /// Builds a new FtmPerson on every call instead of using the cache, with its formatter
        /// wrapped for AKA display. Unlike InnerGet, it takes no absolute value of the id.
        /// </summary>
        public IPerson GetPersonWithAKAFormat(int personID)
        {
            IPerson ftmPerson = new FtmPerson(_managersProvider, DbManager.Get(personID));
            ftmPerson.Formatter = new PersonAKAFormatInfo(ftmPerson.Formatter);
            return ftmPerson;
        }
    }
}
