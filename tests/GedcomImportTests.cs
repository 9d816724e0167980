using System.IO;
using System.Linq;
using System.Text;
using FTM.Data;
using FTM.Import;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// A GEDCOM file imported as a new tree through the project's GEDCOM import provider.
    /// </summary>
    public class GedcomImportTests : TreeFileTestBase
    {
        public GedcomImportTests() : base("GedcomImport") { }

        private const string Header = "0 HEAD\n1 SOUR TEST\n1 GEDC\n2 VERS 5.5\n2 FORM LINEAGE-LINKED\n1 CHAR UTF-8\n";

        private DataManager Import(string gedcom, string header = Header)
        {
            string ged = Path.Combine(_dir, "in.ged");
            // ANSEL bytes above 0x7F are written as the chars of the same number (Latin-1).
            File.WriteAllBytes(ged, Encoding.GetEncoding("ISO-8859-1").GetBytes(header + gedcom + "0 TRLR\n"));
            var dm = Open(true);
            var provider = new GedcomImportProvider(ged);
            Assert.True(provider.InitImport(ImportMode.New, _db, dm, false));
            Assert.True(provider.DoImport(), provider.CriticalError);
            return Open(false);
        }

        [Fact]
        public void TwoPeopleTheirMarriageAndABirthAreReadBackFromTheNewTree()
        {
            var dm = Import(
                "0 @I1@ INDI\n1 NAME John /Smith/\n1 SEX M\n1 BIRT\n2 DATE 12 MAY 1901\n2 PLAC Springfield, Ohio\n" +
                "0 @I2@ INDI\n1 NAME Mary /Jones/\n1 SEX F\n" +
                "0 @F1@ FAM\n1 HUSB @I1@\n1 WIFE @I2@\n1 MARR\n2 DATE 1925\n");

            var people = dm.People.GetAll();
            Assert.Equal(2, people.Count);
            var john = people.Single(p => p.Name.FamilyName == "Smith");
            Assert.Equal("John", john.Name.GivenName);
            Assert.Equal(Sex.Male, john.Sex);
            Assert.Equal(1901, ((Date)john.Birth.Date).Year);
            Assert.Equal("Springfield, Ohio", john.Birth.Place.Name.Text);

            var marriage = dm.Relationships.GetAll().Single();
            Assert.Equal(new[] { "Jones", "Smith" }, new[] { marriage.Primary, marriage.Secondary }.Select(p => p.Name.FamilyName).OrderBy(n => n));
        }

        [Fact]
        public void APersonWithoutASexLineKeepsUnknownSexWhenTheNextPersonHasOne()
        {
            var dm = Import("0 @I1@ INDI\n1 NAME Ann /Lee/\n0 @I2@ INDI\n1 NAME Bob /Lee/\n1 SEX M\n");

            var sexFacts = dm.People.GetAll().ToDictionary(p => p.Name.GivenName,
                p => ((IFactContainer)p).Facts.GetAll().Where(f => f.Type.ID == FactTypeID.Sex).Select(f => f.ToString()).ToArray());
            Assert.Equal(new[] { "Male" }, sexFacts["Bob"]);
            Assert.DoesNotContain("Male", sexFacts["Ann"]);
        }

        // Rules the reader relies on: CONC joins a value's pieces as they are and CONT starts a new
        // line; an ANSEL file is reread in ANSEL, its marks going on the letter after them; a date
        // the date parser cannot read is kept as the text of the file.

        [Fact]
        public void ConcJoinsAndContBreaksANotesText()
        {
            var dm = Import("0 @I1@ INDI\n1 NAME Ann /Lee/\n1 NOTE Born at ho\n2 CONC me\n2 CONT Moved in 1920\n");

            var note = ((INoteContainer)dm.People.GetAll().Single()).Notes.GetAll().Single();
            Assert.Equal("Born at home\rMoved in 1920", note.Text);
        }

        [Fact]
        public void AnAnselFileIsReadWithItsMarksOnTheFollowingLetter()
        {
            var dm = Import("0 @I1@ INDI\n1 NAME Jos\u00E2e /Mu\u00E4noz/\n", Header.Replace("UTF-8", "ANSEL"));

            var name = dm.People.GetAll().Single().Name;
            Assert.Equal("Jos\u00E9", name.GivenName);
            Assert.Equal("Mu\u00F1oz", name.FamilyName);
        }

        [Fact]
        public void ANameWithAGivenNameAndSuffixButNoSurnameLineKeepsItsParts()
        {
            var dm = Import("0 @I1@ INDI\n1 NAME John /Smith/ Jr\n2 GIVN John\n2 NSFX Jr\n");

            var name = dm.People.GetAll().Single().Name;
            Assert.Equal(new[] { "John", "Smith", "Jr" }, new[] { name.GivenName, name.FamilyName, name.NameSuffix });
        }

        [Fact]
        public void ANameWithASuffixLineAloneKeepsItsGivenNameAndSurname()
        {
            var dm = Import("0 @I1@ INDI\n1 NAME John /Smith/\n2 NSFX Jr\n");

            var name = dm.People.GetAll().Single().Name;
            Assert.Equal(new[] { "John", "Smith", "Jr" }, new[] { name.GivenName, name.FamilyName, name.NameSuffix });
        }

        // Without a log file the import still counts the lines it could not read: a family
        // record without its id is an error.
        [Fact]
        public void AnImportWithoutALogFileCountsItsErrors()
        {
            string ged = Path.Combine(_dir, "in.ged");
            File.WriteAllBytes(ged, Encoding.UTF8.GetBytes(Header + "0 @I1@ INDI\n1 NAME Ann /Lee/\n0 FAM\n1 WIFE @I1@\n0 TRLR\n"));
            var dm = Open(true);
            var provider = new GedcomImportProvider(ged);
            Assert.True(provider.InitImport(ImportMode.New, _db, dm, false));
            Assert.True(provider.DoImport(), provider.CriticalError);

            Assert.Null(provider.LogFilename);
            Assert.Equal(1, provider.NumErrors);
        }

        [Fact]
        public void ADateTheParserCannotReadIsKeptAsItsText()
        {
            var dm = Import("0 @I1@ INDI\n1 NAME Ann /Lee/\n1 BIRT\n2 DATE in the spring\n");

            Assert.Equal("in the spring", dm.People.GetAll().Single().Birth.Date.ToString());
        }
    }
}
