using System;
using System.Linq;
using FTM.Data;
using FTM.Data.Commands;
using FTM.People;
using FTM.Shared;
using FTM.Shared.Commands;
using FTM.Shared.Services;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Commands;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using WebServiceProxies.FamilySearch;
using Xunit;
using Fb = Fenbera.PersonModel;

namespace FTM.Tests
{
    /// <summary>
    /// The web-service clients brought in this session: FamilySearch translators, the match and
    /// unmatch handlers of the LDS strip's FamilySearch menu.
    /// </summary>
    public class WebSessionTests
    {
        // A FamilySearch person (the online person model) becomes the tree's person through
        // the FamilySearch translators: name, sex, FamilySearch id, facts with date and place.
        [Fact]
        public void FamilySearchPersonIsTranslatedIntoTheTreesPerson()
        {
            var fs = new Fb.Person();
            fs.Names.Add(new Fb.Name { Given = "Mary", Surname = "Smith" });
            fs.Genders.Add(new Fb.Gender { Value = Fb.GenderEnum.Female });
            fs.Identifiers.Add(new Fb.Identifier(Fb.IdentifierType.FamilySearch, "KWQ7-ABC"));
            fs.Events.Add(new Fb.Event { Type = Fb.EventType.Birth, Date = "3 Mar 1850", Place = "Boston" });
            var container = new Fb.Container();
            container.Persons.Add(fs);

            var record = WebServiceProxies.Translator.Service.Translate<TaldaTor.Shared.Data.Record>(container);

            IPerson person = record.FocusPerson;
            Assert.Equal("Mary", person.Name.GivenName);
            Assert.Equal("Smith", person.Name.FamilyName);
            Assert.Equal(Sex.Female, person.Sex);
            Assert.Equal("KWQ7-ABC", person.ExternalID.ToString());
            var birth = person.Facts.GetAll().Single(f => f.Type.ID == FactTypeID.Birth);
            Assert.Equal("3 Mar 1850", birth.Date.ToString());
            Assert.Contains("Boston", birth.Place.ToString());
        }

        // A tree fact type FamilySearch has no event for goes out as a custom event under its label;
        // an incoming catch-all event (a phone number) comes back as a custom fact type labelled
        // with its name, and an event the table doesn't know gives no fact type.
        [Fact]
        public void FactTypesWithoutACounterpartTravelAsCustomEvents()
        {
            var service = WebServiceProxies.Translator.Service;
            var caste = new TaldaTor.Shared.Data.FactType(FactTypeData.GetDefault(FactTypeID.Caste));
            Assert.Equal(Fb.EventType.Caste, service.Translate<Fb.EventType>(caste));
            var settled = new TaldaTor.Shared.Data.FactType(FactTypeData.GetDefault(FactTypeID.Settled));
            Assert.Equal(Fb.EventType.CustomEvent, service.Translate<Fb.EventType>(settled));

            var phone = service.Translate<IFactType>(Fb.EventType.Phone);
            Assert.Equal((FactTypeID)FactTypeID.UserDefined, phone.ID);
            Assert.Equal("Phone", phone.Label);
            Assert.Null(service.Translate<IFactType>(Fb.EventType.Vital));
        }

        private sealed class LinkedPerson : IFamilySearchPerson
        {
            public string Id { get; private set; }
            public string Status { get; set; }
            public void Connect(string id, string status) { Id = id; Status = status; }
            public void Disconnect() { Id = null; Status = null; }
        }

