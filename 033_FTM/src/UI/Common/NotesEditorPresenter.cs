/*
 * Presenter for the note editor view that answers two questions against the data service: whether
 * the database is read-only, and whether the record owning a note still exists. It also forwards
 * program-settings changes, which the event broker delivers on the UI thread, to the view's
 * PreferencesChanged.
 */
using System;

using TaldaTor.Shared;
using TaldaTor.Shared.GUI;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.CloudSpecific;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using FTM.Shared;

namespace FTM.UI.Common
{
    public class NotesEditorPresenter : Presenter<INotesEditor>
    {
        /// <summary>
        /// Injected through the constructor; DBManager fetches it from the WorkItem services only
        /// if it is still null.
        /// </summary>
        IDataService _dbManager;
        internal IDataService DBManager
        {
            get
            {
                if (_dbManager == null)
                {
                    _dbManager = WorkItem.Services.Get<IDataService>();
                }
                return _dbManager;
            }
        }
        /// <summary>
        /// ThreadOption.UserInterface makes the broker call this on the UI thread, so the view can
        /// be updated directly.
        /// </summary>
        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, FTM.Shared.EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            View.PreferencesChanged(e.Data);
        }
        public NotesEditorPresenter([ServiceDependency] IDataService dataManager)
            : base()
        {
            _dbManager = dataManager;
        }

        #region Methods

        /// <summary>
        /// Looks the service up from the WorkItem on each call instead of using the cached field; a
        /// missing service counts as writable.
        /// </summary>
        internal bool IsReadOnly()
        {
            IDataService dbManager = this.WorkItem.Services.Get<IDataService>();
            if (dbManager != null && dbManager.IsReadOnly)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Checks the owner recorded by the NoteItem through the matching repository's Get by ID,
        /// where a non-null result means it exists. A Person owner that is already the concrete
        /// Person type is accepted without a lookup. Other owners, such as PersonFact and
        /// UnionFact, are checked through their fact and return false when no fact is set.
        /// </summary>
        internal bool OwnerExists(NoteItem _activeNoteItem)
        {
            bool _ownerExists = false;
            if (_activeNoteItem.NoteOwner == NoteOwner.Person)
            {
                if (_activeNoteItem.Person is Person)
                    _ownerExists = true;
                else if (_dbManager.People.Get(_activeNoteItem.Person.ID) != null)
                    _ownerExists = true;
            }
            else if (_activeNoteItem.NoteOwner == NoteOwner.Union)
            {
                if (_dbManager.Relationships.Get(_activeNoteItem.Relationship.ID) != null)
                    _ownerExists = true;
            }
            else if (_activeNoteItem.NoteOwner == NoteOwner.Media)
            {
                if (_dbManager.Media.Get(_activeNoteItem.Media.ID) != null)
                    _ownerExists = true;
            }
            else if (_activeNoteItem.NoteOwner == NoteOwner.Source)
            {
                if (_dbManager.Citations.Get(_activeNoteItem.Source.ID) != null)
                    _ownerExists = true;
            }
            else if (_activeNoteItem.NoteOwner == NoteOwner.Place)
            {
                if (_dbManager.Places.Get(_activeNoteItem.Place.ID) != null)
                    _ownerExists = true;
            }
            else if (_activeNoteItem.Fact != null)
            {
                if (_dbManager.Facts.Get((_activeNoteItem.Fact).ID) != null)
                    _ownerExists = true;
            }
            return _ownerExists;
        }

        #endregion Methods
    }
}
