using FTM.Data;
using FTM.Data.DB;
using FTM.Data.NextDB;
using FTM.Shared;
using FTM.Shared.ViewModels;
using FTM.UI.TreeSharingModule.Helpers;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using FTM.Shared.Controls;
using TaldaTor.Shared.Data;
using System.Windows.Controls;
using static TaldaTor.Shared.Interfaces.FormatCodes;
using System.Collections.ObjectModel;
using System.Windows;

namespace FTM.UI.TreeSharingModule.Views.StickyNotesTab.StickyNotesList
{
    /// <summary>
    /// One row of the sticky notes list. Opening, liking, deleting, marking done and adding facts
    /// or notes are all run through callbacks supplied by the owner. Every callback is null-checked
    /// before use except the done action.
    /// </summary>
    public class StickyNoteListItem : ViewModelBase
    {
        private readonly DataManager _dataManager;
        public IStickyNote StickyNote { get; }
        public string OwnerName { get; set; }
        public string OwnerRelation { get => Get<string>(); private set => Set(value); }
        public string PersonName { get; set; }
        public string NoteText { get; set; }
        public string Date { get; set; }
        public DateTime OriginalDate { get; set; }

        private readonly IDbContact _contact;

        private Task _likeTask;

        private readonly Action<string> _goToAction;
        private readonly Action<StickyNoteListItem> _markAsViewedAction;
        private readonly Action<StickyNoteListItem> _likeExecute;
        private readonly Action<IStickyNote> _deleteAction;
        private readonly Action<StickyNoteListItem> _doneAction;
        private readonly Func<IFact, List<TaldaTor.Shared.Interfaces.FactTypeID>, TaldaTor.Shared.Interfaces.FactTypeID?> _getFactType;
        private readonly Action<int, StickyNoteListItem, bool> _addFactAction;
        private readonly Action<StickyNoteListItem, bool> _addNoteAction;
        private readonly Func<string, bool> _isTreeOwner;
        private ICommand _goToContactCommand;
        private ICommand _markAsViewedCommand;
        private ICommand _likeCommand;
        private ICommand _deleteCommand;
        private ICommand _addNoteFromMenuCommand;
        private ICommand _addFactFromMenuCommand;
        private ICommand _addFactMoreFromMenuCommand;
        private ICommand _completeCommand;
        private bool _isLiked;
        public string SelectedText { get; set; } =string.Empty;

        public ICommand GotoOwnerCommand => _goToContactCommand ?? (_goToContactCommand = new RelayCommand(GotoExecute));
        /// <summary>
        /// Enabled only while the note's status is Unviewed.
        /// </summary>
        public ICommand MarkAsViewedCommand => _markAsViewedCommand ?? (_markAsViewedCommand = new RelayCommand(MarkAsViewedExecute, MarkAsViewedCanExecute));
        public ICommand LikeCommand => _likeCommand ?? (_likeCommand = new RelayCommand(LikeExecute));
        public ICommand DeleteCommand => _deleteCommand ?? (_deleteCommand = new RelayCommand(DeleteExecute));
        public ICommand AddNoteFromMenuCommand => _addNoteFromMenuCommand ?? (_addNoteFromMenuCommand = new RelayCommand(AddNoteFromMenu));
        public ICommand AddFactFromMenuCommand => _addFactFromMenuCommand ?? (_addFactFromMenuCommand = new RelayCommand<object>(AddFactFromMenu));
        public ICommand AddFactMoreFromMenuCommand => _addFactMoreFromMenuCommand ?? (_addFactMoreFromMenuCommand = new RelayCommand(AddFactMoreFromMenu));
        /// <summary>
        /// Disabled once the note is completed.
        /// </summary>
        public ICommand CompleteCommand => _completeCommand ?? (_completeCommand = new RelayCommand(CompleteExecute, () => !IsCompleted));

        public bool IsLiked
        {
            get => _isLiked;
            set
            {
                if (value == _isLiked)
                    return;
                _isLiked = value;
                RaisePropertyChanged(nameof(IsLiked));
            }
        }

        private string _buttonText;

        public IDbContact Contact => _contact;

        private bool _isNotViewedYet;
        private bool _isMerged;

        public bool IsNotViewedYet
        {
            get => _isNotViewedYet;
            set
            {
                if (value == _isNotViewedYet)
                    return;
                _isNotViewedYet = value;
                RaisePropertyChanged(nameof(IsNotViewedYet));
            }
        }

        public bool IsMerged
        {
            get => _isMerged;
            set
            {
                if (value == _isMerged)
                    return;
                _isMerged = value;
                RaisePropertyChanged(nameof(IsMerged));
            }
        }

        private bool _isViewed;

        public bool IsViewed
        {
            get => _isViewed;
            set
            {
                if (value == _isViewed)
                    return;
                _isViewed = value;
                RaisePropertyChanged(nameof(IsViewed));
            }
        }

