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
}
