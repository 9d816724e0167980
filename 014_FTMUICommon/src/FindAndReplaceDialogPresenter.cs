using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Shared;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    /// <summary>
    /// Searches the tree for the find dialogs and takes the program to a person found.
    /// </summary>
    public class FindAndReplaceDialogPresenter : Presenter<IFindAndReplaceDialog>
    {
        private FindReplaceHelper _helper;
        private IDataService _dataManager;
        private bool _pauseOnFound = true;

        [EventPublication("PersonSelected", PublicationScope.Global)]
        public event EventHandler<EventArgs<Tuple<IPerson, bool>>> PersonSelected;

        /// <summary>
        /// Whether the search stops at each match until resumed; set before FindReplacer is read.
        /// </summary>
        public bool PauseHelperOnFound
        {
            get { return _pauseOnFound; }
            set { _pauseOnFound = value; }
        }

        private IDataService DataManager
        {
            get { return _dataManager ?? (_dataManager = WorkItem.Services.Get<IDataService>()); }
        }

        /// <summary>
        /// Each read returns a new helper; a search still running is cancelled and waited on first.
        /// </summary>
        public FindReplaceHelper FindReplacer
        {
            get
            {
                if (_helper != null && _helper.IsBusy)
                {
                    _helper.CancelAsync();
                    _helper.Resume();
                    _helper.WaitHandle.WaitOne();
                }
                _helper = new FindReplaceHelper(DataManager, _pauseOnFound);
                return _helper;
            }
        }

        public IList<IFactType> GetFactTypes()
        {
            return DataManager.FactTypes.GetAll();
        }

        /// <summary>
        /// The facts of the given type whose text holds the given text, ignoring case.
        /// </summary>
        public IEnumerable<IFact> FindMatchingReferenceIDs(FactTypeID factType, string text)
        {
            return DataManager.Facts.FindAll(factType).Where(f => f.Text != null
                && f.Text.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>
        /// Selects the person owning the fact, or the primary person of a relationship fact.
        /// </summary>
        public void GoToResult(IFact fact)
        {
            GoToResult(fact, true);
        }

        /// <summary>
        /// Selects the person owning the fact; for a relationship fact the primary or the
        /// secondary person.
        /// </summary>
        public void GoToResult(IFact fact, bool isPrimary)
        {
            object owner = (fact as IOwned)?.Owner;
            IPerson person = owner as IPerson;
            if (owner is IRelationship relationship)
                person = isPrimary ? relationship.Primary : relationship.Secondary;
            GoToPerson(person);
        }

        public void GoToPerson(IPerson person)
        {
            if (person != null)
                PersonSelected?.Invoke(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create(person, false)));
        }
    }
}
