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
using Record = Xunit.Record;
using Settings = FTM.Shared.Settings;

namespace FTM.Tests
{
    /// <summary>
    /// Issue 42, items 1 to 3: picking a person in the find-person dialog, OK in the change-fact
    /// dialog, and the record-number rows of the Person page, on a tree file made in the test.
    /// </summary>
    public class PeoplePickFactTests : TreeFileTestBase
    {
        public PeoplePickFactTests() : base("PeoplePickFact") { }

        private WorkItem _root;
        private DeckWorkspace _main;

        /// <summary>
        /// A shell's root work item as the shell leaves it, with the People module loaded from the
        /// catalog's line for FTM.UI.Common.
        /// </summary>
        private void LoadModule(DataManager dm, IPerson selected, params string[] commands)
        {
            CommandManager.Current = new CommandManager();
            Settings.Default.ShowBackupWarningDialog = false;
            _root = ShellRoot(commands);
            _root.Services.Add<IDataService>(dm);
            _root.Services.AddNew<WorkItemActivationService, IWorkItemActivationService>();
            _root.Services.AddNew<NavigationManager, NavigationManager>();
            _main = new DeckWorkspace { Dock = DockStyle.Fill };
            _root.Workspaces.Add(_main, "MainWorkspace");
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

        /// <summary>People_View (the button panel stops it under Mono: its WPF popup), then the person selected.</summary>
        private PeopleView ShowPerson(IPerson person)
        {
            Record.Exception(() => _root.Commands["People_View"].Execute());
            var view = Assert.IsType<PeopleView>(_main.ActiveSmartPart);
            _root.State[SearchCriterion.SELECTED_PERSON] = person;
            _root.EventTopics["PersonSelected"].Fire(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create(person, false)), _root, PublicationScope.Global);
            view.ShowPerson();
            return view;
        }

        private void OnUiThread(Action body) => ModalDialogs.OnUiThread(() => { try { body(); } finally { _root?.Dispose(); } });

        private static System.Collections.Generic.IEnumerable<Control> Flatten(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Flatten(c)));

        private static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

        /// <summary>Runs open, which shows modal forms one after another; each is handed, once up, to the next step.</summary>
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

        // P33 Index of Individuals, as FTMController's IndexOfIndividuals runs the find-person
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

        // P31 change fact data: the fact double-clicked on the Person page opens ChangeFactData;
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
            OnUiThread(() =>
            {
                // The views subscribe on this thread with no WinForms context: Mono's posts to the
                // first thread that made one, so what the worker raises would wait for a thread
                // that has ended.
                WindowsFormsSynchronizationContext.AutoInstall = false;
                System.Threading.SynchronizationContext.SetSynchronizationContext(new QueueContext());
                try
                {
                    LoadModule(dm, ann, "People_View", "EditPerson");
                    _root.Items.Add(progress);
                    ui = System.Threading.Thread.CurrentThread;
                    PeopleView view = ShowPerson(ann);
                    var grid = Flatten(view).OfType<EventGrid>().Single();
                    grid.SelectFactByID(birth.ID);

                    ModalDialogs.Modal(() => typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                            .Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 10, 10, 0) }),
                        dialog =>
                        {
                            var change = Flatten(dialog).OfType<ChangeFactData>().Single();
                            // Change private status ticked as a click ticks it; its first choice is Private.
                            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic)
                                .Invoke(Find<CheckBox>(change, "chkChangePrivateStatus"), new object[] { EventArgs.Empty });
                            Assert.Equal(0, Find<ComboBox>(change, "cmbPrivateStatus").SelectedIndex);
                            Find<Button>(change, "btnOk").PerformClick();
                            Assert.Equal(1, change.RecordsChanged);
                        });
                }
                finally { WindowsFormsSynchronizationContext.AutoInstall = true; }
            });

            Assert.Equal(ui.ManagedThreadId, progress.ClosedOn?.ManagedThreadId);
            Assert.True(((IFactContainer)Open(false).People.Get(ann.ID)).Facts.FindAll(FactTypeID.Birth).Single().IsPrivate);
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

        // P31 the Person page: with automatic record numbers on, the person's generated record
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
