using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FTM.Data;
using FTM.Data.DB.SQLite;
using FTM.Data.NextDB;
using FTM.Data.Sort;
using FTM.Shared.Controls;
using FTM.Shared.SortedList;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The find-person dialog's search over a tree file: the people sorted by name as the dialog
    /// lists them, less the people the controller excludes, searched as the find box does.
    /// </summary>
    public class FindPersonTests : TreeFileTestBase
    {
        public FindPersonTests() : base("FindPerson") { }

        private class SearchUI : ISearchUIInterface
        {
            public int Result = -2;
            public void SearchResult(int index) { Result = index; }
            public void BeginSearch() { }
            public void EndSearch() { }
        }

        private DataManager NewTree(params string[] names)
        {
            var dm = Open(true);
            foreach (string name in names)
                dm.People.Create(new PersonData { Name = new PersonName(name), Sex = Sex.Unknown });
            return dm;
        }

        // The dialog's name column order: reversed full name, then birth.
        private static IFtmPersonSortedList ByName(DataManager dm, params int[] excluded)
        {
            var list = ((IFtmSortedPersonProvider)dm.People).GetSortedBySortOrder(
                FtmPersonSortOrder.FullNameReversed, true, FtmPersonSortOrder.BirthDate, true, PersonFormatInfo.Default).Result;
            if (excluded.Length > 0)
                list.SetFilteredIds(excluded, FilterMode.Exclude).Wait();
            return list;
        }

        private static async Task<string> Find(IFtmPersonSortedList list, string text)
        {
            var ui = new SearchUI();
            await new FindPersonManager(ui).SearchAsync(list, text, useFilter: true);
            return ui.Result < 0 ? null : list[ui.Result].Name.GivenName;
        }

        [Fact]
        public async Task TypedTextFindsTheFirstPersonWhoseNameHoldsItInAnyCase()
        {
            var dm = NewTree("Ann /Zeta/", "Cal /Lee/", "Bob /Lee/", "Dan /Ray/");
            var list = ByName(dm);

            Assert.Equal("Bob", await Find(list, "lee"));
            Assert.Equal("Dan", await Find(list, "AY"));
            Assert.Null(await Find(list, "Smith"));
        }

        [Fact]
        public async Task PeopleTheControllerExcludesAreNotFound()
        {
            var dm = NewTree("Bob /Lee/", "Cal /Lee/", "Ann /Zeta/");
            int bob = dm.People.GetAll().Single(p => p.Name.GivenName == "Bob").ID;
            var list = ByName(dm, bob);

            Assert.Equal(2, list.Count);
            Assert.Equal("Cal", await Find(list, "Lee"));
        }
    }
}
