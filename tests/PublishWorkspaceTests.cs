using System.Collections.Generic;
using System.Linq;
using FTM.Data;
using FTM.Shared;
using FTM.UI.PublishModule.Models.Reports;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The publish workspace's report pieces that are in the build (019).
    /// </summary>
    public class PublishWorkspaceTests : TreeFileTestBase
    {
        public PublishWorkspaceTests() : base("PublishWorkspace") { }

        private static IPerson AddPerson(DataManager dm, string name, Sex sex)
        {
            return dm.People.Create(new PersonData { Name = new PersonName(name), Sex = sex });
        }

        // Surname report: the people of three generations on a tree file are counted per
        // surname with their men and women, the largest surname first when the report sorts by
        // count; the totals count people. (No one has a birth, so no years.)
        [Fact]
        public void SurnameReportCountsPeoplePerSurnameOnTheTree()
        {
            var dm = Open(true);
            var people = new List<IPerson>
            {
                AddPerson(dm, "Tom /Lee/", Sex.Male),
                AddPerson(dm, "Eve /Ray/", Sex.Female),
                AddPerson(dm, "Ann /Lee/", Sex.Female),
                AddPerson(dm, "Sam /Lee/", Sex.Male),
            };
            var ids = people.Select(p => p.ID).ToList();
            dm = Open(false);
            var stats = new SurnameStats(dm, true, true, ids.Select(id => dm.People.Get(id)).ToList());
            stats.GenerateData();

            var data = (SurnameStats.SurnameInformationContainer)stats.DataSource;
            Assert.Equal(new[] { "Lee", "Ray" }, data.SurnameInfos.Select(i => i.Surname).ToArray());
            var lee = data.SurnameInfos[0];
            Assert.Equal(3, lee.Count);
            Assert.Equal(2, lee.NumberOfMales);
            Assert.Equal(1, lee.NumberOfFemales);
            Assert.Null(lee.EarliestYearEncountered);
            Assert.Equal(4, data.SurnameTotals.TotalSurnames);
            Assert.Equal(2, data.SurnameTotals.TotalSurnameFemale);
        }

        // Kinship report: a relative's long kinship code is reduced to the word the report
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
