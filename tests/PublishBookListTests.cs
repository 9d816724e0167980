using System;
using System.Linq;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.Data;
using FTM.Shared;
using FTM.UI.PublishModule;
using FTM.UI.PublishModule.Views;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;
using static FTM.Tests.PublishChartExportTitleTests;
using static FTM.Tests.PublishChoiceTests;

namespace FTM.Tests
{
    /// <summary>
    /// Books made and reopened through the Publish list's view and presenter as the Publish
    /// module, loaded from its catalog name, joins them.
    /// </summary>
    public class PublishBookListTests : TreeFileTestBase
    {
        public PublishBookListTests() : base("PublishBookList") { }

        // The Publish collection as shown (the handles of its lists made; they aren't painted
        // here): its categories, its list view and that view's rows.
        internal static (ListView Categories, PublishCollectionListCollectionView List, ListView Rows) Collection(WorkItem root)
        {
            root.Commands["Publish_ViewCollection"].Execute();
            var views = ModuleWorkItem(root, "CollectionWorkItem").Items;
            var categories = (ListView)views.FindByType<PublishCollectionListView>().Single().Controls.Find("listView1", true).Single();
            var list = views.FindByType<PublishCollectionListCollectionView>().Single();
            var rows = (ListView)list.Controls.Find("listView1", true).Single();
            Assert.NotEqual(IntPtr.Zero, categories.Handle);
            Assert.NotEqual(IntPtr.Zero, rows.Handle);
            return (categories, list, rows);
        }

        internal static void Click(ListView list, string text) => list.Items.Cast<ListViewItem>().Single(i => i.Text == text).Selected = true;

        // "A Genealogy Book" chosen under Books and created: the save dialog names it, and it opens
        // in book mode in the outline; on the reopened tree the book, still empty, listed under
        // Saved Books (the info panel offering to open it), opens from its row in book mode (and
        // no options editor), where a pedigree is added, and the saved book keeps it.
        [Fact]
        public void BookMadeFromTheBooksRowReopensFromSavedBooksWithItsItems()
        {
            PersonID annId = PersonID.None;
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                IPerson ann = PublishChartJobTests.Family(dm);
                annId = ann.ID;
                WorkItem root = PublishModule(dm, ann);
                var collection = Collection(root);
                ProjectSettingsProvider.DataProvider = dm.NextDB;
                try
                {
                    NewBook(collection, "Lee family");
                    var outline = (PublishDetailsBookOutlineView)ModuleWorkItem(root, "DetailsWorkItem").Items["PublishDetailsBookOutlineView"];
                    Assert.Equal(PublicationCategory.Book, dm.Publications.GetAll().Single(p => p.Name == "Lee family").Category);
                    Assert.True((bool)root.State["BookMode"]);
                    Assert.Equal("Lee family", outline.Controls.OfType<Label>().Single().Text);
                }
                finally
                {
                    ProjectSettingsProvider.DataProvider = null;
                }
            });

            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(false);
                WorkItem root = PublishModule(dm, dm.People.Get(annId));
                var collection = Collection(root);
                ProjectSettingsProvider.DataProvider = dm.NextDB;
                try
                {
                    Click(collection.Categories, SavedPublicationsResources.K_SavedBooks);
                    ListViewItem row = collection.Rows.Items.Cast<ListViewItem>().Single();
                    Assert.Equal("Lee family", row.Text);
                    row.Selected = true;
                    var info = ModuleWorkItem(root, "CollectionWorkItem").Items.FindByType<PublishCollectionInfoView>().Single();
                    Assert.Equal(string.Format(GlobalStrings.OpenCombined, GlobalStrings.BookType), info.Controls.Find("btnCreate", true).Single().Text);
                    collection.List.CreateChartReport();
                    WorkItem details = ModuleWorkItem(root, "DetailsWorkItem");
                    var outline = (PublishDetailsBookOutlineView)details.Items["PublishDetailsBookOutlineView"];
                    Assert.True((bool)root.State["BookMode"]);
                    Assert.Equal("Lee family", outline.Controls.OfType<Label>().Single().Text);
                    Assert.Empty(outline.Controls.OfType<ListView>().Single().Items);
                    var editView = details.Items.FindByType<PublishDetailsEditView>().Single();
                    Assert.Empty(editView.Controls.Find("panelEditView", true).Single().Controls);
                    AddToBook(root, ChartReportType.AncestorChart_A_Pedigree);
                }
                finally
                {
                    ProjectSettingsProvider.DataProvider = null;
                }
                Assert.Equal(new[] { ChartReportType.AncestorChart_A_Pedigree }, ItemTypes(dm, "Lee family"));
            });
        }

        // A saved book opened from Saved Books, then, back in the list, "A Genealogy Book"
        // created as "Lee book": the outline shows the new book, the pedigree then added goes
        // into it, and the book opened before keeps what it had.
        [Fact]
        public void NewBookFromTheBooksRowAfterAnotherBookIsTheOneLoadedAndTakesTheItems()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                WorkItem root = PublishModule(dm, PublishChartJobTests.Family(dm));
                string earlier = BookOfCharts(dm, root, ChartReportType.AncestorChart_B_Descendant).Xml;
                var collection = Collection(root);
                ProjectSettingsProvider.DataProvider = dm.NextDB;
                try
                {
                    Click(collection.Categories, SavedPublicationsResources.K_SavedBooks);
                    Click(collection.Rows, "Lee family");
                    collection.List.CreateChartReport();
                    NewBook(Collection(root), "Lee book");
                    var outline = (PublishDetailsBookOutlineView)ModuleWorkItem(root, "DetailsWorkItem").Items["PublishDetailsBookOutlineView"];
                    Assert.Equal("Lee book", outline.Controls.OfType<Label>().Single().Text);
                    AddToBook(root, ChartReportType.AncestorChart_A_Pedigree);
                }
                finally
                {
                    ProjectSettingsProvider.DataProvider = null;
                }
                Assert.Equal(new[] { ChartReportType.AncestorChart_A_Pedigree }, ItemTypes(dm, "Lee book"));
                Assert.Equal(earlier, dm.Publications.GetAll().Single(p => p.Name == "Lee family").Xml);
            });
        }

        // "A Genealogy Book" chosen under Books and created under the name given in its save dialog.
        private static void NewBook((ListView Categories, PublishCollectionListCollectionView List, ListView Rows) collection, string name)
        {
            Click(collection.Categories, ChartTypeResources.I_Books);
            Click(collection.Rows, BooksChartResource.Books_A_GenealogyBook);
            ModalDialogs.Modal(() => collection.List.CreateChartReport(), dialog =>
            {
                dialog.Controls.Find("textBoxChartName", true).Single().Text = name;
                ((Button)dialog.Controls.Find("buttonOK", true).Single()).PerformClick();
            });
        }

        // The types of the items the saved book of this name keeps.
        private static ChartReportType[] ItemTypes(DataManager dm, string name)
        {
            var book = new PersistableBook(new BookProperties());
            book.Set(dm.Publications.GetAll().Single(p => p.Name == name).Xml);
            return book.SavedItems.Keys.Select(id => BasePublicationType.Type(dm.Publications.Get(id).Type)).ToArray();
        }
    }
}
