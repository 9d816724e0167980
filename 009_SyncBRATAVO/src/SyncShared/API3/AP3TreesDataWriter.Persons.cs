using System.Collections.Generic;
using System.Linq;
using FTM.Shared;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using Data = FTM.Sync.Data;

namespace FTM.Sync.Shared.API3
{
    /// <summary>
    /// The person and tree requests.
    /// </summary>
    public partial class AP3TreesDataWriter
    {
        /// <summary>
        /// The request that makes people[begin..end) online as persons holding only their
        /// preferred name, under provisional gids (local id, collection 1, the tree: treeId, or the
        /// writer's tree when 0); the service answers with their gids and the name attributes'
        /// ids. Null when begin is past the list.
        /// </summary>
        public API3AddPersonsRequest CreatePersonsRequest(List<Data.Person> people, long treeId, int begin, int end)
        {
            if (people == null || begin >= people.Count || begin >= end)
            {
                return null;
            }
            return CreatePersonsRequestForIEnum(people.Skip(begin).Take(end - begin), treeId);
        }

        /// <summary>
        /// The same for the given persons.
        /// </summary>
        public API3AddPersonsRequest CreatePersonsRequestForIEnum(IEnumerable<Data.Person> people, long treeId)
        {
            string group = (treeId != 0 ? treeId : _treeId).ToString();
            var request = new API3AddPersonsRequest { Persons = new List<Person>() };
            foreach (Data.Person person in people)
            {
                Data.Fact name = person.Facts?.FirstOrDefault(f => f.Token == Data.FactTokenName.Name && f.Preferred && !f.IsPrivate);
                request.Persons.Add(new Person(GidHelper.GenerateGID(person.Id, NewCollection, group))
                {
                    Us = EntityBase.UsEnum.CreateNew,
                    Names = new List<Name> { new Name(name?.Given, null, name?.Family, name?.Suffix) { Us = EntityBase.UsEnum.CreateNew } }
                });
            }
            return request;
        }

        /// <summary>
        /// The update requests of the changed persons people[bounds..end): their facts (names,
        /// sex, events and shared facts: new ones under their local ids, which the service maps to
        /// attribute ids, listed in dummyFactList), relationships, notes and citation links.
        /// personsAttributeMap gets the persons' local-to-online ids. Facts in
        /// ignoreUnchangedUnionFacts are left out when unchanged; fact ids in factIdsMapping are
        /// sent under the online id they map to.
        /// </summary>
        public List<API3UpdateContainerRequest> GetPersonsRequestContainerList(List<Data.Person> people, ref API3UpdateContainerRequest isNewPersonContainer, ref Dictionary<string, string> personsAttributeMap, ref List<API3UpdateContainerRequest> problemsUpdatesList, bool withRelationships, string sessionId, ref DummyFactList dummyFactList, Dictionary<string, string> factIdsMapping, int bounds, int end, HashSet<string> ignoreUnchangedUnionFacts)
        {
            if (dummyFactList == null)
            {
                dummyFactList = new DummyFactList();
            }
            if (people == null || bounds < 0 || bounds >= people.Count)
            {
                return null;
            }
            var request = NewUpdateRequest();
            request.Container.Persons = new List<Person>();
            foreach (Data.Person person in people.Skip(bounds).Take(end - bounds).Where(p => !string.IsNullOrEmpty(p.AmtId)))
            {
                personsAttributeMap[person.Id] = person.AmtId;
                Person onlinePerson = ToPerson(person, dummyFactList, factIdsMapping, f => !(ignoreUnchangedUnionFacts != null && f.IsUnion && f.Operation == Data.OperationType.None && ignoreUnchangedUnionFacts.Contains(f.Id)));
                if (withRelationships)
                {
                    onlinePerson.Family = ToFamily(person);
                }
                string placeholderName;
                if (MapAtrributEmptyToClean != null && MapAtrributEmptyToClean.TryGetValue(GidHelper.GenerateGID(person.Id, NewCollection, TreeGroup).V, out placeholderName))
                {
                    onlinePerson.Names.Add(new Name { Id = placeholderName, Us = EntityBase.UsEnum.Delete });
                }
                request.Container.Persons.Add(onlinePerson);
            }
            return new List<API3UpdateContainerRequest> { request };
        }

