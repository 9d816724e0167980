using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using FTM.Data;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// People jobs through FTM.UI.Common's dialogs, over a tree file made in the test.
    /// </summary>
    public class PeopleDialogsTests : TreeFileTestBase
    {
        public PeopleDialogsTests() : base("PeopleDialogs") { }

        // Adding a father as the people panel's PromptCreatePerson does: the dialog is
        // initialized with the role and the tree's surnames, the typed name is taken on OK, and the
        // person data it hands back is created in the tree.
        [Fact]
        public void AddPersonDialogsOkGivesThePersonAddedToTheTree()
        {
            var dm = Open(true);
            var child = dm.People.Create(new PersonData { Name = new PersonName("Tom /Lee/"), Sex = Sex.Male });
            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            PersonData data = null;
            using (var addPerson = new AddPersonDialog(root))
            {
                addPerson.Initialize(Task.FromResult(dm.GetSurnames()), "F", child, "Lee");
                addPerson.Shown += (s, e) =>
                {
                    addPerson.textBoxName.Focus();
                    addPerson.textBoxName.Text = "John Lee";
                    ((Button)addPerson.AcceptButton).Focus();
                    ((Button)addPerson.AcceptButton).PerformClick();
                };
                if (addPerson.ShowDialog() == DialogResult.OK && addPerson.AttachPerson == null)
                    data = addPerson.PersonData;
            }
            Assert.NotNull(data);
            int id = dm.People.Create(data).ID;

            var back = Open(false).People.Get(id);
            Assert.Equal("John", back.Name.GivenName);
            Assert.Equal("Lee", back.Name.FamilyName);
            Assert.Equal(Sex.Male, back.Sex);
        }

        // Edit > Find Individual as LaunchFindIndividualDialog opens it (added to the work item,
        // which gives it its presenter): a name search lists the matching people only.
        [Fact]
        public void FindIndividualListsThePeopleWhoseNameMatches()
        {
            var dm = Open(true);
            foreach (var name in new[] { "John /Lee/", "Mary /Leeson/", "Ann /Hall/" })
                dm.People.Create(new PersonData { Name = new PersonName(name), Sex = Sex.Female });
            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            var previous = System.Threading.SynchronizationContext.Current;
            var context = new QueueContext();
            using (var q = new FindIndividual())
            {
                root.Items.Add(q);
                q.Show();
                // The search reports back through the context it starts under, which the controls
                // made on the way must not replace.
                WindowsFormsSynchronizationContext.AutoInstall = false;
                System.Threading.SynchronizationContext.SetSynchronizationContext(context);
                Func<string, Control> control = name => q.Controls.Find(name, true).Single();
                control("textBoxFindText").Text = "lee*";
                ((Button)control("buttonFind")).PerformClick();
                var watch = Stopwatch.StartNew();
                while (!control("buttonFind").Enabled && watch.Elapsed < TimeSpan.FromSeconds(30))
                    context.Run();
                context.Run();
                System.Threading.SynchronizationContext.SetSynchronizationContext(previous);
                WindowsFormsSynchronizationContext.AutoInstall = true;
                var names = ((DataGridView)control("dataGridView1")).Rows.Cast<DataGridViewRow>()
                    .Select(r => r.Cells[0].Value.ToString()).OrderBy(n => n).ToList();
                Assert.Equal(new[] { "John Lee", "Mary Leeson" }, names);
                Assert.Equal("2", control("labelFoundCount").Text);
            }
        }

        // A typed name holding a title and a nickname, as the person name box hands it to its
        // name dialog: Auto Fix moves both out to the facts to make, and OK gives the plain name.
        [Fact]
        public void NameDialogsAutoFixMovesTitleAndNicknameOut()
        {
            using (var f = new PersonNameInputDialog(null))
            {
                f.ParseName("Dr. John \"Jack\" Smith");
                f.Show();
                Func<string, Button> button = name => (Button)f.Controls.Find(name, true).Single();
                Assert.False(button("btnOk").Enabled);
                button("buttonAutoFix").PerformClick();
                button("btnOk").PerformClick();
                Assert.Equal(DialogResult.OK, f.Result);
                Assert.Equal("Jack", f.Fixes[FactTypeID.Nickname]);
                Assert.Equal("Dr.", f.Fixes[FactTypeID.Title]);
                Assert.Equal("John", f.PersonName.GivenName);
                Assert.Equal("Smith", f.PersonName.FamilyName);
            }
        }

        // Auto Fix takes the title out where it stands as a word, and leaves its letters inside
        // another name part alone.
        [Fact]
        public void NameDialogsAutoFixKeepsASurnameThatStartsWithTheTitle()
        {
            using (var f = new PersonNameInputDialog(null))
            {
                f.ParseName("Dr John Drake");
                f.Show();
                Func<string, Button> button = name => (Button)f.Controls.Find(name, true).Single();
                button("buttonAutoFix").PerformClick();
                button("btnOk").PerformClick();
                Assert.Equal("Dr", f.Fixes[FactTypeID.Title]);
                Assert.Equal("John", f.PersonName.GivenName);
                Assert.Equal("Drake", f.PersonName.FamilyName);
            }
        }
    }
}
