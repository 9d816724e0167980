/*
 * Reacts to broker events about people, media, places, sources and facts, and mirrors the current
 * selection into WorkItem.State keys such as "SelectedPerson", "SelectedPlace" and
 * "SelectedCitation" for other parts of the work item to read. The person handlers also tell
 * _dbManager which person is current and keep the recently-used list in State["PersonMru"] in step
 * with the selection, writing it back to _dbManager.Settings.PersonsMRUList. They snapshot the
 * active person's name in _activePersonOriginalName and _activePersonOriginalPersonName so that a
 * later edit can be reported as a status message and checked for duplicates. Most handlers return
 * at once when IsDbManagerAvailable is false. Fact handlers send name and AKA changes into that
 * same name-change and duplicate-check path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.SmartClient.Library;

using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using FTM.Data;
using FTM.Data.DF;
using FTM.Import;
using FTM.Shared;
using FTM.Shared.Controls;

namespace FTM
{
    public partial class FTMController : WorkItemController, IMsgLoopProcessor
    {
        #region WorkItem Event Handlers

        #region People

        [EventSubscription("PersonSelected", ThreadOption.UserInterface)]
        public void HandlePersonSelected(object sender, FTM.Shared.EventArgs<Tuple<IPerson, bool>> e)
        {
            if (!IsDbManagerAvailable)
            {
                return;
            }
            // Passes only when the args, their tuple and the tuple's person are all non-null; the
            // tuple's bool is not read here.
            if (e == null || !(e.Data?.Item1?.ID).HasValue)
            {
                return;
            }
            _dbManager.SetCurrentPerson(e.Data.Item1.ID);
            IPerson selectedPerson;
            // The person is fetched again from the store, so state holds the store's object rather
            // than the event's copy.
            selectedPerson = _dbManager.People.Get(e.Data.Item1.ID);
            if (selectedPerson != null)
            {
                WorkItem.State["SelectedPerson"] = selectedPerson;
                // The snapshot is kept in two forms, a display string and a PersonName rebuilt
                // from Name.Text; HandleBeforePersonNameChanged compares both against the person's
                // later name.
                _activePersonOriginalName = selectedPerson != null && selectedPerson.Name != null ? selectedPerson.Name.ToString() : GlobalStrings.PersonNameUnknown;
                _activePersonOriginalPersonName = selectedPerson != null && selectedPerson.Name != null
                    ? (IPersonName)new PersonName(selectedPerson.Name.Text) : null;
                this.UpdatePersonMru(selectedPerson, true);
            }
            else
            {
                // The store no longer returns this person, so the first MRU entry with the same ID
                // is dropped; unlike the UpdatePersonMru overloads, this path does not write the
                // list back to settings.
                List<IPerson> mruList = WorkItem.State["PersonMru"] as List<IPerson>;
                if (mruList != null)
                {
                    for (int i = 0; i < mruList.Count; i++)
                    {
                        if (mruList[i].ID == e.Data.Item1.ID)
                        {
                            mruList.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the ID against the store. A person who still exists goes through the IPerson
        /// overload, so addPerson takes effect there. Otherwise the entry is removed by ID and
        /// addPerson is ignored.
        /// </summary>
        private void UpdatePersonMru(PersonID personID, bool addPerson)
        {
            if (!IsDbManagerAvailable)
            {
                return;
            }
            IPerson personToAdd = _dbManager.People.Get(personID);
            if (personToAdd != null)
            {
                this.UpdatePersonMru(personToAdd, addPerson);
                return;
            }
            // Make sure it is not already in the list.
            List<IPerson> mruList = WorkItem.State["PersonMru"] as List<IPerson>;
            if (mruList != null)
            {
                for (int i = 0; i < mruList.Count; i++)
                {
                    if (mruList[i].ID == personID)
                    {
                        mruList.RemoveAt(i);
                        break;
                    }
                }
                // The same list instance held in WorkItem state is handed to settings.
                _dbManager.Settings.PersonsMRUList = mruList;
            }
        }

        /// <summary>
        /// Moves a person to the front of the MRU list when addPerson is true and only removes them
        /// when it is false. The list is then trimmed and persisted. A null person skips straight
        /// to the trim.
        /// </summary>
        private void UpdatePersonMru(IPerson person, bool addPerson)
        {
            if (!IsDbManagerAvailable)
            {
                return;
            }
            List<IPerson> mruList = WorkItem.State["PersonMru"] as List<IPerson>;
            if (mruList != null)
            {
                if (person != null)
                {
                    // Make sure it is not already in the list.
                    if (mruList.Contains(person))
                    {
                        // Contains and Remove use the list's default equality, not the ID
                        // comparison that the ID overload uses.
                        mruList.Remove(person);
                    }

                    // Add it back in.
                    if (addPerson)
                    {
                        mruList.Insert(0, person);
                    }
                }

                // Trim the list.
                int personMruLength = FTM.Shared.Settings.Default.PersonMruLength;
                // Example: with a limit of 10 and 12 entries, the loop removes indexes 11 and then
                // 10, keeping the 10 most recent.
                if (mruList.Count > personMruLength)
                {
                    for (int i = mruList.Count - 1; i >= personMruLength; i--)
                    {
                        mruList.RemoveAt(i);
                    }
                }
                // Runs even when person is null, so a trim-only call still writes the list back.
                _dbManager.Settings.PersonsMRUList = mruList;
            }
        }

        [EventSubscription("PersonDeleted", ThreadOption.UserInterface)]
        public void OnPersonDeleted(object sender, EventArgs e)
        {
            if (!IsDbManagerAvailable)
            {
                return;
            }
            // After a delete, whichever person _dbManager now reports as current becomes the
            // selected person.
            WorkItem.State["SelectedPerson"] = _dbManager.People.Get(_dbManager.CurrentPerson);
            if (e is FTM.Shared.EventArgs<PersonData>)
            {
                // When the args carry the deleted person's data, that name becomes the snapshot;
                // otherwise the current person's ToString is used.
                _activePersonOriginalName = ((e as FTM.Shared.EventArgs<PersonData>).Data.Name).ToString();
            }
            else
            {
                _activePersonOriginalName = _dbManager.People.Get(_dbManager.CurrentPerson).ToString();
            }
            if (e is FTM.Shared.EventArgs<PersonData>)
            {
                // addPerson is false, so whichever overload path runs, the deleted person's ID
                // leaves the MRU list.
                UpdatePersonMru(((e as FTM.Shared.EventArgs<PersonData>).Data.ID), false);
            }
            // Selection handling is then re-run for the new current person without adding them to
            // the MRU list.
            this.OnPersonSelected(_dbManager.CurrentPerson, false);
        }

        [EventSubscription("PersonSubSelected", ThreadOption.UserInterface)]
        public void OnPersonSubSelected(object sender, FTM.Shared.EventArgs<FamilyInfo> e)
        {
            if (!IsDbManagerAvailable)
            {
                return;
            }

            IPerson focusPerson;
            // e.Data and its FocusPerson are dereferenced without a null check, unlike the two
            // handlers below.
            focusPerson = _dbManager.People.Get(e.Data.FocusPerson.ID);
            if (focusPerson != null)
            {
                WorkItem.State["SelectedPersonInfo"] = e.Data;
                WorkItem.State["SelectedPerson"] = focusPerson;

                // SetCurrentPerson runs inside a PublishBehavior scope that is disposed straight
                // after the call.
                using (var behavior = new PublishBehavior(this, WorkItem))
                {
                    _dbManager.SetCurrentPerson(focusPerson.ID);
                }
                _activePersonOriginalName = focusPerson != null && focusPerson.Name != null ? focusPerson.Name.ToString() : GlobalStrings.PersonNameUnknown;
                _activePersonOriginalPersonName = focusPerson != null && focusPerson.Name != null
                    ? (IPersonName)new PersonName(focusPerson.Name.Text) : null;
            }
            // Also runs when the focus person was not found; the IPerson overload then only trims
            // and persists the list.
            UpdatePersonMru(focusPerson, true);
        }

        [EventSubscription("SubSelectedPersonInfo", ThreadOption.UserInterface)]
        public void OnSubSelectedPersonInfo(object sender, FTM.Shared.EventArgs<FamilyInfo> e)
        {
            if (!IsDbManagerAvailable)
            {
                return;
            }

            // Unlike OnPersonSubSelected, this handler clears SelectedPerson when no focus person
            // resolves. It does not touch the MRU list or the name snapshot.
            IPerson focusPerson = e.Data?.FocusPerson != null && _dbManager != null
                ? _dbManager.People.Get(e.Data.FocusPerson.ID) : null;
            WorkItem.State["SelectedPersonInfo"] = e.Data;
            WorkItem.State["SelectedPerson"] = focusPerson;
            if (focusPerson != null)
            {
                _dbManager.SetCurrentPerson(focusPerson.ID);
            }
        }

        [EventSubscription("SelectedPersonInfo", ThreadOption.UserInterface)]
        public void OnSelectedPersonInfo(object sender, FTM.Shared.EventArgs<FamilyInfo> e)
        {
            // This handler has no IsDbManagerAvailable guard; the null checks on _dbManager here
            // and below take its place.
            IPerson focusPerson = e.Data?.FocusPerson != null && _dbManager != null
                ? _dbManager.People.Get(e.Data.FocusPerson.ID) : null;
            WorkItem.State["SelectedPersonInfo"] = e.Data;
            WorkItem.State["SelectedPerson"] = focusPerson;

            bool showRelationshipCommand = false;

            using (var behavior = new PublishBehavior(this, WorkItem))
            {
                if (focusPerson != null)
                {
                    _dbManager.SetCurrentPerson(focusPerson.ID);
                }
            }
            // Example: family info with a union in a writable database enables EditRelationship,
            // while a read-only database disables it whatever the union.
            showRelationshipCommand = (e.Data != null && e.Data.Union != null);

            if (_dbManager != null && _dbManager.IsReadOnly)
            {
                showRelationshipCommand = false;
            }

            SetCommandState("EditRelationship", showRelationshipCommand);
        }

        [EventSubscription("HomePersonChanged", ThreadOption.UserInterface)]
        public void HandleHomePersonChanged(object sender, FTM.Shared.EventArgs<IPerson> e)
        {
            if (!IsDbManagerAvailable)
            {
                return;
            }
            // The person is looked up fresh so the status text uses the stored name.
            IPerson person = _dbManager.People.Get(e.Data.ID);
            FtmStatusMessage status = new FtmStatusMessage(FtmStatusType.Information, GlobalStrings.MyTitle,
                string.Format(GlobalStrings.HomePersonChangedStatusFormat, person.Name.ToString()));

            OnStatusUpdate(null, new FTM.Shared.EventArgs<FtmStatusMessage>(status));
        }

        [EventSubscription("BeforePersonNameChanged", ThreadOption.UserInterface)]
        public void HandleBeforePersonNameChanged(object sender, FTM.Shared.EventArgs<IPerson> e)
        {
            if (!IsDbManagerAvailable)
            {
                return;
            }
            IPerson person = _dbManager.People.Get(e.Data.ID);
            // The comparison needs a snapshot, so a name change before any person has been
            // selected is ignored.
            if (person != null && person.Name != null && _activePersonOriginalPersonName != null)
            {
                // Only given name, family name and suffix are compared.
                if (_activePersonOriginalPersonName.GivenName != person.Name.GivenName ||
                    _activePersonOriginalPersonName.FamilyName != person.Name.FamilyName ||
                    _activePersonOriginalPersonName.NameSuffix != person.Name.NameSuffix)
                {
                    // Example: snapshot "John Smith" and edited name "Jon Smith" differ in given
                    // name and in the display string, so a status reports "John Smith" changing to
                    // "Jon Smith".
                    if (_activePersonOriginalName != person.Name.ToString())
                    {
                        FtmStatusMessage status = new FtmStatusMessage(FtmStatusType.Information, GlobalStrings.MyTitle,
                            string.Format(GlobalStrings.NameChangedStatusFormat, _activePersonOriginalName, person.Name.ToString()));

                        OnStatusUpdate(null, new FTM.Shared.EventArgs<FtmStatusMessage>(status));
                    }
                    // The snapshot is refreshed so the next edit is compared against this name.
                    _activePersonOriginalName = person.Name.ToString();
                    _activePersonOriginalPersonName = new PersonName(person.Name.Text);

                    // PersonNameChanged is raised only when CheckDuplicatePerson returns false.
                    if (!this.CheckDuplicatePerson(person))
                    {
                        PersonNameChanged.Raise(sender, e);
                    }
                }
            }
        }

        #endregion

        #region Media

        [EventSubscription("MediaLinkAdded", ThreadOption.UserInterface)]
        public void HandleMediaLinkAdded(object sender, MediaEventArgs e)
        {
            IMedia lastMedia = null;
            if (e.HasMedia)
            {
                // Only the first picture among the linked media counts; other media leave
                // lastMedia null, which clears the stored value below.
                lastMedia = e.Media.FirstOrDefault(a => a.FileType == FileTypeEnum.Picture);

                if (lastMedia is IOwned)
                {
                    // The owner cast may yield null when the picture's owner is not a person, and
                    // that null is stored.
                    WorkItem.State["LastPersonLinked"] = ((lastMedia as IOwned).Owner as IPerson);
                }
            }
            WorkItem.State["LastMediaLinked"] = lastMedia;
            // The value is stored both on this work item and on the root work item.
            WorkItem.RootWorkItem.State["LastMediaLinked"] = lastMedia;
        }

        #endregion

        #region Place

        /// <summary>
        /// Null args clear the selected place; PlaceNameChanged below applies the same rule so that
        /// state holds the renamed place.
        /// </summary>
        [EventSubscription("PlaceSelected", ThreadOption.UserInterface)]
        public void HandlePlaceSelected(object sender, FTM.Shared.EventArgs<IPlace> e)
        {
            if (e != null)
            {
                WorkItem.State["SelectedPlace"] = e.Data;
            }
            else
            {
                WorkItem.State["SelectedPlace"] = null;
            }
        }

        [EventSubscription("PlaceNameChanged", ThreadOption.UserInterface)]
        public void HandlePlaceNameChanged(object sender, FTM.Shared.EventArgs<IPlace> e)
        {
            if (e != null)
            {
                WorkItem.State["SelectedPlace"] = e.Data;
            }
            else
            {
                WorkItem.State["SelectedPlace"] = null;
            }
        }

        #endregion

        #region Source

        /// <summary>
        /// Selecting, adding or editing a citation all make it the selected citation.
        /// </summary>
        [EventSubscription("SourceSelected", ThreadOption.UserInterface)]
        [EventSubscription("SourceCitationAdded", ThreadOption.UserInterface)]
        [EventSubscription("SourceCitationEdited", ThreadOption.UserInterface)]
        public void OnSourceSelected(object sender, FTM.Shared.EventArgs<ICitation> e)
        {
            WorkItem.State["SelectedCitation"] = e.Data;
        }

        [EventSubscription("SourceLinkAdded", ThreadOption.UserInterface)]
        public void OnSourceLinkAdded(object sender, FTM.Shared.EventArgs<System.Collections.Generic.IList<System.Tuple<TaldaTor.Shared.Interfaces.ICitationContainer, TaldaTor.Shared.Interfaces.ICitation>>> e)
        {
            // The last pair in the list supplies the citation; an empty list stores null.
            ICitation citation = e.Data.LastOrDefault()?.Item2;

            WorkItem.State["LastCitationLinked"] = citation;
            // LastPersonLinked changes only when the citation's owner is a person, so an earlier
            // value survives otherwise.
            if (citation is IOwned && (citation as IOwned).Owner is IPerson)
            {
                WorkItem.State["LastPersonLinked"] = ((citation as IOwned).Owner as IPerson);
            }
        }

        [EventSubscription("SourceLinkDeleted", ThreadOption.UserInterface)]
        public void HandleSourceLinkDeleted(object sender, FTM.Shared.EventArgs<System.Tuple<TaldaTor.Shared.Interfaces.ICitationContainer, TaldaTor.Shared.Interfaces.ICitation>> e)
        {
            // The stored citation is cleared only when the deleted link matches it by ID.
            if (e.Data.Item2 != null && WorkItem.State["LastCitationLinked"] != null
                && ((ICitation)WorkItem.State["LastCitationLinked"]).ID == e.Data.Item2.ID)
            {
                WorkItem.State["LastCitationLinked"] = null;
            }
        }

        [EventSubscription("SourceCitationDeleted", ThreadOption.UserInterface)]
        public void OnSourceDeleted(object sender, FTM.Shared.EventArgs<TaldaTor.Shared.Interfaces.CitationData[]> e)
        {
            object currentCitation = WorkItem.State["SelectedCitation"];
            var selectedCitation = currentCitation as ICitation;
            // Clears the selection when any deleted citation has the selected citation's ID.
            if (selectedCitation != null && e.Data.Any(i => i.ID == selectedCitation.ID))
            {
                WorkItem.State["SelectedCitation"] = null;
            }
        }

        #endregion

        #region Person Fact

        [EventSubscription("PersonFactSelected", ThreadOption.UserInterface)]
        public void OnPersonFactSelected(object sender, FTM.Shared.EventArgs<IFact> e)
        {
            WorkItem.State["SelectedPersonFact"] = e.Data;
            // The selected place follows the selected fact, and a null fact clears both.
            WorkItem.State["SelectedPlace"] = (e.Data == null ? null : e.Data.Place);
        }

        [EventSubscription("CheckForDuplicatePerson", ThreadOption.UserInterface)]
        public void HandleCheckForDuplicatePerson(object sender, FTM.Shared.EventArgs<IPerson> e)
        {
            this.CheckDuplicatePerson(e.Data);
        }

        [EventSubscription("PersonFactAdded", ThreadOption.UserInterface)]
        [EventSubscription("FactChanged", ThreadOption.UserInterface)]
        public void HandlePersonFactAddedChanged(object sender, FTM.Shared.EventArgs<IFact> e)
        {
            if (e != null && e.Data != null)
            {
                IPerson lastPerson = null;
                // The owning person is found only when the fact is IOwned and its owner is an
                // IPerson; otherwise lastPerson stays null and both checks below are skipped.
                if (e.Data is IOwned && (e.Data as IOwned).Owner is IPerson)
                {
                    lastPerson = (e.Data as IOwned).Owner as IPerson;
                }

                IPerson selectedPerson = WorkItem.State["SelectedPerson"] as IPerson;
                IFact selectedPersonFact = WorkItem.State["SelectedPersonFact"] as IFact;
                // A new or changed fact on the selected person that is not the selected fact is
                // re-published as selected, with the same args.
                if (selectedPersonFact != null && selectedPerson != null && lastPerson != null
                    && lastPerson.ID == selectedPerson.ID && e.Data.ID != selectedPersonFact.ID)
                {
                    PersonFactSelected.Raise(this, e);
                }

                // Name facts go through HandleBeforePersonNameChanged, which runs its own
                // duplicate check, while AKA facts go straight to CheckDuplicatePerson; both
                // require the fact's owner to be the selected person.
                if ((int)e.Data.Type.ID == (int)FactTypeID.AKA || (int)e.Data.Type.ID == (int)FactTypeID.Name)
                {
                    if (lastPerson != null && selectedPerson != null && selectedPerson.ID == lastPerson.ID)
                    {
                        if ((int)e.Data.Type.ID == (int)FactTypeID.Name)
                        {
                            HandleBeforePersonNameChanged(sender, new FTM.Shared.EventArgs<IPerson>(lastPerson));
                        }
                        else
                        {
                            this.CheckDuplicatePerson(lastPerson);
                        }
                    }
                }
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Published with global scope, so subscribers outside this work item receive it.
        /// </summary>
        [EventPublication("MergeTwoPeople", PublicationScope.Global)]
        public event EventHandler<FTM.Shared.EventArgs<Tuple<IPerson, IPerson>>> MergeTwoPeople;

        #endregion

        /// <summary>
        /// Order matters: a stored pair (A, B) matches only when A is the focus person and B the
        /// potential duplicate, not the reverse.
        /// </summary>
        private bool DidUserConfirmNotDuplicate(PersonID focusPerson, PersonID potentialDuplicate)
        {
            return this.notDuplicates.Where(m => m.Key == focusPerson && m.Value == potentialDuplicate).Any();
        }

        #endregion
    }
}
