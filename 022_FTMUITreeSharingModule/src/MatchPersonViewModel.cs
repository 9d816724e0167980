/*
 * Builds a display snapshot of one tree person for the match dialog. Name, age, birth and marriage
 * dates, alternate name, relatives and relationship text are read once in the constructor, so
 * later edits to the person show only through UpdateRelation. Photo is worked out on each read,
 * with a fallback image chosen by sex.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Media.Imaging;
using FTM.Shared;
using FTM.UI.Common;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Shared.ViewModels;

namespace FTM.UI.TreeSharingModule
{
    public class MatchPersonViewModel : ViewModelBase
    {
        /// <summary>
        /// Falls back to PersonID.None when no person is held.
        /// </summary>
        public PersonID ID { get { return Person?.ID ?? PersonID.None; } }
        internal IPerson Person { get; }
        public string Name { get; }
        public string Age { get; }
        public string Birth { get; }
        public string Marriage { get; }
        public string AKA { get; }
        public string Spouse { get; }
        public string Father { get; }
        public string Mother { get; }
        public string Children { get; }
        public string Relationship { get; private set; }
        public int AgeInt { get; }
        public bool CanBeAdded { get; }

        /// <summary>
        /// Passes an empty relation, so Relationship is empty rather than the undefined-relation
        /// text.
        /// </summary>
        public MatchPersonViewModel(IPerson matchPerson) : this(matchPerson, string.Empty, true) { }

        public MatchPersonViewModel(IPerson matchPerson, string relationToHomePerson, bool canBeAdded = true)
        {
            Person = matchPerson;
            Name = GetPersonName(matchPerson);
            AgeInt = GetPersonAge(Person);
            // An age of 0, which includes an unknown birth date, is shown as an empty string.
            Age = AgeInt > 0 ? AgeInt.ToString(CultureInfo.InvariantCulture) : string.Empty;

            Birth = Person.Birth?.Date?.ToString() ?? string.Empty;
            Marriage = Person.Marriage?.Date?.ToString() ?? string.Empty;

            IFact aka = Person.Facts?.GetPreferred(FactTypeID.AKA);
            // AKA stays null when the person has no preferred AKA fact.
            if (aka != null)
                AKA = aka.Text;

            Spouse = Person.Spouse?.Name?.ToString() ?? string.Empty;
            Father = Person.Father?.Name?.ToString() ?? string.Empty;
            Mother = Person.Mother?.Name?.ToString() ?? string.Empty;
            var children = Person.GetChildren();
            // Non-blank child names are joined with commas: children named A, blank and B give "A,
            // B". With no children, Children stays null.
            if (children.Count > 0)
            {
                Children = string.Join(", ", children.Select(c => c.Person?.Name?.ToString()).Where(cn => !string.IsNullOrWhiteSpace(cn)));
            }

            // Only a null relation becomes the undefined-relation text; an empty string is kept as
            // it is.
            Relationship = relationToHomePerson ?? GlobalStrings.UndefinedRelation;
            CanBeAdded = canBeAdded;
        }

        public static int GetPersonAge(IPerson person)
        {
            var date = person?.Birth?.Date;
            if (date == null)
                return 0;

            // A birth date that is not already an SDNDate is re-encoded from its year, month, day
            // and modifier before the Age is built.
            SDNDate d = date as SDNDate;
            if (d == null)
                d = new SDNDate(SDNDate.Encode(date.Year, date.Month, date.Day, date.Modifier), date.Modifier);

            Age age = new Age(d);
            return age.Years;
        }

        public static string GetPersonName(IPerson person)
        {
            return person.ToString();
        }

        public BitmapSource Photo
        {
            get
            {
                // With no person, the unknown silhouette is shown. Otherwise a missing thumbnail
                // falls back to the male, female or unknown image according to sex.
                if (Person == null)
                    return GlobalResources.silhouette_unknown_connectWS.ToBitmapSource();

                var img = Person.Photo?.Thumbnail;

                if (img == null)
                {
                    switch (Person.Sex)
                    {
                        case Sex.Male:
                            img = GlobalResources.male_blue;
                            break;
                        case Sex.Female:
                            img = GlobalResources.female_pink;
                            break;
                        default:
                            img = GlobalResources.silhouette_unknown_connectWS;
                            break;
                    }
                }

                return img.ToBitmapSource();
            }
        }

        internal void UpdateRelation(Func<IPerson, string> getRelationToTreeOwner)
        {
            // Both the person and the callback must be present. Relationship is then replaced, and
            // bindings are notified.
            if (Person != null & getRelationToTreeOwner != null)
            {
                Relationship = getRelationToTreeOwner(Person);
                RaisePropertyChanged(nameof(Relationship));
            }
        }
    }
}
