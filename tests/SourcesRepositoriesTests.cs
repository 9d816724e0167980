using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FTM.Data;
using FTM.Sources.Views;
using FTM.UI.Common.Categories;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Configuration;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;
using static FTM.Tests.ModalDialogs;

namespace FTM.Tests
{
    /// <summary>
    /// Replacing a citation and adding and editing repositories, through the sources
    /// modules as the catalog loads them, over a tree file made in the test; the results are read
    /// from the file's rows.
    /// </summary>
    public class SourcesRepositoriesTests : TreeFileTestBase
    {
        public SourcesRepositoriesTests() : base("SourcesRepositories") { }

        private DataManager _dm;
        private WorkItem _root;
        private IFact _birth;

        private static T Find<T>(Control form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        // Runs action while a timer answers the modal form of type T it opens (over another modal
        // form).
        private static void Answering<T>(Action action, Action<T> answer) where T : Form
        {
            bool answered = false;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Modal && f.Visible);
                if (form == null)
                    return;
                timer.Stop();
                answered = true;
                try { answer(form); }
                finally { if (form.Visible) form.Close(); }
            };
            timer.Start();
            action();
            timer.Dispose();
            Assert.True(answered);
        }

        // The tree (Tom with his name and a birth), the root work item with the two sources modules
        // loaded, and the work item of the person's view, active.
        private WorkItem Load()
        {
            _dm = Open(true);
            var tom = _dm.People.Create(new PersonData { Name = new PersonName("Tom /Lee/"), Sex = Sex.Male });
            _birth = ((IFactContainer)tom).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null, null, null));
            _root = ShellRoot("EditMasterSources", "EditMasterRepositories");
            _root.Services.Add<IDataService>(_dm);
            _root.Services.AddNew<WorkItemActivationService, IWorkItemActivationService>();
            _root.Workspaces.Add(new Microsoft.Practices.SmartClient.Library.Workspaces.WindowWorkspace(), "ModalWindows");
            _root.UIExtensionSites.RegisterSite(FTM.Shared.Constants.UIExtensionSiteNames.MainToolbar, new ToolStrip());
            new ModuleLoaderService().Load(_root, new ModuleInfo(typeof(FTM.Sources.Module).Assembly.Location));
            new ModuleLoaderService().Load(_root, new ModuleInfo(typeof(FTM.UI.SourceModule.Module).Assembly.Location));
            _root.State["SelectedPerson"] = tom;
            var person = _root.WorkItems.AddNew<WorkItem>();
            person.Activate();
            return person;
        }

        // The rows the query reads from the tree file, closed first.
        private List<object[]> Rows(string query)
        {
            _db.Close();
            _db = null;
            var rows = new List<object[]>();
            using (var conn = new System.Data.SQLite.SQLiteConnection("Data Source=" + _file + ";Pooling=False"))
            {
                conn.Open();
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = query;
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var row = new object[reader.FieldCount];
                            reader.GetValues(row);
                            rows.Add(row);
                        }
                    }
                }
            }
            return rows;
        }

        // Replacing the birth's citation on its sources tab links the one found to the birth
        // only: the person's name, which never cited the old one, cites nothing.
        [Fact]
        public void ReplacingACitationLinksTheNewOneOnlyWhereTheOldOneWas()
        {
            ICitation page4 = null;
            OnUiThread(() =>
            {
                var person = Load();
                var master = _dm.MasterSources.Create(new MasterSourceData { Title = "Parish register" });
                page4 = _dm.Citations.Create(new CitationData { MasterSourceID = master.ID, Location = "p. 4" });
                var page9 = _dm.Citations.Create(new CitationData { MasterSourceID = master.ID, Location = "p. 9" });
                ((ICitationContainer)_birth).Citations.Attach(page9);
                var tab = person.Items.AddNew<SourcesTabView>();
                tab.CitationContainer = (ICitationContainer)_birth;

                Modal(() => tab.Presenter.ReplaceSource(page9), form =>
                {
                    Find<TextBox>(form, "findTextBox").Text = "p. 4";
                    Find<Button>(form, "okButton").PerformClick();
                });
            });

            var links = Rows("SELECT LinkID, SourceID FROM SourceLink");
            Assert.Equal(new[] { new object[] { (long)(int)_birth.ID, (long)(int)page4.ID } }, links);
        }

        // Add in the master repositories view adds the repository named in the name dialog
        // and selects it, Edit renames the selected one, and Add with no name adds nothing.
        [Fact]
        public void RepositoriesAreAddedAndRenamedInTheMasterRepositoriesView()
        {
            OnUiThread(() =>
            {
                Load();
                Modal(() => _root.Commands["EditMasterRepositories"].Execute(), form =>
                {
                    var view = Assert.IsType<MasterRepositoryView>(form);
                    Answering<AddEditDialog>(() => Find<Button>(view, "addButton").PerformClick(), dialog =>
                    {
                        Find<TextBox>(dialog, "textBoxName").Text = "Town Libary";
                        Find<Button>(dialog, "buttonOK").PerformClick();
                    });
                    Assert.Equal("Town Libary", view.SelectedRepository.Name);

                    Answering<AddEditDialog>(() => Find<Button>(view, "editButton").PerformClick(), dialog =>
                    {
                        Assert.Equal("Town Libary", Find<TextBox>(dialog, "textBoxName").Text);
                        Find<TextBox>(dialog, "textBoxName").Text = "Town Library";
                        Find<Button>(dialog, "buttonOK").PerformClick();
                    });
                    Answering<AddEditDialog>(() => Find<Button>(view, "addButton").PerformClick(),
                        dialog => Find<Button>(dialog, "buttonOK").PerformClick());
                    Assert.Equal("Town Library", view.SelectedRepository.Name);
                });
            });

            Assert.Equal(new[] { new object[] { "Town Library" } }, Rows("SELECT Name FROM Repository"));
        }
    }
}
