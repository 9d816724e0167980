using System.Linq;
using System.Windows.Forms;
using FTM.Data;
using FTM.Shared;
using FTM.Shared.PersonFormatUtilities;
using FTM.Sources;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The resource strings the formatters fill (054's fact sentences, kinship terms and relationship
    /// words, 055's source templates, 023's window title), read through the code that formats a tree
    /// file's people and sources.
    /// </summary>
    public class ResourceTermsTests : TreeFileTestBase
    {
        public ResourceTermsTests() : base("ResourceTermsTests") { }

        // The biography and reports word a fact by its type's sentence: a birth with no sentence set
        // in Manage Facts reads with the person's name, the date and the place.
        [Fact]
        public void BirthReadsAsASentenceWithItsDateAndPlace()
        {
            var dm = Open(true);
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var paris = dm.Places.Create(new PlaceName("Paris, France"));
            var birth = ((IFactContainer)ann).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), new Text("at home"),
                Date.CreateInstance(SDNDate.Encode(1890, 3, 2)), paris));

            string sentence = birth.ToString(birth.Type.SentenceFormat, new CustomFactSentenceFormatInfo());

            Assert.Equal("Ann Lee was born on 02 Mar 1890 " + GlobalStrings.In + " Paris, France (at home).", sentence);
        }

        // A citation of a source made from a template (an artifact) reads the template's fields in
        // their order, the empty ones left out, and then the citation's page.
        [Fact]
        public void TemplatedCitationNamesTheSourcesFieldsAndPage()
        {
            var dm = Open(true);
            var master = dm.MasterSources.Create(new MasterSourceData { Title = "Quilt" });
            ((ITemplatized)master).TemplateId = (int)SourceType.G1_1_ArtifactSource;
            ((ITemplatized)master).Data = new object[] { "Lee", "Ann", string.Empty, "Wedding quilt", "Quilt", "1890", "Lee family papers" };
            var citation = dm.Citations.Create(new CitationData { MasterSourceID = master.ID, Location = "p. 3" });

            Assert.Equal("Lee, Ann, Wedding quilt, Quilt, 1890, Lee family papers, p. 3.", dm.Citations.Get(citation.ID).ToString());
        }

        // The relationship calculator between the home person and her father's brother's son.
        [Fact]
        public void RelationshipCalculatorNamesTheFirstCousin()
        {
            var dm = Open(true);
            var grandfather = dm.People.Create(new PersonData { Name = new PersonName("John /Lee/"), Sex = Sex.Male });
            var father = dm.People.Create(new PersonData { Name = new PersonName("Tom /Lee/"), Sex = Sex.Male });
            var uncle = dm.People.Create(new PersonData { Name = new PersonName("Bob /Lee/"), Sex = Sex.Male });
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var cousin = dm.People.Create(new PersonData { Name = new PersonName("Sam /Lee/"), Sex = Sex.Male });
            var grandparents = dm.Relationships.Create(new RelationshipData { Primary = grandfather });
            grandparents.AddChild(father);
            grandparents.AddChild(uncle);
            dm.Relationships.Create(new RelationshipData { Primary = father }).AddChild(ann);
            dm.Relationships.Create(new RelationshipData { Primary = uncle }).AddChild(cousin);
            dm.HomePerson = ann.ID;
            dm.CurrentPerson = cousin.ID;

            using (var dialog = new RelationshipCalculatorDialog(dm, new WorkItem()))
            {
                dialog.Show();
                var kinship = (ComboBox)dialog.Controls.Find("comboBoxKinship", true).Single();
                Assert.Equal("first cousin", kinship.Text);
                dialog.Close();
            }
        }

        // The main window's title names the open tree before the program's name (FTMController fills
        // the title format with the tree's name; with no tree FTMForm keeps what follows " - ", the
        // name the About box and message boxes give); the marriage report and the timelines word a
        // couple by its nature and status.
        [Fact]
        public void TitleNamesTheTreeAndACoupleReadsByItsNatureAndStatus()
        {
            var title = string.Format(GlobalStrings.WindowTitle, "Lee Family");
            Assert.Equal("Lee Family - Product Name", title);
            Assert.Equal(GlobalStrings.WindowTitleBlank, title.Substring(title.IndexOf(" - ") + 3));

            var dm = Open(true);
            var couple = dm.Relationships.Create(new RelationshipData
            {
                Primary = dm.People.Create(new PersonData { Name = new PersonName("Tom /Lee/"), Sex = Sex.Male }),
                Secondary = dm.People.Create(new PersonData { Name = new PersonName("Ann /Ray/"), Sex = Sex.Female }),
            });
            couple.Nature = RelationshipNature.Spouse;
            couple.Status = RelationshipStatus.Divorced;

            Assert.Equal("Spouse - Divorced", RelationshipFormatInfo.Format(RelationshipFormatInfo.Info, couple));
        }
    }
}
