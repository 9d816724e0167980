using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using BioSentences = FTM.Shared.PersonFormatUtilities.BioSentences;

namespace FTM.Charting.Shared.Utilities
{
    /// <summary>
    /// Writes whose child a person is ("son of father and mother"), with the names written by the
    /// report's name generator.
    /// </summary>
    public class ParentageStringGenerator : IParentageStringGenerator
    {
        private readonly NameStringGenerator _nameGenerator;

        public ParentageStringGenerator(NameStringGenerator nameGenerator, bool includeParentChildRelationType)
        {
            _nameGenerator = nameGenerator ?? new NameStringGenerator();
            IncludeParentChildRelationType = includeParentChildRelationType;
        }

        public bool IncludeParentChildRelationType { get; private set; }

        /// <summary>
        /// The parentage phrase ("son of ..."); empty when the person has no parents.
        /// </summary>
        public string GetParentage(IPerson person)
        {
            if (person == null)
                return string.Empty;
            string parents = GetParentNames(person, out bool both);
            if (parents.Length == 0)
                return string.Empty;
            string phrase;
            switch (person.Sex)
            {
                case Sex.Male:
                    phrase = both ? BioSentences.Bio_SonOf_Both_Parents : BioSentences.Bio_SonOf_One_Parent;
                    break;
                case Sex.Female:
                    phrase = both ? BioSentences.Bio_DaughterOf_Both_Parents : BioSentences.Bio_DaughterOf_One_Parent;
                    break;
                default:
                    phrase = both ? BioSentences.Bio_ChildOf_Both_Parents : BioSentences.Bio_ChildOf_One_Parent;
                    break;
            }
            return phrase + " " + parents;
        }

        /// <summary>
        /// The parentage as a sentence of its own ("He is the son of ..."); empty when the person
        /// has no parents.
        /// </summary>
        public string GetParentageSentence(IPerson person)
        {
            if (person == null)
                return string.Empty;
            string parents = GetParentNames(person, out bool both);
            if (parents.Length == 0)
                return string.Empty;
            string phrase;
            switch (person.Sex)
            {
                case Sex.Male:
                    phrase = BioSentences.Bio_Parentage_HeIsTheSonOf;
                    break;
                case Sex.Female:
                    phrase = BioSentences.Bio_Parentage_SheIsTheDaughterOf;
                    break;
                default:
                    phrase = BioSentences.Bio_Parentage_ThisPersonIsTheChildOf;
                    break;
            }
            return phrase + " " + parents + ".";
        }

        private string GetParentNames(IPerson person, out bool both)
        {
            string father = person.Father != null ? _nameGenerator.GetFormattedPersonName(person.Father) : string.Empty;
            string mother = person.Mother != null ? _nameGenerator.GetFormattedPersonName(person.Mother) : string.Empty;
            both = father.Length > 0 && mother.Length > 0;
            if (both)
                return father + " & " + mother;
            return father + mother;
        }
    }
}