        public bool IsCompleted { get => Get<bool>(); set => Set(value); }

        public StickyNoteListItem(IStickyNote stickyNote, DataManager dataManager,
            Func<IPerson, IPerson, Task<string>> getPersonRelation,
            Action<string> goToContact,
            Action<StickyNoteListItem> markAsViewedAction,
            Action<StickyNoteListItem> likeExecute,
            Action<IStickyNote> deleteAction,
            Action<StickyNoteListItem> doneAction,
            Func<IFact, List<TaldaTor.Shared.Interfaces.FactTypeID>, TaldaTor.Shared.Interfaces.FactTypeID?> getFactType,
            Action<int, StickyNoteListItem, bool> addFactAction,
            Action<StickyNoteListItem, bool> addNoteAction,
            Func<string, bool> isTreeOwner)
        {
            _dataManager = dataManager;
            StickyNote = stickyNote;
            _goToAction = goToContact;
            _markAsViewedAction = markAsViewedAction;
            _likeExecute = likeExecute;
            _deleteAction = deleteAction;
            _doneAction = doneAction;
            _getFactType = getFactType;
            _addFactAction = addFactAction;
            _addNoteAction = addNoteAction;
            _isTreeOwner = isTreeOwner;

            // Looks up the contact by the note's author email as invitation source; the result may
            // be null, and every later use allows for that.
            _contact = _dataManager.NextDB.DbContactManager.GetByInvitationSource(stickyNote.AuthorEmail);

            // The author comes from the note's own author person ID first, then from the contact's
            // person. When an ID is missing, 0 is passed.
            var authorPerson = _dataManager.People.Get((int)(stickyNote.AuthorPersonID ?? 0)) ?? _dataManager.People.Get((int)(_contact?.ContactDetail.PersonID ?? 0));
            // Looked up only for a positive person ID; otherwise no person is resolved and the
            // name falls back below.
            var person = stickyNote.PersonID > 0 ? _dataManager.People.Get((int)stickyNote.PersonID) : null;

            OwnerName = StickyNoteHelper.GetStickyNoteOwnerName(authorPerson, stickyNote, _contact);
            NoteText = stickyNote.Text;
            OriginalDate = stickyNote.Date;
            // A note dated today shows the Today text instead of a date. Any other day uses the
            // current culture's short date format.
            Date = stickyNote.Date.Date == DateTime.Today ? FTM.Shared.GlobalStrings.Today : stickyNote.Date.ToShortDateString();
            // Name order: the tree person's name, then the name stored on the note, then the
            // unknown-person text.
            PersonName = person?.Name?.ToString() ?? stickyNote.PersonName ?? FTM.Shared.GlobalStrings.PersonNameUnknown;
            // Starts empty. The relation is filled in later, once the asynchronous lookup
            // finishes.
            OwnerRelation = null;

            // Not awaited, so the constructor returns before the relation is known. The change
            // notification from the OwnerRelation setter updates the row later.
            SetOwnerRelationAsync(stickyNote, authorPerson, person, PersonName, getPersonRelation);
            IsLiked = stickyNote.IsLiked;
            UpdateUIState();
        }

