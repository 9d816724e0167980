using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using FTM.Data;
using FTM.People;
using FTM.Shared;
using FTM.Shared.Commands;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Configuration;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Commands;
using Microsoft.Practices.SmartClient.Library.Workspaces;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using Xunit;
using static FTM.Tests.ModalDialogs;
using Record = Xunit.Record;
using Settings = FTM.Shared.Settings;

namespace FTM.Tests
{
    /// <summary>
    /// The People jobs, through the People module as the module catalog loads it
    /// (FTM.UI.Common.dll), on a tree file made in the test and read again from the file.
    /// </summary>
    public class PeopleJobsTests : TreeFileTestBase
    {
        public PeopleJobsTests() : base("PeopleJobs") { }

        private WorkItem _root;
        private DeckWorkspace _main;

        /// <summary>
        /// A shell's root work item as the shell leaves it (the tree, the selected person, the
        /// main and modal workspaces, the recent people, the navigation history, the command
        /// manager),
        /// with the module loaded from the catalog's line for FTM.UI.Common.
        /// </summary>
        private void LoadModule(DataManager dm, IPerson selected, params string[] myCommands)
        {
            CommandManager.Current = new CommandManager();
            Settings.Default.ShowBackupWarningDialog = false;
            _root = ShellRoot(myCommands);
            _root.Services.Add<IDataService>(dm);
            _root.Services.AddNew<WorkItemActivationService, IWorkItemActivationService>();
            _root.Services.AddNew<NavigationManager, NavigationManager>();
            _main = new DeckWorkspace { Dock = DockStyle.Fill };
            _root.Workspaces.Add(_main, "MainWorkspace");
            // The main form, shown, holding the main workspace (lists keep their selection only
            // once made).
            var shell = new Form();
            shell.Controls.Add(_main);
            shell.Show();
            _root.Workspaces.Add(new WindowWorkspace(), "ModalWindows");
            _root.State[SearchCriterion.SELECTED_PERSON] = selected;
            _root.State["PersonMru"] = new System.Collections.Generic.List<IPerson>();
            string catalog = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProfileCatalog.xml"));
            string file = XDocument.Parse(catalog).Descendants("ModuleInfo").Select(e => (string)e.Attribute("AssemblyFile"))
                .Single(f => f == "FTM.UI.Common.dll");
            new ModuleLoaderService().Load(_root, new ModuleInfo(file));
        }

