using System.Collections.Generic;
using System.Linq;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using Data = FTM.Sync.Data;

namespace FTM.Sync.Shared.API3
{
    /// <summary>
    /// The repository and source requests.
    /// </summary>
    public partial class AP3TreesDataWriter
    {
        /// <summary>
        /// The next batch of repositories to make online, as a pair: the dummy request makes empty
        /// repositories under provisional gids (the local id as identifier), the actual one then
        /// writes their data once the provisional gids are swapped for the service's. Private
        /// repositories are not uploaded. Null when the list is done.
        /// </summary>
        public PairAPI3ContainerRequest IncrementCreateRepositories(List<Data.Repository> repositories, string ftmSyncId)
        {
            List<Data.Repository> batch = NextBatch(repositories?.Where(r => !r.IsPrivate).ToList());
            if (batch == null)
            {
                return null;
            }
            var dummy = API3RequestDataFactory.CreateRepositoryRequestObject();
            var actual = API3RequestDataFactory.CreateRepositoryRequestObject();
            foreach (Data.Repository repository in batch)
            {
                dummy.Container.Repositories.Add(new CitationRepository(RecordGid(repository.Id, RepositoryCollection)) { Us = EntityBase.UsEnum.CreateNew });
                actual.Container.Repositories.Add(ToCitationRepository(repository, RecordGid(repository.Id, RepositoryCollection)));
            }
            return new PairAPI3ContainerRequest(dummy, actual);
        }

        /// <summary>
        /// The next batch of changed repositories (those already online), or null when the list is done.
        /// </summary>
        public API3UpdateContainerRequest ModifyRepositories(List<Data.Repository> repositories)
        {
            List<Data.Repository> batch = NextBatch(repositories?.Where(r => !r.IsPrivate && !string.IsNullOrEmpty(r.AmtId)).ToList());
            if (batch == null)
            {
                return null;
            }
            var request = API3RequestDataFactory.CreateRepositoryRequestObject();
            foreach (Data.Repository repository in batch)
            {
                request.Container.Repositories.Add(ToCitationRepository(repository, RecordGid(repository.AmtId, RepositoryCollection)));
            }
            return request;
        }

        /// <summary>
        /// The next batch of sources to make online, as a dummy/actual pair like the repositories;
        /// each source points at its repository's online gid (repoGidAMT: local repository id to
        /// online id). Null when the list is done.
        /// </summary>
        public PairAPI3ContainerRequest IncrementCreateSources(List<Data.Source> sources, Dictionary<string, string> repoGidAMT, string clientId)
        {
            List<Data.Source> batch = NextBatch(sources?.Where(s => !s.IsPrivate).ToList());
            if (batch == null)
            {
                return null;
            }
            var dummy = new API3UpdateContainerRequest { Container = new Container { Sources = new List<CitationSource>() } };
            var actual = new API3UpdateContainerRequest { Container = new Container { Sources = new List<CitationSource>() } };
            foreach (Data.Source source in batch)
            {
                dummy.Container.Sources.Add(new CitationSource(RecordGid(source.Id, SourceCollection)) { Us = EntityBase.UsEnum.CreateNew });
                actual.Container.Sources.Add(ToCitationSource(source, RecordGid(source.Id, SourceCollection), repoGidAMT));
            }
            return new PairAPI3ContainerRequest(dummy, actual);
        }

        /// <summary>
        /// The next batch of changed sources (those already online), or null when the list is done.
        /// </summary>
        public API3UpdateContainerRequest ModifySources(List<Data.Source> sources, Dictionary<string, string> repoGidAMT)
        {
            List<Data.Source> batch = NextBatch(sources?.Where(s => !s.IsPrivate && !string.IsNullOrEmpty(s.AmtId)).ToList());
            if (batch == null)
            {
                return null;
            }
            var request = new API3UpdateContainerRequest { Container = new Container { Sources = new List<CitationSource>() } };
            foreach (Data.Source source in batch)
            {
                request.Container.Sources.Add(ToCitationSource(source, RecordGid(source.AmtId, SourceCollection), repoGidAMT));
            }
            return request;
        }

        private static CitationRepository ToCitationRepository(Data.Repository repository, Gid gid)
        {
            return new CitationRepository(gid)
            {
                Us = EntityBase.UsEnum.Update,
                Name = repository.Name,
                Adr = repository.Address,
                Eml = repository.Email,
                Ph = repository.Phone
            };
        }

        private CitationSource ToCitationSource(Data.Source source, Gid gid, Dictionary<string, string> repoGidAMT)
        {
            var citationSource = new CitationSource(gid)
            {
                Us = EntityBase.UsEnum.Update,
                Title = source.Title,
                Auth = source.Author,
                Pub = source.Publisher,
                Publ = source.PublishLocation,
                Pubd = source.PublishDate,
                Cn = source.CallNumber,
                Note = NoteText(source.Note)
            };
            string repositoryAmtId;
            if (!string.IsNullOrEmpty(source.RepositoryId) && repoGidAMT != null
                && repoGidAMT.TryGetValue(source.RepositoryId, out repositoryAmtId) && !string.IsNullOrEmpty(repositoryAmtId))
            {
                citationSource.Rgid = RecordGid(repositoryAmtId, RepositoryCollection);
            }
            return citationSource;
        }
    }
}
