using FTM.Charting.Shared.Formatters;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.Shared.PersonFormatUtilities;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.Reports
{
    /// <summary>
    /// The formatter of a person's own fact sentences in a genealogy report: names as the name
    /// options say (privatized when the report privatizes), parentage, and citations when sources
    /// are included.
    /// </summary>
    public class IndividualFactSentenceFormatterBuilder : GenealogyReportSentenceFormatterBuilder
    {
        private readonly IncludedItemOptions _nameOptions;
        private readonly ICitationStringGenerator _citationGenerator;
        private readonly bool _privatize;
        private readonly bool _includeSources;

        public IndividualFactSentenceFormatterBuilder(IncludedItemOptions nameOptions, ICitationStringGenerator citationGenerator, bool privatize, PersonTokenContext tokenContext, bool includeSources)
        {
            _nameOptions = nameOptions;
            _citationGenerator = citationGenerator;
            _privatize = privatize;
            _includeSources = includeSources;
            TokenContext = tokenContext;
        }

        public PersonTokenContext TokenContext { get; set; }

        public override GenealogyFactSentenceFormatInfo BuildSentenceFormatter()
        {
            var nameGenerator = new NameStringGenerator(_privatize, _nameOptions);
            return new DescendantFactSentenceFormatInfo
            {
                NameStringGenerator = nameGenerator,
                ParentageStringGenerator = new ParentageStringGenerator(nameGenerator, false),
                CitationStringGenerator = _includeSources ? _citationGenerator : null,
                PersonTokenContext = TokenContext
            };
        }
    }

    /// <summary>
    /// The formatter of the sentences of facts a person shares with a spouse (marriage, divorce):
    /// written from the person's side, with names and citations as for the person's own facts.
    /// </summary>
    public class SharedFactSentenceFormatterBuilder : GenealogyReportSentenceFormatterBuilder
    {
        private readonly bool _privatize;
        private readonly IncludedItemOptions _nameOptions;
        private readonly bool _includeCitations;
        private readonly PersonTokenContext _tokenContext;
        private readonly IPerson _person;
        private readonly ICitationStringGenerator _citationGenerator;

        public SharedFactSentenceFormatterBuilder(bool privatize, IncludedItemOptions nameOptions, bool includeCitations, PersonTokenContext tokenContext, IPerson person, ICitationStringGenerator citationGenerator)
        {
            _privatize = privatize;
            _nameOptions = nameOptions;
            _includeCitations = includeCitations;
            _tokenContext = tokenContext;
            _person = person;
            _citationGenerator = citationGenerator;
        }

        public override GenealogyFactSentenceFormatInfo BuildSentenceFormatter()
        {
            var nameGenerator = new NameStringGenerator(_privatize, _nameOptions);
            return new DescendantFactSentenceFormatInfo
            {
                NameStringGenerator = nameGenerator,
                ParentageStringGenerator = new ParentageStringGenerator(nameGenerator, false),
                CitationStringGenerator = _includeCitations ? _citationGenerator : null,
                PersonTokenContext = _tokenContext,
                RootPerson = _person
            };
        }
    }

    /// <summary>
    /// The formatter of an ancestor report's opening sentence (the person's name with the birth):
    /// the name bold for an ancestor and plain for a child, the parentage after it, citations
    /// when sources are included, private facts shown as the report says.
    /// </summary>
    public class AncestorNameAndBirthSentenceFormatterBuilder : GenealogyReportSentenceFormatterBuilder
    {
        private readonly IPerson _person;
        private readonly IncludedItemOptions _nameOptions;
        private readonly bool _includeSources;
        private readonly bool _includePrivateFacts;
        private readonly ICitationStringGenerator _citationGenerator;
        private readonly bool _privatize;
        private readonly bool _includeParentChildRelationType;
        private readonly bool _isForChild;

        public AncestorNameAndBirthSentenceFormatterBuilder(IPerson person, IncludedItemOptions nameOptions, bool includeSources, bool includePrivateFacts,
            ICitationStringGenerator citationGenerator, bool privatize, bool includeParentChildRelationType, bool isForChild)
        {
            _person = person;
            _nameOptions = nameOptions;
            _includeSources = includeSources;
            _includePrivateFacts = includePrivateFacts;
            _citationGenerator = citationGenerator;
            _privatize = privatize;
            _includeParentChildRelationType = includeParentChildRelationType;
            _isForChild = isForChild;
        }

        public override GenealogyFactSentenceFormatInfo BuildSentenceFormatter()
        {
            var nameStringType = _isForChild ? NameStringGeneratorFactory.NameStringType.Name : NameStringGeneratorFactory.NameStringType.BoldName;
            return Build(_person, nameStringType, _nameOptions, _privatize, _includeSources, _includePrivateFacts, _citationGenerator, _includeParentChildRelationType);
        }

        // The ancestor sentences' formatter: the name as asked, parentage, citations when sources are included.
        internal static GenealogyFactSentenceFormatInfo Build(IPerson person, NameStringGeneratorFactory.NameStringType nameStringType, IncludedItemOptions nameOptions,
            bool privatize, bool includeSources, bool includePrivateFacts, ICitationStringGenerator citationGenerator, bool includeParentChildRelationType)
        {
            var formatInfo = new AncestorFactSentenceFormatInfo
            {
                NameStringGenerator = new NameStringGeneratorFactory(privatize, nameOptions).GetNameStringGeneratorForNameType(nameStringType),
                ParentageStringGenerator = new ParentageStringGenerator(new NameStringGenerator(privatize, nameOptions), includeParentChildRelationType),
                CitationStringGenerator = includeSources ? citationGenerator : null,
                RootPerson = person,
                ShowPrivateFacts = includePrivateFacts
            };
            formatInfo.Options |= FormatOptions.IncludeParentage | (includeSources ? FormatOptions.IncludeCitations : FormatOptions.None);
            return formatInfo;
        }
    }

    /// <summary>
    /// The formatter of an ancestor report's marriage sentence, written from the person's side:
    /// the spouse's name bold when asked, citations when sources are included.
    /// </summary>
    public class AncestorMarriageFactSentenceFormatterBuilder : GenealogyReportSentenceFormatterBuilder
    {
        private readonly IPerson _person;
        private readonly bool _includeSources;
        private readonly bool _includePrivateFacts;
        private readonly ICitationStringGenerator _citationGenerator;
        private readonly bool _putSpouseInBoldText;
        private readonly bool _privatize;
        private readonly IncludedItemOptions _nameOptions;
        private readonly bool _includeParentChildRelationType;

        public AncestorMarriageFactSentenceFormatterBuilder(IPerson person, bool includeSources, bool includePrivateFacts, ICitationStringGenerator citationGenerator,
            bool putSpouseInBoldText, bool privatize, IncludedItemOptions nameOptions, bool includeParentChildRelationType)
        {
            _person = person;
            _includeSources = includeSources;
            _includePrivateFacts = includePrivateFacts;
            _citationGenerator = citationGenerator;
            _putSpouseInBoldText = putSpouseInBoldText;
            _privatize = privatize;
            _nameOptions = nameOptions;
            _includeParentChildRelationType = includeParentChildRelationType;
        }

        public override GenealogyFactSentenceFormatInfo BuildSentenceFormatter()
        {
            var nameStringType = _putSpouseInBoldText ? NameStringGeneratorFactory.NameStringType.BoldName : NameStringGeneratorFactory.NameStringType.Name;
            return AncestorNameAndBirthSentenceFormatterBuilder.Build(_person, nameStringType, _nameOptions, _privatize, _includeSources, _includePrivateFacts,
                _citationGenerator, _includeParentChildRelationType);
        }
    }
}
