using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FTM.Data;
using FTM.Shared;
using FTM.Shared.Commands;
using FTM.Data.DB.SQLite;
using FTM.Data.NextDB;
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
    /// A person's research tasks and web links (014 TaskTabView, WebLinksTabView and their dialogs)
    /// over a tree file made in the test.
    /// </summary>
    public class TasksLinksTests : TreeFileTestBase
    {
        public TasksLinksTests() : base("TasksLinks") { }

        // The root work item as the shell gives it to a person tab: the tree, the activation
        // service and the selected person.
        private WorkItem Root(DataManager dm, IPerson person)
        {
            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            root.Services.AddNew<WorkItemActivationService, IWorkItemActivationService>();
            root.State["SelectedPerson"] = person;
            return root;
        }

        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        // From the person's Tasks tab: AddEditTaskDialog takes the text and the low priority,
        // the task is made for the selected person and is his when the tree is opened again.
        [Fact]
        public void TaskAddedOnThePersonsTaskTabKeepsItsPriority()
        {
            var dm = Open(true);
            var person = dm.People.Create(new PersonData { Name = new PersonName("John /Lee/"), Sex = Sex.Male });
            dm.People.Create(new PersonData { Name = new PersonName("Mary /Hall/"), Sex = Sex.Female });
            var root = Root(dm, person);
            OnUiThread(() =>
            {
                var view = root.Items.AddNew<TaskTabView>();
                var presenter = root.Items.FindByType<TaskTabViewPresenter>().Single();
                Modal(presenter.CreateTask, form =>
                {
                    Assert.IsType<AddEditTaskDialog>(form);
                    Find<TextBox>(form, "txtDescription").Text = "Find his baptism";
                    Find<RadioButton>(form, "rbtnLow").Checked = true;
                    ((Button)form.AcceptButton).PerformClick();
                });
                var list = (ListView)view.Controls.Find("lstTasks", true).Single();
                Assert.Equal("Find his baptism", list.Items.Cast<ListViewItem>().Single().SubItems[1].Text);
            });

            dm = Open(false);
            var john = dm.People.GetAll().Single(p => p.Name.ToString().Contains("John"));
            var task = ((ITaskContainer)john).Tasks.GetAll().Single();
            Assert.Equal("Find his baptism", task.Text);
            Assert.Equal((int)FTM.Import.TaskPriority.Low, task.Priority);
            Assert.Equal(john.ID, ((IPerson)((IOwned)task).Owner).ID);
            var mary = dm.People.GetAll().Single(p => p.Name.ToString().Contains("Mary"));
            Assert.Empty(((ITaskContainer)mary).Tasks.GetAll());
        }

        // Web links: a link added on the person's Web Links tab through AddEditWebLinkDialog is
        // listed on the tab and kept in the tree file.
        [Fact]
        public void WebLinkAddedOnThePersonsTabIsListedAndKept()
        {
            var dm = Open(true);
            var person = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var root = Root(dm, person);
            OnUiThread(() =>
            {
                var view = root.Items.AddNew<WebLinksTabView>();
                var presenter = root.Items.FindByType<WebLinksTabViewPresenter>().Single();
                Modal(presenter.CreateWebLink, form =>
                {
                    Find<TextBox>(form, "txtLinkName").Text = "Parish register";
                    Find<TextBox>(form, "txtWebbAddress").Text = "http://example.org/register";
                    ((Button)form.AcceptButton).PerformClick();
                });
                var list = (ListView)view.Controls.Find("lstLinks", true).Single();
                Assert.Equal("Parish register", list.Items.Cast<ListViewItem>().Single().Text);
            });

            dm = Open(false);
            var link = ((IWebLinkContainer)dm.People.GetAll().Single()).WebLinks.GetAll().Single();
            Assert.Equal("Parish register", link.Name);
            Assert.Equal("http://example.org/register", link.URL);
        }
    

        // Link media to a person: MediaLinkToPersonPlaceDialogController's dialog lists the
        // people by reversed name, the find box picks "Lee, Tom", and OK hands him and the media to
        // the MediaLinkMedia command (here linking as the media module's business rule links).
        [Fact]
        public void MediaIsLinkedToThePersonFoundInTheLinkDialog()
        {
            var dm = Open(true);
            CommandManager.Current = new CommandManager();
            FtmTransactionScope.SetTransactionInitiationAction((boundary, checkKeys, table) => _db.BeginTransaction(boundary, checkKeys, table));
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Hall/"), Sex = Sex.Female });
            var tom = dm.People.Create(new PersonData { Name = new PersonName("Tom /Lee/"), Sex = Sex.Male });
            string file = Path.Combine(_dir, "census.txt");
            File.WriteAllText(file, "Census 1901, Lee household");
            var media = BusinessRules.Media.Add(dm, new List<string> { file });

            var root = Root(dm, ann);
            root.Workspaces.Add(new Microsoft.Practices.SmartClient.Library.Workspaces.WindowWorkspace(), "ModalWindows");
            WorkItem dialogItem = null;
            root.Commands["MediaLinkMedia"].ExecuteAction += (s, e) =>
            {
                BusinessRules.Media.Link((IMediaContainer)dialogItem.State["SelectedMediaContainer"], (IList<IMedia>)dialogItem.State["SelectedMedia"]);
            };
            OnUiThread(() =>
            {
                // The dialog loads its people list in the background and goes on where it began
                // (an await in its Load handler), here through a queue this thread runs.
                var context = new QueueContext();
                bool autoInstall = WindowsFormsSynchronizationContext.AutoInstall;
                WindowsFormsSynchronizationContext.AutoInstall = false;
                System.Threading.SynchronizationContext.SetSynchronizationContext(context);
                try
                {
                    dialogItem = root.WorkItems.AddNew<ControlledWorkItem<MediaLinkToPersonPlaceDialogController>>();
                    dialogItem.State["SelectedMedia"] = media;
                    dialogItem.State["MediaLinkToPerson"] = true;
                    Modal(dialogItem.Run, form =>
                    {
                        var people = Find<ListView>(form, "lstPeople");
                        var watch = Stopwatch.StartNew();
                        while (people.SelectedIndices.Count == 0 && watch.Elapsed < TimeSpan.FromSeconds(30))
                            context.Run();
                        Find<TextBox>(form, "txtFind").Text = "Lee";
                        Assert.Equal(1, people.SelectedIndices[0]);
                        Find<Button>(form, "btnOK").PerformClick();
                    });
                }
                finally
                {
                    WindowsFormsSynchronizationContext.AutoInstall = autoInstall;
                }
            });

            dm = Open(false);
            Assert.Equal("census.txt", Path.GetFileName(((IMediaContainer)dm.People.Get(tom.ID)).Media.GetAll().Single().Filename));
            Assert.Empty(((IMediaContainer)dm.People.Get(ann.ID)).Media.GetAll());
        }
    }
}
