using System.Collections.Generic;
using System.Linq;
using FTM.Sync.Shared;
using FTM.UI.PlanModule;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// P90 download an online tree: the download service's answer imported as the bulk download
    /// dialog imports it (SyncImportController's second constructor, 011's
    /// VeldaniaSyncImportProvider with 009's AP3TreesDataReader). The tree service has no
    /// stand-in, so the answer is made as 044's DownloadFullTreeServiceProvider makes it.
    /// </summary>
    [Collection("SyncEngine")]
    public class DownloadVersionTests : TreeFileTestBase
    {
        public DownloadVersionTests() : base("DownloadVersion")
        {
            typeof(FTM.Data.NextDB.DbProviderFactory).GetField("s_default", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .SetValue(null, new FTM.Data.DB.SQLite.SQLiteProviderFactory());
        }

        private static Person OnlinePerson(string id, string given, string sex) => new Person(new Gid(id + ":1000:4204"))
        {
            Names = new List<Name> { new Name(given, null, "Lee") { Id = id + "n" } },
            Genders = new List<Gender> { new Gender(sex) { Id = id + "s" } }
        };

        // The downloaded tree carries the version of the data it holds, which the import provider
        // checks: the new tree file holds the online tree's people.
        [Fact]
        public void DownloadedTreeImportedThroughTheImportProviderHoldsItsPeople()
        {
            var download = new API3DownloadTreeResponse { Version = ATM3Settings.CurrentVersion };
            download.PersonsCollection.Add(OnlinePerson("1", "John", Gender.GEnum.Male));
            download.PersonsCollection.Add(OnlinePerson("2", "Ann", Gender.GEnum.Female));

            var syncManager = new FTM.Sync.Manager.SyncManager();
            var controller = new SyncImportController(4204, download, null, _file, syncManager, null, LinkedUnlinkedAction.Unlinked, null, null, false);
            string failure = null;
            controller.ImportFailed += (s, e) => failure = e.Data;
            Assert.True(controller.RunImport(), failure);

            Assert.Equal(new[] { "Ann", "John" }, Open(false).People.GetAll().Select(p => p.Name.GivenName).OrderBy(n => n));
        }
    }
}