        /// <summary>
        /// Any exception is swallowed, and the value reached so far is still assigned. For example,
        /// if the first lookup throws, the row shows the undefined relation.
        /// </summary>
        private async void SetOwnerRelationAsync(IStickyNote stickyNote, IPerson authorPerson, 
            IPerson person, string personName, 
            Func<IPerson, IPerson, Task<string>> getPersonRelation)
        {
            string ownerRelation = FTM.Shared.GlobalStrings.UndefinedRelation;

            try
            {
                if (getPersonRelation != null && authorPerson != null && person != null)
                {
                    ownerRelation = await getPersonRelation(authorPerson, person);
                }

                // An empty result or any text beginning with the Unrelated string counts as
                // undefined.
                if (string.IsNullOrEmpty(ownerRelation) ||
                    ownerRelation.StartsWith(FTM.Shared.GlobalStrings.Unrelated))
                {
                    ownerRelation = FTM.Shared.GlobalStrings.UndefinedRelation;
                }

                // The author writing about themselves always shows Self, whatever the lookup
                // returned.
                if (authorPerson != null && person?.ID == authorPerson.ID)
                {
                    ownerRelation = FTM.Shared.GlobalStrings.RelativeHintRelationshipSelf;
                }

                // Специальная обработка для TreeOwner
                if (_isTreeOwner?.Invoke(stickyNote.AuthorEmail) == true)
                {
                    // Only when no relation was found: uses the tree's "yourself" person in place
                    // of the author and relates that person to the note's person.
                    if (string.IsNullOrEmpty(ownerRelation) || ownerRelation == FTM.Shared.GlobalStrings.UndefinedRelation)
                    {
                        var youRecord = _dataManager.People.Get(_dataManager.YourselfPerson);
                        if (youRecord != null && person != null)
                        {
                            if (youRecord.ID == person.ID)
                            {
                                ownerRelation = FTM.Shared.GlobalStrings.RelativeHintRelationshipSelf;
                            }
                            else
                            {
                                ownerRelation = await getPersonRelation(youRecord, person);
                            }
                        }
                        else
                        {
                            ownerRelation = FTM.Shared.GlobalStrings.UndefinedRelation;
                        }
                    }
                }

                // An undefined relation to a known person becomes the undefined-relation-to text,
                // a space, then the person name.
                if (ownerRelation == FTM.Shared.GlobalStrings.UndefinedRelation && person != null)
                {
                    ownerRelation = FTM.Shared.GlobalStrings.UndefinedRelationTo + " " + personName;
                }
            }
            catch
            { 
            }

            OwnerRelation = ownerRelation;
        }
        /// <summary>
        /// Derives the flags from the note status. IsNotViewedYet and IsViewed are always
        /// opposites. With no note, IsViewed is true and IsNotViewedYet is false. IsMerged is
        /// always reset to false, and the context menu is rebuilt.
        /// </summary>
        public void UpdateUIState()
        {
            IsNotViewedYet = StickyNote?.Status == StickyNoteProcessingStatus.Unviewed;
            IsMerged = false;
            IsViewed = StickyNote?.Status != StickyNoteProcessingStatus.Unviewed;
            IsCompleted = StickyNote?.Status == StickyNoteProcessingStatus.Done;
            UpdateContextMenu();
        }


        #region Commands

        /// <summary>
        /// Prefers the contact's invitation source. The author email is used only when it belongs
        /// to the tree owner; otherwise null may be passed on.
        /// </summary>
        private void GotoExecute()
        {
            string emailToUse = _contact?.InvitationSource;

            // Если у нас нет контакта или InvitationSource, но есть AuthorEmail и это TreeOwner,
            // то используем AuthorEmail для поиска в дереве
            if (string.IsNullOrEmpty(emailToUse) && !string.IsNullOrEmpty(StickyNote.AuthorEmail))
            {
                if (_isTreeOwner?.Invoke(StickyNote.AuthorEmail) == true)
                {
                    emailToUse = StickyNote.AuthorEmail;
                }
            }

            _goToAction?.Invoke(emailToUse);
        }

        private bool MarkAsViewedCanExecute()
        {
            return StickyNote?.Status == StickyNoteProcessingStatus.Unviewed;
        }

        private void MarkAsViewedExecute()
        {
            _markAsViewedAction?.Invoke(this);
        }
        private void DeleteExecute()
        {
            _deleteAction?.Invoke(StickyNote);
        }

        private void LikeExecute()
        {
            _likeExecute?.Invoke(this);
        }

        private void AddFactFromMenu(object obj)
        {
            // Only an int parameter acts; the submenu supplies the fact type ID as its command
            // parameter.
            if (obj is int)
            {
                int factTypeId = (int)obj;
                // The final argument is true for context-menu calls and false for the AddFact
                // path.
                _addFactAction?.Invoke(factTypeId, this, true);
            }
        }

        private void AddFactMoreFromMenu()
        {
            // Asks for a fact type with no fact and an empty list. A null result adds nothing.
            var ft = _getFactType?.Invoke(null, new List<TaldaTor.Shared.Interfaces.FactTypeID>());
            if (ft != null)
                _addFactAction?.Invoke((int)ft.Value, this, true);
        }

        private void CompleteExecute()
        {
            _doneAction.Invoke(this);
        }

        #endregion

        #region Facts and Notes
        internal void AddFact(int factTypeId)
        {
            _addFactAction?.Invoke(factTypeId, this, false);
        }

        internal void AddMoreFact()
        {
            var ft = _getFactType?.Invoke(null, new List<TaldaTor.Shared.Interfaces.FactTypeID>());
            if (ft != null)
                AddFact((int)ft.Value);
        }

        internal void AddNote()
        {
            _addNoteAction?.Invoke(this, false);
        }

        private void AddNoteFromMenu()
        {
            _addNoteAction?.Invoke(this, true);
        }
        #endregion

        #region ContextMenu

        public ObservableCollection<SNMenuItem> ContextMenuItemsSource
        {
            get => Get<ObservableCollection<SNMenuItem>>();
            set => Set(value);
        }

