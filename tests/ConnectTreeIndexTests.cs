using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using FTM.Shared;
using FTM.UI.TreeSharingModule;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The older tree index dialog (022 TreeIndexDialogViewModel): its person provider pages the
    /// tree's people sorted by the column clicked, "New" by whether the person is living and not
    /// shown before (a predicate order the person list sorts by), "Name" by the formatted name.
    /// </summary>
    public class ConnectTreeIndexTests : TreeFileTestBase
    {
        public ConnectTreeIndexTests() : base("ConnectTreeIndex") { }

        [Fact]
        public async Task TreeIndexListsNewLivingPeopleFirstAndSortsByName()
        {
            var dm = Open(true);
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var bob = dm.People.Create(new PersonData { Name = new PersonName("Bob /Lee/"), Sex = Sex.Male });
            var cid = dm.People.Create(new PersonData { Name = new PersonName("Cid /Lee/"), Sex = Sex.Male });

            // Ann and Cid are living; Ann was shown in the previous session.
            var type = typeof(TreeIndexDialogViewModel).GetNestedType("PersonProvider", BindingFlags.NonPublic);
            object provider = Activator.CreateInstance(type, dm, (IEnumerable<int>)new[] { (int)ann.ID, (int)cid.ID }, new HashSet<int> { (int)ann.ID });
            Func<IList<int>, Task> init = excluded => (Task)type.GetMethod("Init").Invoke(provider, new object[] { excluded });
            Func<IList<string>> names = () => ((IEnumerable<TreePersonViewModel>)type.GetMethod("FetchRange").Invoke(provider, new object[] { 0, 10 }))
                .Select(p => p.Person.Name.GivenName).ToList();

            type.GetProperty("SortingParams").SetValue(provider, new List<(string, bool)> { (GlobalStrings.New, false) });
            await init(null);
            Assert.Equal(new[] { "Cid", "Ann", "Bob" }, names());

            type.GetProperty("SortingParams").SetValue(provider, new List<(string, bool)> { (GlobalStrings.InviteLivingRelatives_Name, false) });
            await init(null);
            Assert.Equal(new[] { "Cid", "Bob", "Ann" }, names());

            // Excluded people are left out.
            await init(new List<int> { (int)bob.ID });
            Assert.Equal(new[] { "Cid", "Ann" }, names());
        }
    }
}
