using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FTM.Data.DB;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.NextDB.Managers.Extended;
using Fenbera.PersonModel;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Person = Fenbera.PersonModel.Person;
using Sex = TaldaTor.Shared.Interfaces.Sex;

namespace FTM.Data.NextDB.Merge
{
    /// <summary>
    /// Merges a person-model container (format 3) into a tree: each person with its names, sex and
    /// events, the couples and their children its family links name, and the sources. Each item
    /// merged raises its event.
    /// </summary>
    public class PM3toFtmMerge
    {
        public event EventHandler PersonProcessed;
        public event EventHandler RelationshipProcessed;
        public event EventHandler SourceProcessed;
        public event EventHandler MediaProcessed;

        private IFtmDatabaseNext _db;
        private readonly Dictionary<string, IDbPerson> _people = new Dictionary<string, IDbPerson>();
        private readonly Dictionary<Tuple<int, int>, IDbRelationship> _couples = new Dictionary<Tuple<int, int>, IDbRelationship>();

        public void ImportContainer(IFtmDatabaseNext db, Container container)
        {
            _db = db;
            _people.Clear();
            _couples.Clear();
            var persons = container?.Persons?.ToList() ?? new List<Person>();

            foreach (var person in persons)
            {
                _people[Key(person.Gid)] = ImportPerson(person);
                PersonProcessed?.Invoke(this, EventArgs.Empty);
            }

            ImportFamilies(persons);

            foreach (var source in container?.Sources?.ToList() ?? new List<CitationSource>())
            {
                var masterSource = _db.DbMasterSourceManager.CreateMasterSource();
                masterSource.Title = source.Title;
                masterSource.Author = source.Author;
                _db.DbMasterSourceManager.SaveObject(masterSource);
                SourceProcessed?.Invoke(this, EventArgs.Empty);
            }

            // The tree opens on a person: the first one merged, when the tree has none yet.
            if (_people.Count > 0)
            {
                int first = _people[Key(persons[0].Gid)].ID;
                if (_db.DbSettingsManager.HomePerson == 0)
                    _db.DbSettingsManager.HomePerson = first;
                var current = _db.DbSettingsManager.Get("CurrentPerson");
                if (current == null || current.IntValue == 0)
                    _db.DbSettingsManager.Set("CurrentPerson", first.ToString());
            }
        }

        private static string Key(GID gid)
        {
            return gid?.ToString() ?? string.Empty;
        }

        private IDbPerson ImportPerson(Person person)
        {
            var ind = _db.DbPersonManager.CreatePerson();
            bool preferred = true;
            foreach (var name in person.Names ?? new List<Name>())
            {
                var fact = CreateFact(ind, FactTypeID.Name, (name.Given + " /" + name.Surname + "/").Trim(), preferred);
                if (preferred)
                    ind.SetFactPreferred(fact);
                preferred = false;
            }
            var gender = person.Genders?.FirstOrDefault();
            var sex = gender == null ? Sex.Unknown : gender.Value == GenderEnum.Female ? Sex.Female : Sex.Male;
            ind.SetFactPreferred(CreateFact(ind, FactTypeID.Sex, ((int)sex).ToString(), true));

            var types = new HashSet<int>();
            foreach (var ev in person.Events ?? new List<Event>())
            {
                // Events of a couple go to the couple (ImportFamilies); the others stay with the person.
                if (ev.TargetGid != null)
                    continue;
                int? factType = FactType(ev.Type);
                if (factType == null)
                    continue;
                // The first event of a kind is the person's preferred one.
                var fact = ind.CreateFact(0, factType.Value);
                fact.IsPreferred = types.Add(factType.Value);
                FillEvent(fact, ev);
                if (fact.IsPreferred)
                    ind.SetFactPreferred(fact);
            }
            _db.DbPersonManager.SaveObject(ind);
            return ind;
        }

