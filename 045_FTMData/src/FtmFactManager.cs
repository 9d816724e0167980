/*
 * Extends the shared fact manager with database-backed work: copying values between database fact
 * records and shared fact data objects, and loading facts in bulk for many people, relationships
 * or places at once. Each bulk load asks the database fact manager for all records in one call,
 * turns each record into a fact through FtmFactInflator, and can store the result in a long-lived
 * cache keyed by the fact record id. The people and relationship loads hand their results to a
 * caller-supplied callback inside a prepared box and clear that box once the callback returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Data.DB;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Managers;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FactManager = TaldaTor.Shared.FactManager;

namespace FTM.Data
{
    /// <summary>
    /// Перехват выборки данных из БД для событий.
    /// </summary>
    public class FtmFactManager : FactManager, IFtmFactPrepareManager, IFtmFactManagerForReports
    {
        private readonly IDbFactManager _dbFactManager;
        private readonly IManagersProvider _managersProvider;
        /// <summary>
        /// Префикс для кэширования Факта
        /// </summary>
        private const string _factString = "Fact:";
        /// <summary>
        /// Длительноживущий кэш
        /// </summary>
        private readonly MyCache<IFact> _factCache = CacheFactory.CreateDefaultCache<IFact>();

        /// <summary>
        /// The delegates go unchanged to the base manager; the database fact manager and managers
        /// provider are kept for the bulk queries and conversions below.
        /// </summary>
        internal FtmFactManager(IDbFactManager factManager, IManagersProvider managersProvider, DelegateCreate createFunc,
            DelegateDelete deleteFunc, DelegateList listFunc, DelegateGet getFunc, DelegateAttach attachFunc,
            DelegateDetach detachFunc, DelegateGetPreferred getPreferredFunc, DelegateSetPreferred setPreferredFunc,
            Func<int> getCountFunc)
            : base(createFunc, deleteFunc, listFunc, getFunc, attachFunc, detachFunc, getPreferredFunc, setPreferredFunc, getCountFunc)
        {
            _dbFactManager = factManager;
            _managersProvider = managersProvider;
        }

        public IDbFactManager DbManager
        {
            get { return _dbFactManager; }
        }

        protected IManagersProvider ManagersProvider
        {
            get { return _managersProvider; }
        }

        internal MyCache<IFact> FactCache
        {
            get { return _factCache; }
        }

        /// <summary>
        /// The fact type is looked up through the fact type manager and wrapped in a new
        /// FactTypeData on every call.
        /// </summary>
        protected override FactTypeData GetFactTypeData(FactTypeID id)
        {
            return new FactTypeData(_managersProvider.FactTypeManager.Get(id));
        }

        /// <summary>
        /// Получение списка Описаний Фактов
        /// </summary>
        /// <returns></returns>
        public virtual IList<string> GetDescriptions()
        {
            // Returns a new, empty list on each call; a subclass has to override this to supply
            // real descriptions.
            return new List<string>();
        }

        /// <summary>
        /// Set dest IDbFact data with src FactData
        /// </summary>
        /// <param name="dest"></param>
        /// <param name="src"></param>
        /// <returns></returns>
        public IDbFact InitializeDbFactByFactData(IDbFact dest, FactData src)
        {
            // Text, date and place are copied only when present in src, so a null part leaves the
            // matching field of dest as it was. Private is always overwritten, and the record is
            // saved.
            if (src.Text != null)
            {
                dest.Text = src.Text.Text;
            }
            if (src.Date != null)
            {
                dest.Date = ((Date)src.Date).EncodeDate();
            }
            if (src.Place != null)
            {
                var id = src.Place.ID;
                // A place without a valid id gets a new place created from its name. If creation
                // returns null, the invalid id is still written, cast to int.
                if (!id.IsValid)
                {
                    var place = _managersProvider.PlaceManager.Create(src.Place.Name);
                    if (place != null)
                    {
                        id = place.ID;
                    }
                }
                dest.PlaceID = (int)id;
            }
            dest.Private = src.IsPrivate;
            // The record is saved here, and the same dest instance is returned to the caller.
            dest.Save();

            return dest;
        }

        /// <summary>
        /// Set dest FactData with src DatabaseFact
        /// </summary>
        /// <param name="dest"></param>
        /// <param name="src"></param>
        /// <returns></returns>
        public FactData InitializeFactDataByDbFact(FactData dest, IDbFact src)
        {
            // An empty or null stored text becomes a null Text rather than an empty one.
            dest.Text = string.IsNullOrEmpty(src.Text) ? null : new Text(src.Text);
            dest.Date = src.Date.DecodeDate();
            // A PlaceID of zero or less is read as no place, and dest.Place is then left
            // unchanged.
            if (src.PlaceID > 0)
            {
                dest.Place = _managersProvider.PlaceManager.Get((PlaceID)src.PlaceID);
            }
            dest.IsPrivate = src.Private;
            // Type is always replaced with a fresh FactTypeData, filled from the record's fact
            // type.
            dest.Type = new FactTypeData();
            InitializeFactTypeByDbFactType(dest.Type, src.FactType);
            dest.ID = (FactID)src.ID;
            return dest;
        }

        /// <summary>
        /// Set dest FactTypeData with src IDatabaseFactType
        /// </summary>
        /// <param name="dest"></param>
        /// <param name="src"></param>
        public void InitializeFactTypeByDbFactType(FactTypeData dest, IDbFactType src)
        {
            dest.ID = (FactTypeID)src.ID;
            dest.Info = (FactTypeInfo)src.FactClass;
            // Empty stored names become null, while Tag is copied as stored.
            dest.Label = string.IsNullOrEmpty(src.Name) ? null : src.Name;
            dest.ShortLabel = string.IsNullOrEmpty(src.ShortName) ? null : src.ShortName;
            dest.AbbreviatedLabel = string.IsNullOrEmpty(src.Abbreviation) ? null : src.Abbreviation;
            dest.Name = src.Tag;
        }

        #region IFactManagerForPrepareBox

        public void PreparePeopleFactBox(IDictionary<int, IPerson> peopleLookup,
            IList<int> factTypeIds, bool onlyPreferred, bool addToFactsCache, Action<IPeoplePreparedFactsBox> boxScope)
        {
            //во время заполнения подавляем сборку мусора
            var skipCleanup = WeakEventManagerHelper.IsCleanupDisable;
            // The previous cleanup setting is saved before cleanup is disabled. The outer finally
            // restores that saved value rather than turning cleanup back on, so a nested call
            // keeps whatever setting its caller had.
            WeakEventManagerHelper.DisableCleanup(true);
            try
            {
                var peopleFacts = new Dictionary<int, IEnumerable<IFact>>();
                //получение фактов для выбранных пользователей
                var factsLookup = DbManager.GetFactsForPeople(
                    peopleLookup.Keys.ToList(), factTypeIds, onlyPreferred);
                // Every person id returned by the query must be a key of peopleLookup, or the
                // indexer below throws KeyNotFoundException.
                foreach (var factPersons in factsLookup)
                {
                    // ReSharper disable once MergeCastWithTypeCheck
                    var tempPerson = peopleLookup[factPersons.Key] as BaseManaged23<IDbPerson>;
                    // A person that is not a BaseManaged23<IDbPerson> gives a null record, and the
                    // fact is then inflated without a person.
                    var dbPerson = (tempPerson != null) ? tempPerson.Record : null;
                    // ToList inflates every fact now, while cleanup is still disabled, instead of
                    // lazily inside the callback.
                    var facts = factPersons.Value.Select(dbFact => InflateImpl(dbFact, dbPerson, addToFactsCache)).ToList();
                    peopleFacts.Add(factPersons.Key, facts);
                }
                //создание контроллера
                var peoplePreparedFactsBox = new PeoplePreparedFactsBox(peopleFacts);
                // The flag passed to Clear is true exactly when the facts were not put into the
                // long-lived cache.
                try
                {
                    // Any exception thrown by boxScope is passed on to the caller.
                    // The box is still cleared in the finally.
                    boxScope(peoplePreparedFactsBox);
                }
                finally
                {
                    //сообщение кеш менеджеру что информация о факте более не требуется.
                    peoplePreparedFactsBox.Clear(!addToFactsCache);
                }
            }
            finally
            {
                WeakEventManagerHelper.DisableCleanup(skipCleanup);
            }
        }

        /// <summary>
        /// Works like the people version, but it leaves the cleanup setting alone and always
        /// inflates without a person record.
        /// </summary>
        public void PrepareRelationshipsFactBox(IList<int> relationshipsIds,
            IList<int> factTypeIds, bool onlyPreferred, bool addToFactsCache, Action<IRelationShipsPreparedFactsBox> boxScope)
        {
            var relationShipsFacts = new Dictionary<int, IEnumerable<IFact>>();
            //получение фактов для выбранных пользователей
            var factsLookup = DbManager.GetFactsForRelationships(
                relationshipsIds, factTypeIds, onlyPreferred);
            foreach (var factPersons in factsLookup)
            {
                var facts = factPersons.Value.Select(dbFact => InflateImpl(dbFact, null, addToFactsCache)).ToList();
                relationShipsFacts.Add(factPersons.Key, facts);
            }
            //создание контроллера
            var boxController = new RelationshipsPreparedFactsBox(relationShipsFacts);
            try
            {
                boxScope(boxController);
            }
            finally
            {
                //сообщение кеш менеджеру что информация о факте более не требуется.
                boxController.Clear(!addToFactsCache);
            }
        }

        /// <summary>
        /// Only non-null facts are cached, and only when the caller asks for it.
        /// </summary>
        private IFact InflateImpl(IDbFact dbFact,IDbPerson dbPerson, bool addToCache)
        {
            var fact = FtmFactInflator.InflateDbFact(ManagersProvider, dbFact, dbPerson);
            if (addToCache && fact != null)
            {
                FactCache.Add(GetFactCacheKey(dbFact.ID), fact);
            }
            return fact;
        }

        /// <summary>
        /// For example, id 42 gives the key "Fact:42".
        /// </summary>
        private static string GetFactCacheKey(int id)
        {
            return string.Concat(_factString, id);
        }
        #endregion
        #region Queries Family Timeline

        /// <summary>
        /// Get Person and Facts for places from factures.
        /// </summary>
        /// <param name="placeIds"></param>
        /// <returns></returns>
        public List<Tuple<IPerson, IFact>> GetPersonsAndFactsForPlace(IEnumerable<long> placeIds)
        {
            IList<Tuple<IDbPerson, IDbFact>> dbPersonsFacts = _dbFactManager.GetPersonsFactsForPlace(placeIds);
            var personManager = _managersProvider.PersonManager;
            // Each person is resolved through the person manager by record id, and each fact is
            // inflated and cached. ToList runs all of this before the method returns.
            var result = dbPersonsFacts.Select(t =>
            {
                var person = personManager.Get(t.Item1.ID);
                var fact = InflateImpl(t.Item2, t.Item1, true);

                return Tuple.Create(person, fact);
            }).ToList();
            return result;
        }

        #endregion

        #region IFtmFactManagerForReports Members

        public IEnumerable<Tuple<int, IFact>> GetPersonFactsForUnDocumentedFactsReport(IEnumerable<int> personIds, bool preferredOnly)
        {
            // If the database manager does not implement the report interface, an empty list is
            // returned instead of null.
            var reportManager = _dbFactManager as IDbFactManagerForRepors;
            var dbPersonManager = _managersProvider.NextDB.DbPersonManager;
            var result = reportManager == null
                ? null
                : reportManager
                    .GetPersonFactsForUnDocumentedFactsReport(personIds, preferredOnly)
                    .Select(t =>
                    { 
                        var pers = dbPersonManager.Get(t.Item1);
                        var fact = InflateImpl(t.Item2, pers, false);
                        return Tuple.Create(t.Item1, fact);
                    });
            return result ?? new List<Tuple<int, IFact>>();
        }

        #endregion
    }
}
