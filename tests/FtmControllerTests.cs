using System.Linq;
using System.Windows.Forms;
using FTM.Data;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using static FTM.Tests.ModalDialogs;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// FTMController's jobs (issue 17): the orphan data a person delete offers to clean up.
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

        // The delete dialog's counts (P31): Ann alone cites one citation of the register, Tom another; the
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

        // P34: the merge-duplicate-facts view over its presenter: of Ann's three occupations the two ticked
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

        // P42: Edit › Manage fact types, as FTMController's EditManageFacts runs it (MasterFactsViewController in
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
    }
}
