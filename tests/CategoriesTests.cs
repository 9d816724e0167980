using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FTM.Data;
using FTM.Shared;
using FTM.Shared.Commands;
using FTM.Shared.Controls.CategoryViewsWPF.Controller;
using FTM.Shared.Controls.CategoryViewsWPF.Models;
using FTM.UI.Common;
using FTM.UI.Common.Categories;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// Media categories: the categorize controller's manager and dialog (033) over a tree file.
    /// </summary>
    public class CategoriesTests : TreeFileTestBase
    {
        public CategoriesTests() : base("CategoriesTests") { }

        protected override DataManager Open(bool create)
        {
            var dm = base.Open(create);
            CommandManager.Current = new CommandManager();
            FtmTransactionScope.SetTransactionInitiationAction((boundary, checkKeys, table) => _db.BeginTransaction(boundary, checkKeys, table));
            return dm;
        }

        /// <summary>The categorize controller, read for the manager it builds from the work item's state.</summary>
        private class Categorize : OldCategorizeController
        {
            public CategoryManager Manager => categoryManager;
        }

        /// <summary>The WPF dialog's controller, read for the model the dialog edits and then applied.</summary>
        private class CategorizeInDialog : CategorizeController
        {
            public IList<NodeModel> Nodes => Model;
            public void Apply() => ApplyToDatabase();
        }

        private static T Controller<T>(DataManager dm, IList<IMedia> media) where T : OldCategorizeController
        {
            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            var workItem = root.WorkItems.AddNew<ControlledWorkItem<T>>();
            workItem.State["CategoryType"] = CategoryType.Media;
            workItem.State["SelectedMedia"] = media;
            workItem.Run();
            return workItem.Controller;
        }

        private static CategoryManager Manager(DataManager dm, IList<IMedia> media) => Controller<Categorize>(dm, media).Manager;

        private IList<IMedia> AddMedia(DataManager dm, params string[] names)
        {
            var files = names.Select(n => Path.Combine(_dir, n)).ToList();
            files.ForEach(f => File.WriteAllText(f, "photo"));
            return BusinessRules.Media.Add(dm, files);
        }

        private static Control Find(Form form, string name) => form.Controls.Find(name, true).Single();

        // In the categorize dialog the user adds a category (the name dialog), which is ticked for the
        // one media item; the reopened tree file has the category and the item carries it.
        [Fact]
        public void CategoryAddedInTheDialogIsGivenToTheMediaAndKeptInTheFile()
        {
            var dm = Open(true);
            var media = AddMedia(dm, "wedding.jpg");
            var manager = Manager(dm, media);
            int step = 0;
            var thread = new System.Threading.Thread(() =>
            {
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
                    if (step == 0 && form is CategorizeView)
                    {
                        step = 1;
                        form.BeginInvoke((Action)(() => ((Button)Find(form, "buttonAdd")).PerformClick()));
                    }
                    else if (step == 1 && form is AddEditDialog)
                    {
                        step = 2;
                        Find(form, "textBoxName").Text = "Weddings";
                        ((Button)Find(form, "buttonOK")).PerformClick();
                    }
                    else if (step == 2 && form is CategorizeView)
                    {
                        step = 3;
                        timer.Stop();
                        ((Button)Find(form, "buttonOk")).PerformClick();
                    }
                };
                timer.Start();
                using (var view = new CategorizeView(manager))
                    view.ShowDialog();
                timer.Dispose();
            });
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromSeconds(60)));
            Assert.Equal(3, step);

            dm = Open(false);
            Assert.Contains("Weddings", dm.GetCategories(CategoryType.Media));
            Assert.Equal(new[] { "Weddings" }, dm.Media.GetAll().Single().Categories);
            Assert.True(dm.IsCategoryUsed(CategoryType.Media, "Weddings"));
        }

        // With several media and no current item, a half-ticked category (some items hold it) is only taken
        // off: the item holding it loses it and the other does not gain it. Removing the category then takes
        // it out of the file.
        [Fact]
        public void HalfTickedCategoryIsOnlyTakenOffAndARemovedCategoryLeavesTheFile()
        {
            var dm = Open(true);
            var media = AddMedia(dm, "a.jpg", "b.jpg");
            dm.GetCategories(CategoryType.Media).Add("Harvest");
            media[0].Categories.Add("Harvest");
            var manager = Manager(dm, media);

            manager.ChangeCategory("Harvest", true, false);
            Assert.All(dm.Media.GetAll(), m => Assert.Empty(m.Categories));

            manager.ChangeCategory("Harvest", false, false);
            Assert.All(dm.Media.GetAll(), m => Assert.Equal(new[] { "Harvest" }, m.Categories));

            manager.RemoveCategory("Harvest");
            dm = Open(false);
            Assert.DoesNotContain("Harvest", dm.GetCategories(CategoryType.Media));
            Assert.Null(dm.GetCategoryId(CategoryType.Media, "Harvest"));
        }

        // The categorize dialog's edits (a category ticked on the second item, a new category ticked on the
        // first, another renamed) reach the file as the changes CalcDifferenceBetweenLists finds: the rename
        // keeps the category on the item holding it (no delete and add), and each item gets only what was
        // ticked on it.
        [Fact]
        public void DialogEditsReachTheFileAsAddRenameAndTicks()
        {
            var dm = Open(true);
            AddMedia(dm, "a.jpg", "b.jpg");
            var media = dm.Media.GetAll().OrderBy(m => m.Filename).ToList();
            media[1].Categories.Add("Other");
            var controller = Controller<CategorizeInDialog>(dm, media);
            var nodes = controller.Nodes;

            nodes[1].Categories.Single(c => c.Name == "Audio").CheckState = true;
            int index = nodes[0].Categories.Max(c => c.Index) + 1;
            foreach (var node in nodes)
            {
                node.Categories.Add(new CategoryModel { Index = index, Name = "Harvest", CheckState = node == nodes[0] });
                node.Categories.Single(c => c.Name == "Other").Name = "Misc";
            }
            controller.Apply();

            dm = Open(false);
            var categories = dm.GetCategories(CategoryType.Media);
            Assert.Contains("Harvest", categories);
            Assert.Contains("Misc", categories);
            Assert.DoesNotContain("Other", categories);
            var back = dm.Media.GetAll().OrderBy(m => m.Filename).ToList();
            Assert.Equal(new[] { "Harvest" }, back[0].Categories);
            Assert.Equal(new[] { "Audio", "Misc" }, back[1].Categories);
        }
    }
}
