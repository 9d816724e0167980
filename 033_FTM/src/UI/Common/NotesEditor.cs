/*
 * Provides a rich-text note editor control that shows one note slot of a person, relationship,
 * fact, media item, source citation or place, and writes edits back through note commands.
 * DisplayNote calls GenerateNotesList to wrap the owner's notes in NoteItem objects, and LoadNote
 * makes one of them the active item. Edits mark that item dirty, and SaveNote then creates, edits
 * or deletes the underlying note depending on whether a note exists and whether rtb holds text.
 * SaveNote is called by a timer, on focus loss, after formatting changes and on slot switches. A
 * hidden RichTextBox is shared scratch space for per-character formatting, bullets, paste
 * normalization, spell-check focus and print layout. The spell-check objects are static and shared
 * by every editor instance, so activeSpeller decides which instance acts on their events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using NetSpell.SpellChecker;
using NetSpell.SpellChecker.Dictionary;

using TaldaTor.Shared.Interfaces;
using FTM.Data.Commands.Notes;
using FTM.Shared;
using FTM.Shared.Controls;
using InstallerLib;

namespace FTM.UI.Common
{
    [ToolboxItem(false)]
    [SmartPart]
    public class NotesEditor : UserControl, INotesEditor
    {
        /// <summary>
        /// Signature used by NoteTypeChanging and NoteTypeChangedEvent, which PersonResearchHandler
        /// raises with the active slot's note type before and after a person/research switch.
        /// </summary>
        public delegate void NoteTypeChanged(NoteType newType);
        /// <summary>
        /// Raised by CreateNote once a stored note has been attached to the active item, whether it
        /// was newly created or reused from the container.
        /// </summary>
        public event EventHandler<EventArgs<INote>> NoteCreated;
        /// <summary>
        /// Raised after SaveNote writes text into an existing note, and after PrivatizeNote changes
        /// its private flag.
        /// </summary>
        public event EventHandler<EventArgs<INote>> NoteUpdated;
        /// <summary>
        /// Raised by DeleteNote with the removed note, before the active item's Note reference is
        /// cleared.
        /// </summary>
        public event EventHandler<EventArgs<INote>> NoteDeleted;
        /// <summary>
        /// Raised on every text change of the active item; the argument is null while the slot has
        /// no stored note yet.
        /// </summary>
        public event EventHandler<EventArgs<INote>> NoteTouched;

        public NoteType CurrentNoteType
        {
            get
            {
                // Needs a loaded item: before LoadNote has run, _activeNoteItem is null and this
                // getter throws.
                return _activeNoteItem.NoteType;
            }
        }

        private bool _showGeneralResearchButtons = true;

        /// <summary>
        /// Invisible scratch box created in InitNotesEditor. Formatting, bullet, paste and print
        /// code load content into it, transform it, copy the result out and clear it again. During
        /// spell check it is made visible and focused so the suggestion form works away from rtb.
        /// </summary>
        private RichTextBox _hiddenRTB;
        /// <summary>
        /// Static, so every editor shares one spell checker; it stays null until the first
        /// spell-check click creates it.
        /// </summary>
        private static Spelling spelling = null;
        /// <summary>
        /// Static dictionary attached to the shared spelling object; created together with it in
        /// tsbSpellCheck_Click.
        /// </summary>
        private static WordDictionary wordDictionary = null;
        /// <summary>
        /// One NoteItem per note slot of the current owner: two for a person (general at index 0,
        /// research at index 1) and one for every other owner type handled by GenerateNotesList.
        /// </summary>
        private List<NoteItem> _notesList;
        /// <summary>
        /// Slot currently shown in rtb. Its Note is null when the slot is empty, and CreateNote
        /// fills it once the user types.
        /// </summary>
        private NoteItem _activeNoteItem;
        /// <summary>
        /// Font of rtb captured at initialization. Pasted rich text is rewritten to this face while
        /// each character keeps its own style.
        /// </summary>
        private Font _origFont = null;
        private SymbolsDialog2 _symbolsDialog;
        private bool _toolbarEnabled = true;
        /// <summary>
        /// Stops a second size warning from opening while one is already on screen.
        /// </summary>
        private bool _noteSizeAlertShowing = false;
        private object _owner;
        private NoteOwner _ownerType;
        /// <summary>
        /// Set by RTB_PreviewKeyDown when it handled a Ctrl shortcut, and cleared by the next
        /// RTB_KeyPress, which then swallows that key's character.
        /// </summary>
        private bool _shortCutHandled;
        /// <summary>
        /// Upper bound, in bytes, on the RTF of a note as measured by IsNoteSizeOk; 1048576 is 1024
        /// × 1024.
        /// </summary>
        private int _noteSizeLimit = 1048576;
        /// <summary>
        /// Size found by the previous IsNoteSizeOk call. A note over the limit is rejected only
        /// when it is larger than this value.
        /// </summary>
        private int _lastByteSyze = 0;
        /// <summary>
        /// When true, loading, switching, leaving, formatting and the timer all save the note; when
        /// false, saving needs an explicit Save call.
        /// </summary>
        private bool _autoSave = true;
        /// <summary>
        /// Editor that started the current spell check. The shared spelling events are handled by
        /// every subscribed editor, and they compare themselves to this value.
        /// </summary>
        private static object activeSpeller = null;
        /// <summary>
        /// When false, ShowNoNotesText does nothing, so the placeholder labels never replace rtb.
        /// </summary>
        private bool _allowNoNoteText = true;
        /*
         * public properties
         */
        public TaldaTor.Shared.Interfaces.INote ActiveNote
        {
            get
            {
                if (_activeNoteItem != null && _activeNoteItem.Note != null)
                {
                    return _activeNoteItem.Note;
                }
                return null;
            }
        }
        public bool AutoSave
        {
            get
            {
                return _autoSave;
            }
            set
            {
                _autoSave = value;
            }
        }
        public bool AllowNoNoteText
        {
            set
            {
                // ShowNoNotesText returns early once the flag is false, so it is called before the
                // flag changes; this leaves rtb visible and the placeholder hidden.
                if (!value)
                {
                    ShowNoNotesText(value);
                }
                _allowNoNoteText = value;
            }
        }

        public bool ShowGeneralResearchButtons
        {
            get
            {
                return _showGeneralResearchButtons;
            }
            set
            {
                _showGeneralResearchButtons = value;
            }
        }
        /*
         * constructors
         */
        public NotesEditor()
        {
            InitializeComponent();
            // RichTextBoxEx reports a refused right-click through this event, and the handler
            // treats it like entering rtb.
            rtb.RightClickedDenied += new EventHandler(this.rtb_RightClickedDenied);
            SetDisplayColors();
        }
        /*
         * Implementations
         */
        void INotesEditor.PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
        {
            // The settings value is a bit set, so only the color-scheme bit triggers a recolor.
            // For example, a change that carries the color bit together with other bits still
            // recolors.
            if ((info & ProgramSettingsInfoChanged.SettingsChanged.ColorScheme) != 0)
            {
                SetDisplayColors();
            }

            // Re-applies read-only state in both directions on every preference change, whereas
            // the Presenter setter can only disable editing.
            if (_presenter != null)
            {
                if (_presenter.IsReadOnly())
                {
                    this.toolStrip1.Enabled = false;
                    this.rtb.ReadOnly = true;
                }
                else
                {
                    this.toolStrip1.Enabled = true;
                    this.rtb.ReadOnly = false;
                }
            }
        }
        #region Helper functions
        private void SetDisplayColors()
        {
            // Colors come from the user settings, so PreferencesChanged calls this again when the
            // color scheme changes.
            BackColor = Settings.Default.ControlLightColor;
            tbarZoomFactor.BackColor = Settings.Default.ControlColor;
            lblSizeText.BackColor = Settings.Default.ControlColor;
            lblNoNotesTitle.ForeColor = Settings.Default.ControlTextSoft;
            lblNoNotes.ForeColor = Settings.Default.ControlTextSoft;
        }
        #endregion
        #region Presenter Code
        /*
         * presenter stuff
         */
        private NotesEditorPresenter _presenter;
        /// <summary>
        /// The presenter is injected through this setter. It receives this control as its View, and
        /// a read-only presenter locks the toolbar and the text box straight away.
        /// </summary>
        [CreateNew]
        public NotesEditorPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
                if (_presenter != null && _presenter.IsReadOnly())
                {
                    this.toolStrip1.Enabled = false;
                    this.rtb.ReadOnly = true;
                }
            }
        }
        #endregion
        #region local functions
        /*
         * local functions
         */
        public void InitNotesEditor(NoteOwner ownerType)
        {
            // NOTE: Will be called AFTER presenter sets the View!!!
            _ownerType = ownerType;
            // rtb stays disabled until DisplayNote receives an owner that is an INoteContainer.
            this.rtb.Enabled = false;  // Enable only if allowed!
            lblNoNotes.Text = "";
            lblNoNotes.Visible = false;

            _hiddenRTB = new RichTextBox();  // hidden used to handling font changes in note
            _hiddenRTB.BulletIndent = rtb.BulletIndent;
            _hiddenRTB.WordWrap = false;
            _hiddenRTB.Visible = false;
            _hiddenRTB.Size = new Size(1, 1);
            _hiddenRTB.Location = rtb.Location;
            _hiddenRTB.SendToBack();
            // The hidden box is added beside rtb so that it belongs to the form and can be shown
            // and focused during spell check; rtb must therefore already have a parent when this
            // runs.
            this.rtb.Parent.Controls.Add(_hiddenRTB);


            // A fresh list is made here, and the other methods assume it exists, so
            // InitNotesEditor must run before DisplayNote or ClearNotesList.
            _notesList = new List<NoteItem>();
            _origFont = this.rtb.Font;

            /*
             * Build the toolbar
             */
            // Add the GENERAL NOTE/RESEARCH NOTE as approproate
            if (_ownerType == NoteOwner.Person && _showGeneralResearchButtons)
            {
                tsbPersonNote.Image = GlobalResources.notes_personal_note;
                tsbResearchNote.Image = GlobalResources.notes_research_note;

                // The general and research switch buttons appear only for person owners and only
                // when ShowGeneralResearchButtons was left true before initialization.
                this.toolStrip1.Items.Insert(0, tsbPersonNote);
                this.toolStrip1.Items.Insert(1, tsbResearchNote);
            }

            this.tsbBold.Image = GlobalResources.notes_bold_enabled;
            this.tsbUnderline.Image = GlobalResources.notes_underline_enabled;
            this.tsbItalic.Image = GlobalResources.notes_italic_enabled;
            this.tsbBullets.Image = GlobalResources.notes_bullets_enabled;
            this.tsbSymbols.Image = GlobalResources.notes_specialChar_enabled;
            this.tsbSpellCheck.Image = GlobalResources.notes_spelling_enabled;
            this.tsbPrint.Image = GlobalResources.print_sm;
            this.tsbPrivate.Image = GlobalResources.notes_lock_enabled;

            ToolStripProfessionalRenderer tspr = new NotesToolStripRenderer(new BottomViewProfessionalColorTable());
            tspr.RoundedEdges = false;
            toolStrip1.Renderer = tspr;

            // The flag is set to true first so that SetToolbarButtons(false) sees a change of
            // state and actually disables the formatting buttons.
            _toolbarEnabled = true;
            SetToolbarButtons(false);

            this.lblSizeBarUsed.Width = 1;
            this.lblSizeText.Text = GlobalStrings.EmptyNoteLabel;
            this.lblSizeText.BackColor = Settings.Default.ControlColor;

            // Another editor may already have created the shared spelling object. Removing this
            // instance's handlers before adding them keeps each one attached once if the same
            // editor is initialized again.
            if (spelling != null)
            {
                spelling.Dictionary = wordDictionary;
                spelling.DeletedWord -= new Spelling.DeletedWordEventHandler(spelling_DeletedWord);
                spelling.EndOfText -= new Spelling.EndOfTextEventHandler(spelling_EndOfText);
                spelling.ReplacedWord -= new Spelling.ReplacedWordEventHandler(spelling_ReplacedWord);
                spelling.DeletedWord += new Spelling.DeletedWordEventHandler(spelling_DeletedWord);
                spelling.EndOfText += new Spelling.EndOfTextEventHandler(spelling_EndOfText);
                spelling.ReplacedWord += new Spelling.ReplacedWordEventHandler(spelling_ReplacedWord);
            }
            if (wordDictionary != null)
            {
                string programPath = Application.ExecutablePath;
                // Cuts the executable name off its path, so a path like C:\App\prog.exe becomes
                // C:\App, and dictionaries are then looked for in C:\App\dic.
                programPath = programPath.Substring(0, programPath.LastIndexOf('\\'));
                wordDictionary.DictionaryFolder = programPath + "\\dic";
            }
        }
        /// <summary>
        /// Setting _toolbarEnabled to the opposite of the target guarantees that the one-argument
        /// overload sees a change and re-applies every button state, even when it already believes
        /// they match.
        /// </summary>
        private void SetToolbarButtons(bool enable, bool force)
        {
            // reset so SetToolbarButtons(enable) works
            if (force)
            {
                _toolbarEnabled = !enable;
            }
            SetToolbarButtons(enable);
        }
        /// <summary>
        /// Button states are touched only on a transition of _toolbarEnabled, so repeated Enter and
        /// Leave events cost nothing. Spell check and print also need text, so enabling with an
        /// empty box leaves those two disabled.
        /// </summary>
        private void SetToolbarButtons(bool enable)
        {
            bool changeState = false;

            if (enable && !_toolbarEnabled)
            {
                _toolbarEnabled = true;
                changeState = true;
            }
            else if (_toolbarEnabled && !enable)
            {
                _toolbarEnabled = false;
                changeState = true;
            }

            if (changeState)
            {
                tsbBold.Enabled = enable;
                tsbUnderline.Enabled = enable;
                tsbItalic.Enabled = enable;
                tsbBullets.Enabled = enable;
                tsbSymbols.Enabled = enable;
                tsbColor.Enabled = enable;

                tsbSpellCheck.Enabled = enable && rtb.Text.Length > 0;
                tsbPrint.Enabled = tsbSpellCheck.Enabled;
            }
            // Disable Spelling for STARTER edition
            if (RegistryManager.IsStarterEdition)
            {
                tsbSpellCheck.Enabled = false;
                tsbSpellCheck.Visible = false;
            }
        }
        public void TakeFocus()
        {
            this.ShowNoNotesText(false);
            this.rtb.Focus();
        }
        public void ClearNotesList()
        {
            // Resets the private toggle together with the list, so each newly displayed owner
            // starts unchecked unless DisplayNote sets it again.
            tsbPrivate.Checked = false;
            _notesList.Clear();
        }

        /// <summary>
        /// Shows the owner's general note.
        /// </summary>
        public void DisplayNote(object owner)
        {
            // Shorthand for showing the general slot.
            DisplayNote(owner, NoteType.General);
        }

        /// <summary>
        /// Picks the placeholder title and directions for person and relationship owners. For every
        /// other owner type both strings stay empty, and because ShowNoNotesText shows the
        /// placeholder only when lblNoNotes has text, those owners get no placeholder from this
        /// overload.
        /// </summary>
        public void DisplayNote(object owner, NoteType noteType)
        {
            string title = string.Empty;
            string text = string.Empty;

            if (_ownerType == NoteOwner.Person)
            {
                if (noteType == NoteType.General)
                {
                    title = GlobalStrings.NotePersonGeneralNoteLabel;
                    text = GlobalStrings.AddPersonGeneralNoteDirections;
                }
                else if (noteType == NoteType.Research)
                {
                    title = GlobalStrings.NoteResearchNoteLabel;
                    text = GlobalStrings.AddPersonResearchNoteDirections;
                }
            }
            else if (_ownerType == NoteOwner.Union)
            {
                title = GlobalStrings.NoteRelationshipNoteLabel;
                text = GlobalStrings.AddRelationshipNoteDirections;
            }
            DisplayNote(owner, noteType, title, text);
        }

        public void DisplayNote(object owner, NoteType noteType, string noNotesTitle, string noNotesText)
        {
            // Clears the previous owner's slots before the new owner is stored, so no NoteItem of
            // the old owner survives in the list.
            ClearNotesList();
            _owner = owner;
            lblNoNotesTitle.Text = noNotesTitle;
            lblNoNotes.Text = noNotesText;

            // A null owner shows the placeholder and stops here, leaving rtb with whatever content
            // and enabled state it had before.
            ShowNoNotesText(_owner == null);
            if (_owner == null)
            {
                return;
            }

            // Owners that are not note containers get no slots and no loaded note.
            if (_owner is INoteContainer)
            {
                rtb.Enabled = true;
                NoteItem startItem = null;
                GenerateNotesList();
                if (_ownerType == NoteOwner.Person)
                {
                    INoteContainer nc = owner as INoteContainer;

                    // The person buttons show a "has text" image when a note exists. Evidence
                    // notes count as general, matching how GenerateNotesList fills the general
                    // slot.
                    if (nc.Notes.Find(delegate (INote note) { return note.Type == NoteType.General || note.Type == NoteType.Evidence; }) != null)
                    {
                        tsbPersonNote.Image = GlobalResources.notes_personal_note_wText;
                    }
                    else
                    {
                        tsbPersonNote.Image = GlobalResources.notes_personal_note;
                    }
                    if (nc.Notes.Find(NoteType.Research) != null)
                    {
                        tsbResearchNote.Image = GlobalResources.notes_research_note_wText;
                    }
                    else
                    {
                        tsbResearchNote.Image = GlobalResources.notes_research_note;
                    }
                }

                // Research is honored only when the list has two slots, which only a person owner
                // produces. For any other owner, a research request falls back to slot 0.
                if (noteType == NoteType.Research && _notesList.Count == 2)
                {
                    startItem = _notesList[1];
                    if (_ownerType == NoteOwner.Person)
                    {
                        this.tsbResearchNote.Checked = true;
                        this.tsbPersonNote.Checked = false;

                        // An empty research slot starts with the private toggle on, and CreateNote
                        // copies that toggle into the note it creates.
                        if (startItem.Note == null)
                        {
                            this.tsbPrivate.Checked = true;
                        }
                    }
                }
                else
                {
                    startItem = _notesList[0];
                    if (_ownerType == NoteOwner.Person)
                    {
                        this.tsbPersonNote.Checked = true;
                        this.tsbResearchNote.Checked = false;
                    }
                }
                // LoadNote saves the outgoing slot first when autosave is on, so switching owners
                // does not lose pending edits.
                LoadNote(startItem);
            }
        }
        /// <summary>
        /// Builds the slot list for _owner according to _ownerType, looking notes up in the owner's
        /// INoteContainer. A slot whose lookup finds nothing holds a null Note, and CreateNote
        /// fills it later. An owner type with no branch here leaves the list empty.
        /// </summary>
        public void GenerateNotesList()
        {
            ClearNotesList();

            if (_ownerType == NoteOwner.Person)
            {
                IPerson parent = _owner as IPerson;
                INoteContainer nc = parent as INoteContainer;
                INote note;
                NoteItem ni;

                // The general slot takes the first note that is either General or Evidence, so an
                // evidence note is shown and edited as the general note.
                note = nc.Notes.Find(delegate (INote a) { return a.Type == NoteType.General || a.Type == NoteType.Evidence; });
                ni = new NoteItem(parent, note, NoteType.General);
                _notesList.Add(ni);
                note = nc.Notes.Find(NoteType.Research);
                ni = new NoteItem(parent, note, NoteType.Research);
                _notesList.Add(ni);
            }
            else if (_ownerType == NoteOwner.PersonFact || _ownerType == NoteOwner.UnionFact)
            {
                IFact parent = _owner as IFact;
                INoteContainer nc = parent as INoteContainer;
                INote note;
                NoteItem ni;

                note = nc.Notes.Find(delegate (INote a) { return a.Type == NoteType.General || a.Type == NoteType.Evidence; });
                // Fact slots pass the owner type (PersonFact or UnionFact) to NoteItem instead of
                // a note type, unlike the other branches.
                ni = new NoteItem(parent, note, _ownerType);
                _notesList.Add(ni);
            }
            else if (_ownerType == NoteOwner.Union)
            {
                IRelationship parent = _owner as IRelationship;
                INoteContainer nc = parent as INoteContainer;
                INote note;
                NoteItem ni;

                note = nc.Notes.Find(delegate (INote a) { return a.Type == NoteType.General || a.Type == NoteType.Evidence; });

                // Relationships keep a single note. A research note is merged into the general
                // one: it is appended with Utils.RtfAppend, or a general note is created from its
                // text and private flag, and then the research note is deleted. Displaying a
                // relationship therefore changes its stored notes.
                INote note2 = nc.Notes.Find(NoteType.Research);
                if (note2 != null)
                {
                    if (note != null)
                    {
                        note.Text = Utils.RtfAppend(note.Text, note2.Text, true);
                    }
                    else
                    {
                        note = nc.Notes.Create(new NoteData(NoteType.General, note2.Text, note2.IsPrivate));
                    }
                    nc.Notes.Delete(note2);
                }
                // This branch uses the two-argument NoteItem constructor and gives no explicit
                // note type.
                ni = new NoteItem(parent, note);
                _notesList.Add(ni);
            }
            else if (_ownerType == NoteOwner.Media)
            {
                IMedia parent = _owner as IMedia;
                INoteContainer nc = parent as INoteContainer;
                INote note;
                NoteItem ni;

                note = nc.Notes.Find(delegate (INote a) { return a.Type == NoteType.General || a.Type == NoteType.Evidence; });

                ni = new NoteItem(parent, note, NoteType.General);
                _notesList.Add(ni);
            }
            else if (_ownerType == NoteOwner.Source)
            {
                ICitation parent = _owner as ICitation;
                INoteContainer nc = parent as INoteContainer;
                INote note;
                NoteItem ni;

                note = nc.Notes.Find(delegate (INote a) { return a.Type == NoteType.General || a.Type == NoteType.Evidence; });

                ni = new NoteItem(parent, note, NoteType.General);
                _notesList.Add(ni);
            }
            else if (_ownerType == NoteOwner.Place)
            {
                IPlace parent = _owner as IPlace;
                INoteContainer nc = parent as INoteContainer;
                INote note;
                NoteItem ni;

                note = nc.Notes.Find(delegate (INote a) { return a.Type == NoteType.General || a.Type == NoteType.Evidence; });

                ni = new NoteItem(parent, note, NoteType.General);
                _notesList.Add(ni);
            }
        }
        /// <summary>
        /// Turns typed text in an empty slot into a stored note. It does nothing when there is no
        /// active item, when the item already has a Note, or when rtb is empty, and it returns true
        /// only when a note was attached to the item.
        /// </summary>
        private bool CreateNote()
        {
            bool created = false;
            if (_activeNoteItem != null && _activeNoteItem.Note == null)
            {
                if (!String.IsNullOrEmpty(rtb.Text))
                {
                    INoteContainer nc = null;
                    INote note = null;

                    // The container is chosen from the item's owner kind; any other kind falls
                    // through to the item's Fact, if it has one.
                    if (_activeNoteItem.NoteOwner == NoteOwner.Person)
                    {
                        nc = _activeNoteItem.Person as INoteContainer;
                    }
                    else if (_activeNoteItem.NoteOwner == NoteOwner.Union)
                    {
                        nc = _activeNoteItem.Relationship as INoteContainer;
                    }
                    else if (_activeNoteItem.NoteOwner == NoteOwner.Media)
                    {
                        nc = _activeNoteItem.Media as INoteContainer;
                    }
                    else if (_activeNoteItem.NoteOwner == NoteOwner.Source)
                    {
                        nc = _activeNoteItem.Source as INoteContainer;
                    }
                    else if (_activeNoteItem.NoteOwner == NoteOwner.Place)
                    {
                        nc = _activeNoteItem.Place as INoteContainer;
                    }
                    else if (_activeNoteItem.Fact != null)
                    {
                        nc = _activeNoteItem.Fact as INoteContainer;
                    }

                    if (nc != null)
                    {
                        // If the container already holds a note of this type, that note is reused
                        // and overwritten rather than a second one being added.
                        note = nc.Notes.Find(_activeNoteItem.NoteType);

                        if (note == null)
                        {
                            // The creation runs inside a CommandCreateNote scope, and the reuse
                            // branch inside CommandEditNote, each preceded by the matching
                            // instrumentation event.
                            using (FTM.Data.Commands.Notes.CommandCreateNote command = new CommandCreateNote())
                            {
                                InstrumentNoteCreation(_activeNoteItem);
                                note = nc.Notes.Create(new NoteData(_activeNoteItem.NoteType, null, false));
                                note.IsPrivate = tsbPrivate.Checked;
                                // RTF is stored when rtb produces it, and plain text is used only
                                // as a fallback, so formatting typed before the first save is
                                // kept.
                                note.Text = (!String.IsNullOrEmpty(this.rtb.Rtf)) ? this.rtb.Rtf : this.rtb.Text;
                            }
                        }
                        else
                        {
                            using (FTM.Data.Commands.Notes.CommandEditNote command = new CommandEditNote())
                            {
                                InstrumentNoteEdit(_activeNoteItem);
                                note.IsPrivate = tsbPrivate.Checked;
                                note.Text = (!String.IsNullOrEmpty(this.rtb.Rtf)) ? this.rtb.Rtf : this.rtb.Text;
                            }
                        }
                        if (note != null)
                        {
                            _activeNoteItem.Note = note;
                            created = true;
                            // NoteCreated is raised for both branches, including when an existing
                            // note was reused.
                            OnNoteCreated(_activeNoteItem.Note);
                        }
                    }
                } // End of rf.Text is empty check
            }
            return created;
        }
        /// <summary>
        /// Logs a note edit to the instrumentation tracer, choosing the event category from the
        /// owner kind and a text key from the owner and note type.
        /// </summary>
        private void InstrumentNoteEdit(NoteItem item)
        {
            EventId ev;
            string s;
            switch (item.NoteOwner)
            {

                case NoteOwner.Person:
                    {
                        ev = EventId.People;
                        

                        // Any person note type other than General is logged as a research note
                        // edit.
                        s = item.NoteType == NoteType.General ? "People.EditPersonNote" : "People.EditPersonResearchNote";
                        
                        
                    }
                    break;
                case NoteOwner.Union:
                    {
                        ev = EventId.People;
                        s = "People.EditRelationshipNote";
                    }
                    break;
                case NoteOwner.Media:
                    ev = EventId.Media;
                    s = "Media.EditMediaNote";
                    break;
                case NoteOwner.Source:
                    ev = EventId.Sources;
                    s = "Sources.EditSourceNote";
                    break;
                case NoteOwner.Place:
                    ev = EventId.Places;
                    s = "Places.EditPlaceNote";
                    break;
                // default shares the fact case, so any owner kind not listed is logged as a fact
                // note edit.
                default:
                case NoteOwner.PersonFact:
                case NoteOwner.UnionFact:
                    ev = EventId.People;
                    s = "People.EditFactNote";
                    break;

            }
            Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, (int)ev, s);
            
        }
        /// <summary>
        /// Creation counterpart of InstrumentNoteEdit; the same mapping applies, with add keys in
        /// place of edit keys.
        /// </summary>
        private void InstrumentNoteCreation(NoteItem item)
        {
            EventId ev;
            string s;
            switch (item.NoteOwner)
            {

                case NoteOwner.Person:
                    {
                        ev = EventId.People;
                        

                           // Any person note type other than General is logged as a research note
                           // creation.
                           s = item.NoteType == NoteType.General ? "People.AddPersonNote" : "People.AddPersonResearchNote";
                        
                    }
                    break;
                case NoteOwner.Union:
                    ev = EventId.People;
                    s = "People.AddRelationshipNote";
                    break;
                case NoteOwner.Media:
                    ev = EventId.Media;
                    s = "Media.AddMediaNote";
                    break;
                case NoteOwner.Source:
                    ev = EventId.Sources;
                    s = "Sources.AddSourceNote";
                    break;
                case NoteOwner.Place:
                    ev = EventId.Places;
                    s = "Places.AddPlaceNote";
                    break;
                // As in InstrumentNoteEdit, unlisted owner kinds are logged as fact notes.
                default:
                case NoteOwner.PersonFact:
                case NoteOwner.UnionFact:
                    ev = EventId.People;
                    s = "People.AddFactNote";
                    break;

            }
            Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, (int)ev, s);
        }
        /// <summary>
        /// Public forced save: it writes the active slot even when it is not marked dirty.
        /// </summary>
        public bool Save()
        {
            return SaveNote(true);
        }
        /// <summary>
        /// Writes the active slot unless the presenter is read-only or the note is over the size
        /// limit. An existing note with text is edited, an existing note with empty text is
        /// deleted, and an empty slot with text is created. Returns true whenever a write was
        /// attempted, which includes the case where an empty slot with no text needed nothing.
        /// </summary>
        public bool SaveNote(bool force)
        {
            bool saved = false;
            bool cannotSave = false;

            // A read-only presenter skips both the write and the timer handling below.
            if (_presenter != null && _presenter.IsReadOnly())
            {
                cannotSave = true;
            }

            if (!cannotSave)
            {
                // Alerts on oversize but does not undo, so the user keeps the text and the save is
                // simply refused.
                bool savedOk = IsNoteSizeOk(true, false);
                if (savedOk)
                {
                    if (_activeNoteItem != null)
                    {
                        // Without force only dirty slots are written, which keeps timer ticks and
                        // focus changes cheap.
                        if (force || _activeNoteItem.IsDirty)
                        {
                            // The dirty flag is cleared before the write, so a write skipped below
                            // does not leave the slot marked dirty.
                            _activeNoteItem.IsDirty = false;
                            if (_activeNoteItem.Note != null)
                            {
                                if (_presenter != null)
                                {
                                    // With a presenter, nothing is written if the owner no longer
                                    // exists, yet the method still reports saved.
                                    if (_presenter.OwnerExists(_activeNoteItem))
                                    {
                                        // Emptying the box of a stored note deletes that note
                                        // instead of saving an empty one.
                                        if (this.rtb.Text.Length > 0)
                                        {
                                            EditNote(this.rtb.Rtf);
                                            OnNoteUpdated(_activeNoteItem.Note);
                                        }
                                        else
                                        {
                                            DeleteNote();
                                        }
                                    }
                                }
                                else if (this.rtb.Text.Length > 0)
                                {
                                    EditNote(this.rtb.Rtf);
                                    OnNoteUpdated(_activeNoteItem.Note);
                                }
                                else
                                {
                                    DeleteNote();
                                }
                            }
                            else if (rtb.Text.Length > 0)
                            {
                                // Typing into an empty slot creates its note here; CreateNote
                                // repeats the non-empty check.
                                CreateNote();
                            }
                            saved = true;
                        }
                    }
                }
                // The timer restarts only after a size-OK check, so an oversized note is not
                // retried every tick until it shrinks.
                if (_autoSave)
                {
                    saveTimer.Stop();
                    if (savedOk)
                    {
                        saveTimer.Start();
                    }
                }
            }
            return saved;
        }
        /// <summary>
        /// Stores raw RTF in the active note inside an edit command scope. Callers must have
        /// checked that the active item has a Note, and they raise NoteUpdated themselves.
        /// </summary>
        private void EditNote(string text)
        {
            using (CommandEditNote command = new CommandEditNote())
            {
                _activeNoteItem.Note.Text = text;
            }
        }
        /// <summary>
        /// Removes the active note from the container that owns it, found through the note's own
        /// IOwned.Owner rather than through the NoteItem. Afterwards the active item still exists
        /// but holds no Note, so new typing creates a fresh note.
        /// </summary>
        public void DeleteNote()
        {
            if (_activeNoteItem == null || _activeNoteItem.Note == null)
            {
                return;
            }

            object obj = ((IOwned)_activeNoteItem.Note).Owner;
            if (obj != null)
            {
                INoteContainer nc = obj as INoteContainer;
                if (nc != null)
                {
                    using (CommandDeleteNote command = new CommandDeleteNote())
                    {
                        nc.Notes.Delete(_activeNoteItem.Note);
                    }
                }
                // Raised whenever the note had an owner, even if that owner was not a note
                // container and nothing was removed.
                OnNoteDeleted(_activeNoteItem.Note);
                _activeNoteItem.Note = null;
                // The slot list is emptied, but _activeNoteItem still refers to the same item,
                // which stays usable for re-creating the note.
                ClearNotesList();
            }
        }

        /// <summary>
        /// Applies the private toggle to a stored note. For an empty slot nothing happens here, but
        /// the button keeps the state set by its click, and CreateNote copies it into the note it
        /// creates later.
        /// </summary>
        private void PrivatizeNote(bool setPrivate)
        {
            if (_activeNoteItem != null && _activeNoteItem.Note != null)
            {
                _activeNoteItem.Note.IsPrivate = setPrivate;
                tsbPrivate.Checked = setPrivate;
                OnNoteUpdated(_activeNoteItem.Note);
            }
        }
        /// <summary>
        /// Swaps between rtb and the placeholder labels. The placeholder appears only when showIt
        /// is true, the feature is allowed and lblNoNotes has text; in every other allowed case rtb
        /// is shown.
        /// </summary>
        private void ShowNoNotesText(bool showIt)
        {
            if (!_allowNoNoteText)
            {
                return;
            }
            if (showIt && !String.IsNullOrEmpty(lblNoNotes.Text))
            {
                rtb.Visible = false;
                lblNoNotesTitle.Visible = true;
                lblNoNotes.Visible = true;
                lblNoNotesTitle.BringToFront();
                lblNoNotes.BringToFront();
            }
            else
            {
                rtb.Visible = true;
                lblNoNotesTitle.Visible = false;
                lblNoNotes.Visible = false;
                lblNoNotesTitle.SendToBack();
                lblNoNotes.SendToBack();
            }
        }
        /// <summary>
        /// Raises the matching event with the note wrapped in EventArgs; it does nothing when there
        /// are no subscribers. The three methods below work the same way.
        /// </summary>
        private void OnNoteUpdated(INote note)
        {
            if (NoteUpdated != null)
            {
                NoteUpdated(this, new EventArgs<INote>(note));
            }
        }
        private void OnNoteCreated(INote note)
        {
            if (NoteCreated != null)
            {
                NoteCreated(this, new EventArgs<INote>(note));
            }
        }
        private void OnNoteDeleted(INote note)
        {
            if (NoteDeleted != null)
            {
                NoteDeleted(this, new EventArgs<INote>(note));
            }
        }
        private void OnNoteTouched(INote note)
        {
            if (NoteTouched != null)
            {
                NoteTouched(this, new EventArgs<INote>(note));
            }
        }
        /// <summary>
        /// Reloads the active slot. With autosave on, LoadNote first saves pending edits, so the
        /// reload shows the stored note.
        /// </summary>
        public void RefreshNote()
        {
            LoadNote(_activeNoteItem);
        }
        /// <summary>
        /// Makes ni the active slot and fills rtb from its note. The previous slot is saved first
        /// when autosave is on, and then the toolbar toggles, placeholder, size meter and zoom are
        /// updated for the new content.
        /// </summary>
        private void LoadNote(NoteItem ni)
        {
            if (_autoSave && _activeNoteItem != null)
            {
                SaveNote(false);
            }
            // The active item is set to null before Clear so that any TextChanged raised by
            // clearing returns early in RTB_TextChanged instead of dirtying or saving the outgoing
            // slot.
            _activeNoteItem = null;

            rtb.Clear();

            _activeNoteItem = ni;
            UpdateToolbarButtons();

            if (_activeNoteItem != null && _activeNoteItem.Note != null)
            {
                try
                {
                    // Setting Rtf raises TextChanged, which marks the item dirty; the next line
                    // clears that flag because loaded text is not an edit.
                    rtb.Rtf = _activeNoteItem.Note.Text;
                    _activeNoteItem.IsDirty = false;
                }
                catch (ArgumentException)
                {
                    rtb.Text = _activeNoteItem.Note.Text;
                    if (_autoSave)
                    {
                        SaveNote(true); // force
                    }
                }

                if (string.IsNullOrEmpty(rtb.Text))
                {
                    ShowNoNotesText(true);
                }
                else
                {
                    ShowNoNotesText(false);
                }
            }
            else
            {
                // An empty slot resets the size meter to empty, without a warning and without
                // undo.
                IsNoteSizeOk(false, false); // force size to 0 for empty note
                ShowNoNotesText(true);
            }
            // Re-applies the stored zoom level after loading without writing it back to the
            // settings.
            ChangeZoomFactor(Settings.Default.NotesZoomFactor, false);
        }
        /// <summary>
        /// Adds or removes one style flag. For a caret or single character it sets rtb's
        /// SelectionFont directly; for example, Bold|Italic with Bold removed becomes Italic. A
        /// longer selection is restyled one character at a time in the hidden box, so each
        /// character keeps its own face and size.
        /// </summary>
        private void ChangeFontStyle(FontStyle style, bool add)
        {
            if (_presenter != null && _presenter.IsReadOnly())
            {
                return;
            }

            int origSelectionLength = rtb.SelectionLength;
            int origSelectionStart = rtb.SelectionStart;

            // The direct path covers selections of zero or one character when rtb reports a single
            // font for them.
            if (origSelectionLength <= 1 && rtb.SelectionFont != null)
            {
                if (add)
                {
                    rtb.SelectionFont = new Font(rtb.SelectionFont, (FontStyle)(rtb.SelectionFont.Style | style));
                }
                else
                {
                    rtb.SelectionFont = new Font(rtb.SelectionFont, rtb.SelectionFont.Style & (~style));
                }
                rtb.Focus();
            }
            else
            {
                // This will be slow so change cursor
                Cursor origCursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                // Copies only the selected fragment into the hidden box, so the loop below indexes
                // from 0 within the selection.
                _hiddenRTB.Rtf = rtb.SelectedRtf;

                Font selFontFont = rtb.SelectionFont;
                FontStyle origicalStyle;
                // The per-character pass runs only when rtb reports a SelectionFont for the whole
                // selection; otherwise the hidden box is cleared and nothing changes.
                if (selFontFont != null)
                {
                    origicalStyle = (FontStyle)selFontFont.Style;

                    for (int ii = 0, iiend = _hiddenRTB.Text.Length; ii < iiend; ii++)
                    {
                        _hiddenRTB.Select(ii, 1);
                        selFontFont = (_hiddenRTB.SelectionFont != null) ?
                            _hiddenRTB.SelectionFont : _hiddenRTB.Font;
                        FontStyle fs = (FontStyle)selFontFont.Style;

                        if (add)
                        {
                            fs = (FontStyle)(fs | style);
                        }
                        else
                        {
                            fs = (FontStyle)(fs & (~style));
                        }
                        _hiddenRTB.SelectionFont = new Font(selFontFont, fs);
                    }
                    // The length is re-read from the hidden box before it sizes rtb's selection,
                    // so the restyled fragment replaces exactly the selected range.
                    _hiddenRTB.Select(0, origSelectionLength);
                    origSelectionLength = _hiddenRTB.SelectionLength;
                    rtb.SelectionLength = origSelectionLength;
                    rtb.SelectedRtf = _hiddenRTB.SelectedRtf;
                    // Restores the original selection so that the user sees the same text still
                    // highlighted.
                    rtb.Select(origSelectionStart, origSelectionLength);
                }
                _hiddenRTB.Clear();
                this.Cursor = origCursor;

                // Only the per-character path saves here; the direct path saves on the next timer
                // tick, focus loss or switch.
                if (_autoSave)
                {
                    SaveNote(false);
                }
            }
        }
        /// <summary>
        /// Applies a text color using the same two paths as ChangeFontStyle: direct for a caret or
        /// single character, and per character through the hidden box for longer selections.
        /// </summary>
        private void ChangeFontColor(Color newColor)
        {
            int origSelectionStart = rtb.SelectionStart;
            int origSelectionLength = rtb.SelectionLength;

            if (origSelectionLength <= 1 && rtb.SelectionFont != null)
            {
                rtb.SelectionColor = newColor;
                rtb.Focus();
            }
            else
            {
                _hiddenRTB.Rtf = rtb.SelectedRtf;

                // The loop bound is rtb's selection length, which assumes the fragment copied into
                // the hidden box has the same number of characters.
                for (int ii = 0; ii < origSelectionLength; ii++)
                {
                    _hiddenRTB.Select(ii, 1);
                    _hiddenRTB.SelectionColor = newColor;
                }
                _hiddenRTB.Select(0, origSelectionLength);
                origSelectionLength = _hiddenRTB.SelectionLength;
                rtb.SelectionLength = origSelectionLength;
                rtb.SelectedRtf = _hiddenRTB.SelectedRtf;
                rtb.Select(origSelectionStart, origSelectionLength);

                _hiddenRTB.Clear();
                if (_autoSave)
                {
                    SaveNote(false);
                }
            }
        }
        /// <summary>
        /// Turns bullets on or off for every line the selection touches. Longer selections work on
        /// a copy of the whole document so that line indexes match rtb's.
        /// </summary>
        private void ChangeSelectionBullet(bool bulletIt)
        {
            int origSelectionStart = rtb.SelectionStart;
            int origSelectionLength = rtb.SelectionLength;

            if (origSelectionLength <= 1 && rtb.SelectionFont != null)
            {
                rtb.SelectionBullet = bulletIt;
                rtb.Focus();
            }
            else
            {
                _hiddenRTB.Rtf = rtb.Rtf;

                int currentLine = 0;
                int previousLine = -1;
                bool newLine = false;

                int start = _hiddenRTB.GetFirstCharIndexFromLine(_hiddenRTB.GetLineFromCharIndex(origSelectionStart));
                int lastLine = _hiddenRTB.GetLineFromCharIndex(origSelectionStart + origSelectionLength);

                // A selection ending at the very end of the text can give a line index one past
                // the last line, so it is clamped to keep Lines[lastLine] in range.
                if (lastLine > _hiddenRTB.Lines.Length - 1)
                {
                    lastLine = _hiddenRTB.Lines.Length - 1;
                }
                int end = _hiddenRTB.GetFirstCharIndexFromLine(lastLine) + _hiddenRTB.Lines[lastLine].Length;
                /* END rtb index calculations */
                for (int ii = start; ii < end; ii++)
                {
                    currentLine = _hiddenRTB.GetLineFromCharIndex(ii);
                    if (currentLine != previousLine)
                    {
                        previousLine = currentLine;
                        newLine = true;
                    }
                    // On each new line the bullet is set at its first character that is neither a
                    // space nor a newline, which formats that line's paragraph; blank lines stay
                    // pending until a later line supplies such a character.
                    if (newLine)
                    {
                        _hiddenRTB.Select(ii, 1);
                        if (_hiddenRTB.SelectedText != " " && _hiddenRTB.SelectedText != "\n")
                        {
                            _hiddenRTB.SelectionBullet = bulletIt;
                            newLine = false;
                        }
                    }
                }
                rtb.Rtf = _hiddenRTB.Rtf;
                rtb.Select(origSelectionStart, origSelectionLength);
                _hiddenRTB.Clear();
                // Assigning the whole Rtf back can leave rtb at a different zoom, so the stored
                // NotesZoomFactor is reapplied and the box repainted.
                if (rtb.ZoomFactor != Settings.Default.NotesZoomFactor)
                {
                    rtb.ZoomFactor = Settings.Default.NotesZoomFactor;
                    rtb.Invalidate();
                }
                if (_autoSave)
                {
                    SaveNote(false);
                }
            }
        }
        /// <summary>
        /// Syncs the private, bold, italic, underline, bullet and color buttons to the note and the
        /// caret's formatting. When rtb reports no single font for the selection, all format
        /// toggles are cleared and the color falls back to the normal text color.
        /// </summary>
        private void UpdateToolbarButtons()
        {
            if(_activeNoteItem != null && _activeNoteItem.Note != null)
            {
                tsbPrivate.Checked = _activeNoteItem.Note.IsPrivate;
            }
            if (rtb.SelectionFont == null)
            {
                tsbBold.Checked = false;
                tsbItalic.Checked = false;
                tsbUnderline.Checked = false;
                tsbBullets.Checked = false;
                tsbColor.ForeColor = SystemColors.ControlText;
                return;
            }

            FontStyle origicalStyle = rtb.SelectionFont.Style;

            // An empty SelectionColor shows the default text color on the color button instead of
            // an empty color.
            if (rtb.SelectionColor.IsEmpty)
            {
                tsbColor.ForeColor = SystemColors.ControlText;
            }
            else
            {
                tsbColor.ForeColor = rtb.SelectionColor;
            }

            tsbBold.Checked = ((origicalStyle & FontStyle.Bold) == FontStyle.Bold);
            tsbItalic.Checked = ((origicalStyle & FontStyle.Italic) == FontStyle.Italic);
            tsbUnderline.Checked = ((origicalStyle & FontStyle.Underline) == FontStyle.Underline);
            tsbBullets.Checked = rtb.SelectionBullet;

            origicalStyle = FontStyle.Regular;

            if (tsbBold.Checked)
            {
                origicalStyle |= FontStyle.Bold;
            }
            if (tsbItalic.Checked)
            {
                origicalStyle |= FontStyle.Italic;
            }
            if (tsbUnderline.Checked)
            {
                origicalStyle |= FontStyle.Underline;
            }
        }

        /// <summary>
        /// Clamps the level to the range 0.75 to 3.0 before applying it; for example, 4.0 becomes
        /// 3.0 and 0.5 becomes 0.75.
        /// </summary>
        private void ZoomRTB(float level)
        {
            if (level < .75F)
            {
                level = .75F;
            }
            else if (level > 3.0F)
            {
                level = 3.0F;
            }
            rtb.ZoomFactor = level;
        }
        /// <summary>
        /// Shows the size meter only when the toolbar has room left for it. Outside a form the
        /// method returns early, except for source owners.
        /// </summary>
        public void ResizeMe()
        {
            if (this.ParentForm == null && _ownerType != NoteOwner.Source) // Lists and Forms
            {
                return;
            }
            int buffer = 10;
            int usedWidth = panelTrackBar.Width;

            // Sums the width of the track bar panel and every toolbar item including margins. For
            // example, a 400 px toolbar with 300 px used leaves 100 px, which shows a 60 px panel
            // because 100 > 60 + 20.
            foreach (ToolStripItem c in toolStrip1.Items)
            {
                usedWidth += c.Width + c.Margin.Left + c.Margin.Right;
            }

            if (toolStrip1.Width - usedWidth > panelSize.Width + 2 * buffer)
            {
                // The meter is placed 10 px to the left of the track bar panel, on the same row.
                panelSize.Location = new Point(panelTrackBar.Location.X - panelSize.Width - buffer, panelTrackBar.Location.Y);
                panelSize.Visible = true;
            }
            else
            {
                panelSize.Visible = false;
            }
        }
        public void InsertText(string text)
        {
            rtb.DoPastePlainText(text);
        }
        /// <summary>
        /// Shows a new modal symbols dialog on each call. Selections from it are inserted through
        /// the handler while it is open, and it is disposed once closed.
        /// </summary>
        private void OpenSymbolsDialog()
        {
            _symbolsDialog = new SymbolsDialog2();
            _symbolsDialog.StartPosition = FormStartPosition.CenterParent;
            _symbolsDialog.SymbolSelected += new EventHandler<EventArgs<string>>(_symbolsDialog_SymbolSelected);
            _symbolsDialog.ShowDialog();
            _symbolsDialog.Dispose();
            _symbolsDialog = null;
        }

        /// <summary>
        /// Inserts the chosen symbol at the caret and, when the placeholder was visible, swaps rtb
        /// back in so the insert can be seen.
        /// </summary>
        private void _symbolsDialog_SymbolSelected(object sender, EventArgs<string> e)
        {
            InsertText(e.Data);
            if (this.lblNoNotes.Visible)
            {
                ShowNoNotesText(false);
            }
        }
        /// <summary>
        /// Checks the note against _noteSizeLimit and refreshes the size meter and its tooltips. It
        /// can warn the user, and it can undo the last edit when that edit grew the note past the
        /// limit. Returns false only when that growth test failed.
        /// </summary>
        private bool IsNoteSizeOk(bool alertUser, bool doUndo)
        {
            bool ok = true;
            // ASCII encoding counts one byte per character, so this is the RTF length in
            // characters; a null box or null RTF counts as 0.
            int byteSize = new ASCIIEncoding().GetByteCount(rtb?.Rtf??"");

            // Rejects only when the note is over the limit and larger than at the previous check,
            // so an oversized note can still be saved after edits that shrink it.
            if (byteSize > _noteSizeLimit && byteSize > _lastByteSyze)
            {
                if (_autoSave)
                {
                    this.saveTimer.Stop();
                }
                if (alertUser && !_noteSizeAlertShowing)
                {
                    _noteSizeAlertShowing = true;
                    if (DialogResult.OK == MessageBox.Show(GlobalStrings.NoteExceedsLimitWarning,
                        GlobalStrings.NoteExceedsLimitTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning))
                    {
                        _noteSizeAlertShowing = false;
                    }
                }

                // Undo reverts the edit that crossed the limit, and ClearUndo stops a redo from
                // bringing it back; the size is then measured again for the meter.
                if (doUndo && rtb.CanUndo)
                {
                    rtb.Undo();
                    rtb.ClearUndo();
                    byteSize = new ASCIIEncoding().GetByteCount(rtb?.Rtf ?? "");
                }
                ok = false;
            }

            // For example, 524288 bytes gives 50 %. 1000 bytes rounds to 0 and is raised to 1 so
            // that a non-empty note never reads as empty. 1048000 bytes rounds to 100 and is
            // lowered to 99 because it is not exactly at the limit.
            int percent = Convert.ToInt32(((double)byteSize / _noteSizeLimit) * 100);
            if (percent == 0 && byteSize > 0)
            {
                percent = 1;
            }
            else if (percent == 100 && byteSize != _noteSizeLimit)
            {
                percent = 99;
            }

            string message;
            if (percent > 0)
            {
                message = string.Format(GlobalStrings.Used, percent);
                this.lblSizeText.Text = string.Format("{0}%", percent);
            }
            else
            {
                message = GlobalStrings.NoteIsEmptyToolTip;
                this.lblSizeText.Text = GlobalStrings.EmptyNoteLabel;
            }
            // The bar is half the percentage in pixels, so 50 % draws 25 px; a value of 1 stays 1
            // px so the bar is still visible.
            this.lblSizeBarUsed.Width = (percent > 1) ? percent / 2 : percent;
            this.tipSize.SetToolTip(this.lblSizeText, message);
            this.tipSize.SetToolTip(this.lblSizeBarBg, message);
            this.tipSize.SetToolTip(this.lblSizeBarUsed, message);
            // Stored even on failure, after any undo, so the next check compares against the size
            // actually in the box.
            _lastByteSyze = byteSize;
            return ok;
        }
        /// <summary>
        /// Rewrites clipboard contents to suit the note. Rich text is re-fonted to _origFont while
        /// each character keeps its style, HTML or CSV is reduced to plain text, and plain text is
        /// left alone. A clipboard with none of these formats is cleared.
        /// </summary>
        private void NormalizeBeforePasting()
        {
            bool hasText = Clipboard.ContainsText();
            bool isRTF = Clipboard.ContainsText(TextDataFormat.Rtf);
            bool isHTML = Clipboard.ContainsText(TextDataFormat.Html);
            bool isCSV = Clipboard.ContainsText(TextDataFormat.CommaSeparatedValue);

            if (!hasText && !isRTF && !isHTML && !isCSV)
            {
                Clipboard.Clear();
                return;
            }

            _hiddenRTB.Clear();
            // Pasting into the hidden box lets RichTextBox convert whatever format the clipboard
            // holds before the content is inspected.
            _hiddenRTB.Paste();
            _hiddenRTB.SelectAll();

            int selLen = _hiddenRTB.SelectionLength;
            // An empty paste leaves the clipboard as it was.
            if (selLen < 1)
            {
                _hiddenRTB.Clear();
                return;
            }
            _hiddenRTB.DeselectAll();

            if (isRTF)
            {
                for (int ii = 0; ii < selLen; ii++)
                {
                    _hiddenRTB.Select(ii, 1);
                    Font selFont = ((_hiddenRTB.SelectionFont != null) ? _hiddenRTB.SelectionFont : _hiddenRTB.Font);
                    _hiddenRTB.SelectionFont = new Font(_origFont, selFont.Style);
                }
                _hiddenRTB.SelectAll();
                Clipboard.Clear();
                Clipboard.SetText(_hiddenRTB.SelectedRtf, TextDataFormat.Rtf);
            }
            else if (isHTML | isCSV)
            {
                _hiddenRTB.SelectAll();
                Clipboard.Clear();
                Clipboard.SetText(_hiddenRTB.SelectedText, TextDataFormat.Text);
            }
            _hiddenRTB.Clear();
        }
        /// <summary>
        /// Applies a zoom level and moves the track bar to match: 0.75 maps to 0, 1.5 to 2 and 2.0
        /// to 3, and any other value, 1.0 included, maps to 1. It persists the level only when save
        /// is true, and it does nothing, track bar included, when rtb is already at that zoom.
        /// </summary>
        private void ChangeZoomFactor(float zf, bool save)
        {
            if (rtb.ZoomFactor == zf)
            {
                return;
            }

            rtb.ZoomFactor = zf;

            int value = 1;
            if (zf == .75f)
            {
                value = 0;
            }
            else if (zf == 1.5f)
            {
                value = 2;
            }
            else if (zf == 2.0f)
            {
                value = 3;
            }
            tbarZoomFactor.Value = value;

            if (save)
            {
                Settings.Default.NotesZoomFactor = zf;
            }
        }
        #endregion
        #region Control events
        /// <summary>
        /// Keeps print and spell check enabled exactly while rtb has text, and refreshes the format
        /// toggles after navigation and deletion keys, which move the caret without a mouse click.
        /// </summary>
        private void RTB_KeyUp(object sender, KeyEventArgs ea)
        {
            if (!(sender is RichTextBox))
            {
                return;
            }

            if (!tsbPrint.Enabled)
            {
                tsbPrint.Enabled = rtb.Text.Length > 0;
            }
            else if (rtb.Text.Length == 0)
            {
                tsbPrint.Enabled = false;
            }
            tsbSpellCheck.Enabled = tsbPrint.Enabled;

            KeyEventArgs e = (KeyEventArgs)ea;
            // Single | on bools evaluates every comparison, which gives the same result as ||
            // here.
            if (e.KeyCode == Keys.Left | e.KeyCode == Keys.Right | e.KeyCode == Keys.Up | e.KeyCode == Keys.Down |
                e.KeyCode == Keys.Home | e.KeyCode == Keys.End | e.KeyCode == Keys.Delete | e.KeyCode == Keys.Back |
                e.KeyCode == Keys.PageUp | e.KeyCode == Keys.PageDown)
            {
                UpdateToolbarButtons();
            }
        }
        private void RTB_MouseClick(object sender, MouseEventArgs e)
        {
            UpdateToolbarButtons();
        }
        /// <summary>
        /// Saving on leave covers edits made since the last timer tick; the placeholder then
        /// returns if the box was emptied.
        /// </summary>
        private void RTB_Leave(object sender, EventArgs e)
        {
            if (_autoSave)
                SaveNote(false);
            if (string.IsNullOrEmpty(rtb.Text))
            {
                ShowNoNotesText(true);
            }
            else
            {
                ShowNoNotesText(false);
            }
        }
        /// <summary>
        /// Entering the control enables the formatting buttons; leaving it disables them and drops
        /// the selection.
        /// </summary>
        private void NotesEditor_Enter(object sender, EventArgs e)
        {
            SetToolbarButtons(true);
        }
        private void NotesEditor_Leave(object sender, EventArgs e)
        {
            rtb.DeselectAll();
            SetToolbarButtons(false);
            // An empty slot shows its placeholder again once focus leaves.
            if (_activeNoteItem != null && _activeNoteItem.Note == null)
            {
                ShowNoNotesText(true);
            }
        }
        /// <summary>
        /// Switches a person between the general and research slots. NoteTypeChanging reports the
        /// old type, the current slot is saved, and NoteTypeChangedEvent reports the new one. These
        /// buttons do not check themselves on click, so clicking the button that is already checked
        /// changes nothing but still raises both events.
        /// </summary>
        private void PersonResearchHandler(object sender, EventArgs e)
        {
            if (NoteTypeChanging != null)
            {
                NoteTypeChanging(_activeNoteItem.NoteType);
            }

            if (_autoSave)
            {
                SaveNote(false);
            }

            if (sender == tsbResearchNote && !tsbResearchNote.Checked)
            {
                this.tsbResearchNote.Checked = true;
                this.tsbPersonNote.Checked = false;
                DisplayNote(_owner, NoteType.Research, GlobalStrings.NoteResearchNoteLabel, GlobalStrings.AddPersonResearchNoteDirections);
                // Forcing the toolbar update re-evaluates spell check and print against the new
                // slot's text even if the toolbar was already enabled.
                SetToolbarButtons(true, true);
            }
            else if (sender == tsbPersonNote && !tsbPersonNote.Checked)
            {
                this.tsbResearchNote.Checked = false;
                this.tsbPersonNote.Checked = true;
                DisplayNote(_owner, NoteType.General, GlobalStrings.NotePersonGeneralNoteLabel, GlobalStrings.AddPersonGeneralNoteDirections);
                SetToolbarButtons(true, true);
            }
            if (NoteTypeChangedEvent != null)
            {
                NoteTypeChangedEvent(_activeNoteItem.NoteType);
            }
        }
        /// <summary>
        /// CheckOnClick has already toggled the button when Click fires, so its Checked value is
        /// the requested state. The bold, italic, underline and private handlers below rely on the
        /// same behavior.
        /// </summary>
        private void tsbBullets_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            ChangeSelectionBullet(this.tsbBullets.Checked);
            Cursor.Current = Cursors.Default;
        }
        private void tsbBold_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            ChangeFontStyle(FontStyle.Bold, this.tsbBold.Checked);
            Cursor.Current = Cursors.Default;
        }
        private void tsbItalic_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            ChangeFontStyle(FontStyle.Italic, this.tsbItalic.Checked);
            Cursor.Current = Cursors.Default;
        }
        private void tsbUnderline_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            ChangeFontStyle(FontStyle.Underline, this.tsbUnderline.Checked);
            Cursor.Current = Cursors.Default;
        }
        private void tsbColor_Click(object sender, EventArgs e)
        {
            // Both the button's text color and the selection change only when the dialog is
            // confirmed.
            if (dlgColor.ShowDialog() == DialogResult.OK)
            {
                Cursor.Current = Cursors.WaitCursor;
                tsbColor.ForeColor = dlgColor.Color;
                ChangeFontColor(dlgColor.Color);
                Cursor.Current = Cursors.Default;
            }
        }
        private void tsbPrivate_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            PrivatizeNote(this.tsbPrivate.Checked);
            Cursor.Current = Cursors.Default;
        }
        /// <summary>
        /// Fires every 10 seconds while running. A non-forced save writes only a dirty slot, and
        /// SaveNote restarts the timer when the size is acceptable.
        /// </summary>
        private void saveTimer_Tick(object sender, EventArgs e)
        {
            SaveNote(false);
        }
        /// <summary>
        /// Every edit marks the slot dirty and raises NoteTouched.
        /// </summary>
        private void RTB_TextChanged(object sender, EventArgs e)
        {
            if (_activeNoteItem == null)
            {
                return;
            }
            _activeNoteItem.IsDirty = true;
            OnNoteTouched(_activeNoteItem.Note);
            // The first keystroke in an empty slot triggers a forced save, which creates the
            // stored note at once instead of waiting for the timer.
            if (_autoSave && _activeNoteItem.Note == null)
            {
                SaveNote(true);
            }

            // With undo enabled, an edit that pushes a growing note past the limit is reverted on
            // the spot.
            bool ok = IsNoteSizeOk(true, true);

            // The timer runs only while the note is within the limit; starting it only when
            // stopped avoids resetting its countdown on every keystroke.
            if (ok && _autoSave && !saveTimer.Enabled)
            {
                saveTimer.Start();
            }
            else if (!ok && _autoSave && saveTimer.Enabled)
            {
                saveTimer.Stop();
            }
        }
        private void tsbSymbols_Click(object sender, EventArgs e)
        {
            OpenSymbolsDialog();
        }
        private void RTB_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.B && rtb.SelectedRtf.Length > 0)
            {
                ChangeFontStyle(FontStyle.Bold, !tsbBold.Checked);
                UpdateToolbarButtons();
                _shortCutHandled = true;
            }
            else if (e.Control && e.KeyCode == Keys.U && rtb.SelectedRtf.Length > 0)
            {
                ChangeFontStyle(FontStyle.Underline, !tsbUnderline.Checked);
                UpdateToolbarButtons();
                _shortCutHandled = true;
            }
            else if (e.Control && e.KeyCode == Keys.I && rtb.SelectedRtf.Length > 0)
            {
                ChangeFontStyle(FontStyle.Italic, !tsbItalic.Checked);
                UpdateToolbarButtons();
                _shortCutHandled = true;
            }
            else if (e.Control && e.KeyCode == Keys.X && rtb.Text.Length == rtb.SelectedText.Length)
            {
                UpdateToolbarButtons();
                _shortCutHandled = true;
            }
        }
        /// <summary>
        /// Consumes the flag on the first KeyPress after a handled shortcut, so ordinary typing is
        /// unaffected.
        /// </summary>
        private void RTB_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (_shortCutHandled)
            {
                _shortCutHandled = false;
                e.Handled = true;
            }
        }
        /// <summary>
        /// Subscribes to each new parent's Resize so the size meter is re-laid out when the
        /// container changes size.
        /// </summary>
        private void NotesEditor_ParentChanged(object sender, EventArgs e)
        {

            if (this.Parent != null)
            {
                this.Parent.Resize += new EventHandler(Parent_Resize);
            }

        }
        private void Parent_Resize(object sender, EventArgs e)
        {
            ResizeMe();
        }
        /// <summary>
        /// Clicking either placeholder label switches to the editor and puts the caret in it.
        /// </summary>
        private void lblNoNotes_Click(object sender, EventArgs e)
        {
            ShowNoNotesText(false);
            rtb.Focus();
        }
        #endregion
        #region Spell checker
        /// <summary>
        /// A refused right-click is handled like entering rtb, which restores the context menu
        /// after a spell check.
        /// </summary>
        private void rtb_RightClickedDenied(object sender, EventArgs e)
        {
            rtb_Enter(sender, null);
        }

        /// <summary>
        /// Returning to rtb during a spell check hides the hidden box and restores the context
        /// menu. If this editor owns the check and the suggestion form is open, the check is
        /// restarted so it runs on the current text.
        /// </summary>
        private void rtb_Enter(object sender, EventArgs e)
        {
            ShowNoNotesText(false);
            if (_hiddenRTB.Visible)
            {
                _hiddenRTB.Visible = false;
                rtb.AllowContextMenu = true;
            }
            if (activeSpeller == this && spelling != null && spelling.SuggestionForm.Visible)
            {
                tsbSpellCheck_Click(this, null);
            }
        }
        /// <summary>
        /// The hand cursor marks the placeholder labels as clickable; both labels share these two
        /// handlers.
        /// </summary>
        private void lblNoNotes_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        private void lblNoNotes_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }
        /// <summary>
        /// Starts a spell check of rtb's plain text with the shared checker and claims it for this
        /// editor through activeSpeller. The first call creates the checker and dictionary; if that
        /// fails, the button is disabled and no check runs.
        /// </summary>
        private void tsbSpellCheck_Click(object sender, EventArgs e)
        {
            activeSpeller = this;

            if (spelling == null)
            {
                try
                {
                    spelling = new Spelling();
                    spelling.Dictionary.DictionaryFile = GlobalStrings.SpellCheckDictionaryName;
                    wordDictionary = new WordDictionary();

                    if (spelling != null)
                    {
                        spelling.Dictionary = wordDictionary;
                        spelling.DeletedWord += new Spelling.DeletedWordEventHandler(spelling_DeletedWord);
                        spelling.EndOfText += new Spelling.EndOfTextEventHandler(spelling_EndOfText);
                        spelling.ReplacedWord += new Spelling.ReplacedWordEventHandler(spelling_ReplacedWord);
                        // The VisibleChanged handler is attached once, by whichever editor creates
                        // the shared checker.
                        spelling.SuggestionForm.VisibleChanged += new EventHandler(SuggestionForm_VisibleChanged);
                    }
                    if (wordDictionary != null)
                    {
                        string programPath = Application.ExecutablePath;
                        programPath = programPath.Substring(0, programPath.LastIndexOf('\\'));
                        wordDictionary.DictionaryFolder = programPath + "\\dic";
                    }
                }
                catch (Exception)
                {
                    this.tsbSpellCheck.Enabled = false;
                    return;
                }
            }

            if (spelling != null)
            {
                if (spelling.SuggestionForm != null)
                {
                    spelling.SuggestionForm.OwnerForm = (ParentForm != null) ? ParentForm : null;
                    // The owner form is left unset when this control's form is the first entry in
                    // Application.OpenForms.
                    if (spelling.SuggestionForm.OwnerForm != null && spelling.SuggestionForm.OwnerForm == Application.OpenForms[0])
                    {
                        spelling.SuggestionForm.OwnerForm = null;
                    }
                }

                string programPath = Application.ExecutablePath;
                programPath = programPath.Substring(0, programPath.LastIndexOf('\\'));
                // The checker works on rtb's plain text, so the TextIndex in its events is a
                // position in rtb.Text, which the delete and replace handlers use directly.
                spelling.Text = rtb.Text;
                spelling.Dictionary.DictionaryFolder = programPath + "\\dic";
                spelling.InitializeOptions();
                try
                {
                    // During the check rtb's context menu is off and the hidden box holds focus;
                    // SuggestionForm_VisibleChanged and rtb_Enter undo both.
                    rtb.AllowContextMenu = false;
                    _hiddenRTB.Visible = true;
                    _hiddenRTB.Focus();
                    spelling.SpellCheck();
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// When the suggestion form closes while the hidden box is still shown, the hidden box is
        /// hidden, rtb's context menu is restored and focus returns to rtb.
        /// </summary>
        private void SuggestionForm_VisibleChanged(object sender, EventArgs e)
        {
            if (!spelling.SuggestionForm.Visible && _hiddenRTB.Visible)
            {
                rtb.AllowContextMenu = true;
                _hiddenRTB.Visible = false;
                rtb.Focus();
            }
        }
        /// <summary>
        /// Removes the flagged word from rtb and restores the user's earlier selection, clamped to
        /// the shorter text. For example, with 20 characters and a selection of 2 at 18, deleting a
        /// 4-letter word leaves 16 characters, so the caret moves to 16 with length 0.
        /// </summary>
        private void spelling_DeletedWord(object sender, SpellingEventArgs e)
        {
            if (this == activeSpeller)
            {
                int selStart = rtb.SelectionStart;
                int selLen = rtb.SelectionLength;
                rtb.Select(e.TextIndex, e.Word.Length);
                rtb.SelectedText = "";

                if (selStart > rtb.Text.Length)
                {
                    selStart = rtb.Text.Length;
                }
                if (selStart + selLen > rtb.Text.Length)
                {
                    selLen = 0;
                }

                rtb.Select(selStart, selLen);
            }
        }
        /// <summary>
        /// Replaces the flagged word in rtb and restores the earlier selection with the same
        /// clamping as spelling_DeletedWord; a longer replacement needs no clamping.
        /// </summary>
        private void spelling_ReplacedWord(object sender, ReplaceWordEventArgs e)
        {
            if (this == activeSpeller)
            {
                int selStart = rtb.SelectionStart;
                int selLen = rtb.SelectionLength;
                rtb.Select(e.TextIndex, e.Word.Length);
                rtb.SelectedText = e.ReplacementWord;

                if (selStart > rtb.Text.Length)
                {
                    selStart = rtb.Text.Length;
                }
                if (selStart + selLen > rtb.Text.Length)
                {
                    selLen = 0;
                }

                rtb.Select(selStart, selLen);
            }
        }
        /// <summary>
        /// Autosave runs in every editor subscribed to the shared checker, not only in the active
        /// speller.
        /// </summary>
        private void spelling_EndOfText(object sender, EventArgs e)
        {
            if (_autoSave)
            {
                SaveNote(false);
            }
            if (this == activeSpeller)
            {
                Console.WriteLine("EndOfText");
            }
        }
        /// <summary>
        /// Draws a sunken bevel around the zoom panel: dark lines on the top and left edges, white
        /// lines on the right and bottom edges.
        /// </summary>
        private void panelTrackBar_Paint(object sender, PaintEventArgs e)
        {
            Pen p = new Pen(Settings.Default.ControlDarkColor);
            e.Graphics.DrawLine(p, 0, 0, panelTrackBar.Width, 0);
            e.Graphics.DrawLine(p, 0, 0, 0, panelTrackBar.Height);

            p = new Pen(Color.White);
            e.Graphics.DrawLine(p, panelTrackBar.Width - 1, 0, panelTrackBar.Width - 1, panelTrackBar.Height - 1);
            e.Graphics.DrawLine(p, 0, panelTrackBar.Height - 1, panelTrackBar.Width - 1, panelTrackBar.Height - 1);
            p.Dispose();
        }
        /// <summary>
        /// Maps track bar positions 0 to 3 to zoom levels 0.75, 1.0, 1.5 and 2.0 and stores the
        /// choice in the user settings.
        /// </summary>
        private void tbarZoomFactor_Scroll(object sender, EventArgs e)
        {
            float level = 1.0F;
            if (tbarZoomFactor.Value == 0)
            {
                level = .75F;
            }
            else if (tbarZoomFactor.Value == 2)
            {
                level = 1.5F;
            }
            else if (tbarZoomFactor.Value == 3)
            {
                level = 2.0F;
            }
            ChangeZoomFactor(level, true);
            return;
        }

        /// <summary>
        /// NoteTypeChangedEvent is raised after a person slot switch, and NoteTypeChanging before
        /// it.
        /// </summary>
        public event NoteTypeChanged NoteTypeChangedEvent;
        public event NoteTypeChanged NoteTypeChanging;
        #endregion PRINT PRINT PRINT PRINT PRINT PRINT PRINT PRINT PRINT PRINT PRINT PRINT PRINT PRINT PRINT PRINT 
        /// <summary>
        /// Prints the note with a title, and with an optional data line, above the body. The body's
        /// RTF is pasted into the hidden box through the clipboard, the resulting RTF is adjusted,
        /// and a TXTextControl instance loads and prints it. The user's clipboard contents are put
        /// back afterwards.
        /// </summary>
        private void tsbPrint_Click(object sender, EventArgs e)
        {
            float mainFontSize = 12.0F;
            float headerFontSize = 8.0F;
            // Font sizes follow the zoom track bar: positions 0 to 3 give body sizes 12, 14, 16
            // and 18 and header sizes 8, 10, 12 and 14.
            if (tbarZoomFactor.Value == 1)
            {
                mainFontSize = 14.0F;
                headerFontSize = 10.0F;
            }
            else if (tbarZoomFactor.Value == 2)
            {
                mainFontSize = 16.0F;
                headerFontSize = 12f;
            }
            else if (tbarZoomFactor.Value == 3)
            {
                mainFontSize = 18F;
                headerFontSize = 14f;
            }
            _hiddenRTB.Clear();

            _hiddenRTB.Font = new Font(rtb.Font.FontFamily.Name, mainFontSize);
            string title;
            string data;
            CreatePrintNoteTitle(out title, out data);
            if (String.IsNullOrEmpty(data))
            {
                _hiddenRTB.Text = new StringBuilder(title).AppendLine().AppendLine().ToString();
            }
            else
            {
                _hiddenRTB.Text = new StringBuilder(title).AppendLine().AppendLine(data).AppendLine().AppendLine().ToString();
                // Starting at title.Length selects the line break after the title together with
                // the data line, and that range gets the smaller header font.
                _hiddenRTB.Select(title.Length, data.Length + 1);
                _hiddenRTB.SelectionFont = new Font(rtb.Font.FontFamily.Name, headerFontSize);
                _hiddenRTB.SelectionLength = 0;
            }
            // The caret is moved to the end so that the pasted note body follows the header.
            _hiddenRTB.SelectionStart = _hiddenRTB.Text.Length;

            //Save current clipboard contents to restore after generating print notes text
            IDataObject prePrintClipboardContents = Clipboard.GetDataObject();

            // The body goes through the clipboard because pasting RTF at the caret keeps its
            // formatting after the header.
            Clipboard.SetText(rtb.Rtf, TextDataFormat.Rtf);
            _hiddenRTB.Paste();

            //This ridiculousness is required because this:
            //
            //	_hiddenRTB.SelectionFont = new Font(rtb.Font.FontFamily.Name, mainFontSize);
            //
            //Does not guarantee it was replaced with the font provided in the Font constructor.
            //While other fonts such as "Franklin Gothic Medium" will simply be dropped for a
            //similar alternative, "Times New Roman" will be inserted as "Times New Roman Baltic" which
            //then breaks "TXTextControl" printing because it attempts to load the Baltic version
            //of the font to print, which is not installed by default and thus the document cannot
            //be printed.
            //
            //so here we resolve this by replacing the name in the rtf with Arial because Baltic
            //versions may or may not always exist or be applied.
            string replaceThisWithArial = _hiddenRTB.Rtf.Replace($@"\fcharset0 {rtb.Font.FontFamily.Name};", @"\fcharset0 Arial;");

            //Replace the normal font sizes with the appropriate ones for this print size because they
            //probably got left as the default 17 or 20
            string replaceFontSizesWithAppropriateOnes = replaceThisWithArial;

            //We double headerFontSize because rtf font sizes are given in half points
            headerFontSize *= 2F;
            // For example, zoom position 3 gives a header size of 14, which doubles to 28, so
            // every \fs17 and \fs20 becomes \fs28.
            replaceFontSizesWithAppropriateOnes = replaceFontSizesWithAppropriateOnes.Replace(@"\fs17", $@"\fs{Convert.ToInt32(headerFontSize).ToString()}");
            replaceFontSizesWithAppropriateOnes = replaceFontSizesWithAppropriateOnes.Replace(@"\fs20", $@"\fs{Convert.ToInt32(headerFontSize).ToString()}");

            //Restore clipboard contents after generating print notes text
            Clipboard.SetDataObject(prePrintClipboardContents);

            TXTextControl.TextControl textControl1 = new TXTextControl.TextControl();
            textControl1.CreateControl();
            textControl1.Load(replaceFontSizesWithAppropriateOnes, TXTextControl.StringStreamType.RichTextFormat);
            // Sets all four page margins to 100 in TXTextControl's margin units.
            textControl1.PageMargins = new TXTextControl.PageMargins(100, 100, 100, 100);
            textControl1.Print(title);
            textControl1.Clear();
            _hiddenRTB.Clear();
        }
        /// <summary>
        /// Builds the print title, plus optional data printed under it in the header font, from
        /// _ownerType and _owner. Facts are titled with their type label and their owning
        /// relationship or person, media and citations put their caption, file name or text into
        /// data, and any other owner type keeps the default general label.
        /// </summary>
        private void CreatePrintNoteTitle(out string title, out string data)
        {
            title = GlobalStrings.NoteArtifactGeneralNoteLabel;
            data = string.Empty;

            if (_ownerType == NoteOwner.Person)
            {
                IPerson owner = _owner as IPerson;
                if (ActiveNote != null && ActiveNote.Type == NoteType.Research)
                {
                    title = string.Format(GlobalStrings.NotePrintPersonResearchFormat, owner.ToString());
                }
                else
                {
                    title = string.Format(GlobalStrings.NotePrintPersonGeneralFormat, owner.ToString());
                }
            }
            else if (_ownerType == NoteOwner.PersonFact || _ownerType == NoteOwner.UnionFact)
            {
                IFact fact = _owner as IFact;
                if (_presenter != null)
                {
                    // With a presenter the fact is read again from the database by its ID, so the
                    // printed text and type reflect stored data.
                    fact = _presenter.DBManager.Facts.Get(fact.ID);
                }
                data = fact.ToString();

                // Union-type facts belong to a relationship, and all other facts belong to a
                // person; the owner cast follows that rule.
                if ((fact.Type.Info & FactTypeInfo.Union) == FactTypeInfo.Union)
                {
                    IRelationship owner = ((IOwned)fact).Owner as IRelationship;
                    title = string.Format(GlobalStrings.NotePrintFactFormat, fact.Type.Label, owner.ToString());
                }
                else
                {
                    IPerson owner = ((IOwned)fact).Owner as IPerson;
                    title = string.Format(GlobalStrings.NotePrintFactFormat, fact.Type.Label, owner.ToString());
                }
            }
            else if (_ownerType == NoteOwner.Union)
            {
                IRelationship r = _owner as IRelationship;
                title = string.Format(GlobalStrings.NotePrintRelationshipFormat, r.ToString());
            }
            else if (_ownerType == NoteOwner.Media)
            {
                IMedia m = _owner as IMedia;
                title = GlobalStrings.NotePrintMediaLabel;
                // Falls back to the file name without its folder when the media item has no
                // caption.
                data = (!String.IsNullOrEmpty(m.Caption)) ? m.Caption : System.IO.Path.GetFileName(m.Filename);
            }
            else if (_ownerType == NoteOwner.Source)
            {
                ICitation c = _owner as ICitation;
                title = GlobalStrings.NotePrintCitationLabel;
                data = c.ToString();
            }
            else if (_ownerType == NoteOwner.Place)
            {
                IPlace p = _owner as IPlace;
                title = string.Format(GlobalStrings.NotePrintPlaceFormat, p.ToString());
            }
        }

        #region Component Designer generated code
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStripButton tsbSymbols;
        private System.Windows.Forms.ToolStripButton tsbColor;
        private System.Windows.Forms.ToolStripButton tsbUnderline;
        private System.Windows.Forms.ToolStripButton tsbBullets;
        /// <summary>
        /// Autosave timer; SaveNote and RTB_TextChanged start and stop it, and it ticks every 10
        /// seconds.
        /// </summary>
        private System.Windows.Forms.Timer saveTimer;
        private System.Windows.Forms.Label lblSizeText;
        private System.Windows.Forms.ToolTip tipSize;
        private System.Windows.Forms.Label lblSizeBarUsed;
        private System.Windows.Forms.Label lblSizeBarBg;
        private System.Windows.Forms.ToolStripButton tsbItalic;
        private ToolStripEx toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbPrivate;
        private System.Windows.Forms.ToolStripButton tsbBold;
        private System.Windows.Forms.ColorDialog dlgColor;
        private RichTextBoxEx rtb;
        private System.Windows.Forms.ToolStripButton tsbPersonNote;
        private System.Windows.Forms.ToolStripButton tsbResearchNote;
        private System.Windows.Forms.Label lblNoNotes;
        private System.Windows.Forms.ToolStripButton tsbSpellCheck;
        private System.Windows.Forms.Panel panelTrackBar;
        /// <summary>
        /// Positions 0 to 3 select zoom levels 0.75, 1.0, 1.5 and 2.0 and also the print font
        /// sizes.
        /// </summary>
        private System.Windows.Forms.TrackBar tbarZoomFactor;
        /// <summary>
        /// Holds the size meter; ResizeMe shows it only when the toolbar has room.
        /// </summary>
        private System.Windows.Forms.Panel panelSize;
        private System.Windows.Forms.Label lblNoNotesTitle;
        private System.Windows.Forms.ToolStripButton tsbPrint;

        /// <summary>
        /// The presenter is disposed together with the control, after which the control must not
        /// use it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null)
                {
                    _presenter.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child controls and wires their events. saveTimer ticks every 10 seconds into
        /// saveTimer_Tick, and the zoom track bar runs from 0 to 3, starting at 1. Both slot
        /// buttons share PersonResearchHandler, and both placeholder labels share the click and
        /// hover handlers. tsbPersonNote and tsbResearchNote are created but not added to
        /// toolStrip1 here; InitNotesEditor inserts them for person owners.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NotesEditor));
            this.saveTimer = new System.Windows.Forms.Timer(this.components);
            this.lblSizeText = new System.Windows.Forms.Label();
            this.tipSize = new System.Windows.Forms.ToolTip(this.components);
            this.tbarZoomFactor = new System.Windows.Forms.TrackBar();
            this.lblSizeBarUsed = new System.Windows.Forms.Label();
            this.lblSizeBarBg = new System.Windows.Forms.Label();
            this.dlgColor = new System.Windows.Forms.ColorDialog();
            this.tsbPersonNote = new System.Windows.Forms.ToolStripButton();
            this.tsbResearchNote = new System.Windows.Forms.ToolStripButton();
            this.lblNoNotes = new System.Windows.Forms.Label();
            this.panelTrackBar = new System.Windows.Forms.Panel();
            this.panelSize = new System.Windows.Forms.Panel();
            this.lblNoNotesTitle = new System.Windows.Forms.Label();
            this.toolStrip1 = new ToolStripEx();
            this.tsbPrivate = new System.Windows.Forms.ToolStripButton();
            this.tsbBold = new System.Windows.Forms.ToolStripButton();
            this.tsbItalic = new System.Windows.Forms.ToolStripButton();
            this.tsbUnderline = new System.Windows.Forms.ToolStripButton();
            this.tsbBullets = new System.Windows.Forms.ToolStripButton();
            this.tsbSymbols = new System.Windows.Forms.ToolStripButton();
            this.tsbColor = new System.Windows.Forms.ToolStripButton();
            this.tsbSpellCheck = new System.Windows.Forms.ToolStripButton();
            this.tsbPrint = new System.Windows.Forms.ToolStripButton();
            this.rtb = new RichTextBoxEx();
            ((System.ComponentModel.ISupportInitialize)(this.tbarZoomFactor)).BeginInit();
            this.panelTrackBar.SuspendLayout();
            this.panelSize.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // saveTimer
            // 
            this.saveTimer.Interval = 10000;
            this.saveTimer.Tick += new System.EventHandler(this.saveTimer_Tick);
            // 
            // lblSizeText
            // 
            resources.ApplyResources(this.lblSizeText, "lblSizeText");
            this.lblSizeText.Name = "lblSizeText";
            // 
            // tbarZoomFactor
            // 
            resources.ApplyResources(this.tbarZoomFactor, "tbarZoomFactor");
            this.tbarZoomFactor.BackColor = System.Drawing.Color.FromArgb(204, 220, 238);
            this.tbarZoomFactor.LargeChange = 1;
            this.tbarZoomFactor.Maximum = 3;
            this.tbarZoomFactor.Name = "tbarZoomFactor";
            this.tbarZoomFactor.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tipSize.SetToolTip(this.tbarZoomFactor, resources.GetString("tbarZoomFactor.ToolTip"));
            this.tbarZoomFactor.Value = 1;
            this.tbarZoomFactor.Scroll += new System.EventHandler(this.tbarZoomFactor_Scroll);
            // 
            // lblSizeBarUsed
            // 
            resources.ApplyResources(this.lblSizeBarUsed, "lblSizeBarUsed");
            this.lblSizeBarUsed.BackColor = System.Drawing.Color.Navy;
            this.lblSizeBarUsed.Name = "lblSizeBarUsed";
            // 
            // lblSizeBarBg
            // 
            resources.ApplyResources(this.lblSizeBarBg, "lblSizeBarBg");
            this.lblSizeBarBg.BackColor = System.Drawing.Color.White;
            this.lblSizeBarBg.Name = "lblSizeBarBg";
            // 
            // dlgColor
            // 
            this.dlgColor.SolidColorOnly = true;
            // 
            // tsbPersonNote
            // 
            this.tsbPersonNote.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbPersonNote, "tsbPersonNote");
            this.tsbPersonNote.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
            this.tsbPersonNote.Name = "tsbPersonNote";
            this.tsbPersonNote.Click += new System.EventHandler(this.PersonResearchHandler);
            // 
            // tsbResearchNote
            // 
            this.tsbResearchNote.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbResearchNote, "tsbResearchNote");
            this.tsbResearchNote.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
            this.tsbResearchNote.Name = "tsbResearchNote";
            this.tsbResearchNote.Click += new System.EventHandler(this.PersonResearchHandler);
            // 
            // lblNoNotes
            // 
            resources.ApplyResources(this.lblNoNotes, "lblNoNotes");
            this.lblNoNotes.ForeColor = System.Drawing.Color.DarkGray;
            this.lblNoNotes.Name = "lblNoNotes";
            this.lblNoNotes.Click += new System.EventHandler(this.lblNoNotes_Click);
            this.lblNoNotes.MouseEnter += new System.EventHandler(this.lblNoNotes_MouseEnter);
            this.lblNoNotes.MouseLeave += new System.EventHandler(this.lblNoNotes_MouseLeave);
            // 
            // panelTrackBar
            // 
            resources.ApplyResources(this.panelTrackBar, "panelTrackBar");
            this.panelTrackBar.BackColor = System.Drawing.Color.FromArgb(158, 178, 201);
            this.panelTrackBar.Controls.Add(this.tbarZoomFactor);
            this.panelTrackBar.Name = "panelTrackBar";
            this.panelTrackBar.Paint += new System.Windows.Forms.PaintEventHandler(this.panelTrackBar_Paint);
            // 
            // panelSize
            // 
            resources.ApplyResources(this.panelSize, "panelSize");
            this.panelSize.BackColor = System.Drawing.SystemColors.Control;
            this.panelSize.Controls.Add(this.lblSizeText);
            this.panelSize.Controls.Add(this.lblSizeBarUsed);
            this.panelSize.Controls.Add(this.lblSizeBarBg);
            this.panelSize.Name = "panelSize";
            // 
            // lblNoNotesTitle
            // 
            resources.ApplyResources(this.lblNoNotesTitle, "lblNoNotesTitle");
            this.lblNoNotesTitle.AutoEllipsis = true;
            this.lblNoNotesTitle.ForeColor = System.Drawing.Color.DarkGray;
            this.lblNoNotesTitle.Name = "lblNoNotesTitle";
            this.lblNoNotesTitle.Click += new System.EventHandler(this.lblNoNotes_Click);
            this.lblNoNotesTitle.MouseEnter += new System.EventHandler(this.lblNoNotes_MouseEnter);
            this.lblNoNotesTitle.MouseLeave += new System.EventHandler(this.lblNoNotes_MouseLeave);
            // 
            // toolStrip1
            // 
            this.toolStrip1.ClickThrough = true;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbPrivate,
            this.tsbBold,
            this.tsbItalic,
            this.tsbUnderline,
            this.tsbBullets,
            this.tsbSymbols,
            this.tsbColor,
            this.tsbSpellCheck,
            this.tsbPrint});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolStrip1.SuppressHighlighting = false;
            this.toolStrip1.TabStop = true;
            // 
            // tsbPrivate
            // 
            this.tsbPrivate.CheckOnClick = true;
            this.tsbPrivate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbPrivate, "tsbPrivate");
            this.tsbPrivate.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
            this.tsbPrivate.Name = "tsbPrivate";
            this.tsbPrivate.Click += new System.EventHandler(this.tsbPrivate_Click);
            // 
            // tsbBold
            // 
            this.tsbBold.CheckOnClick = true;
            this.tsbBold.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbBold, "tsbBold");
            this.tsbBold.Name = "tsbBold";
            this.tsbBold.Click += new System.EventHandler(this.tsbBold_Click);
            // 
            // tsbItalic
            // 
            this.tsbItalic.CheckOnClick = true;
            this.tsbItalic.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbItalic, "tsbItalic");
            this.tsbItalic.Name = "tsbItalic";
            this.tsbItalic.Click += new System.EventHandler(this.tsbItalic_Click);
            // 
            // tsbUnderline
            // 
            this.tsbUnderline.CheckOnClick = true;
            this.tsbUnderline.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbUnderline, "tsbUnderline");
            this.tsbUnderline.Name = "tsbUnderline";
            this.tsbUnderline.Click += new System.EventHandler(this.tsbUnderline_Click);
            // 
            // tsbBullets
            // 
            this.tsbBullets.CheckOnClick = true;
            this.tsbBullets.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbBullets, "tsbBullets");
            this.tsbBullets.Name = "tsbBullets";
            this.tsbBullets.Click += new System.EventHandler(this.tsbBullets_Click);
            // 
            // tsbSymbols
            // 
            this.tsbSymbols.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbSymbols, "tsbSymbols");
            this.tsbSymbols.Name = "tsbSymbols";
            this.tsbSymbols.Click += new System.EventHandler(this.tsbSymbols_Click);
            // 
            // tsbColor
            // 
            this.tsbColor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tsbColor, "tsbColor");
            this.tsbColor.Name = "tsbColor";
            this.tsbColor.Click += new System.EventHandler(this.tsbColor_Click);
            // 
            // tsbSpellCheck
            // 
            this.tsbSpellCheck.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbSpellCheck, "tsbSpellCheck");
            this.tsbSpellCheck.Name = "tsbSpellCheck";
            this.tsbSpellCheck.Click += new System.EventHandler(this.tsbSpellCheck_Click);
            // 
            // tsbPrint
            // 
            this.tsbPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbPrint, "tsbPrint");
            this.tsbPrint.Name = "tsbPrint";
            this.tsbPrint.Click += new System.EventHandler(this.tsbPrint_Click);
            // 
            // rtb
            // 
            this.rtb.AcceptsTab = true;
            this.rtb.AllowContextMenu = true;
            this.rtb.AllowMouseWheelZooming = false;
            this.rtb.AllowPasteDialog = true;
            resources.ApplyResources(this.rtb, "rtb");
            this.rtb.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtb.DetectUrls = false;
            this.rtb.FTMClipboardFormatName = "FTMNote";
            this.rtb.HideSelection = false;
            this.rtb.Name = "rtb";
            this.rtb.PastePlainTextOnly = false;
            this.rtb.MouseClick += new System.Windows.Forms.MouseEventHandler(this.RTB_MouseClick);
            this.rtb.TextChanged += new System.EventHandler(this.RTB_TextChanged);
            this.rtb.Enter += new System.EventHandler(this.rtb_Enter);
            this.rtb.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.RTB_KeyPress);
            this.rtb.KeyUp += new System.Windows.Forms.KeyEventHandler(this.RTB_KeyUp);
            this.rtb.Leave += new System.EventHandler(this.RTB_Leave);
            this.rtb.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.RTB_PreviewKeyDown);
            // 
            // NotesEditor
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.lblNoNotesTitle);
            this.Controls.Add(this.panelSize);
            this.Controls.Add(this.panelTrackBar);
            this.Controls.Add(this.lblNoNotes);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.rtb);
            this.Name = "NotesEditor";
            resources.ApplyResources(this, "$this");
            this.Enter += new System.EventHandler(this.NotesEditor_Enter);
            this.Leave += new System.EventHandler(this.NotesEditor_Leave);
            this.ParentChanged += new System.EventHandler(this.NotesEditor_ParentChanged);
            ((System.ComponentModel.ISupportInitialize)(this.tbarZoomFactor)).EndInit();
            this.panelTrackBar.ResumeLayout(false);
            this.panelSize.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
