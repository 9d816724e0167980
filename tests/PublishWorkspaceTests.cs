using FTM.UI.PublishModule.Models.Reports;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The publish workspace's report pieces that are in the build (019).
    /// </summary>
    public class PublishWorkspaceTests
    {
        // P81 kinship report: a relative's long kinship code is reduced to the word the report
        // prints; a code the table lacks is cut to its last two letters ("FFB", father's father's
        // brother, prints as uncle) and an unknown one stays undefined.
        [Fact]
        public void KinshipCodesReduceToTheRoleTheReportPrints()
        {
            Assert.Equal(ReducedKinshipRole.Mother, KinshipRoleReducer.Reduce("M", null));
            Assert.Equal(ReducedKinshipRole.Uncle, KinshipRoleReducer.Reduce("FFB", null));
            Assert.Equal(ReducedKinshipRole.NieceHalf, KinshipRoleReducer.Reduce("FSD", null));
            Assert.Equal(ReducedKinshipRole.Undefined, KinshipRoleReducer.Reduce("XQ", null));
        }
    }
}
