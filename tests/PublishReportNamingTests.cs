using System.Linq;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.Data;
using FTM.UI.PublishModule.Models.PersistableReports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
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
    /// One name for the family group sheet: the book's report factory, the saved preferences and
    /// the option model agree on it.
    /// </summary>
    public class PublishReportNamingTests : TreeFileTestBase
    {
        public PublishReportNamingTests() : base("PublishReportNaming") { }

        // A book's family group sheet, as the Publish list offers it, starts from the options the user
        // keeps as preferred for the report, rooted at the person it is made for.
        [Fact]
        public void BooksFamilyGroupSheetGetsThePreferredOptions()
        {
            var dm = Open(true);
            var tom = dm.People.Create(new PersonData { Name = new PersonName("Tom /Lee/"), Sex = Sex.Male });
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
            var assistant = (PublicationManagerAssistant)root.State["PublicationManagerAssistant"];
            var list = (FTM.UI.PublishModule.Models.ChartReportTypesList)root.State["ChartReportTypeList"];
            var listed = list.GetChartReportGroupMembers(ChartReportGroup.Relationship).Single(i => i.Type == ChartReportType.FamilyGroupSheet);

            new FamilyGroupSheetReportOptions { ExtraChildren = 3 }.SaveReportSettings();
            try
            {
                var report = PublicationManagerAssistant.CreateReportForBook(listed.Type, tom, new BookProperties(), assistant, dm);
                var saved = PersistableReport.Factory(report.Xml);
                Assert.Equal(3, Assert.IsType<FamilyGroupSheetReportOptions>(saved.ReportOptions).ExtraChildren);
                Assert.Equal((int)tom.ID, saved.RootPersonId);
            }
            finally
            {
                FTM.UI.PublishModule.Properties.Settings.Default.FamilyGroupSheetPreferredSettings = string.Empty;
            }
        }
    }
}
