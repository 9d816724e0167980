using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using FTM.Data;
using FTM.Data.Commands;
using FTM.Data.Kinship;
using FTM.Shared;
using FTM.Shared.Commands;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// FTM.Data kinship: the graph of people and couples that DataManager keeps in step with the
    /// tree, and the roles read from the shortest path between two people. The people here have no
    /// recorded sex, so the roles use the neutral letters (P parent, C child, G sibling, E spouse).
    /// </summary>
    public class DataManagerKinshipTests
    {
        // Grandparents 1+2 (couple 10) have Father 3 and Uncle 4; Father 3 + Mother 5 (couple 20)
        // have Ego 6 and Sibling 7; Uncle 4 + Aunt 8 (couple 30) have Cousin 9; 11 is a stranger.
        private static MyKinshipManager Family()
        {
            var kinship = new MyKinshipManager(NoPeopleDataService.Create());
            for (int id = 1; id <= 11; id++) kinship.AddPerson((PersonID)id);
            kinship.AddRelationship((RelationshipID)10, (PersonID)1, (PersonID)2);
            kinship.AddRelationship((RelationshipID)20, (PersonID)3, (PersonID)5);
            kinship.AddRelationship((RelationshipID)30, (PersonID)4, (PersonID)8);
            kinship.AddChild((RelationshipID)10, (PersonID)3);
            kinship.AddChild((RelationshipID)10, (PersonID)4);
            kinship.AddChild((RelationshipID)20, (PersonID)6);
            kinship.AddChild((RelationshipID)20, (PersonID)7);
            kinship.AddChild((RelationshipID)30, (PersonID)9);
            return kinship;
        }

        private static string Role(MyKinshipManager kinship, int ego, int other)
        {
            return kinship.CalculateKinship((PersonID)ego, (PersonID)other).Role;
        }

        [Fact]
        public void RolesFollowTheShortestLineBetweenRelatives()
        {
            var kinship = Family();

            Assert.Equal("P", Role(kinship, 6, 3));
            Assert.Equal("C", Role(kinship, 3, 6));
            Assert.Equal("G", Role(kinship, 6, 7));
            Assert.Equal("PP", Role(kinship, 6, 1));
            Assert.Equal("PG", Role(kinship, 6, 4));
            Assert.Equal("PGC", Role(kinship, 6, 9));
        }

        [Fact]
        public void StrangerHasNoRoleAndUnknownPersonHasNoKinship()
        {
            var kinship = Family();

            Assert.Equal(string.Empty, Role(kinship, 6, 11));
            Assert.Null(kinship.CalculateKinship((PersonID)6, (PersonID)99));
        }

        [Fact]
        public void RemovingAChildDropsTheCachedPathThroughIt()
        {
            var kinship = Family();
            Assert.Equal("G", Role(kinship, 6, 7));

            kinship.RemoveChild((RelationshipID)20, (PersonID)7);

            Assert.Equal(string.Empty, Role(kinship, 6, 7));
        }

        [Fact]
        public void AncestorAndDescendantTermsIgnoreSex()
        {
            Assert.True(Kinship.IsAncestor("FM"));
            Assert.False(Kinship.IsAncestor("PGC"));
            Assert.True(Kinship.IsDescendant("SD"));
            Assert.False(Kinship.IsDescendant(string.Empty));
        }

        /// <summary>
        /// An IDataService whose person manager knows nobody, so every person reads as of unknown
        /// sex; any other member fails the test.
        /// </summary>
        private class NoPeopleDataService : RealProxy
        {
            private readonly PersonManager _people = new NoPeople();

            private NoPeopleDataService() : base(typeof(IDataService)) { }

            public static IDataService Create() => (IDataService)new NoPeopleDataService().GetTransparentProxy();

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                if (call.MethodName == "get_People")
                    return new ReturnMessage(_people, null, 0, call.LogicalCallContext, call);
                throw new NotSupportedException(call.MethodName);
            }

            private class NoPeople : PersonManager
            {
                public override int Count => 0;
                protected override IPerson InnerInflate(int id, object data) => null;
                protected override IList<IPerson> InnerGetAll() => new List<IPerson>();
                protected override IPerson InnerCreate(PersonData data) => null;
                protected override PersonData InnerDelete(IPerson item) => null;
                protected override IPerson InnerGet(int id) => null;
            }
        }
    }

    /// <summary>
    /// FTM.Data undoable file command: renaming a media file is undone and redone through the
    /// command manager's stacks.
    /// </summary>
    public class DataManagerFileCommandTests
    {
        [Fact]
        public void RenameFileIsUndoneAndRedone()
        {
            FtmTransactionScope.SetTransactionInitiationAction((boundary, checkKeys, tableId) => null);
            string dir = Path.Combine(Path.GetTempPath(), "RenameCmd" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string src = Path.Combine(dir, "a.jpg"), dest = Path.Combine(dir, "b.jpg");
                File.WriteAllText(src, "photo");
                var manager = new CommandManager();

                manager.Execute(new CommandRenameFile(src, dest));
                Assert.True(File.Exists(dest) && !File.Exists(src));

                manager.Undo();
                Assert.True(File.Exists(src) && !File.Exists(dest));

                manager.Redo();
                Assert.Equal("photo", File.ReadAllText(dest));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }

    /// <summary>
    /// FTM.Data merge: a shared ordinance of two records counts as the same only when the people it
    /// points at carry the same FamilySearch id.
    /// </summary>
    public class DataManagerMergeTests
    {
        private static Fenbera.PersonModel.Event OrdinanceFor(Fenbera.PersonModel.Container container, string gid, string familySearchId)
        {
            var person = new Fenbera.PersonModel.Person { Gid = new Fenbera.PersonModel.GID(gid) };
            person.Identifiers.Add(new Fenbera.PersonModel.Identifier(Fenbera.PersonModel.IdentifierType.FamilySearch, familySearchId));
            container.Persons.Add(person);
            return new Fenbera.PersonModel.Event { TargetGid = person.Gid };
        }

        [Fact]
        public void OrdinancesMatchOnlyOnTheSameFamilySearchId()
        {
            var utils = new FTM.Data.PersonModel.FamilySearchUtilities();
            var treeA = new Fenbera.PersonModel.Container();
            var treeB = new Fenbera.PersonModel.Container();
            var a = OrdinanceFor(treeA, "1", "KW1-ABC");
            var same = OrdinanceFor(treeB, "2", "KW1-ABC");
            var other = OrdinanceFor(treeB, "3", "KW9-XYZ");

            Assert.Same(a, utils.CheckForMatchingFsId(a, same, treeA, treeB));
            Assert.Null(utils.CheckForMatchingFsId(a, other, treeA, treeB));
        }

        [Fact]
        public void EventMergedIntoOneWithoutAPlaceKeepsItsNormalizedPlace()
        {
            var dst = new Fenbera.PersonModel.Event { Type = Fenbera.PersonModel.EventType.Birth, Date = "3 Mar 1901" };
            var src = new Fenbera.PersonModel.Event { Type = Fenbera.PersonModel.EventType.Birth, Place = "Boston" };
            Fenbera.PersonModel.AttributeExtensions.Set(src.NormalizedPlace, city: "Boston");

            var merged = FTM.Data.PersonModel.MergeExtensions.Merge(dst, src, new FTM.Data.PersonModel.MergeOptions { Master = FTM.Data.PersonModel.MergeEntity.Destination, PropertyMask = FTM.Data.PersonModel.EntityProperties.EventMask });

            Assert.Equal("3 Mar 1901", merged.Date);
            Assert.Equal("Boston", Fenbera.PersonModel.AttributeExtensions.City(merged.NormalizedPlace));
        }

        [Fact]
        public void PersonsMergedWithoutContributorEvidenceKeepNoCitationOfTheMergedPerson()
        {
            var from = new Fenbera.PersonModel.Person { Gid = new Fenbera.PersonModel.GID("1") };
            var birth = new Fenbera.PersonModel.Event { Type = Fenbera.PersonModel.EventType.Birth, Date = "3 Mar 1901" };
            birth.Evidence.Add(new Fenbera.PersonModel.EvidencePointer { Gid = new Fenbera.PersonModel.GID("5"), CitationGid = new Fenbera.PersonModel.GID("7") });
            from.Events.Add(birth);

            var merged = Fenbera.PersonModel.MergeExtensions.FastMergePersons(new[] { from }, null, new Fenbera.PersonModel.MergeOptions { AddContributorEvidence = false });

            Assert.Null(merged.Events.Single().Evidence.Single().CitationGid);
        }
    }

    /// <summary>
    /// FTM.Data over a tree opened again from its file, as File › Open opens it.
    /// </summary>
    public class DataManagerReopenedTreeTests : TreeFileTestBase
    {
        public DataManagerReopenedTreeTests() : base("DataManagerReopened") { }

        // A web link, a Death with no place, a link to a picture already in the tree and a link of a
        // citation already in the tree to Ann's birth, each the first change after the tree is opened, get
        // the next free id of their table; the file's integrity check is ok.
        [Fact]
        public void FirstRecordAfterTheOpenGetsTheNextFreeIdOfItsTable()
        {
            var dm = Open(true);
            Func<string, int, IPerson> person = (name, year) =>
            {
                var p = dm.People.Create(new PersonData { Name = new PersonName(name), Sex = Sex.Unknown });
                ((IFactContainer)p).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null, Date.CreateInstance(SDNDate.Encode(year, null, null)), null));
                return p;
            };
            Func<IPerson, ICitationContainer> birth = p => (ICitationContainer)((IFactContainer)p).Facts.FindAll(FactTypeID.Birth).Single();
            var bob = person("Bob /Lee/", 1888);
            int annId = person("Ann /Lee/", 1890).ID;
            var picture = dm.Media.Create(new MediaData { Caption = "Leeds", Filename = Path.Combine(_dir, "leeds.png") });
            var citation = dm.Citations.Create(new CitationData { MasterSourceID = dm.MasterSources.Create(new MasterSourceData { Title = "Register" }).ID, Location = "p. 4" });
            ((IWebLinkContainer)bob).WebLinks.Create(new WebLinkData { Name = "Bob", URL = "http://example.org/bob" });
            ((IMediaContainer)bob).Media.Attach(picture);
            birth(bob).Citations.Attach(citation);
            Func<string, long> scalar = sql =>
            {
                using (var conn = new SQLiteConnection("Data Source=" + _file + ";Pooling=False"))
                using (var cmd = conn.CreateCommand())
                {
                    conn.Open();
                    cmd.CommandText = sql;
                    return Convert.ToInt64(cmd.ExecuteScalar());
                }
            };

            var firsts = new Dictionary<string, Action<DataManager, IPerson>>
            {
                ["WebLink"] = (d, ann) => ((IWebLinkContainer)ann).WebLinks.Create(new WebLinkData { Name = "Leeds parish", URL = "http://example.org/leeds" }),
                ["Fact"] = (d, ann) => ((IFactContainer)ann).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Death), null, Date.CreateInstance(SDNDate.Encode(1920, null, null)), null)),
                ["MediaLink"] = (d, ann) => ((IMediaContainer)ann).Media.Attach(d.Media.Get(picture.ID)),
                ["SourceLink"] = (d, ann) => birth(ann).Citations.Attach(d.Citations.Get(citation.ID)),
            };
            foreach (var first in firsts)
            {
                dm = Open(false);
                long max = scalar("SELECT MAX(ID) FROM " + first.Key), count = scalar("SELECT COUNT(*) FROM " + first.Key);
                first.Value(dm, dm.People.Get(annId));
                Assert.Equal(new[] { max + 1, count + 1 }, new[] { scalar("SELECT MAX(ID) FROM " + first.Key), scalar("SELECT COUNT(*) FROM " + first.Key) });
            }
            using (var conn = new SQLiteConnection("Data Source=" + _file + ";Pooling=False"))
            using (var cmd = new SQLiteCommand("PRAGMA integrity_check", conn))
            {
                conn.Open();
                Assert.Equal("ok", cmd.ExecuteScalar());
            }
        }
    }
}