        /// <summary>
        /// Builds a fresh collection on every call, replacing the previous menu as a whole. The Add
        /// fact entry has no command of its own and acts only through its submenu. The clipboard
        /// entries use WPF's routed application commands, so they act on the element that has
        /// focus.
        /// </summary>
        private void UpdateContextMenu()
        {
            var itemsSource = new ObservableCollection<SNMenuItem>()
            {
                new SNMenuItem
                {
                    ContextMenuCommandHeader = FTM.Shared.GlobalStrings.GuestAddFactTooltip,
                    ContextMenuCommand = null,
                    ContextMenuSubItems = GetAddFactSMCollection()
                },
                new SNMenuItem
                {
                    ContextMenuCommandHeader = string.Format(FTM.Shared.GlobalStrings.MenuDialogNextTemplate, FTM.Shared.GlobalStrings.GuestAddNoteTooltip),
                    ContextMenuCommand = AddNoteFromMenuCommand
                },
                new SNMenuItem
                {
                    ContextMenuCommandHeader = FTM.Shared.GlobalStrings.TreeSharing_MarkAsDone,
                    ContextMenuCommand = CompleteCommand
                },
                new SNMenuItem{IsSepatator = true},
                new SNMenuItem
                {
                    ContextMenuCommandHeader = ApplicationCommands.Cut.Text,
                    ContextMenuCommand = ApplicationCommands.Cut
                },
                new SNMenuItem
                {
                    ContextMenuCommandHeader = ApplicationCommands.Copy.Text,
                    ContextMenuCommand = ApplicationCommands.Copy
                },
                new SNMenuItem
                {
                    ContextMenuCommandHeader = ApplicationCommands.Paste.Text,
                    ContextMenuCommand = ApplicationCommands.Paste
                },
                new SNMenuItem
                {
                    ContextMenuCommandHeader = ApplicationCommands.SelectAll.Text,
                    ContextMenuCommand = ApplicationCommands.SelectAll
                }
            };
            ContextMenuItemsSource = itemsSource;
        }

        /// <summary>
        /// Lists the configured fact types in their stored order, skipping Marriage and IDs with no
        /// matching fact type. The More entry is always appended last, so the submenu is never
        /// empty.
        /// </summary>
        private ObservableCollection<SNMenuItem> GetAddFactSMCollection()
        {
            var FactsSubmenuCollection = new ObservableCollection<SNMenuItem>();

            var selectedFacts = GetSelectedFacts();

            for (int i = 0; i < selectedFacts.Count; i++)
            {
                OrderedFactTypeItem item = selectedFacts[i];
                var ft = _dataManager.FactTypes.Get((TaldaTor.Shared.Interfaces.FactTypeID)item.ID);

                if (ft != null && ft.ID != TaldaTor.Shared.Interfaces.FactTypeID.Marriage)
                {
                    var subItem = new SNMenuItem()
                    {
                        ContextMenuCommandHeader = string.Format(FTM.Shared.GlobalStrings.MenuDialogNextTemplate, ft.Label),
                        ContextMenuCommandParameter = item.ID,
                        ContextMenuCommand = AddFactFromMenuCommand
                    };

                    FactsSubmenuCollection.Add(subItem);
                }
            }

            FactsSubmenuCollection.Add(new SNMenuItem()
            {
                ContextMenuCommandHeader = FTM.Shared.GlobalStrings.MoreFactsMenuItem,
                ContextMenuCommand = AddFactMoreFromMenuCommand
            });

            return FactsSubmenuCollection;
        }

        /// <summary>
        /// Falls back to Birth, Death and Burial when the setting is null or empty. This default is
        /// built on each call and never written back to the settings.
        /// </summary>
        private OrderedFactTypesList GetSelectedFacts()
        {
            OrderedFactTypesList selectedFacts = null;

            selectedFacts = _dataManager.Settings.PeCoFactTypes;
            if (selectedFacts == null || selectedFacts.Count == 0)
            {
                selectedFacts = new OrderedFactTypesList();

                selectedFacts.Add(new OrderedFactTypeItem(FactTypeID.Birth, 1));
                selectedFacts.Add(new OrderedFactTypeItem(FactTypeID.Death, 2));
                selectedFacts.Add(new OrderedFactTypeItem(FactTypeID.Burial, 3));
            }
            return selectedFacts;
        }

        #endregion
    }

    /// <summary>
    /// One entry of the note's context menu. ContextMenuCommand is a plain property, so replacing
    /// it after binding raises no change notification.
    /// </summary>
    public class SNMenuItem : ViewModelBase
    {
        public SNMenuItem()
        {
            this.IsSepatator = false;
        }
        public bool IsSepatator { get => Get<bool>(); set => Set(value); }
        public string ContextMenuCommandHeader { get => Get<string>(); set => Set(value); }
        public object ContextMenuCommandParameter { get => Get<object>(); set => Set(value); }
        public ICommand ContextMenuCommand { get; set; }
        public ObservableCollection<SNMenuItem> ContextMenuSubItems { get => Get<ObservableCollection<SNMenuItem>>(); set => Set(value); }
    }
}