        private void ImportFamilies(List<Person> persons)
        {
            // Each child's parents, from the child's father and mother links and the parents' child links.
            var fathers = new Dictionary<string, string>();
            var mothers = new Dictionary<string, string>();
            foreach (var person in persons)
            {
                string key = Key(person.Gid);
                foreach (var family in person.Family ?? new List<FamilyRelation>())
                {
                    string target = Key(family.TargetGid);
                    if (!_people.ContainsKey(target))
                        continue;
                    switch (family.Type)
                    {
                        case FamilyRelationType.Father:
                            fathers[key] = target;
                            break;
                        case FamilyRelationType.Mother:
                            mothers[key] = target;
                            break;
                        case FamilyRelationType.Child:
                            if (IsFemale(_people[key]))
                                mothers[target] = key;
                            else
                                fathers[target] = key;
                            break;
                        case FamilyRelationType.Husband:
                            Couple(_people[target], _people[key]);
                            break;
                        case FamilyRelationType.Wife:
                            Couple(_people[key], _people[target]);
                            break;
                    }
                }
            }

            foreach (var child in fathers.Keys.Union(mothers.Keys).ToList())
            {
                fathers.TryGetValue(child, out var father);
                mothers.TryGetValue(child, out var mother);
                var couple = Couple(father == null ? null : _people[father], mother == null ? null : _people[mother]);
                var childPerson = _people[child];
                var rel = couple.CreateChildRelationship(childPerson);
                if (_db.DbChildRelationshipManager is IExtendedDbChildRelationshipManager extended)
                    extended.SetPreferredChildRelationshipIfAbsent(childPerson, rel);
                else if (childPerson.PreferredChildRelationshipId == 0)
                    childPerson.PreferredChildRelationship = rel;
                _db.DbPersonManager.SaveObject(childPerson);
            }

            // Couple events (a marriage naming the spouse) go to the couple.
            foreach (var person in persons)
            {
                foreach (var ev in (person.Events ?? new List<Event>()).Where(e => e.TargetGid != null))
                {
                    int? factType = FactType(ev.Type);
                    if (factType == null || !_people.TryGetValue(Key(ev.TargetGid), out var spouse))
                        continue;
                    var self = _people[Key(person.Gid)];
                    var couple = IsFemale(self) ? Couple(spouse, self) : Couple(self, spouse);
                    // Both spouses may carry the same marriage: it is kept once.
                    if (couple.Facts != null && couple.Facts.Cast<IDbFact>().Any(f => f.FactTypeId == factType.Value))
                        continue;
                    FillEvent(couple.CreateFact(0, factType.Value), ev);
                }
            }
        }

        /// <summary>
        /// The couple of these two (either may be missing), made on first use.
        /// </summary>
        private IDbRelationship Couple(IDbPerson father, IDbPerson mother)
        {
            var key = Tuple.Create(father?.ID ?? 0, mother?.ID ?? 0);
            if (_couples.TryGetValue(key, out var relationship))
                return relationship;
            relationship = _db.DbRelationshipManager.CreateRelationship(father, mother);
            relationship.Order1 = _db.DbRelationshipManager.ObjectsCount + 1;
            relationship.Order2 = _db.DbRelationshipManager.ObjectsCount + 1;
            relationship.Status = (int)RelationshipStatus.Ongoing;
            _db.DbRelationshipManager.SaveObject(relationship);
            foreach (var spouse in new[] { father, mother }.Where(p => p != null))
            {
                if (spouse.PreferredRelationshipId == 0)
                {
                    spouse.SetPreferredRelationship(relationship, null);
                    _db.DbPersonManager.SaveObject(spouse);
                }
            }
            _couples[key] = relationship;
            RelationshipProcessed?.Invoke(this, EventArgs.Empty);
            return relationship;
        }

        private static bool IsFemale(IDbPerson person)
        {
            return FTM.Shared.Utils.TranslateSex(person.Sex) == Sex.Female;
        }

        private static IDbFact CreateFact(IDbPerson person, int factType, string text, bool preferred)
        {
            var fact = person.CreateFact(0, factType);
            fact.Text = text;
            fact.IsPreferred = preferred;
            fact.Save();
            return fact;
        }

        /// <summary>
        /// The tree's fact type of an event type of the same name; none for a kind the tree lacks.
        /// </summary>
        private static int? FactType(EventType type)
        {
            var field = typeof(FactTypeID).GetField(type.ToString(), BindingFlags.Public | BindingFlags.Static);
            return field != null && field.IsLiteral ? (int?)(int)field.GetRawConstantValue() : null;
        }

        /// <summary>
        /// The event's date (read as the tree reads dates; kept as written when it can't be read),
        /// place and description.
        /// </summary>
        private void FillEvent(IDbFact fact, Event ev)
        {
            if (!string.IsNullOrWhiteSpace(ev.Date))
            {
                bool failed = false;
                var authority = new DateAuthority();
                authority.ParseFailure += (s, e) => failed |= e.Error != null && e.Error.Severity != DateParseError.SeverityLevel.Warning;
                var date = authority.ParseDate(ev.Date) as Date;
                fact.Date = !failed && date != null ? date.EncodeDate() : ev.Date;
            }
            if (!string.IsNullOrEmpty(ev.Description))
                fact.Text = ev.Description;
            if (!string.IsNullOrWhiteSpace(ev.Place))
            {
                var name = new PlaceName(ev.Place.Trim());
                IDbPlace place = null;
                try
                {
                    place = _db.DbPlaceManager.Get((int)_db.DbPlaceManager.PlaceProvider.GetIdByPlaceName(name.EncodePlaceName()));
                }
                catch (ObjectNotFoundException)
                {
                }
                if (place == null)
                {
                    place = _db.DbPlaceManager.CreatePlace(name);
                    place.Save();
                }
                fact.Place = place;
            }
            fact.Save();
        }
    }
}