        private static IPerson Add(DataManager dm, string name, Sex sex, int? born = null)
        {
            var person = dm.People.Create(new PersonData { Name = new PersonName(name), Sex = sex });
            if (born != null)
                ((IFactContainer)person).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null, new DateAuthority().ParseDate(born.ToString()), null));
            return person;
        }

        /// <summary>
        /// People_View (the button panel stops it under Mono: its WPF popup), then the person
        /// selected as the shell's FTMController selects one (root state and PersonSelected).
        /// </summary>
        private PeopleView ShowPerson(IPerson person)
        {
            Record.Exception(() => _root.Commands["People_View"].Execute());
            var view = Assert.IsType<PeopleView>(_main.ActiveSmartPart);
            Select(person);
            view.ShowPerson();
            return view;
        }

        private void Select(IPerson person)
        {
            _root.State[SearchCriterion.SELECTED_PERSON] = person;
            _root.EventTopics["PersonSelected"].Fire(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create(person, false)), _root, PublicationScope.Global);
        }

        /// <summary>
        /// Runs body on a UI thread of its own; the shell's work items (and with them the Person
        /// page's notes editor, which saves on a timer) end with it.
        /// </summary>
        private void OnUiThread(Action body) => ModalDialogs.OnUiThread(() => { try { body(); } finally { _root?.Dispose(); } });

        private WorkItem People => _root.WorkItems.FindByType<ControlledWorkItem<PeopleModuleController>>().Single();

        private static System.Collections.Generic.IEnumerable<Control> Flatten(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Flatten(c)));

        private static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

        private static bool IsMessageBox(Form form) => form.GetType().Name.Contains("MessageBox");

        /// <summary>
        /// Runs open, which shows modal forms one after another; each is handed, once up, to the
        /// next step.
        /// </summary>
        private static void Answering(Action open, params Action<Form>[] steps)
        {
            int next = 0;
            Form handled = null;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
                if (form == null || form == handled || next >= steps.Length)
                    return;
                handled = form;
                steps[next++](form);
            };
            timer.Start();
            open();
            timer.Dispose();
            Assert.Equal(steps.Length, next);
        }

        // Notes: the Person page's notes editor shows the selected person's notes; a note
        // written there is kept as hers in the tree file.
        [Fact]
        public void NoteWrittenOnThePersonPageIsKeptAsThePersonsNote()
        {
            var dm = Open(true);
            IPerson ann = Add(dm, "Ann /Lee/", Sex.Female), tom = Add(dm, "Tom /Lee/", Sex.Male);
            OnUiThread(() =>
            {
                LoadModule(dm, tom, "People_View", "EditPerson");
                PeopleView view = ShowPerson(ann);
                var editor = Flatten(view).OfType<NotesEditor>().Single();
                Find<RichTextBox>(editor, "rtb").Text = "Born in the mill house";
                Assert.True(editor.Save());
            });

            dm = Open(false);
            var note = ((INoteContainer)dm.People.Get(ann.ID)).Notes.GetAll().Single();
            Assert.Contains("Born in the mill house", note.Text);
            Assert.Empty(((INoteContainer)dm.People.Get(tom.ID)).Notes.GetAll());
        }

        // Web links: the Person page's Web Links tab (WebLinksTabView) adds a link to the
        // person shown; the tab lists it and the tree file keeps it.
        [Fact]
        public void WebLinkAddedOnThePersonPageIsListedAndKept()
        {
            var dm = Open(true);
            IPerson ann = Add(dm, "Ann /Lee/", Sex.Female);
            OnUiThread(() =>
            {
                LoadModule(dm, ann, "People_View", "EditPerson");
                PeopleView view = ShowPerson(ann);
                var links = Flatten(view).OfType<WebLinksTabView>().Single();
                var presenter = People.Items.FindByType<WebLinksTabViewPresenter>().Single();
                Modal(presenter.CreateWebLink, form =>
                {
                    Find<TextBox>(form, "txtLinkName").Text = "Parish register";
                    Find<TextBox>(form, "txtWebbAddress").Text = "http://example.org/register";
                    ((Button)form.AcceptButton).PerformClick();
                });
                Assert.Equal("Parish register", Find<ListView>(links, "lstLinks").Items.Cast<ListViewItem>().Single().Text);
            });

            var link = ((IWebLinkContainer)Open(false).People.Get(ann.ID)).WebLinks.GetAll().Single();
            Assert.Equal("http://example.org/register", link.URL);
        }

        // Edit › Merge individuals: the Find Individual dialog (FindPersonDialog) picks the
        // other Tom (the home person, through its Home button); once the user agrees he is merged
        // into the Tom selected, and the tree file holds one Tom with both occupations.
        [Fact]
        public void MergeIndividualsMergesThePersonPickedInTheFindIndividualDialog()
        {
            var dm = Open(true);
            IPerson tom = Add(dm, "Tom /Lee/", Sex.Male), other = Add(dm, "Tom /Lee/", Sex.Male);
            ((IFactContainer)other).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Occupation), new Text("miller"), null, null));
            dm.HomePerson = other.ID;
            dm.CurrentPerson = tom.ID;
            string title = null;
            OnUiThread(() =>
            {
                LoadModule(dm, tom, "People_View", "MergeIndividuals");
                Answering(() => _root.Commands["MergeIndividuals"].Execute(),
                    find =>
                    {
                        title = find.Text;
                        ((ToolStrip)Find<ToolStrip>(find, "toolStrip")).Items["tsbHome"].PerformClick();
                        Find<Button>(find, "btnOK").PerformClick();
                    },
                    box =>
                    {
                        Assert.True(IsMessageBox(box));
                        box.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == "Yes").PerformClick();
                    });
            });

            Assert.Equal(GlobalStrings.CommandStringMergePeople, title);
            dm = Open(false);
            Assert.Null(dm.People.Get(other.ID));
            Assert.Equal("miller", ((IFactContainer)dm.People.Get(tom.ID)).Facts.FindAll(FactTypeID.Occupation).Single().Text);
        }

        /// <summary>Stands where the shell's FTMController subscribes to the duplicate check.</summary>
        public class DuplicateCheck
        {
            public IPerson Person;
            public bool DuringCommand;

            [EventSubscription("CheckForDuplicatePerson")]
            public void OnCheck(object sender, EventArgs<IPerson> e)
            {
                Person = e.Data;
                DuringCommand = CommandManager.Executing;
            }
        }

        // Duplicate check on add: a father added through the button panel is handed to the
        // duplicate check (CheckForDuplicatePerson, which FTMController answers) once his undo
        // step is closed (the check does nothing while a command records); he is in the tree file
        // as Sam's father.
        [Fact]
        public void PersonAddedIsHandedToTheDuplicateCheckAfterHisUndoStep()
        {
            var dm = Open(true);
            IPerson sam = Add(dm, "Sam /Lee/", Sex.Male);
            var check = new DuplicateCheck();
            OnUiThread(() =>
            {
                LoadModule(dm, sam, "People_View", "AddFather");
                _root.Items.Add(check);
                Record.Exception(() => _root.Commands["People_View"].Execute());
                var presenter = People.Items.AddNew<PeopleButtonPanelPresenter>();
                Modal(() => presenter.ShowAddPersonDialog("F"), form =>
                {
                    var addPerson = Assert.IsType<AddPersonDialog>(form);
                    addPerson.textBoxName.Focus();
                    addPerson.textBoxName.Text = "John Lee";
                    ((Button)addPerson.AcceptButton).Focus();
                    ((Button)addPerson.AcceptButton).PerformClick();
                });
            });

            Assert.NotNull(check.Person);
            Assert.False(check.DuringCommand);
            Assert.Equal((int)Open(false).People.Get(sam.ID).Father.ID, (int)check.Person.ID);
        }

        // Add an unrelated person: AddUnrelatedPerson (the button panel's last add) opens the
        // add-person dialog without the select-person button; the person entered is in the tree
        // file, related to nobody, and the People views show her.
        [Fact]
        public void AddUnrelatedPersonAddsAPersonRelatedToNobody()
        {
            var dm = Open(true);
            IPerson sam = Add(dm, "Sam /Lee/", Sex.Male);
            bool selectPersonShown = true;
            PeopleView view = null;
            OnUiThread(() =>
            {
                LoadModule(dm, sam, "People_View", "AddUnrelatedPerson");
                Record.Exception(() => _root.Commands["People_View"].Execute());
                view = (PeopleView)_main.ActiveSmartPart;
                Modal(() => _root.Commands["AddUnrelatedPerson"].Execute(), form =>
                {
                    var addPerson = Assert.IsType<AddPersonDialog>(form);
                    selectPersonShown = Find<Button>(addPerson, "buttonSelectPerson").Visible;
                    addPerson.textBoxName.Focus();
                    addPerson.textBoxName.Text = "Eve Ray";
                    ((Button)addPerson.AcceptButton).Focus();
                    ((Button)addPerson.AcceptButton).PerformClick();
                });
            });

            Assert.False(selectPersonShown);
            dm = Open(false);
            IPerson eve = dm.People.GetAll().Single(p => p.Name.GivenName == "Eve");
            Assert.Equal("Ray", eve.Name.FamilyName);
            Assert.Empty(eve.GetRelationships(false));
            Assert.Null(eve.GetPreferredParents());
            Assert.Empty(dm.People.Get(sam.ID).GetRelationships(false));
            Assert.Equal((int)eve.ID, (int)view.Person.ID);
        }

        // Merge duplicate facts: MergeDuplicateFacts run with Ann's occupation opens
        // MergeDuplicateFactsDialog on her occupations; Merge leaves one in the tree file.
        [Fact]
        public void MergeDuplicateFactsMergesThePersonsFactsOfOneType()
        {
            var dm = Open(true);
            IPerson ann = Add(dm, "Ann /Lee/", Sex.Female);
            var occupation = FactTypeData.GetDefault(FactTypeID.Occupation);
            IFact farmer = ((IFactContainer)ann).Facts.Create(new FactData(occupation, new Text("farmer"), new DateAuthority().ParseDate("1850"), null));
            ((IFactContainer)ann).Facts.Create(new FactData(occupation, new Text("farmer"), null, null));
            OnUiThread(() =>
            {
                LoadModule(dm, ann, "People_View", "MergeDuplicateFacts");
                Modal(() => ((MyCommand)_root.Commands["MergeDuplicateFacts"]).Execute(new EventArgs<IFact>(farmer)), dialog =>
                {
                    Assert.IsType<MergeDuplicateFactsDialog>(dialog);
                    Assert.Equal(2, Find<CheckedListBox>(dialog, "listFacts").CheckedItems.Count);
                    Find<Button>(dialog, "buttonMerge").PerformClick();
                });
            });

            var left = ((IFactContainer)Open(false).People.Get(ann.ID)).Facts.FindAll(FactTypeID.Occupation).Single();
            Assert.Equal("farmer", left.Text);
            Assert.Equal(1850, left.Date.Year);
        }

        // Sort relationships, as FTMController's SortRelationships handler runs the dialog:
        // Tom's second wife moved up is his first in the tree file.
        [Fact]
        public void SortRelationshipsPutsTheSpouseMovedUpFirst()
        {
            var dm = Open(true);
            IPerson tom = Add(dm, "Tom /Lee/", Sex.Male), ann = Add(dm, "Ann /Ray/", Sex.Female), eve = Add(dm, "Eve /Hall/", Sex.Female);
            dm.Relationships.Create(new RelationshipData { Primary = tom, Secondary = ann });
            dm.Relationships.Create(new RelationshipData { Primary = tom, Secondary = eve });
            OnUiThread(() =>
            {
                using (var dialog = new SortRelationshipDialog())
                {
                    dialog.SelectedPerson = dm.People.Get(tom.ID);
                    Modal(() => Assert.Equal(DialogResult.OK, dialog.ShowDialog()), form =>
                    {
                        var list = Find<ListView>(form, "lstPeople");
                        Assert.Contains("Eve", list.Items[1].Text);
                        list.Items[1].Selected = true;
                        Find<Button>(form, "buttonSpouseOrderMoveUp").PerformClick();
                        Find<Button>(form, "btnOk").PerformClick();
                    });
                }
            });

            var spouses = Open(false).People.Get(tom.ID).GetRelationships(true).Select(r => r.Secondary.Name.GivenName).ToArray();
            Assert.Equal(new[] { "Eve", "Ann" }, spouses);
        }

        // Back/Forward: the People module hands the navigation history each person shown;
        // Back shows the person shown before, Forward the one after.
        [Fact]
        public void BackShowsThePersonShownBefore()
        {
            var dm = Open(true);
            IPerson ann = Add(dm, "Ann /Lee/", Sex.Female), tom = Add(dm, "Tom /Lee/", Sex.Male);
            OnUiThread(() =>
            {
                LoadModule(dm, ann, "People_View", "EditPerson");
                PeopleView view = ShowPerson(ann);
                Select(tom);
                var history = _root.Services.Get<NavigationManager>();
                Assert.True(history.CanUndo);

                history.Undo();
                Assert.Equal(ann.ID, view.Person.ID);
                Assert.Same(view, _main.ActiveSmartPart);

                history.Redo();
                Assert.Equal(tom.ID, view.Person.ID);
                Assert.False(history.CanRedo);
            });
        }

        // Index of Individuals, as FTMController's IndexOfIndividuals runs the find-person
        // dialog (FindPersonDialogController under the active work item): Ann's row clicked and OK
        // hands back Ann.
        [Fact]
        public void RowClickedInTheIndexOfIndividualsPicksThatPerson()
        {
            var dm = Open(true);
            IPerson tom = Add(dm, "Tom /Lee/", Sex.Male), ann = Add(dm, "Ann /Lee/", Sex.Female), eve = Add(dm, "Eve /Ray/", Sex.Female);
            IPerson picked = null;
            OnUiThread(() =>
            {
                LoadModule(dm, tom);
                // The shell's root is active while the program runs.
                _root.Activate();
                var wi = ((WorkItemActivationService)_root.Services.Get<IWorkItemActivationService>(true)).ActiveWorkItem
                    .WorkItems.AddNew<ControlledWorkItem<FindPersonDialogController>>();
                wi.Controller.Person = tom;
                // The dialog's sort posts its list back to the UI thread's context; Mono's
                // WinForms context posts to the first thread that made one, so the test's own.
                var context = new QueueContext();
                WindowsFormsSynchronizationContext.AutoInstall = false;
                System.Threading.SynchronizationContext.SetSynchronizationContext(context);
                try
                {
                    Answering(wi.Run, dialog =>
                    {
                        Assert.IsType<FindPersonDialog>(dialog);
                        var list = Find<ListView>(dialog, "lstPeople");
                        for (var until = DateTime.Now.AddSeconds(20); list.VirtualListSize < 3 && DateTime.Now < until; )
                        {
                            context.Run();
                            System.Threading.Thread.Sleep(20);
                        }
                        int row = Enumerable.Range(0, list.VirtualListSize).Single(i => list.Items[i].Text.Contains("Ann"));
                        list.Items[row].Selected = true;
                        Find<Button>(dialog, "btnOK").PerformClick();
                    });
                }
                finally { WindowsFormsSynchronizationContext.AutoInstall = true; }
                picked = wi.Controller.Person;
            });

            Assert.Equal(ann.ID, picked.ID);
        }

        // Change fact data: the fact double-clicked on the Person page opens ChangeFactData;
        // Change private status and OK run the change on a worker behind the progress dialog,
        // which is closed on its own (UI) thread; the fact is private in the tree file.
        [Fact]
        public void OkInTheChangeFactDialogMakesTheFactPrivate()
        {
            var dm = Open(true);
            IPerson ann = Add(dm, "Ann /Lee/", Sex.Female, 1850);
            IFact birth = ((IFactContainer)ann).Facts.FindAll(FactTypeID.Birth).Single();
            var progress = new ProgressWatch();
            System.Threading.Thread ui = null;
            ChangeInTheFactDialog(dm, ann, birth, () =>
            {
                _root.Items.Add(progress);
                ui = System.Threading.Thread.CurrentThread;
            }, change =>
            {
                // Change private status ticked as a click ticks it; its first choice is Private.
                typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(Find<CheckBox>(change, "chkChangePrivateStatus"), new object[] { EventArgs.Empty });
                Assert.Equal(0, Find<ComboBox>(change, "cmbPrivateStatus").SelectedIndex);
            });

            Assert.Equal(ui.ManagedThreadId, progress.ClosedOn?.ManagedThreadId);
            Assert.True(((IFactContainer)Open(false).People.Get(ann.ID)).Facts.FindAll(FactTypeID.Birth).Single().IsPrivate);
        }

        // Change fact data's three moves, each chosen in the dialog on a birth of the reopened tree:
        // place to description, description to place, and the two swapped, each in the tree file.
        [Fact]
        public void ChangeFactDataMovesPlaceAndDescription()
        {
            var dm = Open(true);
            Func<IPerson, IFact> birth = p => ((IFactContainer)p).Facts.FindAll(FactTypeID.Birth).Single();
            var york = dm.Places.Create(new PlaceName("York, Yorkshire, England"));
            IPerson ada = Add(dm, "Ada /Lee/", Sex.Female, 1850), kit = Add(dm, "Kit /Lee/", Sex.Male, 1875), ned = Add(dm, "Ned /Lee/", Sex.Male, 1877);
            birth(ada).Place = york;
            birth(kit).Text = "York, Yorkshire, England";
            birth(ned).Place = york;
            birth(ned).Text = "Leeds, Yorkshire, England";
            dm = Open(false);
            foreach (var move in new[] { Tuple.Create(ada, 0), Tuple.Create(kit, 1), Tuple.Create(ned, 2) })
            {
                var person = dm.People.Get(move.Item1.ID);
                ChangeInTheFactDialog(dm, person, birth(person), null, change =>
                {
                    typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(Find<CheckBox>(change, "chkMoveData"), new object[] { EventArgs.Empty });
                    Find<ComboBox>(change, "cmbMoveData").SelectedIndex = move.Item2;
                });
            }

            dm = Open(false);
            Func<IPerson, string> shown = p => birth(dm.People.Get(p.ID)).Text + "|" + birth(dm.People.Get(p.ID)).Place?.Name.ToString();
            Assert.Equal("York, Yorkshire, England|", shown(ada));
            Assert.Equal("|York, Yorkshire, England", shown(kit));
            Assert.Equal("York, Yorkshire, England|Leeds, Yorkshire, England", shown(ned));
        }

        /// <summary>
        /// The fact double-clicked on the Person page opens ChangeFactData; the choices made, OK
        /// runs the change on a worker behind the progress dialog and changes that one fact.
        /// </summary>
        private void ChangeInTheFactDialog(DataManager dm, IPerson person, IFact fact, Action setUp, Action<ChangeFactData> choose)
        {
            OnUiThread(() =>
            {
                // The views subscribe on this thread with no WinForms context: Mono's posts to the
                // first thread that made one, so what the worker raises would wait for a thread
                // that has ended.
                WindowsFormsSynchronizationContext.AutoInstall = false;
                System.Threading.SynchronizationContext.SetSynchronizationContext(new QueueContext());
                try
                {
                    LoadModule(dm, person, "People_View", "EditPerson");
                    setUp?.Invoke();
                    PeopleView view = ShowPerson(person);
                    var grid = Flatten(view).OfType<EventGrid>().Single();
                    grid.SelectFactByID(fact.ID);

                    ModalDialogs.Modal(() => typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                            .Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 10, 10, 0) }),
                        dialog =>
                        {
                            var change = Flatten(dialog).OfType<ChangeFactData>().Single();
                            choose(change);
                            Find<Button>(change, "btnOk").PerformClick();
                            Assert.Equal(1, change.RecordsChanged);
                        });
                }
                finally { WindowsFormsSynchronizationContext.AutoInstall = true; }
            });
        }

        /// <summary>
        /// Told, on the worker's thread, of the refresh the change raises while the progress dialog
        /// is up; notes the thread that closes that dialog.
        /// </summary>
        public class ProgressWatch
        {
            public System.Threading.Thread ClosedOn;

            [EventSubscription("GlobalRefresh")]
            public void OnRefresh(object sender, EventArgs e)
            {
                foreach (ProgressDialog dialog in Application.OpenForms.OfType<ProgressDialog>().ToList())
                    dialog.FormClosing += (s, a) => ClosedOn = System.Threading.Thread.CurrentThread;
            }
        }

        // The Person page: with automatic record numbers on, the person's generated record
        // number row is headed by the tree's person record-number fact type.
        [Fact]
        public void PersonPageHeadsTheRecordNumberRowWithItsFactType()
        {
            var dm = Open(true);
            IPerson ann = Add(dm, "Ann /Lee/", Sex.Female);
            bool auto = Settings.Default.AutoRINPersonEnabled;
            Settings.Default.AutoRINPersonEnabled = true;
            string[] rows = null;
            try
            {
                OnUiThread(() =>
                {
                    LoadModule(dm, ann, "People_View", "EditPerson");
                    PeopleView view = ShowPerson(ann);
                    var list = Find<ListView>(Flatten(view).OfType<EventGrid>().Single(), "listEventGrid");
                    rows = list.Items.Cast<ListViewItem>().Where(i => i.Tag is IPerson).Select(i => i.Text).ToArray();
                });
            }
            finally
            {
                Settings.Default.AutoRINPersonEnabled = auto;
            }

            Assert.Equal(new[] { dm.FactTypes.Get(FactTypeID.PersonRIN).ToString() }, rows);
        }
    }
}
