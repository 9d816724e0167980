using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FTM.Data;
using FTM.Data.NextDB;
using FTM.Shared;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;
using static FTM.Tests.ModalDialogs;

namespace FTM.Tests
{
    /// <summary>
    /// Tools menu jobs through FTM.UI.Common's dialogs, over a tree file made in the test.
    /// </summary>
    public class ToolsMenuTests : TreeFileTestBase
    {
        public ToolsMenuTests() : base("ToolsMenu") { }

        private DataManager NewTree() => Open(true);

        // LaunchPlaceAuthority's dialog over the tree's unrecognised places: one the authority
        // knows is offered with the authority's name and code, one it doesn't know with none.
        [Fact]
        public void PlaceAuthorityOffersItsNameForAKnownPlaceAndNoneForAnUnknownOne()
        {
            TaldaTor.Shared.PlaceAuthority.Initialize(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "placeauthority.db3"));
            var dm = NewTree();
            dm.Places.Create(new PlaceName("Salem, Essex, Massachusetts, USA"));
            dm.Places.Create(new PlaceName("Atlantis"));

            using (var dialog = new PlaceAuthorityDialog(dm, new WorkItem()))
            {
                dialog.Show();
                dialog.LoadPlaces();
                var ok = (Button)dialog.Controls.Find("ButtonOK", true).Single();
                var watch = Stopwatch.StartNew();
                while (!ok.Enabled && watch.Elapsed < TimeSpan.FromSeconds(60))
                    Application.DoEvents();
                Assert.True(ok.Enabled);

                var grid = (DataGridView)dialog.Controls.Find("DataGridViewPlaceAuthority", true).Single();
                var rows = grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).ToDictionary(r => (string)r.Cells[1].Value);
                Assert.Equal(2, rows.Count);
                Assert.Equal("Salem, Essex, Massachusetts", rows["Salem, Essex, Massachusetts, USA"].Cells[3].Value);
                Assert.Equal(20000, ((IPlaceName)rows["Salem, Essex, Massachusetts, USA"].Cells[3].Tag).Code);
                Assert.Equal("", rows["Atlantis"].Cells[3].Value);
                dialog.Close();
            }
        }

        // The loader gives no row to a place whose name is empty. When that place comes last, the
        // load still ends: OK is enabled and the other places are offered.
        [Fact]
        public void PlaceAuthorityEnablesOkWhenThePlaceLoadedLastHasNoName()
        {
            TaldaTor.Shared.PlaceAuthority.Initialize(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "placeauthority.db3"));
            var dm = NewTree();
            dm.Places.Create(new PlaceName("Atlantis"));
            dm.Places.Create(new PlaceName(""));

            using (var dialog = new PlaceAuthorityDialog(dm, new WorkItem()))
            {
                dialog.Show();
                dialog.LoadPlaces();
                var ok = (Button)dialog.Controls.Find("ButtonOK", true).Single();
                var watch = Stopwatch.StartNew();
                while (!ok.Enabled && watch.Elapsed < TimeSpan.FromSeconds(30))
                    Application.DoEvents();
                Assert.True(ok.Enabled);

                var grid = (DataGridView)dialog.Controls.Find("DataGridViewPlaceAuthority", true).Single();
                Assert.Equal(new[] { "Atlantis" }, grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => (string)r.Cells[1].Value));
                dialog.Close();
            }
        }
            // LaunchAgeCalculator's dialog with the person's birth date, then an event date: it
        // switches to age mode and shows the age between the two and the event's week day.
        [Fact]
        public void DateCalculatorShowsTheAgeBetweenBirthAndEvent()
        {
            var authority = new DateAuthority();
            using (var dialog = new DateCalculatorDlg())
            {
                dialog.BirthDate = authority.ParseDate("12 Mar 1850");
                dialog.Show();
                Func<string, Control> control = name => dialog.Controls.Find(name, true).Single();
                Func<string, string> text = name => control(name).Text;
                ((RadioButton)control("ageRadioBtn")).PerformClick();
                control("bottomDate").Text = "3 Jan 1900";
                ((Button)control("calculateBtn")).PerformClick();
                Assert.Equal(new[] { "49", "9", "22" }, new[] { text("years"), text("months"), text("days") });
                Assert.EndsWith("Wednesday", text("bottomDayOfWeek"));
            }
        }

        // LaunchSoundexCalculator with the selected person's surname: the dialog shows its code.
        [Fact]
        public void SoundexCalculatorShowsTheCodeOfTheSelectedPersonsSurname()
        {
            string code = null;
            RunModal<SoundexCalculatorDialogController>(c => c.InitSoundexController("Tymczak"),
                form => code = form.Controls.Find("lblCode", true).Single().Text);
            Assert.Equal("T522", code);
        }

        // LaunchRelationshipCalculator's dialog between the home person and the selected one:
        // a girl and her father's father.
        [Fact]
        public void RelationshipCalculatorNamesTheGrandparent()
        {
            var dm = NewTree();
            var grandfather = dm.People.Create(new PersonData { Name = new PersonName("John /Lee/"), Sex = Sex.Male });
            var father = dm.People.Create(new PersonData { Name = new PersonName("Tom /Lee/"), Sex = Sex.Male });
            var girl = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            dm.Relationships.Create(new RelationshipData { Primary = grandfather }).AddChild(father);
            dm.Relationships.Create(new RelationshipData { Primary = father }).AddChild(girl);
            dm.HomePerson = girl.ID;
            dm.CurrentPerson = grandfather.ID;

            using (var dialog = new RelationshipCalculatorDialog(dm, new WorkItem()))
            {
                dialog.Show();
                var kinship = (ComboBox)dialog.Controls.Find("comboBoxKinship", true).Single();
                // The role in kinship letters: the father's father.
                Assert.Equal("FF", ((IKinship)kinship.SelectedItem).Role);
                dialog.Close();
            }
        }

        // Preferences through ProgramSettingsController in the modal window workspace: the
        // Dates tab's input order changed and saved with OK is what the date authority then uses,
        // and a new Preferences window reads it back from the stored settings.
        [Fact]
        public void PreferencesSaveTheDateInputOrderAndReadItBack()
        {
            var dateSettings = FTM.UI.Common.Properties.DateSettings.Default;
            int before = dateSettings.DateInputFormat;
            string outputFormat = FTM.Shared.Settings.Default.DateOutputFormatString, defaultFormat = DateFormatInfo.Default.DefaultFormat;
            try
            {
                bool dayFirst = true;
                dateSettings.DateInputFormat = (int)DateInputFormat.dayMonthYear;
                ShowPreferences(form => ((RadioButton)form.Controls.Find("radioButtonInputMonthDayYear", true).Single()).Checked = true);
                Assert.False(DateAuthority.DayBeforeMonth);
                Assert.Equal(4, new DateAuthority().ParseDate("3/4/1900").Day);

                dateSettings.Reload();
                ShowPreferences(form => dayFirst = ((RadioButton)form.Controls.Find("radioButtonInputDayMonthYear", true).Single()).Checked);
                Assert.False(dayFirst);
            }
            finally
            {
                dateSettings.DateInputFormat = before;
                dateSettings.Save();
                DateAuthority.DayBeforeMonth = true;
                // OK writes the Dates tab's output format into the shared settings and the date formatter.
                FTM.Shared.Settings.Default.DateOutputFormatString = outputFormat;
                FTM.Shared.Settings.Default.Save();
                DateFormatInfo.Default.DefaultFormat = defaultFormat;
            }
        }

        // Preferences' General tab shows the stored Chromium choice, and the box unticked and
        // saved with OK is what the settings then hold.
        [Fact]
        public void PreferencesShowAndSaveTheChromiumChoice()
        {
            bool before = FTM.Shared.Settings.Default.UseChromium;
            string outputFormat = FTM.Shared.Settings.Default.DateOutputFormatString, defaultFormat = DateFormatInfo.Default.DefaultFormat;
            try
            {
                bool shown = false;
                FTM.Shared.Settings.Default.UseChromium = true;
                ShowPreferences(form =>
                {
                    var box = (CheckBox)form.Controls.Find("checkBoxUseChromium", true).Single();
                    shown = box.Checked;
                    box.Checked = false;
                });
                Assert.True(shown);
                Assert.False(FTM.Shared.Settings.Default.UseChromium);
            }
            finally
            {
                FTM.Shared.Settings.Default.UseChromium = before;
                // OK also writes the Dates tab's output format into the shared settings and the date formatter.
                FTM.Shared.Settings.Default.DateOutputFormatString = outputFormat;
                FTM.Shared.Settings.Default.Save();
                DateFormatInfo.Default.DefaultFormat = defaultFormat;
            }
        }

        // FindReplace's dialog over the tree: a word found in two people's facts is replaced
        // in both, and a fact without it is left alone.
        [Fact]
        public void FindAndReplaceChangesTheWordInEveryFactHoldingIt()
        {
            var dm = NewTree();
            Func<string, IFact> occupation = text => ((IFactContainer)dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female }))
                .Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Occupation), new Text(text), null, null));
            int first = occupation("Farmer in Salem").ID, second = occupation("Salem miller").ID, other = occupation("Salesman").ID;
            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            var previous = System.Threading.SynchronizationContext.Current;
            var context = new QueueContext();
            using (var dialog = new FindAndReplaceDialog(new FindAndReplaceViewModel { FindWholeWordsOnly = true, IncludeFacts = true }))
            {
                root.Items.Add(dialog);
                dialog.Show();
                // The search's worker reports its completion through the context it starts under,
                // which the controls made on the way must not replace.
                WindowsFormsSynchronizationContext.AutoInstall = false;
                System.Threading.SynchronizationContext.SetSynchronizationContext(context);
                Func<string, Control> control = name => dialog.Controls.Find(name, true).Single();
                control("comboFind").Text = "salem";
                control("comboReplace").Text = "Boston";
                ((Button)dialog.AcceptButton).PerformClick();
                var list = (ListView)control("listResults");
                var watch = Stopwatch.StartNew();
                while ((list.Items.Count < 2 || !((Button)dialog.AcceptButton).Enabled) && watch.Elapsed < TimeSpan.FromSeconds(30))
                    context.Run();
                System.Threading.SynchronizationContext.SetSynchronizationContext(previous);
                WindowsFormsSynchronizationContext.AutoInstall = true;
                Assert.Equal(2, list.Items.Count);
                dialog.Controls.OfType<Button>().Single(b => b.Text == GlobalStrings.ReplaceAll).PerformClick();
                Assert.Empty(list.Items);
            }
            Assert.Equal("Farmer in Boston", dm.Facts.Get(first).Text);
            Assert.Equal("Boston miller", dm.Facts.Get(second).Text);
            Assert.Equal("Salesman", dm.Facts.Get(other).Text);
        }

        // Find and Replace's result for a citation: once the match in the citation text has been
        // shown highlighted, the search goes on to the citation detail and finds the word at its
        // start there.
        [Fact]
        public void FindInACitationGoesOnToTheDetailAfterShowingAMatch()
        {
            var dm = NewTree();
            var citation = dm.Citations.Create(new CitationData { MasterSourceID = dm.MasterSources.Create(new MasterSourceData { Title = "Register" }).ID,
                CitationText = "Baptisms of the parish of Salem", Location = "Salem, p. 4" });
            var type = typeof(FindAndReplaceDialog).Assembly.GetType("FTM.UI.Common.FoundCitationResult");
            object result = Activator.CreateInstance(type, citation, new System.Text.RegularExpressions.Regex("salem", System.Text.RegularExpressions.RegexOptions.IgnoreCase));
            Func<string, object[], object> call = (name, args) => type.GetMethod(name).Invoke(result, args);

            call("DoFind", new object[] { false });
            Assert.Contains("Salem", (string)call("WhatFound", new object[0]));
            call("DoFind", new object[] { true });

            Assert.False((bool)type.GetProperty("DoneMatching").GetValue(result));
            Assert.Contains(GlobalStrings.CitationDetail, (string)call("WhereFound", new object[0]));
        }

        // ConvertNames' dialog over the tree: mixed case, then surnames in capitals, each run
        // through the progress dialog's worker thread.
        [Fact]
        public void ConvertNamesGivesMixedCaseThenLastCaps()
        {
            var dm = NewTree();
            var person = dm.People.Create(new PersonData { Name = new PersonName("JOHN /SMITH/"), Sex = Sex.Male });
            Func<string> name = () => ((IFactContainer)person).Facts.FindAll(FactTypeID.Name).Single().Text;
            RunModal<ConvertNameCaseDialogController>(null, form => ((Button)form.AcceptButton).PerformClick(), dm);
            Assert.Equal("John /Smith/", name());
            RunModal<ConvertNameCaseDialogController>(null, form =>
            {
                ((RadioButton)form.Controls.Find("rbLastCaps", true).Single()).Checked = true;
                ((Button)form.AcceptButton).PerformClick();
            }, dm);
            Assert.Equal("John /SMITH/", name());
        }

        // After ConvertNames on the reopened tree, the Index of Individuals' row (the person
        // formatted "R", as FindPersonDialog lists it) and IPerson.Name show the converted name.
        [Fact]
        public void ConvertNamesShowsInTheIndexOfIndividuals()
        {
            int id = (int)NewTree().People.Create(new PersonData { Name = new PersonName("NAME0 /UPPER/"), Sex = Sex.Male }).ID;
            var dm = Open(false);
            Assert.Equal("UPPER, NAME0", dm.People.Get((PersonID)id).ToString("R"));
            RunModal<ConvertNameCaseDialogController>(null, form => ((Button)form.AcceptButton).PerformClick(), dm);
            var person = dm.People.Get((PersonID)id);
            Assert.Equal("Upper, Name0", person.ToString("R"));
            Assert.Equal("Name0 Upper", person.Name.ToString());
        }

        // Convert Names' progress window closed with its close box part way (the window
        // system sends the system command Close, then closes the window) stops as Cancel does, and
        // the names converted so far stay converted.
        [Fact]
        public void ConvertNamesClosedPartWayStopsAsCancelDoes()
        {
            var dm = NewTree();
            for (int i = 0; i < 150; i++)
                dm.People.Create(new PersonData { Name = new PersonName("NAME" + i + " /UPPER/"), Sex = Sex.Male });
            int closedAt = 0;
            bool canceled = false;
            RunModal<ConvertNameCaseDialogController>(null, form =>
            {
                var timer = new Timer { Interval = 20 };
                timer.Tick += (s, e) =>
                {
                    var progress = Application.OpenForms.OfType<ProgressDialog>().FirstOrDefault(f => f.Visible && f.Position >= 20);
                    if (progress == null)
                        return;
                    timer.Stop();
                    progress.Canceled += (c, a) => canceled = true;
                    typeof(Control).GetMethod("WndProc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(progress, new object[] { Message.Create(progress.Handle, 0x0112, (IntPtr)0xF060, IntPtr.Zero) });
                    closedAt = progress.Position;
                    progress.Close();
                };
                timer.Start();
                ((Button)form.AcceptButton).PerformClick();
            }, Open(false));
            Assert.True(canceled);
            System.Threading.Thread.Sleep(1000);
            Func<int> converted = () => Open(false).People.GetAll()
                .Count(p => ((IFactContainer)p).Facts.FindAll(FactTypeID.Name).Single().Text.EndsWith("/Upper/"));
            int done = converted();
            Assert.InRange(done, closedAt, closedAt + 1);
            System.Threading.Thread.Sleep(500);
            Assert.Equal(done, converted());
        }

        // SortChildrenByBirth clears the order the user gave the children (its dialog,
        // SortAllChildrenByBirthDialog, is not in the first commit): they then list by birth.
        [Fact]
        public void SortChildrenByBirthDropsTheUsersOrder()
        {
            var dm = NewTree();
            Func<string, int, IPerson> person = (name, year) =>
            {
                var p = dm.People.Create(new PersonData { Name = new PersonName(name), Sex = Sex.Unknown });
                ((IFactContainer)p).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null, Date.CreateInstance(SDNDate.Encode(year, null, null)), null));
                return p;
            };
            var family = dm.Relationships.Create(new RelationshipData { Primary = person("John /Lee/", 1820) });
            family.AddChild(person("Tom /Lee/", 1850)).Order = 1;
            family.AddChild(person("Ann /Lee/", 1845)).Order = 2;
            Func<string> children = () => string.Join(",", family.GetChildren().Select(c => c.Person.Name.GivenName));
            Assert.Equal("Tom,Ann", children());
            dm.ClearChildOrdering();
            Assert.Equal("Ann,Tom", children());
        }

        // GlobalSpellCheck's search through its presenter: a fact with a word the dictionary
        // lacks is found, one spelled right is not.
        [Fact]
        public void GlobalSpellCheckFindsTheFactWithAMisspelledWord()
        {
            var dm = NewTree();
            var person = (IFactContainer)dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            Func<string, IFact> occupation = text => person.Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Occupation), new Text(text), null, null));
            occupation("lived with her mother");
            var wrong = occupation("lived with her mothr");
            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            var helper = root.Items.AddNew<GlobalSpellCheckPresenter>().findHelper;
            var found = new System.Collections.Generic.List<object>();
            helper.MatchFound += (s, e) => { found.Add(e.Match); helper.Resume(); };
            helper.FindAsync(new NetSpell.SpellChecker.Spelling(), FindOptions.Facts);
            var watch = Stopwatch.StartNew();
            while (!helper.WaitHandle.WaitOne(10) && watch.Elapsed < TimeSpan.FromSeconds(30))
                Application.DoEvents();
            Assert.Equal(new[] { wrong.ID }, found.Cast<IFact>().Select(f => f.ID));
        }

        private void ShowPreferences(Action<Form> change)
        {
            RunModal<ProgramSettingsController>(null, form =>
            {
                change(form);
                ((Button)form.AcceptButton).PerformClick();
            });
        }

        // Runs the controller's work item as FTMController does, with its modal window handled by
        // atShow once it is up. On a thread of its own, as the modal window needs its own loop.
        private void RunModal<T>(Action<T> init, Action<Form> atShow, DataManager tree = null) where T : WorkItemController
        {
            var root = new WorkItem();
            root.Services.Add<IDataService>(tree ?? Open(!File.Exists(_file)));
            root.Workspaces.Add(new Microsoft.Practices.SmartClient.Library.Workspaces.WindowWorkspace(), "ModalWindows");
            OnUiThread(() =>
            {
                var workItem = root.WorkItems.AddNew<ControlledWorkItem<T>>();
                init?.Invoke(workItem.Controller);
                Modal(workItem.Run, atShow);
            });
            if (tree != null)
                return;
            _db?.Close();
            _db = null;
        }
    }
}