        /// <summary>
        /// The update requests of people[bounds..end)'s changed shared facts that name no spouse
        /// (sent before the persons, so the other updates find them online).
        /// </summary>
        public List<API3UpdateContainerRequest> GetPersonsUpdatedSharedFactsWithNullSpousesRequestContainerList(List<Data.Person> people, int bounds, int end)
        {
            if (people == null || bounds < 0 || bounds >= people.Count)
            {
                return null;
            }
            var request = NewUpdateRequest();
            request.Container.Persons = new List<Person>();
            foreach (Data.Person person in people.Skip(bounds).Take(end - bounds).Where(p => !string.IsNullOrEmpty(p.AmtId)))
            {
                var events = person.Facts
                    .Where(f => f.Operation == Data.OperationType.Modify && string.IsNullOrEmpty(f.Spouse) && f.IsUnion && !f.IsPrivate && !string.IsNullOrEmpty(f.AmtId))
                    .Select(f => ToEvent(f, f.AmtId, EntityBase.UsEnum.Update))
                    .ToList();
                if (events.Count > 0)
                {
                    request.Container.Persons.Add(new Person(PersonGid(person.AmtId)) { Us = EntityBase.UsEnum.Update, Events = events });
                }
            }
            return new List<API3UpdateContainerRequest> { request };
        }

        /// <summary>
        /// The request split into one request a person.
        /// </summary>
        public List<API3UpdateContainerRequest> GetPerPersonRequestFromRequest(API3UpdateContainerRequest request)
        {
            return (request?.Container?.Persons ?? new List<Person>())
                .Select(p => new API3UpdateContainerRequest { Container = new Container { Persons = new List<Person> { p } } })
                .ToList();
        }

