/*
 * Combines persons and containers by folding each source into a target. Attribute lists are merged
 * item by item: an item that matches an existing one adds its evidence and media to it, and any
 * other item is added. Unless AddContributorEvidence is off, each merged person leaves an evidence
 * pointer with its Gid on the target and on every attribute it touches. FastDestructiveMerge
 * decides whether source objects are cloned or moved and changed in place. Several steps change
 * the source regardless of that option: they reset media tree gids and clear citation gids and ids
 * on source items.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Fenbera.PersonModel
{
    public static class MergeExtensions
    {
        /// <summary>
        /// Sets FastDestructiveMerge on the options object it receives, including one passed in by
        /// the caller, so that object stays changed after the call. Persons are folded in input
        /// order into a MergePerson built from gid, which is then converted back.
        /// </summary>
        public static Person FastMergePersons(IEnumerable<Person> persons, GID gid = null, MergeOptions mergeOptions = null)
        {
            var mergedPerson = new MergePerson(gid);
            if (mergeOptions == null) mergeOptions = new MergeOptions();
            mergeOptions.FastDestructiveMerge = true;
            foreach (var p in persons)
            {
                mergedPerson.Merge(p, mergeOptions);
            }
            return mergedPerson.ToPerson();
        }
        /// <summary>
        /// Starts from an empty container and merges the inputs in order. Set merges only add items
        /// whose hash code is not present yet, so the first container that holds an item decides
        /// which instance is kept.
        /// </summary>
        public static Container Merge(IEnumerable<Container> containers, MergeOptions mergeOptions = null)
        {
            var merge = new Container();
            foreach (var c in containers)
            {
                merge.Merge(c, mergeOptions);
            }
            return merge;
        }
        /// <summary>
        /// Each of the six sets is merged independently, and the target is returned so calls can be
        /// chained.
        /// </summary>
        public static Container Merge(this Container to, Container @from, MergeOptions mergeOptions = null)
        {
            to.Persons.Merge(from.Persons, mergeOptions);
            to.Media.Merge(from.Media, mergeOptions);
            to.Trees.Merge(from.Trees, mergeOptions);
            to.Citations.Merge(@from.Citations, mergeOptions);
            to.Sources.Merge(@from.Sources, mergeOptions);
            to.Repositories.Merge(@from.Repositories, mergeOptions);
            return to;
        }
        /// <summary>
        /// This variant looks for an evidence pointer on the target with the source's Gid. If that
        /// pointer has type Person, it is promoted to Contributor and reused instead of a second
        /// pointer being added. In every other case, a new pointer with the type from the options
        /// (Contributor when the options are null) is added.
        /// </summary>
        static void Merge(this MergePerson to, Person fromPerson, MergeOptions mergeOptions = null)
        {
            EvidencePointer ep = null;
            // When AddContributorEvidence is false, ep stays null, and the attribute merges below
            // add no contributor pointer.
            if (mergeOptions == null || mergeOptions.AddContributorEvidence)
            {
                var evidenceToPerson = to.Evidence.FirstOrDefault(ep1 => ep1.Gid == fromPerson.Gid);

                // if the merged person already has an person evidence pointer, update it to Contributor
                if (evidenceToPerson != null && evidenceToPerson.Type == EvidenceType.Person)
                {
                    evidenceToPerson.Type = EvidenceType.Contributor;
                    ep = evidenceToPerson;
                }
                else // add the contributor evidence
                {
                    ep = new EvidencePointer(fromPerson.Gid) { Type = mergeOptions == null ? EvidenceType.Contributor : mergeOptions.EvidenceType };
                    to.Evidence.Add(ep);
                }
            }
            to.Names.MergeAttributeList(fromPerson.Names, ep, mergeOptions);
            to.Genders.MergeAttributeList(fromPerson.Genders, ep, mergeOptions);
            to.Events.MergeAttributeList(fromPerson.Events, ep, mergeOptions);
            to.Family.MergeAttributeList(fromPerson.Family, ep, mergeOptions);
            to.Relations.MergeAttributeList(fromPerson.Relations, ep, mergeOptions);
            to.Identifiers.MergeAttributeList(fromPerson.Identifiers, ep, mergeOptions);
            // Changes the source's own media objects. Any media with a tree gid is moved to the
            // member tree of the source's GroupId before being merged.
            foreach (var media in fromPerson.Media.Where(media1 => media1.TreeGid != null))
            {
                media.TreeGid = new MemberTreeGID(fromPerson.Gid.GroupId);
            }
            to.Media.Merge(fromPerson.Media, mergeOptions);
            // remove the citation gids on the evidence pointers as they point to evidence in the person in which it is
            // merged.
            foreach (var evidence in fromPerson.Evidence)
            {
                evidence.CitationGid = null;
            }
            to.Evidence.Merge(fromPerson.Evidence, mergeOptions);
            // The primary photo is set only while the target has none, so the first source that
            // has one wins. A pointer is preferred over a bare PrimaryPhotoId, which is wrapped in
            // a new Photo pointer in the source's member tree.
            if (to.PrimaryPhotoMediaPointer == null)
            {
                if (fromPerson.PrimaryPhotoMediaPointer != null)
                {
                    to.PrimaryPhotoMediaPointer = fromPerson.PrimaryPhotoMediaPointer;
                }
                else if (!string.IsNullOrWhiteSpace(fromPerson.PrimaryPhotoId))
                {
                    var primaryPhotoMediaPointer = new MediaPointer
                        {
                            Id = fromPerson.PrimaryPhotoId,
                            Type = MediaType.Photo,
                            TreeGid = new MemberTreeGID(fromPerson.Gid.GroupId)
                        };
                    to.PrimaryPhotoMediaPointer = primaryPhotoMediaPointer;
                }
            }

            // Only a false value is carried over. A source that is living never resets a target
            // that is already marked not living.
            if (fromPerson.IsLiving == false)
            {
                to.IsLiving = false;
            }
        }
        /// <summary>
        /// Unlike the MergePerson variant, this variant always adds a fresh contributor pointer and
        /// does not look for an existing one with the same Gid.
        /// </summary>
        public static void Merge(this Person to, Person fromP, MergeOptions mergeOptions = null)
        {
            EvidencePointer ep = null;
            if (mergeOptions == null || mergeOptions.AddContributorEvidence)
            {
                ep = new EvidencePointer(fromP.Gid) { Type = mergeOptions == null ? EvidenceType.Contributor : mergeOptions.EvidenceType };
                to.Evidence.Add(ep);
            }

            to.Names.MergeAttributeList(fromP.Names, ep, mergeOptions);
            to.Genders.MergeAttributeList(fromP.Genders, ep, mergeOptions);
            to.Events.MergeAttributeList(fromP.Events, ep, mergeOptions);
            to.Family.MergeAttributeList(fromP.Family, ep, mergeOptions);
            to.Relations.MergeAttributeList(fromP.Relations, ep, mergeOptions);
            to.Identifiers.MergeAttributeList(fromP.Identifiers, ep, mergeOptions);
            foreach (var media in fromP.Media.Where(media => media.TreeGid != null))
            {
                media.TreeGid = new MemberTreeGID(fromP.Gid.GroupId);
            }
            to.Media.Merge(fromP.Media, mergeOptions);
            Set<EvidencePointer> evidenceToMerge;
            // In the non-destructive case, the source pointers are cloned and only the clones lose
            // their CitationGid. In the destructive case, the source's own Set is passed on with
            // its pointers changed in place.
            if (mergeOptions == null || !mergeOptions.FastDestructiveMerge)
            {
                evidenceToMerge = new Set<EvidencePointer>();
                foreach (var ep1 in fromP.Evidence.Select(e => e.Clone<EvidencePointer>()))
                {
                    // remove the citation gids on the evidence pointers as they point to evidence in the person in which it is
                    // merged.
                    ep1.CitationGid = null;
                    evidenceToMerge.Add(ep1);
                }
            }
            else
            {
                evidenceToMerge = fromP.Evidence;
                foreach (var ep1 in evidenceToMerge)
                {
                    ep1.CitationGid = null;
                }
            }
            to.Evidence.Merge(evidenceToMerge, mergeOptions);
            if (to.PrimaryPhotoMediaPointer == null)
            {
                if (fromP.PrimaryPhotoMediaPointer != null)
                {
                    to.PrimaryPhotoMediaPointer = fromP.PrimaryPhotoMediaPointer;
                }
                else if (!string.IsNullOrWhiteSpace(fromP.PrimaryPhotoId))
                {
                    var primaryPhotoMediaPointer = new MediaPointer
                    {
                        Id = fromP.PrimaryPhotoId,
                        Type = MediaType.Photo,
                        TreeGid = new MemberTreeGID(fromP.Gid.GroupId)
                    };
                    to.PrimaryPhotoMediaPointer = primaryPhotoMediaPointer;
                }
            }
        }
        /// <summary>
        /// Adds only items whose hash code the target lacks; existing target items win. A source
        /// item is cloned unless FastDestructiveMerge is set, in which case the same instance ends
        /// up in both sets.
        /// </summary>
        public static void Merge<T>(this Set<T> to, Set<T> fromP, MergeOptions mergeOptions = null) where T : EntityBase, IHashCodeChangedNotification
        {
            foreach (var item in from T item in fromP where !to.Contains(item) select (mergeOptions != null && mergeOptions.FastDestructiveMerge ? (T)item : item.Clone<T>()) as T)
            {
                to.Add(item);
            }
        }
        /// <summary>
        /// Copies into the target only the evidence pointers it lacks, cloning them unless the
        /// merge is destructive and then clearing their CitationGid. Media entries are always
        /// shared by reference and never cloned.
        /// </summary>
        public static void Merge<T>(this T to, T from, MergeOptions mergeOptions = null) where T : AttributeBase
        {
            foreach (var evidence in from.Evidence)
            {
                if (!to.Evidence.Contains(evidence))
                {
                    var ev = (mergeOptions != null && mergeOptions.FastDestructiveMerge) ? evidence : evidence.Clone<EvidencePointer>();
                    // remove the citation gids on the evidence pointers as they point to evidence in the person in which it is
                    // merged.
                    ev.CitationGid = null;
                    to.Evidence.Add(ev);
                }
            }
            foreach (var media in from.Media)
            {
                if (!to.Media.Contains(media))
                {
                    to.Media.Add(media);
                }
            }
        }


        /// <summary>
        /// Uses Find(i) == null, which is the same hash-code test as Contains, so items are taken
        /// from any sequence, not only from a Set.
        /// </summary>
        static void Merge<T>(this Set<T> to, IEnumerable<T> fromP, MergeOptions mergeOptions = null) where T : EntityBase, IHashCodeChangedNotification
        {
            foreach (var item in from T i in fromP where to.Find(i) == null select (mergeOptions != null && mergeOptions.FastDestructiveMerge ? i as T : i.Clone<T>()) as T)
            {
                to.Add(item);
            }
        }

        /// <summary>
        /// Each source item is matched by hash code through Find. A match gets the item's evidence
        /// and media plus the contributor pointer. A non-matching item is added as the same
        /// instance, never cloned, and its own pointers lose their CitationGid.
        /// </summary>
        static void MergeAttributeList<T>(this Set<T> to, IEnumerable<T> from, EvidencePointer evidencePointer = null, MergeOptions mergeOptions = null) where T : AttributeBase, IHashCodeChangedNotification
        {
            foreach (var item in from)
            {
                var existing = to.Find(item);

                // merge with existing
                if (existing != null)
                {
                    MergeExtensions.Merge(existing, item, mergeOptions);
                    if (evidencePointer != null)
                    {
                        existing.AddEvidence(evidencePointer);
                    }
                }
                else // add new
                {
                    // remove the citation gids on the evidence pointers as they point to evidence in the person in which it is
                    // merged.
                    foreach (var ep in item.Evidence)
                    {
                        ep.CitationGid = null;
                    }
                    if (evidencePointer != null)
                    {
                        // if item has Id, create a new evidence pointer from template with coordinates
                        EvidencePointer ep1;
                        // When the item has an Id, the contributor pointer is cloned, the Id is
                        // moved into the clone's Coordinates, and the Id is cleared. Each such
                        // item therefore gets its own pointer, while items without an Id share the
                        // template pointer.
                        if (item.Id != null)
                        {
                            ep1 = evidencePointer.Clone<EvidencePointer>();
                            ep1.Coordinates = item.Id;
                            // reset id on the attribute
                            item.Id = null;
                        }
                        else
                        {
                            ep1 = evidencePointer;
                        }
                        item.AddEvidence(ep1);
                    }
                    // Added last, so the item is stored under its hash code after its Id and
                    // Evidence have been changed.
                    to.Add(item);
                }
            }
        }

        /// <summary>
        /// The List version matches with IndexOf, that is, by the element's Equals. Unless the
        /// merge is destructive, it works on a clone, so the Id reset and the citation clearing
        /// apply to itemToAdd and not to the caller's item.
        /// </summary>
        public static void MergeAttributeList<T>(this List<T> to, List<T> from, EvidencePointer evidencePointer = null,
                                                 MergeOptions mergeOptions = null) where T : AttributeBase
        {
            foreach (var item in from)
            {
                var i = to.IndexOf(item);
                if (i >= 0)
                {
                    var existing = to[i];
                    MergeExtensions.Merge(existing, item, mergeOptions);
                    if (evidencePointer != null)
                    {
                        existing.AddEvidence(evidencePointer);
                    }
                }
                else
                {
                    var itemToAdd = mergeOptions != null && mergeOptions.FastDestructiveMerge ? item : item.Clone<T>();
                    foreach (var ep in itemToAdd.Evidence)
                    {
                        ep.CitationGid = null;
                    }
                    if (evidencePointer != null)
                    {
                        // if item has Id, create a new evidence pointer from template with corrdinates
                        EvidencePointer ep;
                        if (itemToAdd.Id != null)
                        {
                            ep = evidencePointer.Clone<EvidencePointer>();
                            ep.Coordinates = itemToAdd.Id;
                            // reset id on the attribute
                            itemToAdd.Id = null;
                        }
                        else
                        {
                            ep = evidencePointer;
                        }
                        itemToAdd.AddEvidence(ep);
                    }
                    to.Add(itemToAdd);
                }
            }
        }
    }
}
