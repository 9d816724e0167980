using System.Linq;
using System.Windows.Forms;
using FTM.Data;
using FTM.UI.PublishModule;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Configuration;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// Resource values the first commit's Designer comments give, as the program shows them.
    /// </summary>
    public class ResourceGivenValuesTests : TreeFileTestBase
    {
        public ResourceGivenValuesTests() : base("ResourceGivenValues") { }

        // The Publish workspace opens on its first category, the charts, and the collection
        // list names each chart by its caption: the category and the pedigree chart by the texts
        // their resources give, not by their keys made readable, each with its picture.
        [Fact]
        public void PublishListNamesThePedigreeChartByItsCaption()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                IPerson tom = dm.People.Create(new PersonData { Name = new PersonName("Tom /Lee/"), Sex = Sex.Male });
                var root = ShellRoot("Publish_View", "Publish_ViewCollection", "Publish_ViewDetails", "MediaPrintMediaItemReport");
                root.Services.Add<IDataService>(dm);
                root.Services.AddNew<WorkItemActivationService, IWorkItemActivationService>();
                root.Workspaces.Add(new DeckWorkspace(), "MainWorkspace");
                root.UIExtensionSites.RegisterSite("MainToolbar", new ToolStrip());
                root.UIExtensionSites.RegisterSite("ViewMenu", new ToolStripMenuItem());
                root.State["SelectedPerson"] = tom;
                root.State["BookMode"] = false;
                new ModuleLoaderService().Load(root, new ModuleInfo("FTM.UI.PublishModule.dll"));
                root.Commands["Publish_View"].Execute();

                using (var window = new Form())
                {
                    window.Controls.Add((Control)root.Workspaces["MainWorkspace"]);
                    window.Show();
                    var items = root.WorkItems.FindByType<ControlledWorkItem<ModuleController>>().Single()
                        .WorkItems.Get<WorkItem>("CollectionWorkItem").Items;
                    var categories = (ListView)items.FindByType<PublishCollectionListView>().Single().Controls.Find("listView1", true).Single();
                    var list = (ListView)items.FindByType<PublishCollectionListCollectionView>().Single().Controls.Find("listView1", true).Single();
                    var captions = list.Items.Cast<ListViewItem>().Select(i => i.Text).ToList();
                    // The list draws each row with its picture (a row without one throws in the draw).
                    Assert.All(list.Items.Cast<ListViewItem>(), i => Assert.NotEqual(-1, i.ImageIndex));

                    Assert.Equal(ChartTypeResources.A_Charts, categories.SelectedItems.Cast<ListViewItem>().Single().Text);
                    Assert.NotEqual("A Charts", ChartTypeResources.A_Charts);

                    Assert.Contains(AncestorChartResources.Chart_A_Pedigree, captions);
                    Assert.DoesNotContain("Chart A Pedigree", captions);
                }
            });
        }
    }
}