        /// <summary>
        /// Puts the online ids the service gave the facts and family links (local id to online id)
        /// on the project's facts and relationships, and names the citations' links to facts by
        /// them.
        /// </summary>
        public void UpdateProject(Dictionary<string, string> factIdMap, ref Data.Project project)
        {
            if (factIdMap == null || project == null)
            {
                return;
            }
            var attributes = project.People.SelectMany(p => (p.Facts ?? new List<Data.Fact>()).Cast<Data.Identity>().Concat(p.Relationships ?? new List<Data.Relationship>()));
            foreach (Data.Identity attribute in attributes)
            {
                string amtId;
                if (attribute.Id != null && factIdMap.TryGetValue(attribute.Id, out amtId) && !string.IsNullOrEmpty(amtId))
                {
                    attribute.AmtId = amtId;
                }
            }
            // A citation's link to a fact, which the service gives no id, goes by the online ids of
            // the citation, the person and the fact, as the reader names it.
            foreach (Data.Person person in project.People.Where(p => !string.IsNullOrEmpty(p.AmtId)))
            {
                foreach (Data.Citation citation in (person.Citations ?? new List<Data.Citation>()).Where(c => !string.IsNullOrEmpty(c.AmtId)))
                {
                    foreach (Data.CitationReference reference in citation.References.Where(r => string.IsNullOrEmpty(r.AmtId) && r.Operation != Data.OperationType.Delete))
                    {
                        string factAmtId = person.Facts?.FirstOrDefault(f => f.Id == reference.FactId)?.AmtId;
                        if (!string.IsNullOrEmpty(factAmtId))
                        {
                            reference.AmtId = citation.AmtId + ":" + person.AmtId + ":" + factAmtId;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The request that makes the person the tree's home person (treeId 0: the writer's tree);
        /// null while the person is not online.
        /// </summary>
        public API3UpdateContainerRequest GetUpdateRootPersonRequst(string rootPersonId, long treeId, string rootPersonAmtId)
        {
            if (string.IsNullOrEmpty(rootPersonAmtId))
            {
                return null;
            }
            long tree = treeId != 0 ? treeId : _treeId;
            var request = NewUpdateRequest();
            request.Container.Trees = new List<Tree>
            {
                new Tree(GidHelper.GenerateTreeGID(tree)) { Us = EntityBase.UsEnum.Update, Hpgid = GidHelper.GenerateGID(rootPersonAmtId, PersonCollection, tree.ToString()) }
            };
            return request;
        }

        /// <summary>
        /// The tree's settings request around an upload: while it runs (off) the tree is not shown
        /// to others; afterwards it takes the name and visibility the user chose. Without options
        /// the visibility is left as it is.
        /// </summary>
        public API3UpdateContainerRequest GetUpdateTreeOffRequest(Data.Project project, SyncImportOptions options, bool off)
        {
            var request = NewUpdateRequest();
            request.Container.Trees = new List<Tree>
            {
                new Tree(TreeGid)
                {
                    Us = EntityBase.UsEnum.Update,
                    Name = string.IsNullOrEmpty(options?.TreeName) ? null : options.TreeName,
                    Pub = options == null ? (bool?)null : !off && options.TreeRights == 1
                }
            };
            return request;
        }

        /// <summary>
        /// The person's update: each fact by its kind, a new one under its local id (or the online
        /// id factIdsMapping gives it), a changed one under its online id, a deleted or now private
        /// one taken off; the note and the citation links of its facts.
        /// </summary>
        private Person ToPerson(Data.Person person, DummyFactList dummyFactList, Dictionary<string, string> factIdsMapping, System.Func<Data.Fact, bool> include)
        {
            var onlinePerson = new Person(PersonGid(person.AmtId))
            {
                Us = EntityBase.UsEnum.Update,
                Names = new List<Name>(),
                Genders = new List<Gender>(),
                Events = new List<ModelEvent>(),
                Ep = new List<EvidencePointer>()
            };
            foreach (Data.Fact fact in person.Facts ?? new List<Data.Fact>())
            {
                if (!include(fact))
                {
                    continue;
                }
                string id;
                EntityBase.UsEnum us;
                if (fact.Operation == Data.OperationType.Delete || fact.IsPrivate)
                {
                    if (string.IsNullOrEmpty(fact.AmtId))
                    {
                        continue;
                    }
                    id = fact.AmtId;
                    us = EntityBase.UsEnum.Delete;
                }
                else if (string.IsNullOrEmpty(fact.AmtId))
                {
                    string mappedId;
                    if (factIdsMapping != null && factIdsMapping.TryGetValue(fact.Id ?? string.Empty, out mappedId))
                    {
                        id = mappedId;
                        us = EntityBase.UsEnum.Update;
                    }
                    else
                    {
                        id = fact.Id;
                        us = EntityBase.UsEnum.CreateNew;
                        dummyFactList.Add(fact.Id);
                    }
                }
                else if (fact.Operation == Data.OperationType.Modify || fact.Operation == Data.OperationType.Add)
                {
                    id = fact.AmtId;
                    us = EntityBase.UsEnum.Update;
                }
                else
                {
                    AddEvidencePointers(onlinePerson, fact.Id, fact.AmtId);
                    continue;
                }

                AttributeBase attribute;
                switch (fact.Token)
                {
                    case Data.FactTokenName.Name:
                        attribute = new Name(fact.Given, null, fact.Family, fact.Suffix);
                        onlinePerson.Names.Add((Name)attribute);
                        break;
                    case Data.FactTokenName.Sex:
                        attribute = new Gender(fact.Value);
                        onlinePerson.Genders.Add((Gender)attribute);
                        break;
                    default:
                        attribute = ToEvent(fact, id, us);
                        onlinePerson.Events.Add((ModelEvent)attribute);
                        break;
                }
                attribute.Id = id;
                attribute.Us = us;
                if (us != EntityBase.UsEnum.Delete)
                {
                    attribute.Mp = MediaPointers(person, r => r.FactReferences.FirstOrDefault(f => f.Id == fact.Id));
                }
                if (us != EntityBase.UsEnum.Delete)
                {
                    AddEvidencePointers(onlinePerson, fact.Id, id);
                }
            }
            AddEvidencePointers(onlinePerson, person.Id, null);
            onlinePerson.Mp = MediaPointers(person, r => r.PersonReferences.FirstOrDefault(p => p.ClientId == person.Id));
            if (person.Note != null && person.Note.Operation != Data.OperationType.None)
            {
                onlinePerson.Note = new Note { Txt = NoteText(person.Note) ?? string.Empty };
            }
            return onlinePerson;
        }

        /// <summary>
        /// Pointers to the online media items of the person's media links that link gives, each
        /// by its link's state: a new link (all of them on an upload) is made, a removed one taken
        /// off, an unchanged one not sent (so a link made online stays). A link whose media has no
        /// online id yet (none, or the export's empty Guid) takes the id the media upload's map
        /// gives it. Null when none.
        /// </summary>
        private List<MediaPointer> MediaPointers(Data.Person person, System.Func<Data.ArtifactReference, Data.Identity> link)
        {
            var pointers = new List<MediaPointer>();
            foreach (Data.ArtifactReference reference in (person.Artifacts ?? new List<Data.ArtifactReference>()).Where(r => link(r) != null && link(r).Operation != Data.OperationType.None))
            {
                string mediaAmtId = reference.AmtId;
                if ((string.IsNullOrEmpty(mediaAmtId) || mediaAmtId == System.Guid.Empty.ToString()) && MediaIDAmt != null && reference.Id != null
                    && MediaIDAmt.TryGetValue(reference.Id, out mediaAmtId))
                {
                    reference.AmtId = mediaAmtId;
                }
                if (!string.IsNullOrEmpty(mediaAmtId))
                {
                    pointers.Add(new MediaPointer { Id = mediaAmtId, Tgid = TreeGid, Us = link(reference).Operation == Data.OperationType.Delete ? EntityBase.UsEnum.Delete : EntityBase.UsEnum.CreateNew });
                }
            }
            return pointers.Count > 0 ? pointers : null;
        }

        /// <summary>
        /// An event or fact: its kind, description, and its date and place as details; a shared
        /// fact names the spouse's person.
        /// </summary>
        private ModelEvent ToEvent(Data.Fact fact, string id, EntityBase.UsEnum us)
        {
            var modelEvent = new ModelEvent { Id = id, Us = us, Desc = fact.Value, Det = new List<Detail>() };
            if (!string.IsNullOrEmpty(fact.Type))
            {
                modelEvent.TInt = fact.Type;
            }
            else if (fact.Token == Data.FactTokenName.Birth || fact.Token == Data.FactTokenName.Death)
            {
                modelEvent.T = fact.Token == Data.FactTokenName.Birth ? ModelEvent.TEnum.Birth : ModelEvent.TEnum.Death;
            }
            if (!string.IsNullOrEmpty(fact.Date?.Value))
            {
                modelEvent.Det.Add(new Detail { T = "Date", V = fact.Date.Value });
            }
            if (!string.IsNullOrEmpty(fact.Place?.Value))
            {
                modelEvent.Det.Add(new Detail { T = "Place", V = fact.Place.Value });
            }
            if (fact.IsUnion && !string.IsNullOrEmpty(fact.Spouse))
            {
                string spouseAmtId = Project?.People.FirstOrDefault(p => p.Id == fact.Spouse)?.AmtId;
                if (!string.IsNullOrEmpty(spouseAmtId))
                {
                    modelEvent.Tgid = PersonGid(spouseAmtId);
                }
            }
            return modelEvent;
        }

        /// <summary>
        /// The citation links of a fact (or, with no attribute, of the person itself): those the
        /// citation upload listed (FactToCitations) are added, those of now private citations
        /// (FactToCitationsDeleted) taken off.
        /// </summary>
        private void AddEvidencePointers(Person onlinePerson, string key, string attributeId)
        {
            if (key == null)
            {
                return;
            }
            Gid target = attributeId == null ? null : new Gid(attributeId);
            List<System.Tuple<string, string, int>> links;
            if (FactToCitations != null && FactToCitations.TryGetValue(key, out links))
            {
                foreach (var link in links)
                {
                    onlinePerson.Ep.Add(new EvidencePointer(Cgid: RecordGid(link.Item1, CitationCollection), Rtgid: target)
                    {
                        Us = link.Item3 == (int)Data.OperationType.Delete ? EntityBase.UsEnum.Delete : EntityBase.UsEnum.CreateNew
                    });
                }
            }
            List<string> deleted;
            if (FactToCitationsDeleted != null && FactToCitationsDeleted.TryGetValue(key, out deleted))
            {
                foreach (string citationAmtId in deleted)
                {
                    onlinePerson.Ep.Add(new EvidencePointer(Cgid: RecordGid(citationAmtId, CitationCollection), Rtgid: target) { Us = EntityBase.UsEnum.Delete });
                }
            }
        }

        /// <summary>
        /// The person's changed relationships to persons online, by the kind of the other person
        /// (father, mother, child, husband, wife). A parent link's role names the parent; a
        /// spouse link's role names the person itself (a husband's link is to a wife). A new link
        /// is sent under its local id, as a new fact is.
        /// </summary>
        private List<FamilyRelation> ToFamily(Data.Person person)
        {
            var family = new List<FamilyRelation>();
            foreach (Data.Relationship relationship in person.Relationships ?? new List<Data.Relationship>())
            {
                if (relationship.Operation == Data.OperationType.None)
                {
                    continue;
                }
                string otherId = relationship.Target == person.Id ? relationship.Source : relationship.Target;
                string otherAmtId = Project?.People.FirstOrDefault(p => p.Id == otherId)?.AmtId;
                if (string.IsNullOrEmpty(otherAmtId))
                {
                    continue;
                }
                var relation = new FamilyRelation(Tgid: PersonGid(otherAmtId));
                relation.T = FamilyKind(relationship.Role);
                if (relationship.Operation == Data.OperationType.Delete)
                {
                    if (string.IsNullOrEmpty(relationship.AmtId))
                    {
                        continue;
                    }
                    relation.Id = relationship.AmtId;
                    relation.Us = EntityBase.UsEnum.Delete;
                }
                else
                {
                    relation.Id = string.IsNullOrEmpty(relationship.AmtId) ? relationship.Id : relationship.AmtId;
                    relation.Us = string.IsNullOrEmpty(relationship.AmtId) ? EntityBase.UsEnum.CreateNew : EntityBase.UsEnum.Update;
                }
                family.Add(relation);
            }
            return family;
        }

        private static FamilyRelation.TEnum FamilyKind(Data.Role role)
        {
            switch (role)
            {
                case Data.Role.Child:
                    return FamilyRelation.TEnum.C;
                case Data.Role.WifeMother:
                    return FamilyRelation.TEnum.M;
                case Data.Role.Husband:
                    return FamilyRelation.TEnum.W;
                case Data.Role.Wife:
                case Data.Role.Spouse:
                case Data.Role.Partner:
                    return FamilyRelation.TEnum.H;
                default:
                    return FamilyRelation.TEnum.F;
            }
        }
    }
}
