using System;
using System.IO;
using System.Linq;
using FTM.Data;
using FTM.Data.DB;
using FTM.Export;
using FTM.Import;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The tree exported as GEDCOM 5.5 through 011's GedcomExportProvider, set up and run as 037's
    /// ExportDialog does (InitExport, the include options, RunExport).
    /// </summary>
    public class GedcomExportTests : TreeFileTestBase
    {
        public GedcomExportTests() : base("GedcomExport") { }

        private static Date On(int year, int? month = null, int? day = null, DateModifier modifier = DateModifier.None)
        {
            return Date.CreateInstance(SDNDate.Encode(year, month, day, modifier));
        }

        private static IPerson AddPerson(DataManager dm, string name, Sex sex)
        {
            return dm.People.Create(new PersonData { Name = new PersonName(name), Sex = sex });
        }

        private static IFact AddFact(IPerson person, int factType, IDate date, IPlace place = null)
        {
            return ((IFactContainer)person).Facts.Create(new FactData(FactTypeData.GetDefault(factType), null, date, place));
        }

        // Runs the export of the whole file as the dialog does and gives the written lines without their indentation.
        private string[] Export(DataManager dm, Action<GedcomExportProvider> options = null)
        {
            string output = Path.Combine(_dir, "export.ged");
            var exporter = new GedcomExportProvider();
            exporter.GedcomCharSet = GedcomCharSet.Utf8;
            // The tree's own settings, read as they are once the program has opened the file.
            ProjectSettingsProvider.DataProvider = dm.NextDB;
            try
            {
                exporter.SubmitterInfo = dm.Settings.SubmitterInfo;
            }
            finally
            {
                ProjectSettingsProvider.DataProvider = null;
            }
            exporter.FileExt = "ftmb";
            exporter.ZipPassword = string.Empty;
            Assert.True(exporter.InitExport(dm, output, false));
            exporter.SelectedPeople = null;
            exporter.IncludeLivingPeople = true;
            exporter.IncludePrivateFacts = true;
            exporter.IncludePrivateNotes = true;
            exporter.IncludeMedia = false;
            options?.Invoke(exporter);
            Assert.True(exporter.RunExport());
            return File.ReadAllLines(output).Select(l => l.TrimStart()).ToArray();
        }

        [Fact]
        public void TwoMarriedPeopleWithABirthAreWrittenAsIndividualsAndAFamily()
        {
            var dm = Open(true);
            var tom = AddPerson(dm, "Tom /Lee/", Sex.Male);
            var ann = AddPerson(dm, "Ann /Ray/", Sex.Female);
            AddFact(ann, FactTypeID.Birth, On(1901, 5, 12), dm.Places.Create(new PlaceName("Boston, Massachusetts, USA")));
            var family = dm.Relationships.Create(new RelationshipData { Primary = tom, Secondary = ann });

            var lines = Export(dm);

            Assert.Equal("0 HEAD", lines.First());
            Assert.Equal("0 TRLR", lines.Last());
            string tomRef = "@I" + tom.ID + "@", annRef = "@I" + ann.ID + "@", famRef = "@F" + family.ID + "@";
            int annAt = Array.IndexOf(lines, "0 " + annRef + " INDI");
            Assert.True(annAt > 0);
            Assert.Equal(new[] { "1 NAME Ann /Ray/", "1 SEX F", "1 BIRT", "2 DATE 12 MAY 1901", "2 PLAC Boston, Massachusetts, USA", "1 FAMS " + famRef },
                lines.Skip(annAt + 1).Take(6).ToArray());
            Assert.Contains("0 " + tomRef + " INDI", lines);
            int famAt = Array.IndexOf(lines, "0 " + famRef + " FAM");
            Assert.Equal(new[] { "1 HUSB " + tomRef, "1 WIFE " + annRef }, lines.Skip(famAt + 1).Take(2).ToArray());
        }

        [Fact]
        public void CitationsPointAtSourceRecordsThatPointAtTheirRepository()
        {
            var dm = Open(true);
            var ann = AddPerson(dm, "Ann /Ray/", Sex.Female);
            var birth = AddFact(ann, FactTypeID.Birth, On(1901));
            var archive = dm.Repositories.Create(new RepositoryData { Name = "State Archives" });
            var master = dm.MasterSources.Create(new MasterSourceData { Title = "Parish register", Author = "St Mary", RepositoryID = archive.ID });
            var citation = dm.Citations.Create(new CitationData { MasterSourceID = master.ID, Location = "p. 4" });
            Assert.True(_db.DbFactManager.Get((int)birth.ID).AddSource(_db.DbCitationManager.Get((int)citation.ID)));

            var lines = Export(dm);

            string sourceRef = "@S" + master.ID + "@", repositoryRef = "@R" + archive.ID + "@";
            int at = Array.IndexOf(lines, "2 DATE 1901");
            Assert.Equal(new[] { "2 SOUR " + sourceRef, "3 PAGE p. 4" }, lines.Skip(at + 1).Take(2).ToArray());
            at = Array.IndexOf(lines, "0 " + sourceRef + " SOUR");
            Assert.Equal(new[] { "1 TITL Parish register", "1 AUTH St Mary", "1 REPO " + repositoryRef }, lines.Skip(at + 1).Take(3).ToArray());
            at = Array.IndexOf(lines, "0 " + repositoryRef + " REPO");
            Assert.Equal("1 NAME State Archives", lines[at + 1]);
        }

        [Fact]
        public void DatesAreWrittenInGedcomFormWithTheirModifiers()
        {
            var dm = Open(true);
            var ann = AddPerson(dm, "Ann /Ray/", Sex.Female);
            AddFact(ann, FactTypeID.Birth, On(1900, 3, null, DateModifier.About));
            AddFact(ann, FactTypeID.Death, Date.CreateInstance(SDNDate.Encode(1950, null, null), SDNDate.Encode(1960, 2, 1)));
            AddFact(ann, FactTypeID.Burial, On(1961, null, null, DateModifier.Before));

            var dates = Export(dm).Where(l => l.StartsWith("2 DATE ")).ToArray();

            Assert.Equal(new[] { "2 DATE ABT MAR 1900", "2 DATE BEF 1961", "2 DATE BET 1950 AND 1 FEB 1960" }, dates.OrderBy(d => d).ToArray());
        }

        [Fact]
        public void LongNoteGoesOnInContinuationLinesWithinTheLineLimit()
        {
            var dm = Open(true);
            var ann = AddPerson(dm, "Ann /Ray/", Sex.Female);
            // A blank falls at the provider's 230-character limit, where a plain cut would end a piece with it.
            string first = new string('x', 229) + " " + string.Join(" ", Enumerable.Range(0, 60).Select(i => "word" + i));
            string text = first + "\r\nmail ann@example.org";
            var note = _db.DbPersonManager.Get(ann.ID).CreateNote();
            note.Text = text;
            Assert.True(note.Save());

            var lines = Export(dm);

            int at = Array.FindIndex(lines, l => l.StartsWith("0 @N") && l.Contains(" NOTE "));
            Assert.True(at > 0);
            var record = lines.Skip(at).TakeWhile((l, i) => i == 0 || !l.StartsWith("0 ")).ToArray();
            Assert.All(File.ReadAllLines(Path.Combine(_dir, "export.ged")), l => Assert.True(l.Length <= 255));
            Assert.StartsWith("1 CONC ", record[1]);
            string value = record[0].Substring(record[0].IndexOf(" NOTE ") + 6);
            var conc = record.Skip(1).TakeWhile(l => l.StartsWith("1 CONC ")).Select(l => l.Substring(7)).ToArray();
            Assert.All(conc.Prepend(value), p => Assert.False(p.StartsWith(" ") || p.EndsWith(" ")));
            Assert.Equal(first, value + string.Concat(conc));
            Assert.Equal("1 CONT mail ann@@example.org", record.Last());
        }

        // With a password the dialog has GEDCOM 5.5 packed into a protected zip holding the .ged.
        [Fact]
        public void WithAPasswordTheGedcomIsPackedIntoAProtectedZip()
        {
            var dm = Open(true);
            AddPerson(dm, "Ann /Ray/", Sex.Female);
            string output = Path.Combine(_dir, "packed.ged");
            var exporter = new GedcomExportProvider { GedcomCharSet = GedcomCharSet.Utf8, FileExt = "ged", ZipPassword = "secret", PackToZip = true };
            Assert.True(exporter.InitExport(dm, output, false));
            exporter.IncludeMedia = false;
            Assert.True(exporter.RunExport());

            using (var zip = new ICSharpCode.SharpZipLib.Zip.ZipFile(output) { Password = "secret" })
            {
                var entry = Assert.Single(zip.Cast<ICSharpCode.SharpZipLib.Zip.ZipEntry>());
                Assert.Equal("packed.ged", entry.Name);
                Assert.True(entry.IsCrypted);
                using (var reader = new StreamReader(zip.GetInputStream(entry)))
                {
                    var lines = reader.ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                    Assert.Contains("1 NAME Ann /Ray/", lines.Select(l => l.TrimStart()));
                    Assert.Equal("0 TRLR", lines.Last());
                }
            }
        }

        [Fact]
        public void PrivateFactsAndLivingPeopleAreLeftOutWhenTheDialogSaysSo()
        {
            var dm = Open(true);
            var ann = AddPerson(dm, "Ann /Ray/", Sex.Female);
            AddFact(ann, FactTypeID.Birth, On(1990));
            var fact = _db.DbPersonManager.Get(ann.ID).CreateFact(0, FactTypeID.Occupation);
            fact.Text = "Spy";
            fact.Private = true;
            Assert.True(fact.Save());

            var all = Export(dm);
            Assert.Contains("1 OCCU Spy", all);
            Assert.Contains("2 RESN privacy", all);

            var lines = Export(dm, e => e.IncludePrivateFacts = false);
            Assert.DoesNotContain(lines, l => l.Contains("OCCU"));
            Assert.Contains("1 NAME Ann /Ray/", lines);

            lines = Export(dm, e => e.IncludeLivingPeople = false);
            Assert.Contains("1 NAME Living /Ray/", lines);
            Assert.DoesNotContain(lines, l => l.Contains("OCCU"));
        }
    }
}
