/*
 * Wraps a database repository record as an IRepository that exposes its name, address, phone and
 * email. Each setter returns without change when the managers provider reports read-only;
 * otherwise it writes the field and saves the record at once. The citations linked to the
 * repository come from a nested citation manager that is created on first use. That manager reads
 * associated sources through the NextDB citation manager and wraps each database source as an
 * FtmSourceCitation. Creating or deleting through it returns null in read-only mode and otherwise
 * throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FTM.Data.DB;
using FTM.Data.NextDB.Managers;
using FTM.Data.NextDB.Sort;
using FTM.Data.Sort;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
    internal class FtmRepository : BaseManaged23<IDbRepository>, IRepository, ICitationContainer
    {
        #region Member Variables

        IManagersProvider _managersProvider;
        CitationManager _citations;

        #endregion

        #region Accessors/Mutators

        private IManagersProvider managersProvider { get { return _managersProvider; } }

        RepositoryID IIdentifiable<RepositoryID>.ID
        {
            get { return (RepositoryID)Record.ID; }
        }

        #endregion

        #region Interfaces
        #region IRepository Members

        string IRepository.Name
        {
            get { return Record.Name; }
            set
            {
                // When CheckReadOnly returns true the assigned value is dropped silently, with no
                // error and no save; the other three setters behave the same way.
                if (_managersProvider.CheckReadOnly()) return;

                Record.Name = value;
                // Every setter saves on its own, so assigning all four properties in turn saves
                // the record four times.
                Record.Save();
            }
        }

        string IRepository.Address
        {
            get { return Record.Address; }
            set
            {
                if (_managersProvider.CheckReadOnly()) return;

                Record.Address = value;
                Record.Save();
            }
        }

        string IRepository.Phone
        {
            get { return Record.Phone; }
            set
            {
                if (_managersProvider.CheckReadOnly()) return;

                Record.Phone = value;
                Record.Save();
            }
        }

        string IRepository.Email
        {
            get { return Record.Email; }
            set
            {
                if (_managersProvider.CheckReadOnly()) return;

                Record.Email = value;
                Record.Save();
            }
        }
        #endregion
        #endregion

        #region Constructors

        internal FtmRepository(IManagersProvider managersProvider, IDbRepository dbRepository) : base(dbRepository)
        {
            _managersProvider = managersProvider;
        }

        #endregion

        #region Base Overrides


        /// <summary>
        /// Returns the name of this repository.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> containing the repository name.
        /// </returns>
        public override string ToString()
        {
            return Record.Name;
        }

        #endregion

        #region IEquatable<Repository> Members

        public bool Equals(IRepository other)
        {
            if (other == null) return false;

            // Equality compares only the repository IDs, so two separate wrapper instances over
            // the same record are equal.
            return ((IIdentifiable<RepositoryID>) this).ID == other.ID;
        }

        /// <summary>
        /// Citation Repository
        /// </summary>
        public CitationManager Citations
        {
            get
            {
                // The manager is built on first access and cached, so every later call returns the
                // same instance.
                if (_citations == null)
                    _citations = new MyCitationManager(this);

                return _citations;
            }
        }
        #endregion

        #region MyCitationManager

        private class MyCitationManager : CitationManager, ISortedCitation
        {
            #region Member Variables

            private FtmRepository _repository;
            private IFtmSortedList<string> _preparedSortedList;

            #endregion

            #region Constructors

            public MyCitationManager(FtmRepository repository)
                : base(null)
            {
                Initialize(repository);
            }

            #endregion

            protected override ICitation InnerInflate(SourceID id, object dbObj)
            {
                // The id argument is not used; the wrapper is built from dbObj cast to IDbSource,
                // so any other object type reaches the constructor as null.
                return new FtmSourceCitation(_repository.managersProvider, dbObj as IDbSource);
            }

            #region Private Methods

            private void Initialize(FtmRepository repository)
            {
                _repository = repository;
            }

            #endregion

            #region Public Properties

            public override int Count
            {
                // The count comes from a database count query rather than from loading the
                // sources, and the result is narrowed to int.
                get { return (int)_repository.managersProvider.NextDB.DbCitationManager.GetAssociatedSourcesCount(_repository.Record); }
            }

            #endregion

            #region CitationManager Overrides

            protected override ICitation InnerCreate(CitationData data)
            {
                // In read-only mode this returns null; otherwise creation through a repository is
                // refused with NotSupportedException.
                if (_repository.managersProvider.CheckReadOnly()) return null;

                throw new NotSupportedException();
            }

            protected override TaldaTor.Shared.Interfaces.CitationData InnerDelete(ICitation item)
            {
                if (_repository.managersProvider.CheckReadOnly()) return null;

                throw new NotSupportedException();
            }

            protected override IList<ICitation> InnerGetAll()
            {
                // The associated sources are materialized into a list and each one is wrapped
                // through Inflate, together with the source's own ID.
                return _repository.managersProvider.NextDB.DbCitationManager.GetAssociatedSources(_repository.Record).ToList().ConvertAll(c => Inflate(c.ID, c));
            }

            protected override TaldaTor.Shared.Interfaces.ICitation InnerGet(SourceID id)
            {
                TaldaTor.Shared.Interfaces.ICitation citation;

                // The citation is looked up in the provider-wide citation manager, not in this
                // repository. It is kept only if its master source names this repository. For
                // example, a citation whose master belongs to repository 7, requested through
                // repository 9, gives null, and so does one with no master or no repository.
                citation = _repository.managersProvider.CitationManager.Get(id);

                if (citation != null && citation.Master != null && citation.Master.Repository != null)
                    return citation.Master.Repository.ID == _repository.ID ? citation : null;

                return null;
            }

            #endregion

            /// <summary>
            /// Citation Get Associated Citations
            /// </summary>
            /// <returns></returns>
            public override IEnumerable<ICitation> GetAssociatedCitations()
            {
                // Sources are gathered from the record's own master sources rather than from the
                // database citation manager. They are concatenated in master order, so two masters
                // holding 3 and 2 sources yield 5 citations.
                List<IDbSource> combined = new List<IDbSource>();
                foreach (var ms in _repository.Record.AssociatedMasterSources)
                    combined.AddRange(ms.AssociatedSources);

                return combined.ConvertAll(dbs => Inflate(dbs.ID, dbs));
            }

            /// <summary>
            /// Creates a sorted list of citations linked to this Repository, sorted by parsed 
            /// CitationText using the supplied algorithm.
            /// </summary>
            /// <param name="preparedData"></param>
            /// <returns>Task creating the desired IFtmCitationTextSortedList list of citations.</returns>
            public Task<IFtmCitationTextSortedList> CreatePreparedCitationSortedList(IDictionary<int, string> preparedData)
            {
                // OnlyOnRanToCompletion means that if the database task faults or is canceled, the
                // continuation never runs and the returned task ends canceled instead of yielding
                // a list.
                return _repository.managersProvider.NextDB.DbCitationManager.CreatePrepareCitationSortedList(preparedData).IgnoreExceptions().
                    ContinueWith(t => (IFtmCitationTextSortedList)new FtmCitationTextSortedList(t.Result), TaskContinuationOptions.OnlyOnRanToCompletion);
            }

            /// <summary>
            /// Searches for an exact match of an existing Source in the Repository
            /// Citations collection.
            /// </summary>
            /// <param name="testCitation"></param>
            /// <returns></returns>
            public override ICitation FindCitation(ICitation testCitation)
            {
                ICitation citation = null;
                IDbCitationManager manager = _repository.managersProvider.NextDB.DbCitationManager;

                // The PID is sent as text only when it is valid, otherwise as null. The master
                // fields are null-propagated, so a citation without a master sends null for its
                // name, PID and ID.
                int sourceId = manager.FindCitation(testCitation.PID.IsValid ? testCitation.PID.ToString() : null,
                    testCitation.CitationText, testCitation.Location, testCitation.Url, 
                    testCitation.Master?.ToString(), testCitation.Master?.PID.ToString(), 
                    testCitation.Master?.ID, FtmMasterSource.DefaultFormatter);

                // Only a positive source id counts as a match; zero or a negative id leaves the
                // result null.
                if (sourceId > 0) citation = Get(sourceId);

                return citation;
            }
        }

        #endregion
    }
}
