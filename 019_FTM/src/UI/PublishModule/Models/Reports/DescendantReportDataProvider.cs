using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.Data;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.Reports
{
    /// <summary>
    /// The data of the older descendant (register) report: the root person and his or her
    /// descendants, generation by generation, each with a number, a biography and, per spouse,
    /// the spouse's biography and the couple's children (numbered i., ii., ...).
    /// </summary>
    public class DescendantReportDataProvider : GenealogyReportDataProvider, IReportBindable
    {
        private readonly Dictionary<int, IList<DescendantReportData>> _reportDataDictionary = new Dictionary<int, IList<DescendantReportData>>();

        public DescendantReportDataProvider(DescendantReportOptions reportOptions, IDataService dataService)
            : base(reportOptions, dataService)
        {
        }

        /// <summary>
        /// The entries of each generation, the root's generation under key 1.
        /// </summary>
        public Dictionary<int, IList<DescendantReportData>> ReportDataByGeneration
        {
            get { return _reportDataDictionary; }
        }

        public object DataSource
        {
            get { return this; }
        }

        /// <summary>
        /// Walks the descendants generation by generation for the report's generations; each
        /// person gets one entry (the first time met) and the next number.
        /// </summary>
        public void GenerateData(CancellationToken cancellationToken = default(CancellationToken))
        {
            _citationGenerator.ClearCitations();
            _reportDataDictionary.Clear();

            var done = new HashSet<PersonID>();
            IList<IPerson> generation = new List<IPerson>();
            if (_reportOptions.RootPerson != null)
                generation.Add(_reportOptions.RootPerson);
            int number = 1;

            for (int i = 1; i <= _reportOptions.Generations && generation.Count > 0; i++)
            {
                var generationData = new List<DescendantReportData>();
                var next = new List<IPerson>();
                foreach (IPerson person in generation)
                {
                    if (CancelReportGeneration || cancellationToken.IsCancellationRequested)
                        return;
                    if (!done.Add(person.ID))
                        continue;

                    DescendantReportData data = GenerateDataForPerson(person, i, number++.ToString() + ".");
                    generationData.Add(data);

                    foreach (IRelationship relationship in ((FtmPerson)person).GetSortedRelationships())
                        foreach (IChild child in relationship.GetChildren(true))
                            next.Add(child.Person);
                }
                if (generationData.Count > 0)
                    _reportDataDictionary.Add(i, generationData);
                generation = next;
            }
        }

        public void SetupSavedElements()
        {
        }

        private DescendantReportData GenerateDataForPerson(IPerson person, int generationNumber, string descendantNumber)
        {
            var data = new DescendantReportData
            {
                GenerationNumber = generationNumber,
                DescendantNumber = descendantNumber,
                Bio = GenerateBio(person),
                IncludePhoto = _reportOptions.IncludePhoto,
                UsePhotoSilhouette = _reportOptions.UsePhotoSilhouette,
                PhotoSize = _reportOptions.PhotoSize,
                PhotoPosition = _reportOptions.PhotoPosition
            };
            if (data.IncludePhoto)
            {
                if (person.Photo != null && person.Photo.Thumbnail != null)
                    data.Photo = person.Photo.Thumbnail;
                else if (data.UsePhotoSilhouette)
                    data.Photo = person.Sex == Sex.Male ? GlobalResources.silhouette_male
                        : person.Sex == Sex.Female ? GlobalResources.silhouette_female : GlobalResources.silhouette_unknown;
                else
                    data.IncludePhoto = false;
            }

            foreach (IRelationship relationship in ((FtmPerson)person).GetSortedRelationships())
            {
                IPerson spouse = SpouseUtil.GetSpouse(person, relationship);
                IList<IChild> children = relationship.GetChildren(true);
                var spouseData = new SpouseRelationshipData
                {
                    Bio = GenerateSpouseBio(spouse, relationship),
                    ParentChildListInfo = new ParentChildInfo
                    {
                        ParentsPreliminaryInfo = GeneratePreliminaryInfo(person, spouse, children.Count),
                        ChildrenInfo = GenerateChildrenInfo(children)
                    }
                };
                spouseData.AddPersonId(spouse);
                data.SpouseRelationships.Add(spouseData);
            }
            data.AddPersonId(person);
            return data;
        }

        /// <summary>
        /// The person's name, then the life story and the notes, as rich text in the body font.
        /// </summary>
        private string GenerateBio(IPerson person)
        {
            IList<IFact> facts = ReportUtils.GetFactListForFactContainer(person, _reportOptions.ItemsToIncludeOptions, _dataService, null);
            string text = ReportUtils.FormatPersonName(person, _includedItemLookup[FactTypeID.Name]) + ". " + GenerateLifeStory(person, facts);
            if (_reportOptions.ItemsToIncludeOptions.NotesInclude)
            {
                string notes = GenerateNotes(person, facts);
                if (!string.IsNullOrEmpty(notes))
                    text += " " + notes;
            }
            return FormatBio(RTFUtils.GetRtfFromText(text, _bodyTextFont, _bodyTextColor));
        }

        /// <summary>
        /// The spouse's life story and notes, then the couple's facts and notes.
        /// </summary>
        private string GenerateSpouseBio(IPerson spouse, IRelationship relationship)
        {
            string spouseStory = string.Empty;
            string spouseNotes = string.Empty;
            if (spouse != null)
            {
                IList<IFact> spouseFacts = ReportUtils.GetFactListForFactContainer(spouse, _reportOptions.ItemsToIncludeOptions, _dataService, null);
                spouseStory = ReportUtils.FormatPersonName(spouse, _includedItemLookup[FactTypeID.Name]) + ". " + GenerateLifeStory(spouse, spouseFacts);
                if (_reportOptions.ItemsToIncludeOptions.NotesInclude)
                    spouseNotes = GenerateNotes(spouse, spouseFacts);
            }
            IList<IFact> sharedFacts = ReportUtils.GetFactListForFactContainer(null, _reportOptions.ItemsToIncludeOptions, _dataService, relationship);
            return BuildSpouseBio(spouseStory, spouseNotes, GenerateLifeStoryForRelationship(relationship, sharedFacts),
                GenerateRelationshipNotes(relationship), GenerateSharedFactNotes(relationship, spouse));
        }

        /// <summary>
        /// Children of a relationship are numbered i., ii., iii. in the order the relationship
        /// returns them, each with the name and life story.
        /// </summary>
        private List<GenealogyReportData> GenerateChildrenInfo(IList<IChild> children)
        {
            var childrenInfo = new List<GenealogyReportData>(children.Count);
            int birthOrderNumber = 1;
            foreach (IChild child in children)
            {
                if (CancelReportGeneration)
                    break;
                var data = new DescendantReportData
                {
                    BirthOrderNumber = RomanNumerals.FromInteger(birthOrderNumber++).ToLower() + ".",
                    Bio = GenerateBio(child.Person),
                    IncludePhoto = false
                };
                data.AddPersonId(child.Person);
                childrenInfo.Add(data);
            }
            return childrenInfo;
        }

        private string FormatBio(string rtf)
        {
            if (_includeSources)
                rtf = FormatFootnotes(rtf);
            return RTFUtils.RemoveLastParagraphTag(rtf);
        }
    }
}