        // Match/unmatch: the LDS strip's FamilySearch menu runs its commands, which the People
        // module handles. Match asks for the FamilySearch sign-in first (the registration dialog's
        // login step); nobody signs in, so nothing is matched. Unmatch removes the person's link.
        [Fact]
        public void MatchNeedsTheSignInAndUnmatchRemovesTheLink()
        {
            var root = new WorkItem();
            root.Commands.AddNew<MyCommand>("FamilySearchConnectPerson");
            root.Commands.AddNew<MyCommand>("FamilySearchDisconnectPerson");
            root.Services.AddNew<FamilySearchServices, FTM.Shared.Controls.ResearchService.IFamilySearchServices>();
            root.WorkItems.AddNew<ControlledWorkItem<PeopleModuleController>>().Run();
            var steps = new System.Collections.Generic.List<InstallerLib.Registration.RegistrationSteps>();
            Action<InstallerLib.Registration.RegistrationSteps> asked = steps.Add;
            FamilySearchSecurity.OnDisplayRegistrationDialog += asked;
            var person = new LinkedPerson();
            try
            {
                ((MyCommand)root.Commands["FamilySearchConnectPerson"]).Execute(new EventArgs<IFamilySearchPerson>(person));
            }
            finally
            {
                FamilySearchSecurity.OnDisplayRegistrationDialog -= asked;
            }
            Assert.Equal(InstallerLib.Registration.RegistrationSteps.LoginAttempt, Assert.Single(steps));
            Assert.Null(person.Id);

            person.Connect("KWQ7-ABC", "READY");
            ((MyCommand)root.Commands["FamilySearchDisconnectPerson"]).Execute(new EventArgs<IFamilySearchPerson>(person));
            Assert.Null(person.Id);
            Assert.Null(person.Status);
        }
    }

    /// <summary>The session's jobs that run on a tree file the test makes.</summary>
    public class WebSessionTreeTests : TreeFileTestBase
    {
        public WebSessionTreeTests() : base("WebSession") { }

        // The change-log viewer's Unroll: the selected macro and every later one still on the undo
        // stack are undone through the tree file's change log, the earlier edit stays.
        [Fact]
        public void HistoryViewerUnrollsTheSelectedMacroAndTheLaterOnes()
        {
            var dm = Open(true);
            var task = dm.Tasks.Create(new TaskData { Text = "v0" });
            var commands = FTM.Shared.Commands.CommandManager.Current = new FTM.Shared.Commands.CommandManager();
            _db.TransactionCommandCreator = FTM.Data.Commands.CommandTransaction.FactoryMethod;
            FtmTransactionScope.SetTransactionInitiationAction((boundary, checkKeys, table) => _db.BeginTransaction(boundary, checkKeys, table));
            commands.CommandAdded += (s, e) => _db.DbChangeLogManager.UpdateCommand((FTM.Shared.Commands.MacroCommand)e.Data);
            foreach (var value in new[] { "v1", "v2", "v3" })
                using (FTM.Data.Commands.CommandCreators.TaskCommandCreator.Create<FTM.Data.Commands.Tasks.CommandEditTask>(task))
                    task.Text = value;

            var vm = new FTM.UI.Extra.CommandViewer.HistoryCommandViewerVm(_db.DbChangeLogManager);
            Assert.False(vm.UnrollCommand.CanExecute(null));
            vm.SelectedHistoryCommand = new FTM.UI.Extra.CommandViewer.MacroHistoryCommand { Id = 2 };
            vm.UnrollCommand.Execute(null);

            Assert.Equal("v1", new DataManager(_db).Tasks.Get(task.ID).Text);
            Assert.True(commands.CanUndo);
            Assert.True(commands.CanRedo);
        }

        // The check before a sync: a tree whose sync data was restored runs the caller's invalid
        // sync dialog; a tree that needs no validation runs nothing. Without a sync service no
        // state is answered.
        [Fact]
        public void InvalidSyncDialogRunsForARestoredTreeOnly()
        {
            var kept = FTM.Shared.Settings.Default.SyncValidateState;
            try
            {
                int shown = 0;
                FTM.Shared.Settings.Default.SyncValidateState = SyncValidateState.RestoreSyncError;
                Assert.Null(FTM.Shared.Controls.InvalidSyncStateDialog.ShowSyncIsNotValidDialog(null, () => shown++));
                Assert.Equal(1, shown);

                FTM.Shared.Settings.Default.SyncValidateState = SyncValidateState.IsValid;
                FTM.Shared.Controls.InvalidSyncStateDialog.ShowSyncIsNotValidDialog(null, () => shown++);
                Assert.Equal(1, shown);
            }
            finally
            {
                FTM.Shared.Settings.Default.SyncValidateState = kept;
            }
        }
    
