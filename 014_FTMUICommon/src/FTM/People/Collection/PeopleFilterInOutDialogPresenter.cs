using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FTM.Data.Sort;
using FTM.Shared;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Crimson.FamilyUnit.PeopleCollections.PeopleFilterInOut
{
    /// <summary>
    /// The view of the presenter: the people filter in/out dialog.
    /// </summary>
    public interface IPeopleFilterInOutDialog
    {
    }

    /// <summary>
    /// The list types of the dialog's radio buttons (Vital, Facts, Other) and, in the Other list, the
    /// entries in the order GetOtherList gives them.
    /// </summary>
    public enum FactsListType
    {
        Vital,
        Facts,
        Name,
        Sex,
        AttTitle,
        Note,
        MediaCount,
        MediaNote,
        MediaNamePath,
        SourceCitation,
        SourceDescription,
        ChildStatus,
        Relationship,
        FamilyStatus,
        MarriedStatus,
        Other
    }

    /// <summary>
    /// Presentation logic of the people filter in/out dialog: the fact types and other entries it
    /// offers, and the filters it runs over the master list. FilterList holds the people of the
    /// master list that the last filter matched.
    /// </summary>
    public class PeopleFilterInOutDialogPresenter : Presenter<IPeopleFilterInOutDialog>
    {
        private static readonly int[] VitalFactTypes = { FactTypeID.Name, FactTypeID.Sex, FactTypeID.Birth, FactTypeID.Marriage, FactTypeID.Death, FactTypeID.Burial };

        [Microsoft.Practices.CompositeUI.ServiceDependency]
        public IDataService DataService { get; set; }

        public IFtmPersonSortedList MasterList { get; set; }

        public List<PersonID> FilterList { get; private set; } = new List<PersonID>();

        /// <summary>
        /// The vital fact types in their usual order, or every fact type of the tree.
        /// </summary>
        public List<IFactType> GetFactList(bool vital)
        {
            IList<IFactType> all = DataService != null ? DataService.FactTypes.GetAll() : new List<IFactType>();
            if (!vital)
                return all.ToList();
            return VitalFactTypes.Select(id => all.FirstOrDefault(t => (int)t.ID == id)).Where(t => t != null).ToList();
        }

        /// <summary>
        /// The entries of the Other list, in FactsListType order.
        /// </summary>
        public List<string> GetOtherList()
        {
            return new List<string>
            {
                GlobalStrings.PeopleFilter_OtherList_AnyFact,
                GlobalStrings.PeopleFilter_OtherList_AllDates,
                GlobalStrings.PeopleFilter_OtherList_AllFields,
                GlobalStrings.PeopleFilter_OtherList_AllPlaces,
                GlobalStrings.PeopleFilter_OtherList_AllDesc,
                GlobalStrings.PeopleFilter_OtherList_AllNote,
                GlobalStrings.PeopleFilter_OtherList_Media,
                GlobalStrings.PeopleFilter_OtherList_MediaNote,
                GlobalStrings.PeopleFilter_OtherList_MediaInfo,
                GlobalStrings.PeopleFilter_OtherList_SourceInfo,
                GlobalStrings.PeopleFilter_OtherList_SourceNote,
                GlobalStrings.PeopleFilter_OtherList_SpouseCount,
                GlobalStrings.PeopleFilter_OtherList_ChildRelNature,
                GlobalStrings.PeopleFilter_OtherList_RelStatus,
                GlobalStrings.PeopleFilter_OtherList_UnionRelNature
            };
        }

        /// <summary>
        /// A filter over one part of a fact type (all facts when type is null). A date is carried as
        /// yyyymmdd in MatchDateOrValue.
        /// </summary>
        public PersonFilterParameters BuildFactFilterParams(IFactType type, FilterPart part, FactTypeInfo info, FilterCriteria criteria, string value, IDate date, bool all, bool secondaryFacts)
        {
            var parameters = new PersonFilterParameters(value, type != null ? (int)type.ID : 0, false, part, criteria,
                all ? FilterMatch.All : FilterMatch.Any, secondaryFacts ? FilterDepth.SecondaryFact : FilterDepth.PrimaryFact);
            parameters.MatchDateOrValue = DateKey(date);
            return parameters;
        }

        public void BuildVitalFilter(IFactType type, FilterPart part, FactTypeInfo info, FilterCriteria criteria, string value, IDate date, bool all, bool secondaryFacts)
        {
            RunFactFilter(type, part, info, criteria, value, date, all, secondaryFacts);
        }

        public void RunFactFilter(IFactType type, FilterPart part, FactTypeInfo info, FilterCriteria criteria, string value, IDate date, bool all, bool secondaryFacts)
        {
            RunFactFilter(new List<PersonFilterParameters> { BuildFactFilterParams(type, part, info, criteria, value, date, all, secondaryFacts) });
        }

        /// <summary>
        /// Keeps the people any of the filters finds (all share one criterion); a negative criterion
        /// (does not contain, not equal, does not exist, blank) keeps those none of them finds.
        /// </summary>
        public void RunFactFilter(List<PersonFilterParameters> parameters)
        {
            Run(parameters[0].FilterExpression, person => parameters.Any(p => FactsMatch(person, p)));
        }

        public void BuildAllNoteFilter(FilterCriteria criteria, string value, bool all)
        {
            var parameters = TextParameters(criteria, value, all, FilterPart.Note);
            Run(criteria, person => Texts(Notes(person).Select(n => n.Text), parameters));
        }

        public void BuildAllMediaFilter(FilterCriteria criteria, string value, bool all, FilterPart part)
        {
            var parameters = TextParameters(criteria, value, all, part);
            Run(criteria, person =>
            {
                var media = (person as IMediaContainer)?.Media?.GetAll() ?? new List<IMedia>();
                if (part == FilterPart.Media)
                    return media.Count > 0;
                if (part == FilterPart.MediaNote)
                    return Texts(media.Select(m => m.Description), parameters);
                return Texts(media.SelectMany(m => new[] { m.Filename, m.Caption }), parameters);
            });
        }

        /// <summary>
        /// Over the person's citations: their detail and text, or the title of their source.
        /// </summary>
        public void BuildAllSourceFilter(FilterCriteria criteria, string value, bool all, bool citation)
        {
            var parameters = TextParameters(criteria, value, all, citation ? FilterPart.SourceInfo : FilterPart.SourceNote);
            Run(criteria, person =>
            {
                var citations = (person as ICitationContainer)?.Citations?.GetAll() ?? new List<ICitation>();
                if (criteria == FilterCriteria.Exists || criteria == FilterCriteria.DoesNotExist)
                    return citations.Count > 0;
                return Texts(citation ? citations.SelectMany(c => new[] { c.Location, c.CitationText }) : citations.Select(c => c.Master?.ToString()), parameters);
            });
        }

        /// <summary>
        /// Spouse count, or the nature of a child-parent link, a union's status or a union's nature,
        /// compared with the value.
        /// </summary>
        public void BuildAllRelationshipFilter(FilterCriteria criteria, int value, FilterPart part)
        {
            Run(criteria, person =>
            {
                IList<IRelationship> unions = person.GetRelationships();
                switch (part)
                {
                    case FilterPart.SpouseCount:
                        if (criteria == FilterCriteria.LessThan) return unions.Count < value;
                        if (criteria == FilterCriteria.GreaterThan) return unions.Count > value;
                        return unions.Count == value;
                    case FilterPart.ChildRelationshipType:
                        return person.GetParents().SelectMany(p => p.GetChildren(true)).Where(c => c.Person != null && c.Person.ID.Equals(person.ID))
                            .Any(c => (int)c.RelationshipWithFather.Nature == value || (int)c.RelationshipWithMother.Nature == value);
                    case FilterPart.RelationshipStatus:
                        return unions.Any(r => (int)r.Status == value);
                    default:
                        return unions.Any(r => (int)r.Nature == value);
                }
            });
        }

        private void Run(FilterCriteria criteria, Func<IPerson, bool> found)
        {
            bool negative = criteria == FilterCriteria.DoesNotContain || criteria == FilterCriteria.NotEqual
                || criteria == FilterCriteria.DoesNotExist || criteria == FilterCriteria.Blank;
            var result = new List<PersonID>();
            for (int i = 0; MasterList != null && i < MasterList.Count; i++)
            {
                IPerson person = MasterList[i];
                if (person != null && found(person) != negative)
                    result.Add(person.ID);
            }
            FilterList = result;
        }

        private static PersonFilterParameters TextParameters(FilterCriteria criteria, string value, bool all, FilterPart part)
        {
            return new PersonFilterParameters(value, 0, false, part, criteria, all ? FilterMatch.All : FilterMatch.Any, FilterDepth.AllAssertions);
        }

        private static IList<INote> Notes(IPerson person)
        {
            return (person as INoteContainer)?.Notes?.GetAll() ?? new List<INote>();
        }

        /// <summary>
        /// Whether one of the person's facts of the type (its preferred ones unless secondary facts
        /// are asked) has the part the positive form of the criterion looks for.
        /// </summary>
        private static bool FactsMatch(IPerson person, PersonFilterParameters p)
        {
            bool secondary = p.FilterDepth != FilterDepth.PrimaryFact;
            if (p.FactType == FactTypeID.Sex)
                return ((int)person.Sex == (int)Sex.Female ? "0" : (int)person.Sex == (int)Sex.Male ? "1" : "2") == p.MatchString;

            var facts = new List<IFact>();
            foreach (IFactContainer container in new IFactContainer[] { person }.Concat(person.GetRelationships().OfType<IFactContainer>()))
            {
                if (p.FactType == 0)
                    facts.AddRange(secondary ? container.Facts.GetAll() : container.Facts.GetPreferred());
                else if (secondary)
                    facts.AddRange(container.Facts.FindAll(p.FactType));
                else
                    facts.Add(container.Facts.GetPreferred(p.FactType));
            }
            facts.RemoveAll(f => f == null);

            if (p.FactType == FactTypeID.Name)
                return Texts(facts.Select(f => f.Text).DefaultIfEmpty(person.Name?.ToString()), p);
            switch (p.FilterPart)
            {
                case FilterPart.AllFact:
                    return facts.Count > 0;
                case FilterPart.Date:
                    if (p.FilterExpression == FilterCriteria.Contains || p.FilterExpression == FilterCriteria.DoesNotContain)
                        return Texts(facts.Select(f => f.Date?.ToString()), p);
                    return facts.Any(f => DateMatch(f.Date, p));
                case FilterPart.Place:
                    return Texts(facts.Select(f => f.Place?.ToString()), p);
                default:
                    return Texts(facts.Select(f => f.Text), p);
            }
        }

        /// <summary>
        /// The positive form of the criterion over a date: equal, before or after the searched date,
        /// or a date given at all (not blank, and blank by negation).
        /// </summary>
        private static bool DateMatch(IDate date, PersonFilterParameters p)
        {
            int key = DateKey(date);
            switch (p.FilterExpression)
            {
                case FilterCriteria.Before: return key != 0 && key < p.MatchDateOrValue;
                case FilterCriteria.After: return key != 0 && key > p.MatchDateOrValue;
                case FilterCriteria.Blank:
                case FilterCriteria.NotBlank: return key != 0;
                default: return key != 0 && key == p.MatchDateOrValue;
            }
        }

        private static int DateKey(IDate date)
        {
            if (date == null || date.Year == null)
                return 0;
            return date.Year.Value * 10000 + (date.Month ?? 0) * 100 + (date.Day ?? 0);
        }

        /// <summary>
        /// The positive form of a text criterion over the texts: one contains all (or any) of the
        /// words searched, equals the value, or is not blank; exists when there is any text.
        /// </summary>
        private static bool Texts(IEnumerable<string> texts, PersonFilterParameters p)
        {
            var present = texts.Where(t => !string.IsNullOrEmpty(t)).ToList();
            switch (p.FilterExpression)
            {
                case FilterCriteria.Blank:
                case FilterCriteria.NotBlank:
                case FilterCriteria.Exists:
                case FilterCriteria.DoesNotExist:
                    return present.Count > 0;
                case FilterCriteria.Equal:
                case FilterCriteria.NotEqual:
                    return present.Any(t => string.Equals(t.Trim(), (p.MatchString ?? string.Empty).Trim(), StringComparison.CurrentCultureIgnoreCase));
            }
            string[] words = (p.MatchString ?? string.Empty).Replace(",", " ").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return false;
            CompareInfo compare = CultureInfo.CurrentCulture.CompareInfo;
            return present.Any(t => p.FilterMatch == FilterMatch.Any
                ? words.Any(w => compare.IndexOf(t, w, CompareOptions.IgnoreCase) >= 0)
                : words.All(w => compare.IndexOf(t, w, CompareOptions.IgnoreCase) >= 0));
        }
    }
}
