/*
 * Checks that a Container survives a JSON round trip through Newtonsoft.Json and that its Persons
 * are internally consistent, throwing an Exception at the first problem found. ValidateContainer
 * deserializes the text, reserializes the result and can compare the two. It then compares each
 * top-level list's length with the original JSON and runs Validate on each Person together with
 * its original JSON element. Validate checks the Person's attribute lists for duplicates, for lost
 * entries and for evidence pointers missing from the Person's own Evidence, and can also check
 * attribute type strings. ListDuplicateExtension finds pairs of items that a caller-supplied test
 * treats as equal.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Collections.Generic;

namespace Fenbera.PersonModel
{
    public static class Validator
    {
        public static Container Deserialize(string json)
        {
            Container container = JsonConvert.DeserializeObject<Container>(json);
            return container;
        }

        public static string Serialize(Container container)
        {
            string json = JsonConvert.SerializeObject(container);
            return json;
        }

        /// <summary>
        /// A missing key gives null here, which counts as 0, so an absent list in the original JSON
        /// must deserialize to an empty one. For a JArray, Count gives its element count.
        /// </summary>
        private static int TokenCount(JToken token)
        {
            if (token == null)
                return 0;

            return token.Count();
        }

        /// <summary>
        /// Validate the Person data structure
        /// </summary>
        /// <param name="person">The Person to validate</param>
        /// <param name="checkTypes">Whether attribute type strings are checked against the known types</param>
        /// <param name="jtPerson">The Person's original JSON, used to check that all attributes serialized</param>
        public static void Validate(this Person person, bool checkTypes = true, JToken jtPerson = null)
        {
            // This runs before the attribute checks because their messages read person.Gid.Value.
            if (person.Gid == null || !person.Gid.IsAssigned)
                throw new Exception("Person found with invalid Gid");

            ValidateAttributeSet(person.Names, person, jtPerson, "Names");
            ValidateAttributeSet(person.Genders, person, jtPerson, "Genders");
            ValidateAttributeSet(person.Events, person, jtPerson, "Events");
            ValidateAttributeSet(person.Family, person, jtPerson, "Family");
            ValidateAttributeSet(person.Identifiers, person, jtPerson, "Identifiers");

            // Evidence pointers count as duplicates when their Gids compare equal. Only the first
            // pair found is reported.
            var duplicatePointers =
                person.Evidence.CheckForDuplicatesInList((left, right) =>
                {
                    var ep = left as EvidencePointer;
                    var epOther = right as EvidencePointer;

                    return ep != null && epOther != null && ep.Gid == epOther.Gid;
                });

            if (duplicatePointers.Count>0)
            {
                throw new Exception($"Duplicate GIDs in Evidence Collections {duplicatePointers.First().Key.Gid.ToString()}");
            }

            // Genders are not type-checked.
            if (checkTypes)
            {
                ValidateTypes<Name, NameType>(person.Names, person);
                ValidateTypes<Event, EventType>(person.Events, person);
                ValidateTypes<FamilyRelation, FamilyRelationType>(person.Family, person);
                ValidateTypes<Identifier, IdentifierType>(person.Identifiers, person);
            }
        }

        private static void ValidateAttributeSet<T>(List<T> set, Person person, JToken jtPerson, string key) where T : AttributeBase
        {
            if (set.CheckForDuplicates().Count > 0)
            {
                throw new Exception($"Person '{person.Gid.Value}' has duplicate {key} in Set");
            }

            // jtPerson[key] is the same list in the original JSON, so a shorter deserialized list
            // means entries were dropped on the way in.
            if (jtPerson != null && set.Count != TokenCount(jtPerson[key]))
            {
                throw new Exception($"Person '{person.Gid.Value}' {key} didn't all serialize");
            }

            foreach (var attr in set)
            {
                foreach (EvidencePointer epAttribute in attr.Evidence)
                {
                    // Evidence on an attribute must also be listed on the Person, matched by Gid.
                    // When the Person has no Evidence at all, any attribute pointer fails this
                    // check.
                    if (person.Evidence.All(epPerson => epPerson.Gid != epAttribute.Gid))
                    {
                        throw new Exception($"Person '{person.Gid}' {key} '{attr.Id}' has an EvidencePointer that doesn't corespond to an EvidencePointer on the Person");
                    }
                }
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Microsoft.VisualStudio.TestTools.UnitTesting.Assert.AreEqual(System.String,System.String,System.String)")]
        public static Container ValidateContainer(Container container, bool unitTest = false, bool checkTypes = true)
        {
            // Serializing first and then requiring an exact text match checks that serialize,
            // deserialize, serialize gives identical JSON. The returned Container is the
            // deserialized copy, not the one passed in.
            return ValidateContainer(Serialize(container), true, unitTest, checkTypes);
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Microsoft.VisualStudio.TestTools.UnitTesting.Assert.AreEqual(System.String,System.String,System.String)")]
        public static Container ValidateContainer(string jsonOriginal, bool checkOrder = false, bool unitTest = false, bool checkTypes = true)
        {
            Container container = Validator.Deserialize(jsonOriginal);

            var jOriginal = JObject.Parse(jsonOriginal);
            var jSerialized = JObject.Parse(Validator.Serialize(container));

            // ToString formats both trees the same way, so this comparison is sensitive to
            // property order as well as to values.
            if (checkOrder)
            {
                // This is more restrictive compare then necessary, but it makes it easy to validate that the Deseralize/Deserialize is lossless
                if (jOriginal.ToString() != jSerialized.ToString())
                {
                    // Assert.AreEqual throws on this mismatch and gives the test runner an
                    // expected/actual diff, so the throw below is reached only when unitTest is
                    // false.
                    if (unitTest)
                        Microsoft.VisualStudio.TestTools.UnitTesting.Assert.AreEqual(jOriginal.ToString(), jSerialized.ToString(), "original data doesn't match deserialized and serialized data");

                    throw new Exception("original data doesn't match deserialized and serialized data");
                }
            }

            if (container.Persons.Count != TokenCount(jOriginal["Persons"]))
            {
                throw new Exception("Persons didn't all serialize");
            }

            if (container.Media.Count != TokenCount(jOriginal["Media"]))
            {
                throw new Exception("Medias didn't all serialize");
            }

            if (container.Trees.Count != TokenCount(jOriginal["Trees"]))
            {
                throw new Exception("Trees didn't all serialize");
            }

            if (container.Repositories.Count != TokenCount(jOriginal["Repositories"]))
            {
                throw new Exception("Repositories didn't all serialize");
            }

            if (container.Sources.Count != TokenCount(jOriginal["Sources"]))
            {
                throw new Exception("Sources didn't all serialize");
            }

            if (container.Citations.Count != TokenCount(jOriginal["Citations"]))
            {
                throw new Exception("Citations didn't all serialize");
            }

            // Persons are paired with the original JSON by index, which relies on deserialization
            // keeping list order. The count check above ensures that each index exists.
            for (int iPerson = 0; iPerson < container.Persons.Count; iPerson++)
            {
                Person person = container.Persons[iPerson];
                person.Validate(checkTypes, jOriginal["Persons"][iPerson]);
            }

            return container;
        }

        private static void ValidateTypes<TAtt, TEnum>(List<TAtt> set, Person person) where TAtt : AttributeBase where TEnum : struct
        {
            foreach (var attr in set)
            {
                if (!EnumHelper.IsValidEnumMember<TEnum>(attr.TypeString))
                {
                    throw new Exception($"Person '{person.Gid}' has unknown Type string '{(string.IsNullOrWhiteSpace(attr.TypeString) ? "<Blank>" : attr.TypeString)}' for {typeof(TAtt).Name} attribute");
                }
            }
        }
    }

    internal static class ListDuplicateExtension
    {
        /// <summary>
        /// Compares every item with every other, which takes roughly n² calls to compareFunc, and
        /// maps each duplicated item to the first other item it matches.
        /// </summary>
        public static Dictionary<T, T> CheckForDuplicatesInList<T>(this Set<T> list, Func<object, object, bool> compareFunc) where T:class, IIdentifiedAsset, IHashCodeChangedNotification
        {
            var dupItems = new Dictionary<T, T>();

            foreach (T item in list)
            {
                T dup = list.FirstOrDefault((i) => !ReferenceEquals(item, i) && compareFunc(i, item));

                if (dup != null)
                {
                    // Skips the mirror of a pair already recorded. With A and B sharing a Gid, A
                    // maps to B; then B finds A, sees A already mapped to B, and is not added. A
                    // third match C finds A, which maps to B rather than C, so C→A is added.
                    if (!dupItems.ContainsKey(dup) || !ReferenceEquals(dupItems[dup], item))
                        dupItems.Add(item, dup);
                }
            }

            return dupItems;
        }
    }
}
