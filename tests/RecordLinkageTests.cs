using System;
using Fenbera.PersonModel;
using FTM.Data.PersonModel;
using RecordLinkage;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// Record matching (032) and person-model event matching (025), set up as the merge job sets
    /// up its compare service.
    /// </summary>
    public class RecordLinkageTests
    {
        private static EntityCompareService MergeService()
        {
            var svc = new EntityCompareService();
            svc.Register<string>(new JaroWinklerProximityMatchAlgorithm());
            svc.Register<string>(new DateStringMatchAlgorithm(new Iso8601DateNormalizer()), "Date");
            svc.Register<Event>(new PMEventMatchAlgorithm());
            return svc;
        }

        [Theory]
        [InlineData("MARTHA", "MARHTA", 0.961)]
        [InlineData("DIXON", "DICKSONX", 0.813)]
        [InlineData("ABC", "XYZ", 0.0)]
        [InlineData("", "", 1.0)]
        public void JaroWinkler_scores_two_names(string a, string b, double expected)
        {
            Assert.Equal(expected, MergeService().Compare<string, object>(a, b), 3);
        }

        [Fact]
        public void Dates_in_different_forms_match_after_normalizing()
        {
            var svc = MergeService();
            Assert.Equal(1f, svc.Compare<string, object>("29 October 2015", "2015-10-29", null, null, "Date"));
            Assert.True(svc.Compare<string, object>("29 October 2015", "2015-10-30", null, null, "Date") < 1f);
        }

        [Fact]
        public void Missing_qualified_algorithm_falls_back_and_missing_type_throws()
        {
            var svc = MergeService();
            // "Place" has no algorithm of its own: the plain string one answers.
            Assert.Equal(1f, svc.Compare<string, object>("Boston", "Boston", null, null, "Place"));
            Assert.Throws<NotSupportedException>(() => svc.Compare<int, object>(1, 1));
        }

        private static Event NewEvent(EventType type, string date, string place, GID target = null)
        {
            return new Event { Type = type, Date = date, Place = place, TargetGid = target };
        }

        [Fact]
        public void Person_events_match_on_type_date_and_place()
        {
            var svc = MergeService();
            var a = NewEvent(EventType.Birth, "3 May 1850", "Boston, Massachusetts");
            var b = NewEvent(EventType.Birth, "1850-05-03", "Boston, Massachusetts");
            Assert.Equal(1f, svc.Compare<Event, Container>(a, b), 3);
            // Events of different types never match, whatever they hold.
            var c = NewEvent(EventType.Death, "3 May 1850", "Boston, Massachusetts");
            Assert.Equal(-1f, svc.Compare<Event, Container>(a, c));
        }

        [Fact]
        public void Marriage_target_spouses_are_compared_by_name()
        {
            var svc = MergeService();
            var gidX = new GID(11, 1030, 5);
            var gidY = new GID(22, 1030, 5);
            Container Ctx(GID gid, string given, string surname)
            {
                var p = new Person(gid);
                p.Names.Add(new Name { Given = given, Surname = surname });
                var c = new Container();
                c.Persons.Add(p);
                return c;
            }
            var a = NewEvent(EventType.Marriage, "1870", "Salem", gidX);
            var b = NewEvent(EventType.Marriage, "1870", "Salem", gidY);

            float same = svc.Compare(a, b, Ctx(gidX, "John", "Smith"), Ctx(gidY, "John", "Smith"));
            float other = svc.Compare(a, b, Ctx(gidX, "John", "Smith"), Ctx(gidY, "Quentin", "Vaughn"));

            Assert.Equal(1f, same, 3);
            // Type, date and place weigh 0.6; the spouses' joined names weigh 0.4.
            float names = svc.Compare<string, object>("JohnSmith", "QuentinVaughn");
            Assert.Equal(0.6f + 0.4f * names, other, 3);
        }
    }
}
