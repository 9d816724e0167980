using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FTM.Data;
using FTM.Data.DB;
using FTM.Data.DB.SQLite;
using FTM.Data.NextDB;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.UI.PlanModule;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The Plan workspace (037) through its own presenters and controllers, over tree files made in the test.
    /// </summary>
    public class PlanWorkspaceTests : TreeFileTestBase
    {
        public PlanWorkspaceTests() : base("PlanWorkspace") { }

        private class TasksPanel : IPlanProjectTasksPanel
        {
            public int Refreshed;
            public void PreferencesChanged(SettingsChanged info) { }
            public void RefreshTasks() { Refreshed++; }
            public void SelectTask(ITask task) { }
            public void Wait(bool wait) { }
        }

        private static PlanProjectTasksPanelPresenter TasksPresenter(DataManager dm, TasksPanel view)
        {
            var workItem = new WorkItem();
            workItem.Services.Add<IDataService>(dm);
            var presenter = workItem.Items.AddNew<PlanProjectTasksPanelPresenter>();
            presenter.View = view;
            workItem.Activate();
            return presenter;
        }

        // P22: a research task added through the tasks panel is in the tree file when it is opened again.
        [Fact]
        public void ResearchTaskAddedInTheTasksPanelIsReadBackFromTheReopenedTree()
        {
            var view = new TasksPanel();
            var presenter = TasksPresenter(Open(true), view);
            presenter.CreateTask(new TaskData { Text = "Find the 1901 census", Priority = 2, DueDate = new DateTime(2030, 3, 4) }, new string[0]);

            presenter = TasksPresenter(Open(false), view);
            presenter.OnFtmDatabaseOpened(this, EventArgs.Empty);
            var task = presenter.Tasks.Single();
            Assert.Equal("Find the 1901 census", task.Text);
            Assert.Equal(new DateTime(2030, 3, 4), task.DueDate);
            Assert.Equal(2, task.Priority);
        }

        // P19: compacting the file gives back the space of deleted people.
        [Fact]
        public void CompactFileControllerShrinksTheTreeFile()
        {
            var dm = Open(true);
            var people = Enumerable.Range(0, 40).Select(i => dm.People.Create(new PersonData { Name = new PersonName("Person" + i + " /Lee/"), Sex = Sex.Male })).ToList();
            foreach (var person in people)
                dm.People.Delete(person);
            _db.Close();
            _db = null;
            // Connections the closed tree left to the finalizer would keep VACUUM from running.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            long before = new FileInfo(_file).Length;
            // As the Plan module does: the tree is closed and the file opened for analysis before compacting.
            var storage = (IFtmFileDatabase)new SQLiteProviderFactory().CreateStorageProvider(_file);
            storage.OpenForAnalyze();

            var workItem = new WorkItem().WorkItems.AddNew<ControlledWorkItem<CompactFileController>>();
            workItem.State["Plan_Storage"] = storage;
            workItem.Controller.ShowSummary = false;
            workItem.Run();
            storage.Close();

            Assert.True(new FileInfo(_file).Length < before);
        }
    }
}
