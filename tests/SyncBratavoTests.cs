using Newtonsoft.Json;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// Tree web API types (009) the sync job builds and reads.
    /// </summary>
    public class SyncBratavoTests
    {
        [Fact]
        public void Tree_gid_is_built_and_read_back_by_its_parts()
        {
            Gid gid = GidHelper.GenerateTreeGID(42);
            Assert.Equal(":1030:42", gid.V);
            Assert.Equal("", GidHelper.GetIdentifier(gid));
            Assert.Equal("1030", GidHelper.GetCollection(gid));
            Assert.Equal("42", GidHelper.GetGroup(gid));
            Assert.Equal(":1030:42", GidHelper.GenerateMemberTreeGID(gid).V);
        }

        [Fact]
        public void Record_moniker_parts_fill_in_order_and_default_to_empty()
        {
            GidHelper.ParseRecordMoniker("123:1030", out var id, out var coll, out var grp);
            Assert.Equal(("123", "1030", ""), (id, coll, grp));
            GidHelper.ParseRecordMoniker("nocolon", out id, out coll, out grp);
            Assert.Equal(("", "", ""), (id, coll, grp));
        }

        [Fact]
        public void Evidence_kind_code_round_trips_known_and_unknown()
        {
            var known = JsonConvert.DeserializeObject<EvidencePointer>("{\"t\":\"uc\"}");
            Assert.Equal(EvidencePointer.TEnum.Uc, known.T);
            var odd = JsonConvert.DeserializeObject<EvidencePointer>("{\"t\":\"zz\"}");
            Assert.Equal(EvidencePointer.TEnum.unknown, odd.T);
            Assert.Contains("\"t\":\"zz\"", JsonConvert.SerializeObject(odd));
        }

        [Fact]
        public void Tree_not_found_reply_is_recognised()
        {
            var r = API3GetTreesResponse.CreateTreeNotFoundErrorResponse();
            Assert.True(API3GetTreesResponse.IsTreeNotFoundErrorResponse(r));
            Assert.False(API3GetTreesResponse.IsTreeNotFoundErrorResponse(new API3GetTreesResponse { ErrorCode = 0 }));
            Assert.False(r.IsResponseValid());
        }
    }
}
