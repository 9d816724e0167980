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
    /// The requests of the bulk upload, which makes a whole tree online: the tree, its media,
    /// repositories and sources, then its persons (made empty first, see CreatePersonsRequest),
    /// their citations and their data.
    /// </summary>
    public partial class AP3TreesDataWriter
    {
        /// <summary>
        /// The request that makes the online tree under the name the user chose (else the
        /// project's). It stays private until the upload ends (GetUpdateTreeRequest).
        /// </summary>
        public API3AddTreesRequest CreateAddTreeRequest(Data.Project project, SyncImportOptions options)
        {
            string name = string.IsNullOrEmpty(options?.TreeName) ? project?.Name : options.TreeName;
            return new API3AddTreesRequest
            {
                Trees = new List<Tree>
                {
                    new Tree(GidHelper.GenerateGID(project?.Id ?? string.Empty, NewCollection, "0"))
                    {
                        Us = EntityBase.UsEnum.CreateNew,
                        Name = name,
                        Pub = false
                    }
                }
            };
        }

        /// <summary>
        /// The next batch of media to attach to the tree, as CreateOrModifyMediaRequest(artifacts);
        /// a media item whose file was uploaded but which has no online id yet takes it from
        /// mediaIdAmt (local media id to online id; null: MediaIDAmt, the media upload's map).
        /// </summary>
        public API3UpdateContainerRequest CreateOrModifyMediaRequest(List<Data.Artifact> artifacts, Dictionary<string, string> mediaIdAmt)
        {
            Dictionary<string, string> map = mediaIdAmt ?? MediaIDAmt;
            if (map != null && _index == 0)
            {
                foreach (Data.Artifact artifact in (artifacts ?? new List<Data.Artifact>()).Where(a => string.IsNullOrEmpty(a.AmtId) && a.Id != null))
                {
                    string amtId;
                    if (map.TryGetValue(artifact.Id, out amtId))
                    {
                        artifact.AmtId = amtId;
                    }
                }
            }
            return CreateOrModifyMediaRequest(artifacts);
        }

        /// <summary>
        /// The next batch of repositories to make online with their data, under provisional gids
        /// whose identifier is the local id (UpdateProjectRepositories reads the service's gid map
        /// by it). Private repositories are not uploaded. Null when the list is done.
        /// </summary>
        public API3UpdateContainerRequest CreateRepositories(List<Data.Repository> repositories)
        {
            List<Data.Repository> batch = NextBatch(repositories?.Where(r => !r.IsPrivate).ToList());
            if (batch == null)
            {
                return null;
            }
            var request = API3RequestDataFactory.CreateRepositoryRequestObject();
            foreach (Data.Repository repository in batch)
            {
                CitationRepository onlineRepository = ToCitationRepository(repository, RecordGid(repository.Id, RepositoryCollection));
                onlineRepository.Us = EntityBase.UsEnum.CreateNew;
                request.Container.Repositories.Add(onlineRepository);
            }
            return request;
        }

        /// <summary>
        /// The same for the sources, each pointing at its repository's online id (repoGidAMT: local
        /// repository id to online id).
        /// </summary>
        public API3UpdateContainerRequest CreateSources(List<Data.Source> sources, Dictionary<string, string> repoGidAMT)
        {
            List<Data.Source> batch = NextBatch(sources?.Where(s => !s.IsPrivate).ToList());
            if (batch == null)
            {
                return null;
            }
            var request = new API3UpdateContainerRequest { Container = new Container { Sources = new List<CitationSource>() } };
            foreach (Data.Source source in batch)
            {
                CitationSource onlineSource = ToCitationSource(source, RecordGid(source.Id, SourceCollection), repoGidAMT);
                onlineSource.Us = EntityBase.UsEnum.CreateNew;
                request.Container.Sources.Add(onlineSource);
            }
            return request;
        }

        /// <summary>
        /// The next batch of the persons' citations: the returned request makes them online under
        /// provisional gids, citationsData then writes their data once the caller has put the
        /// service's gids in it. citationIds gets provisional id to local citation id,
        /// personIds local person id to online id. The persons made empty online (MapGid) take
        /// their online ids first. Null when all are written.
        /// </summary>
        public API3UpdateContainerRequest CreatePersonCitations(List<Data.Person> people, Dictionary<string, string> sourceGidAMT, ref Dictionary<string, string> citationIds, ref API3UpdateContainerRequest citationsData, ref Dictionary<string, string> personIds)
        {
            TakeOnlineIdsOfNewPersons(people);
            PairAPI3ContainerRequest pair = IncrementCreatePersonCitations(people, sourceGidAMT, citationIds, personIds, Project?.Id);
            if (pair == null)
            {
                return null;
            }
            citationsData = pair.Actual;
            return pair.Dummy;
        }

        /// <summary>
        /// Puts the online ids of the new citations (gidMap: provisional gid to the service's gid;
        /// citationIds: provisional id to local citation id) on the project's citations, gives
        /// their local-to-online ids in citationAmtIds, and lists the citation links of each fact
        /// or person as IncrementUpdateProjectCitations does.
        /// </summary>
        public void UpdateProjectCitations(Dictionary<string, Gid> gidMap, Dictionary<string, string> citationIds, ref Data.Project project, ref Dictionary<string, string> citationAmtIds, ref Dictionary<string, List<System.Tuple<string, string, int>>> factToCitations, ref Dictionary<string, List<string>> factDeletedCitations)
        {
            foreach (var pair in gidMap ?? new Dictionary<string, Gid>())
            {
                string localId;
                if (citationIds != null && citationIds.TryGetValue(GidHelper.GetIdentifier(new Gid(pair.Key)), out localId))
                {
                    citationAmtIds[localId] = GidHelper.GetIdentifier(pair.Value);
                }
            }
            IncrementUpdateProjectCitations(ref project, ref factToCitations, ref factDeletedCitations, citationAmtIds);
        }

        /// <summary>
        /// The update requests that write people[begin..end) in full onto the empty persons made
        /// online (their facts, relationships, notes, media and citation links; new facts under
        /// their local ids, which the service answers with attribute ids). sexRequest then sets
        /// each person's sex under the attribute id its sex fact got (the caller swaps the ids in);
        /// placeholders gets the placeholder name of each person the requests take off.
        /// </summary>
        public List<API3UpdateContainerRequest> UpdatePersonsRequestContainer(List<Data.Person> people, ref API3UpdateContainerRequest sexRequest, ref Dictionary<string, string> placeholders, int begin, int end)
        {
            TakeOnlineIdsOfNewPersons(people);
            API3UpdateContainerRequest newPersons = null;
            var personsMap = new Dictionary<string, string>();
            var problems = new List<API3UpdateContainerRequest>();
            DummyFactList newFacts = null;
            List<API3UpdateContainerRequest> requests = GetPersonsRequestContainerList(people, ref newPersons, ref personsMap, ref problems, true, null, ref newFacts, null, begin, end, null);
            if (requests == null)
            {
                return null;
            }

            sexRequest = NewUpdateRequest();
            sexRequest.Container.Persons = new List<Person>();
            foreach (Person onlinePerson in requests.SelectMany(r => r.Container.Persons))
            {
                var sexes = (onlinePerson.Genders ?? new List<Gender>()).Where(g => g.Us != EntityBase.UsEnum.Delete).ToList();
                if (sexes.Count > 0)
                {
                    sexRequest.Container.Persons.Add(new Person(onlinePerson.Gid)
                    {
                        Us = EntityBase.UsEnum.Update,
                        Genders = sexes.Select(g => new Gender(g.G) { Id = g.Id, Us = EntityBase.UsEnum.Update }).ToList()
                    });
                }
                Name placeholder = (onlinePerson.Names ?? new List<Name>()).FirstOrDefault(n => n.Us == EntityBase.UsEnum.Delete && MapAtrributEmptyToClean != null && MapAtrributEmptyToClean.ContainsValue(n.Id));
                if (placeholder != null)
                {
                    placeholders[onlinePerson.Gid.V] = placeholder.Id;
                }
            }
            return requests;
        }

        /// <summary>
        /// The request that makes the person the tree's home person, the person's online id read
        /// from the project (or the empty persons made online).
        /// </summary>
        public API3UpdateContainerRequest GetUpdateRootPersonRequst(string rootPersonId, long treeId = 0)
        {
            Data.Person root = Project?.People.FirstOrDefault(p => p.Id == rootPersonId);
            if (root != null)
            {
                TakeOnlineIdsOfNewPersons(new List<Data.Person> { root });
            }
            return GetUpdateRootPersonRequst(rootPersonId, treeId, root?.AmtId);
        }

        /// <summary>
        /// The tree's settings once the upload is done: the name and visibility the user chose.
        /// </summary>
        public API3UpdateContainerRequest GetUpdateTreeRequest(Data.Project project, SyncImportOptions options)
        {
            return GetUpdateTreeOffRequest(project, options, false);
        }

        /// <summary>
        /// Persons made empty online (MapGid, keyed by the provisional gids CreatePersonsRequest
        /// sent) take the online id the service gave them.
        /// </summary>
        private void TakeOnlineIdsOfNewPersons(List<Data.Person> people)
        {
            if (MapGid == null || people == null)
            {
                return;
            }
            foreach (Data.Person person in people.Where(p => string.IsNullOrEmpty(p.AmtId) && p.Id != null))
            {
                Gid onlineGid;
                if (MapGid.TryGetValue(GidHelper.GenerateGID(person.Id, NewCollection, TreeGroup).V, out onlineGid))
                {
                    person.AmtId = GidHelper.GetIdentifier(onlineGid);
                }
            }
        }
    }
}
