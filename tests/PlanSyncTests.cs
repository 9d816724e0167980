using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FTM.Data;
using FTM.Shared;
using FTM.Sync.Data;
using FTM.UI.PlanModule.Views.SyncUI;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;
using SyncEngine = FTM.Sync.Manager.SyncManager;

namespace FTM.Tests
{
    /// <summary>
    /// The Plan module's sync screens: conflicts the sync engine finds between the tree file's and
    /// the online changes, settled through AutoResolveConflictsDialog and its presenter.
    /// </summary>
    public class PlanSyncTests : TreeFileTestBase
    {
        public PlanSyncTests() : base("PlanSync")
        {
        }

        // A person whose birth was changed in the tree file (Leeds) and online (York), as the engine
        // finds it on a tree file the test makes.
        private ConflictCollection Conflicts(out Project ftmChanges, out Project amtChanges)
        {
            var dm = Open(true);
            int personId = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female }).ID;
            _db.Close();
            _db = null;
            Project Changes(string birthPlace)
            {
                var changes = new Project();
                var person = new Person { Id = personId.ToString(), AmtId = "P-1", Operation = OperationType.Modify };
                person.Facts.Add(new Fact { Id = "B-1", AmtId = "P-1-birth", Token = FactTokenName.Birth, Type = "Birth", Value = birthPlace, Operation = OperationType.Modify });
                changes.People.Add(person);
                return changes;
            }

            ftmChanges = Changes("Leeds");
            amtChanges = Changes("York");
            var ftmId = Guid.NewGuid();
#pragma warning disable CS0618 // opening the sync tables alone is what the test needs
            using (var engine = new SyncEngine(true))
            {
                engine.OpenDatabase("Data Source=" + _file + ";Pooling=False", ftmId, true);
                engine.SetSyncState(new FtmSyncState { FtmId = ftmId, TreeId = 42, TreeName = "Lee" }, false);
                return engine.IdentifyConflicts(ftmChanges, amtChanges, new HashSet<string>());
            }
#pragma warning restore CS0618
        }

        // The dialog lists each conflict; "keep the tree file's version" clears the online change, so
        // the resolved online changes leave the person alone, while the tree file's change stays to
        // be uploaded.
        [Fact]
        public void ConflictsAreSettledForTheTreeFileThroughTheDialog()
        {
            var conflicts = Conflicts(out Project ftmChanges, out Project amtChanges);
            string[] listed = null;
            ModalDialogs.OnUiThread(() =>
            {
                using (var dialog = new AutoResolveConflictsDialog { Presenter = new AutoResolveConflictsDialogPresenter() })
                {
                    dialog.Conflicts = conflicts;
                    ModalDialogs.Modal(() => dialog.ShowDialog(), form =>
                    {
                        var list = form.Controls.Find("listViewConflicts", true).OfType<ListView>().Single();
                        listed = list.Items.Cast<ListViewItem>().Single().SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
                        form.Controls.Find("radioButtonFTM", true).OfType<RadioButton>().Single().Checked = true;
                        form.Controls.Find("buttonContinue", true).OfType<Button>().Single().PerformClick();
                    });
                    Assert.Equal(DialogResult.OK, dialog.DialogResult);
                    amtChanges = dialog.AmtProject(amtChanges);
                    ftmChanges = dialog.FtmProject(ftmChanges);
                }
            });

            Assert.Equal(new[] { "Birth", "York" }, listed.Skip(1));
            var online = Assert.Single(amtChanges.People);
            Assert.Equal(OperationType.None, Assert.Single(online.Facts).Operation);
            Assert.Equal(OperationType.None, online.Operation);
            Assert.Equal(OperationType.Modify, Assert.Single(Assert.Single(ftmChanges.People).Facts).Operation);
        }

        // Taking the online version instead keeps the online change to be written to the tree file
        // and drops the tree file's change from the upload.
        [Fact]
        public void ConflictsSettledForTheOnlineTreeDropTheTreeFilesChange()
        {
            var conflicts = Conflicts(out Project ftmChanges, out Project amtChanges);
            var presenter = new AutoResolveConflictsDialogPresenter { Conflicts = conflicts };

            presenter.ResolveFenbera();

            Assert.Equal(OperationType.None, Assert.Single(Assert.Single(ftmChanges.People).Facts).Operation);
            Assert.Equal(OperationType.Modify, Assert.Single(Assert.Single(amtChanges.People).Facts).Operation);
        }
    }
}
