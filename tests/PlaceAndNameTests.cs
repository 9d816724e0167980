using System;
using System.IO;
using System.Linq;
using Augmentation.Authorities.PlaceAuthority;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;
using SharedPlaceAuthority = TaldaTor.Shared.PlaceAuthority;

namespace FTM.Tests
{
    /// <summary>
    /// The place authority over the shipped placeauthority.db3 (copied beside the tests).
    /// </summary>
    public class PlaceAuthorityTests
    {
        private static readonly string DbPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "placeauthority.db3");

        static PlaceAuthorityTests()
        {
            SharedPlaceAuthority.Initialize(DbPath);
        }

        // Job: a typed place is parsed into its levels and found in the authority.
        [Fact]
        public void PlaceParsesIntoItsLevelsAndIsFound()
        {
            IPlace place = new SharedPlaceAuthority().ParsePlace("Boston, Suffolk, Massachusetts, USA");

            PlaceName name = (PlaceName)place.Name;
            Assert.Equal(new[] { "USA", "Massachusetts", "Suffolk", "Boston", null }, name.Parts);
            Assert.Equal(20001, name.Code);
        }

        // The parser reads right to left and narrows level by level through the lookup.
        [Fact]
        public void ParserNarrowsFromCountryToCity()
        {
            using (PlaceAuthorityIndex index = new PlaceAuthorityIndex(DbPath, "PLACE_INDEX_KEY"))
            {
                PlaceParserList list = index.CreateParser().ParseRightToLeft("Salem, Essex, Massachusetts, USA");
                list.AddHierarchy();
                PlaceResult city = list.GetMostSpecificPlaces().Single();
                Assert.Equal(20000, city.Place.PlaceId);
                Assert.Equal(PlaceLevel.City, city.Place.Level);
                Assert.Equal(4, city.LevelsInHierarchy);
            }
        }

        // A modifier such as "County" is stripped for the lookup and put back on its level.
        [Fact]
        public void CountyModifierIsKeptOnTheCountyLevel()
        {
            IPlace place = new SharedPlaceAuthority().FindMatch("Essex County, Massachusetts, USA");

            Assert.Equal("Essex County", place.Name.Geo2);
            Assert.Equal(1200, place.Name.Code);
        }

        // "New York" repeated maps to the state, the county or the city.
        [Fact]
        public void NewYorkRepeatsPickStateCountyAndCity()
        {
            SharedPlaceAuthority auth = new SharedPlaceAuthority();

            Assert.Equal(35, auth.FindMatch("New York").Name.Code);
            Assert.Equal(2162, auth.FindMatch("New York, New York").Name.Code);
            Assert.Equal(11129, auth.FindMatch("New York, New York, New York").Name.Code);
        }

        // Unknown text: ParsePlace throws, TryParsePlace says no, FindMatches keeps the raw text.
        [Fact]
        public void UnknownPlaceIsRefused()
        {
            SharedPlaceAuthority auth = new SharedPlaceAuthority();
            IPlace place;

            Assert.Throws<PlaceParseException>(() => auth.ParsePlace("Atlantis"));
            Assert.False(auth.TryParsePlace("Atlantis", out place));
            Assert.Equal("Atlantis", auth.FindMatches("Atlantis").Single().Name.Text);
        }

        // A place read from the index takes the display name of the current UI culture.
        [Fact]
        public void PlaceTakesTheUICultureName()
        {
            System.Globalization.CultureInfo old = System.Threading.Thread.CurrentThread.CurrentUICulture;
            try
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("de-DE");
                using (PlaceAuthorityIndex index = new PlaceAuthorityIndex(DbPath, "PLACE_INDEX_KEY"))
                {
                    Assert.Equal("Vereinigtes Königreich", index.GetPlace(3257).Name);
                    Assert.Equal("Vereinigtes Königreich", index.GetPlace(3400).Parent.Parent.Name);
                }
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = old;
            }
        }

        [Fact]
        public void ParentIdAndCoordinatesComeFromTheAuthority()
        {
            SharedPlaceAuthority auth = new SharedPlaceAuthority();
            float? lat, lon;

            Assert.Equal(1201, auth.GetParentId(20001));
            Assert.True(auth.GetCoordinates(20001, out lat, out lon));
            Assert.Equal(42.36f, lat.Value, 2);
            Assert.False(auth.GetCoordinates(999999, out lat, out lon));
        }
    }

    public class NameAuthorityTests
    {
        // Job: a typed name is split into given names, surname and suffix.
        [Fact]
        public void NameSplitsIntoGivenSurnameAndSuffix()
        {
            IPersonName name = new NameAuthority().ParseName("John Michael Smith Jr.");

            Assert.Equal("John Michael", name.GivenName);
            Assert.Equal("Smith", name.FamilyName);
            Assert.Equal("Jr.", name.NameSuffix);
        }

        [Theory]
        [InlineData("Mary /van Dyke/ Sr", "Mary", "van Dyke", "Sr")]
        [InlineData("Smith, John III", "John", "Smith", "III")]
        [InlineData("Ludwig van Beethoven", "Ludwig", "van Beethoven", "")]
        [InlineData("Patrick O'Brien", "Patrick", "O'Brien", "")]
        public void StoredReversedAndParticleFormsParse(string text, string given, string family, string suffix)
        {
            IPersonName name = new NameAuthority().ParseName(text);

            Assert.Equal(given, name.GivenName);
            Assert.Equal(family, name.FamilyName);
            Assert.Equal(suffix, name.NameSuffix);
        }

        // Without a ParseFailure handler a title and a nickname throw, with both reasons and the
        // name parsed without them.
        [Fact]
        public void TitleAndNicknameThrowWithBothReasons()
        {
            NameParseException ex = Assert.Throws<NameParseException>(() => new NameAuthority().ParseName("Dr. William \"Bill\" Jones"));

            Assert.Equal(NameParseErrorType.TitleFound | NameParseErrorType.NickNameFound, ex.Error.Reason);
            Assert.Equal("Dr.", ex.Error.Title);
            Assert.Equal("Bill", ex.Error.Nickname);
            Assert.Equal("William", ex.Error.ParsedName.GivenName);
            Assert.Equal("Jones", ex.Error.ParsedName.FamilyName);
        }

        // With a handler the failure is reported and the partial name returned.
        [Fact]
        public void HandlerGetsMissingSurnameAndPartialName()
        {
            NameAuthority auth = new NameAuthority();
            NameParseError error = null;
            auth.ParseFailure += (s, e) => error = e.Error;

            IPersonName name = auth.ParseName("Madonna");

            Assert.Equal(NameParseErrorType.FamilyNameMissing, error.Reason);
            Assert.Equal("Madonna", name.GivenName);
        }

        [Fact]
        public void EmptyNameThrows()
        {
            NameParseException ex = Assert.Throws<NameParseException>(() => new NameAuthority().ParseName("  "));

            Assert.Equal(NameParseErrorType.NameEmpty | NameParseErrorType.GivenNameMissing | NameParseErrorType.FamilyNameMissing, ex.Error.Reason);
        }
    }
}
