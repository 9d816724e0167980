using System;
using System.Linq;
using FTM.Sync.Mapping;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The sync engine's mapping tables in a tree file the test makes, opened as the engine opens
    /// them (the mapping data provider over the tree file's sync manager).
    /// </summary>
    public class SyncModelTests : TreeFileTestBase
    {
        public SyncModelTests() : base("SyncModel")
        {
        }

        private DataProvider OpenSyncTables()
        {
            Open(true);
            _db.Close();
            _db = null;
            var provider = new DataProvider();
            Assert.True(provider.DF_OpenDatabase("Data Source=" + _file + ";Pooling=False", true));
            Assert.True(provider.IsDataAvailable);
            return provider;
        }

        [Fact]
        public void PersonMappedByBulkSyncIsTemplateUntilTheSyncClearsIt()
        {
            var provider = OpenSyncTables();
            try
            {
                provider.SyncPersonProvider.AddPerson(7, "AMT-7", null, DateTime.UtcNow, DateTime.UtcNow, 1);
                provider.SyncPersonProvider.AddPerson(8, "AMT-8", null, DateTime.UtcNow, DateTime.UtcNow);

                Assert.Equal("AMT-7", provider.SyncPersonProvider.GetPersonAmtId(7));
                Assert.True(provider.SyncPersonProvider.IsTemplate("AMT-7"));
                Assert.False(provider.SyncPersonProvider.IsTemplate("AMT-8"));

                provider.SyncPersonProvider.ClearAllIsTeplate();
                Assert.False(provider.SyncPersonProvider.IsTemplate("AMT-7"));
            }
            finally
            {
                provider.DF_CloseDatabase();
            }
        }

        [Fact]
        public void PhotoCropIsOneTagPerPersonAndPhoto()
        {
            var provider = OpenSyncTables();
            try
            {
                provider.SyncMediaTagProvider.AddTag("P1", "M1", 10.7, 20, 30, 40);
                provider.SyncMediaTagProvider.UpdateTag("P1", "M1", 15, 25, 35, 45);
                provider.SyncMediaTagProvider.AddTag("P2", "M1", 1, 2, 3, 4);

                var tags = provider.SyncMediaTagProvider.GetMediaTagsByMediaAmtId("M1");
                Assert.Equal(2, tags.Count);
                var crop = provider.SyncMediaTagProvider.GetMediaTagsByPersonAmtId("P1").Single();
                Assert.Equal(15, crop.X);
                Assert.Equal(45, crop.Height);

                provider.SyncMediaTagProvider.DeleteTag("P2", "M1");
                Assert.Equal("P1", provider.SyncMediaTagProvider.GetMediaTagsByMediaAmtId("M1").Single().PersonAmtId);
            }
            finally
            {
                provider.DF_CloseDatabase();
            }
        }
    }
}
