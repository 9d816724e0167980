/*
 * Navigation and lookup helpers over the person model. Relations stored in a person's Family list
 * are resolved to Person objects through Container.GetPerson, which probes the container's set
 * with a GID, and the relation getters yield lazily in Family order. Other helpers filter events
 * by exact type, read gender, mark items for deletion and remove matching items from a collection.
 * MergeOptions carries the defaults for attribute merges.
 */
namespace Fenbera.PersonModel
{
    using System.Collections.Generic;
    using System.Linq;

    public static class Extensions
    {
        /// <summary>
        /// Marks the item for deletion and appends it rather than removing anything, so the list
        /// carries the deletion as an entry. The item is added even if it is already present.
        /// </summary>
        public static void Delete<T>(this List<T> list, T item) where T : EntityBase
        {
            item.UpdateState = UpdateStateEnum.Delete;
            list.Add(item);
        }

        public static IEnumerable<TResult> Expand<TSource, TResult>(this IEnumerable<TSource> items, System.Func<TSource, IEnumerable<TResult>> children)
        {
            return items.SelectMany(children);
        }

        /// <summary>
        /// Builds a probe holding only the GID and hands it to Set.Find. The new() constraint
        /// exists so the probe can be created.
        /// </summary>
        public static T FindById<T>(this Set<T> set, GID gid) where T : class, IHashCodeChangedNotification, IIdentifiedAsset, new()
        {
            var item = new T { Gid = gid };
            return set.Find(item);
        }

        /// <summary>
        /// Media is probed by MediaId, and MediaPointer below by Id, instead of by a GID.
        /// </summary>
        public static Media FindById(this Set<Media> set, string id)
        {
            var item = new Media { MediaId = id };
            return set.Find(item);
        }

        public static MediaPointer FindById(this Set<MediaPointer> set, string id)
        {
            var item = new MediaPointer { Id = id };
            return set.Find(item);
        }

        /// <summary>
        /// Matches exact Birth only, so Christening events are left out, unlike in
        /// GetApproximateEvents. ToList returns a snapshot rather than a live view.
        /// </summary>
        public static IEnumerable<Event> GetBirthEvents(this Person person)
        {
            return person.Events.Where(@event => @event.Type == EventType.Birth).ToList();
        }

        /// <summary>
        /// Lazily yields the person behind each Child relation, in Family order. When a spouse is
        /// given, a child is kept only if the spouse's Family holds some relation, of any type, to
        /// the same GID.
        /// </summary>
        public static IEnumerable<Person> GetChildren(this Person person, Container container, Person spouse = null)
        {
            foreach (var fr in person.Family)
            {
                if (fr.Type == FamilyRelationType.Child)
                {
                    var child = container.GetPerson(fr.TargetGid);

                    if (spouse != null && spouse.Family.All(r => r.TargetGid != fr.TargetGid))
                    {
                        continue;
                    }

                    yield return child;
                }
            }
        }

        public static IEnumerable<Event> GetDeathEvents(this Person person)
        {
            return person.Events.Where(@event => @event.Type == EventType.Death).ToList();
        }

        public static IEnumerable<Person> GetFathers(this Person person, Container container)
        {
            foreach (var fr in person.Family)
            {
                if (fr.Type == FamilyRelationType.Father)
                {
                    yield return container.GetPerson(fr.TargetGid);
                }
            }
        }

        public static GenderEnum? GetGender(this Person person)
        {
            // The first Genders entry wins. An empty list gives null, and the overload below
            // substitutes genderBias in that case.
            var gender = person.Genders.FirstOrDefault();
            return (gender == null) ? (GenderEnum?)null : gender.Value;
        }

        public static GenderEnum GetGender(this Person person, GenderEnum genderBias)
        {
            var gender = person.GetGender();
            return gender.HasValue ? gender.Value : genderBias;
        }

        public static IEnumerable<Event> GetMarriageEvents(this Person person, GID targetGid, Container container)
        {
            // Only exact Marriage events pointing at targetGid are returned; related types such as
            // Engagement or Divorce are not included.
            return person.Events.Where(@event => @event.Type == EventType.Marriage && @event.TargetGid == targetGid).ToList();
        }

        public static IEnumerable<Person> GetMothers(this Person person, Container container)
        {
            foreach (var fr in person.Family)
            {
                if (fr.Type == FamilyRelationType.Mother)
                {
                    yield return container.GetPerson(fr.TargetGid);
                }
            }
        }

        /// <summary>
        /// Fathers and mothers come out interleaved in Family order, not grouped.
        /// </summary>
        public static IEnumerable<Person> GetParents(this Person person, Container container)
        {
            foreach (var fr in person.Family)
            {
                if (fr.Type == FamilyRelationType.Father || fr.Type == FamilyRelationType.Mother)
                {
                    yield return container.GetPerson(fr.TargetGid);
                }
            }
        }

        public static Person GetPerson(this Container container, GID gid)
        {
            return container.Persons.FindById(gid);
        }

        public static IEnumerable<Person> GetSpouses(this Person person, Container container)
        {
            foreach (var fr in person.Family)
            {
                if (fr.Type == FamilyRelationType.Husband || fr.Type == FamilyRelationType.Wife)
                {
                    yield return container.GetPerson(fr.TargetGid);
                }
            }
        }

        public static Tree GetTree(this Container container, GID gid)
        {
            return container.Trees.FindById(gid);
        }

        /// <summary>
        /// The tree id reuses the person's CollectionId and GroupId, so persons sharing both map to
        /// the same tree GID.
        /// </summary>
        public static GID GetTreeId(this Person person)
        {
            return new GID(person.Gid.CollectionId, person.Gid.GroupId);
        }

        /// <summary>
        /// ToList snapshots the matches first, because removing from the collection while
        /// enumerating it would throw.
        /// </summary>
        public static void Remove<T>(this ICollection<T> items, System.Func<T, bool> predicate)
        {
            foreach (var item in items.Where(predicate).ToList())
            {
                items.Remove(item);
            }
        }
    }

    /// <summary>
    /// Defaults: contributor evidence on, fast destructive merge off, evidence type Contributor.
    /// MergeDuplicates passes null instead of an instance.
    /// </summary>
    public class MergeOptions
    {
        public bool AddContributorEvidence = true;
        public bool FastDestructiveMerge;
        public EvidenceType EvidenceType = EvidenceType.Contributor;
    }
}