        // The people-collection fact selection's presenter on the open tree: it offers the file's
        // person and union fact types (not the place ones), and the chosen order is kept in the
        // tree's settings and read back in that order.
        [Fact]
        public void FactSelectionPresenterOffersPersonAndUnionFactsAndKeepsTheOrder()
        {
            var dm = Open(true);
            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            var presenter = root.Items.AddNew<FTM.UI.Common.PeopleCollectionEditFactsSelectFactsDialogPresenter>();

            var offered = presenter.GetAllFactTypes().Select(t => (int)t.ID).ToList();
            Assert.Contains((int)FactTypeID.Birth, offered);
            Assert.Contains((int)FactTypeID.Marriage, offered);
            Assert.DoesNotContain((int)FactTypeID.Settled, offered);

            // The tree's own settings, read as they are once the program has opened the file.
            FTM.Data.ProjectSettingsProvider.DataProvider = dm.NextDB;
            try
            {
                var chosen = new OrderedFactTypesList { new OrderedFactTypeItem((int)FactTypeID.Marriage, 0), new OrderedFactTypeItem((int)FactTypeID.Death, 1) };
                presenter.SaveSelectedFacts(chosen);
                Assert.Equal(new[] { (int)FactTypeID.Marriage, (int)FactTypeID.Death }, presenter.GetSelectedFacts().Select(i => i.ID));
            }
            finally
            {
                FTM.Data.ProjectSettingsProvider.DataProvider = null;
            }
        }
    
        // Web search: the record search for a person asks for the person's given name and
        // surname (required), sex and birth year, and the father's names as a further group that
        // only refines the match.
        [Fact]
        public void WebSearchQueryHoldsThePersonsNamesBirthYearAndParents()
        {
            var dm = Open(true);
            var mary = dm.People.Create(new PersonData { Name = new TaldaTor.Shared.PersonName("Mary /Smith/"), Sex = Sex.Female });
            var john = dm.People.Create(new PersonData { Name = new TaldaTor.Shared.PersonName("John /Smith/"), Sex = Sex.Male });
            ((IFactContainer)mary).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null,
                TaldaTor.Shared.Date.CreateInstance(TaldaTor.Shared.SDNDate.Encode(1850, 3, 2)), null));
            dm.Relationships.Create(new RelationshipData { Primary = john, Secondary = null }).AddChild(mary);

            var json = Newtonsoft.Json.Linq.JObject.Parse(WebServiceProxies.API3.ServiceProvider.SearchQueryTermProvider.BuildQueryTermsSearch(dm.People.Get(mary.ID)));
            var terms = json["QueryTerms"].ToList();
            Assert.Contains(terms, t => (string)t["GivenName"] == "Mary" && (bool)t["Required"] && (string)t["Relationship"] == "REL_SELF");
            Assert.Contains(terms, t => (string)t["Surname"] == "Smith" && (int)t["GroupId"] == 0);
            Assert.Contains(terms, t => (string)t["Gender"] == "Female");
            Assert.Contains(terms, t => (string)t["EventName"] == "birth" && (int)t["Date"]["Year"] == 1850);
            Assert.Contains(terms, t => (string)t["GivenName"] == "John" && !(bool)t["Required"] && (int)t["GroupId"] == 1 && (string)t["Relationship"] == "REL_FATHER");
            Assert.Contains("1|Category|SET=HistoricalRecords", json["FilterCriteria"].Select(f => (string)f));
        }
    }
}
