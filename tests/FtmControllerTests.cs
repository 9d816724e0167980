using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FTM.Data;
using FTM.Data.Commands;
using FTM.Shared.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Configuration;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Commands;
using FTM.People;
using static FTM.Tests.ModalDialogs;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// FTMController's jobs: the orphan data a person delete offers to clean up.
    /// </summary>
    public class FtmControllerTests : TreeFileTestBase
    {
        public FtmControllerTests() : base("FtmController") { }

        private static IPerson AddPerson(DataManager dm, string name, Sex sex)
        {
            return dm.People.Create(new PersonData { Name = new PersonName(name), Sex = sex });
        }

        private void Cite(IPerson person, ICitation citation)
        {
            var birth = ((IFactContainer)person).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null, null, null));
            Assert.True(_db.DbFactManager.Get((int)birth.ID).AddSource(_db.DbCitationManager.Get((int)citation.ID)));
        }

        // The delete dialog's counts: Ann alone cites one citation of the register, Tom another; the
        // register goes only when both are deleted. Ann's research task is hers to remove with her.
        [Fact]
        public void OrphanedReferencesAreWhatOnlyTheDeletedPeopleUse()
        {
            var dm = Open(true);
            var ann = AddPerson(dm, "Ann /Ray/", Sex.Female);
            var tom = AddPerson(dm, "Tom /Ray/", Sex.Male);
            var register = dm.MasterSources.Create(new MasterSourceData { Title = "Parish register" });
            Cite(ann, dm.Citations.Create(new CitationData { MasterSourceID = register.ID, Location = "p. 4" }));
            Cite(tom, dm.Citations.Create(new CitationData { MasterSourceID = register.ID, Location = "p. 9" }));
            var task = ((ITaskContainer)ann).Tasks.Create(new TaskData { Text = "Find census" });

            Assert.Equal((1L, 0L, 0L), _db.DbPersonManager.GetOrphanedReferencesData(new long[] { (int)ann.ID }));
            Assert.Equal((2L, 1L, 0L), _db.DbPersonManager.GetOrphanedReferencesData(new long[] { (int)ann.ID, (int)tom.ID }));
            Assert.Equal(new[] { (int)task.ID }, _db.DbPersonManager.GetPersonRelatedIds(new long[] { (int)ann.ID }).tasks.ToArray());
        }

        // The merge-duplicate-facts view over its presenter: of Ann's three occupations the two ticked
        // merge into one with the proposed values (the dated "farmer" and the longer text); the unticked stays.
        [Fact]
        public void TickedDuplicateFactsMergeIntoOneThroughTheView()
        {
            var dm = Open(true);
            var ann = (IFactContainer)AddPerson(dm, "Ann /Lee/", Sex.Female);
            var occupation = FactTypeData.GetDefault(FactTypeID.Occupation);
            ann.Facts.Create(new FactData(occupation, new Text("farmer"), new DateAuthority().ParseDate("1850"), null));
            ann.Facts.Create(new FactData(occupation, new Text("farmer and miller"), null, null));
            ann.Facts.Create(new FactData(occupation, new Text("teacher"), new DateAuthority().ParseDate("1880"), null));
            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            using (var dialog = root.Items.AddNew<MergeDuplicateFactsDialog>())
            {
                dialog.SetFacts(ann, ann.Facts.FindAll(FactTypeID.Occupation).First().Type);
                dialog.Show();
                var list = (CheckedListBox)dialog.Controls.Find("listFacts", true).Single();
                list.SetItemChecked(list.Items.Cast<object>().ToList().FindIndex(i => i.ToString().Contains("teacher")), false);
                Application.DoEvents();
                ((Button)dialog.Controls.Find("buttonMerge", true).Single()).PerformClick();
            }

            var left = ann.Facts.FindAll(FactTypeID.Occupation).OrderBy(f => f.Text).ToList();
            Assert.Equal(new[] { "farmer and miller", "teacher" }, left.Select(f => f.Text).ToArray());
            Assert.Equal(1850, left[0].Date.Year);
        }

        // Edit › Manage fact types, as FTMController's EditManageFacts runs it (MasterFactsViewController in
        // a work item of its own): the modal window lists the tree's fact types, a custom shared one among them.
        [Fact]
        public void ManageFactTypesListsTheTreesCustomFactType()
        {
            var dm = Open(true);
            dm.FactTypes.Create(FactTypeInfo.SharedFact | FactTypeInfo.HasText | FactTypeInfo.Custom, "Handfasting");
            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            root.Workspaces.Add(new Microsoft.Practices.SmartClient.Library.Workspaces.WindowWorkspace(), "ModalWindows");
            string[] listed = null;
            OnUiThread(() =>
            {
                var workItem = root.WorkItems.AddNew<ControlledWorkItem<MasterFactsViewController>>();
                Modal(workItem.Run, form =>
                {
                    var list = (ListView)form.Controls.Find("lstFacts", true).Single();
                    listed = list.Items.Cast<ListViewItem>().Select(i => i.Text + "|" + i.SubItems[1].Text).ToArray();
                });
            });
            Assert.Contains("Handfasting|" + FTM.Shared.GlobalStrings.FactTypeShared, listed);
            Assert.True(listed.Length > 1);
        }

        // Edit › Edit person as a report's double-click runs it (MessagePumper: EditPerson, a MyCommand
        // carrying the person), with the People module loaded from the catalog's line: the People workspace's
        // Person page lists that person's facts. (The first People command stops at the button panel's WPF
        // popup under Mono, so People_View runs first.)
        [Fact]
        public void EditPersonShowsTheFactsOfThePersonTheCommandCarries()
        {
            var dm = Open(true);
            IPerson ann = AddPerson(dm, "Ann /Lee/", Sex.Female), tom = AddPerson(dm, "Tom /Lee/", Sex.Male);
            IFact birth = ((IFactContainer)tom).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null, null, null));
            var root = ShellRoot("People_View", "EditPerson");
            root.Services.Add<IDataService>(dm);
            root.Services.AddNew<WorkItemActivationService, IWorkItemActivationService>();
            var main = new DeckWorkspace();
            root.Workspaces.Add(main, "MainWorkspace");
            root.State[FTM.Shared.SearchCriterion.SELECTED_PERSON] = ann;
            new ModuleLoaderService().Load(root, new ModuleInfo("FTM.UI.Common.dll"));
            Xunit.Record.Exception(() => root.Commands["People_View"].Execute());

            ((MyCommand)root.Commands["EditPerson"]).Execute(new FTM.Shared.EventArgs<IPerson>(tom));

            var view = Assert.IsType<PeopleView>(main.ActiveSmartPart);
            Assert.Equal(tom.ID, view.Person.ID);
            var tabs = view.Controls.OfType<TabControl>().Single();
            Assert.Equal(1, tabs.SelectedIndex);
            var facts = (ListView)tabs.SelectedTab.Controls.OfType<EventGrid>().Single().Controls.Find("listEventGrid", true).Single();
            Assert.Contains(facts.Items.Cast<ListViewItem>(), i => i.Tag is IFact fact && fact.ID.Equals(birth.ID));
            // The Person page's notes editor saves on a timer: it goes with the work items.
            root.Dispose();
        }
        private static Date On(int year)
        {
            return Date.CreateInstance(SDNDate.Encode(year, null, null));
        }

        private static IPerson AddPerson(DataManager dm, string name, Sex sex, int born)
        {
            var person = AddPerson(dm, name, sex);
            ((IFactContainer)person).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null, On(born), null));
            return person;
        }

        // The People module as the catalog loads it, on a tree whose changes are recorded for undo as the
        // program records them (the file's transaction commands).
        private WorkItem PeopleModule(DataManager dm)
        {
            CommandManager.Current = new CommandManager();
            _db.TransactionCommandCreator = CommandTransaction.FactoryMethod;
            FTM.Shared.FtmTransactionScope.SetTransactionInitiationAction((boundary, checkKeys, table) => _db.BeginTransaction(boundary, checkKeys, table));
            var root = ShellRoot("FindExactDuplicatePeople");
            root.Services.Add<IDataService>(dm);
            root.Services.AddNew<WorkItemActivationService, IWorkItemActivationService>();
            root.Workspaces.Add(new DeckWorkspace(), "MainWorkspace");
            new ModuleLoaderService().Load(root, new ModuleInfo("FTM.UI.Common.dll"));
            return root;
        }

        // A person added who is the same as one in the tree, and the user chose to merge
        // (CheckDuplicatePerson raises MergeTwoPeople): the new Tom's occupation and his son pass to the Tom
        // already there, who keeps his wife; the new Tom is gone. Undo brings back both Toms in one step.
        [Fact]
        public void DuplicateChosenOnAddIsMergedIntoThePersonAlreadyThere()
        {
            var dm = Open(true);
            var tom = AddPerson(dm, "Tom /Lee/", Sex.Male, 1850);
            var ann = AddPerson(dm, "Ann /Ray/", Sex.Female);
            dm.Relationships.Create(new RelationshipData { Primary = tom, Secondary = ann });
            var root = PeopleModule(dm);
            var newTom = AddPerson(dm, "Tom /Lee/", Sex.Male, 1850);
            ((IFactContainer)newTom).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Occupation), new Text("miller"), null, null));
            var ben = AddPerson(dm, "Ben /Lee/", Sex.Male);
            dm.Relationships.Create(new RelationshipData { Primary = newTom }).AddChild(ben);
            int tomId = tom.ID, newTomId = newTom.ID, benId = ben.ID;

            root.EventTopics["MergeTwoPeople"].Fire(this, new FTM.Shared.EventArgs<Tuple<IPerson, IPerson>>(Tuple.Create(newTom, tom)), root, PublicationScope.Global);

            var reread = new DataManager(_db);
            Assert.Null(reread.People.Get(newTomId));
            Assert.Equal(new[] { "miller" }, ((IFactContainer)reread.People.Get(tomId)).Facts.FindAll(FactTypeID.Occupation).Select(f => f.Text).ToArray());
            Assert.Equal(tomId, (int)reread.People.Get(benId).Father.ID);
            Assert.Equal((int)ann.ID, (int)reread.People.Get(tomId).Spouse.ID);

            CommandManager.Current.Undo();
            reread = new DataManager(_db);
            Assert.NotNull(reread.People.Get(newTomId));
            Assert.Equal(newTomId, (int)reread.People.Get(benId).Father.ID);
        }

        // Edit › Find exact duplicate people offers the two Ann Rays born in 1900 (not the one born in
        // 1901); Yes merges the later added into the earlier.
        [Fact]
        public void FindExactDuplicatePeopleMergesThePairTheUserAccepts()
        {
            var dm = Open(true);
            var ann = AddPerson(dm, "Ann /Ray/", Sex.Female, 1900);
            var twin = AddPerson(dm, "Ann /Ray/", Sex.Female, 1900);
            var other = AddPerson(dm, "Ann /Ray/", Sex.Female, 1901);
            var root = PeopleModule(dm);
            string asked = null;

            OnUiThread(() => Modal(() => root.Commands["FindExactDuplicatePeople"].Execute(), box =>
            {
                asked = string.Join("|", box.Controls.Cast<Control>().Select(c => c.Text));
                box.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == "Yes").PerformClick();
            }));

            Assert.NotNull(asked);
            var reread = new DataManager(_db);
            Assert.NotNull(reread.People.Get(ann.ID));
            Assert.Null(reread.People.Get(twin.ID));
            Assert.NotNull(reread.People.Get(other.ID));
        }
        // Edit › Relationship nature (FTMController opens its window over this view model): the two couples
        // of unknown nature become partners, one undo step; undo gives them back their nature.
        [Fact]
        public void CouplesOfOneNatureAllTakeTheNatureChosen()
        {
            var dm = Open(true);
            var root = PeopleModule(dm);
            IRelationship Couple(string husband, string wife, RelationshipNature nature)
            {
                var couple = dm.Relationships.Create(new RelationshipData { Primary = AddPerson(dm, husband, Sex.Male), Secondary = AddPerson(dm, wife, Sex.Female) });
                couple.Nature = nature;
                return couple;
            }
            Couple("Tom /Lee/", "Ann /Ray/", RelationshipNature.Unknown);
            Couple("Ben /Lee/", "Eve /Fox/", RelationshipNature.Unknown);
            Couple("Sam /Lee/", "Amy /Fox/", RelationshipNature.Spouse);
            CommandManager.Current = new CommandManager();
            int changedEvents = 0;

            using (var viewModel = new RelationshipEditNatureViewModel(dm) { From = RelationshipNature.Unknown, To = RelationshipNature.Partner })
            {
                viewModel.RelationsChanged += () => changedEvents++;
                Assert.Equal(2, viewModel.Change());
                Assert.Equal(new[] { "[Spouse, 1]", "[Partner, 2]" }, viewModel.Counts.Select(c => c.ToString()).ToArray());
                Assert.Equal(1, changedEvents);

                CommandManager.Current.Undo();
                Assert.Equal(new[] { "[Spouse, 1]", "[Unknown, 2]" }, new RelationshipEditNatureViewModel(new DataManager(_db)).Counts.Select(c => c.ToString()).ToArray());
            }
        }
        // Opening a tree file of an older format hands it to the conversion program's converters
        // (ConvertManager → DbProviderFactory.GetConverter → convert.exe): a route it knows gives a converter;
        // an older format it has no converters for gives none, so the file is not opened. The current format is
        // the one the tree file's data manager writes.
        [Fact]
        public void OlderFileFormatsConvertOnlyWhereTheConversionProgramKnowsARoute()
        {
            Open(true);
            var current = new FTM.Data.DB.SQLite.SQLiteProviderFactory().FileDescriptor;
            Assert.Equal(current, new FTM.Data.DB.SQLite.SQLiteProviderFactory().GetFileDescriptor(_file));

            var converter = FTM.Data.NextDB.DbProviderFactory.GetConverter(new FTM.Data.NextDB.FileDescriptor(20190522, 0), new FTM.Data.NextDB.FileDescriptor(20190614, 0));
            Assert.Equal(20190614, converter.Target.FileVersion);
            Assert.Null(FTM.Data.NextDB.DbProviderFactory.GetConverter(new FTM.Data.NextDB.FileDescriptor(20160317, 0), current));
        }
        // File › Merge (FTMController runs the Plan module's FileMergeController; a tree just downloaded
        // comes in State["FileToMerge"]): the GEDCOM's couple joins the people already in the open tree.
        [Fact]
        public void MergedFilesPeopleJoinThoseOfTheOpenTree()
        {
            var dm = Open(true);
            AddPerson(dm, "Ann /Ray/", Sex.Female);
            string ged = Path.Combine(_dir, "other.ged");
            File.WriteAllText(ged, "0 HEAD\n1 SOUR TEST\n1 GEDC\n2 VERS 5.5\n2 FORM LINEAGE-LINKED\n1 CHAR UTF-8\n"
                + "0 @I1@ INDI\n1 NAME Tom /Lee/\n1 SEX M\n1 FAMS @F1@\n0 @I2@ INDI\n1 NAME Eve /Fox/\n1 SEX F\n1 FAMS @F1@\n"
                + "0 @F1@ FAM\n1 HUSB @I1@\n1 WIFE @I2@\n0 TRLR\n");
            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            var merge = root.WorkItems.AddNew<ControlledWorkItem<FTM.UI.PlanModule.FileMergeController>>();
            merge.State[FTM.UI.PlanModule.FileMergeController.FileToMergeState] = ged;

            merge.Run();

            var people = new DataManager(_db).People.GetAll().ToList();
            Assert.Equal(new[] { "Ann Ray", "Eve Fox", "Tom Lee" }, people.Select(p => p.Name.ToString()).OrderBy(n => n).ToArray());
            Assert.Equal("Eve Fox", people.Single(p => p.Name.ToString() == "Tom Lee").Spouse.Name.ToString());
        }
    }
}
